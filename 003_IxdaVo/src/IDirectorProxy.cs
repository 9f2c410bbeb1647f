using System;

namespace IxdaVo
{
    /// <summary>
    /// A proxy to an object that lives inside of the IxdaVo.  That object is something that, somewhere in your process, implements <seealso cref="IRequestListener"/>.
    /// </summary>
    public interface IDirectorProxy
    {
        /// <summary>
        /// request comes from a client for the real backend xDirector.
        /// the requestId should be good for a few minutes (that's what
        /// gotResult() is for).
        /// </summary>
        /// <param name="request">
        /// notation to send with the request
        /// </param>
        /// <param name="timeoutSeconds">
        /// how long to hang around waiting for a response before giving up on the user's http
        /// connection, this should be 30+ seconds in order to have this process
        /// used for 'personal' (client) requests
        /// </param>
        /// <param name="requestId">
        /// an arbitrary id that the client chooses that is encapsulated and passed back
        /// to the <seealso cref="IResponseListener"/> so that it knows where its going
        /// </param>
        /// <param name="isPersonal">
        /// true iff the requester is a client of the VCT
        /// </param>
        bool sendRequestFromClient(Note request, uint timeoutSeconds, uint requestId, bool isPersonal);

        /// <summary>
        /// sends a response to a director's request to us.
        /// <para>The requestId is the requestId you were give in <see cref="IRequestListener.gotRequestFromDirector"/></para>
        /// </summary>
        bool sendResponseToDirector(UInt64 requestId, Note response);

        /// <summary>
        /// The object containing the listener that will be invoked for each response
        /// </summary>
        void setResponseListener(IResponseListener listener);

        /// <summary>
        /// The object containing the listener that will be invoked for each request
        /// </summary>
        void setRequestListener(IRequestListener listener);
    }
}
