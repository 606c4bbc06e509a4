/*
 * Builds the exception for a failed API call. It keeps the response status, the HTTP code and the
 * client that made the call, and turns them into a readable message with the portal user, GUID and
 * base URL.
 */
using NLog;
using RestSharp;
using System;
using System.Net;

namespace MelraRia.ClientLib
{
    public class ZendaVoClientException : Exception
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        public ResponseStatus Status { get; private set; }
        public HttpStatusCode Code { get; private set; }
        public ZendaVoClient Client { get; private set; }

        public ZendaVoClientException(ResponseStatus status, HttpStatusCode code, ZendaVoClient client, string message)
            : base(publicMessage(status, code, client, message))
        {
            Status = status;
            Code = code;
            Client = client;
        }

        /// <summary>
        /// Null-conditional access prints empty fields when there is no client or account. If
        /// formatting still throws, the error is logged and a shorter message with only the status
        /// and code is returned.
        /// </summary>
        private static string publicMessage(ResponseStatus status, HttpStatusCode code, ZendaVoClient client, string message)
        {
            try
            {
                var msg = "Call to API FAILED. \r\nRESPONSE STATUS: {0}.\r\nHTTP STATUS CODE: {1}" +
                    "\r\nPORTAL USER: {2}" +
                    "\r\nPORTAL GUID: {3}" +
                    "\r\nPORTAL URI: {4}" +
                    "\r\nADDITIONAL MESSAGE (IF ANY):\r\n{5}";

                return string.Format(msg, status, code,
                    client?.Account?.PortalUser,
                    client?.Account?.PortalGuid,
                    client?.Account?.BaseUrl,
                    message);
            }
            catch(Exception e)
            {
                logger.Error(e, "Error displaying message for client exception");
                return string.Format("Call to API FAILED. \r\nRESPONSE STATUS: {0}.\r\nHTTP STATUS CODE: {1}", status, code);
            }
        }
    }
}
