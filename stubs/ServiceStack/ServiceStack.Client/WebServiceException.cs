// Stand-in for ServiceStack.Client: WebServiceException, thrown by the service client when the server answers
// with an error status; carries the status and the ResponseStatus read from the error body.
using System;

namespace ServiceStack
{
    public class WebServiceException : Exception
    {
        public WebServiceException(string message, Exception innerException) : base(message, innerException) { }

        public int StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public ResponseStatus ResponseStatus { get; set; }

        public override string Message => ResponseStatus?.Message ?? base.Message;
    }
}
