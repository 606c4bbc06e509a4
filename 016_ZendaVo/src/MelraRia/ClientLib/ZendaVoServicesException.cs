/*
 * An exception thrown when a service response status reports errors. It keeps the status and
 * optional request data, and builds the message from either the field-level errors or the
 * top-level code and message.
 */
using ServiceStack;
using System;
using System.Runtime.InteropServices;

namespace MelraRia.ClientLib
{
    [ComVisible(false)]
    public class ZendaVoServicesException: Exception
    {
        public ResponseStatus Response { get; private set; }
        public object Data { get; private set; }

        /// <summary>
        /// BuildMsg reads status before the base constructor runs, so a null status throws
        /// NullReferenceException.
        /// </summary>
        public ZendaVoServicesException(ResponseStatus status, object data = null): base(BuildMsg(status))
        {
            Response = status;
            Data = data;
        }

        private static string BuildMsg(ResponseStatus status)
        {
            var msg = "";

            // Field errors are joined by single spaces, one sentence each. The top-level message
            // is used only when there are no field errors.
            if (status.Errors != null && status.Errors.Count > 0)
            {
                // the service can return multiple errors
                foreach (var error in status.Errors)
                    msg += (msg.Length > 0 ? " " : "") + $"Error code {error.ErrorCode}. Field: {error.FieldName}, message: {error.Message}.";
            }
            else
            {
                msg = $"Error code {status.ErrorCode} returned from service. {status.Message}.";
            }

            return msg;
        }        
    }
}
