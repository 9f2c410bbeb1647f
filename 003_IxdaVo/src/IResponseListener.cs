using System;

namespace IxdaVo
{
    /// <summary>
    /// Called when we get a response to a request from the client.
    /// </summary>
    public interface IResponseListener
    {
        /// <summary>
        /// requestId is the uint the client passed to sendRequestFromClient, returned unchanged.
        /// </summary>
        void gotResponseToClient(UInt32 requestId, Note response);
    }
}
