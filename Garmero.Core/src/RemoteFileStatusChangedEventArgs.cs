using System;

namespace Garmero.Core
{
    /// <summary>
    /// State of a file transfer: started, finished (with the server's answer for an upload) or
    /// failed (with the error).
    /// </summary>
    public class RemoteFileStatusChangedEventArgs : EventArgs
    {
        public RemoteFileStatusEnum StatusEnum { get; }

        public ErrorModel ErrorModel { get; }

        public object Response { get; }

        public RemoteFileStatusChangedEventArgs(RemoteFileStatusEnum statusEnum, object response = null, ErrorModel errorModel = null)
        {
            StatusEnum = statusEnum;
            Response = response;
            ErrorModel = errorModel;
        }

        public T GetResponse<T>()
        {
            return Response is T response ? response : default;
        }

        /// <summary>
        /// Leaves the given value as it was when the answer is not a T.
        /// </summary>
        public bool GetResponse<T>(ref T response)
        {
            if (Response is T typedResponse)
            {
                response = typedResponse;
                return true;
            }

            return false;
        }
    }
}
