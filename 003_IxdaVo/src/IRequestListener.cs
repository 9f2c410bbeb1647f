using System;

namespace IxdaVo
{
    /// <summary>
    /// Handles requests sent to you from the IxdaVo.  You implement this interface and then hand it to the IxdaVo,
    /// which will return to your process an <seealso cref="IDirectorProxy"/> that can send requests to the IxdaVo.
    /// </summary>
    public interface IRequestListener
    {
        /// <summary>
        /// A request to your process from the IxdaVo.
        /// You get an id in case you want to respond later using the
        /// <see cref="IDirectorProxy.sendResponseToDirector"/>
        /// </summary>
        void gotRequestFromDirector(UInt64 requestId, Note request);
    }
}
