// Stand-in for ServiceStack.Client: WebServiceException, thrown by the service client when the server answers
// with an error status; carries the status and the ResponseStatus read from the error body.
using System;

namespace ServiceStack
{
    public class WebServiceException : Exception
    {
        public WebServiceException() { }

        public WebServiceException(string message) : base(message) { }

        public WebServiceException(string message, Exception innerException) : base(message, innerException) { }

        public int StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public string ResponseBody { get; set; }

        public ResponseStatus ResponseStatus { get; set; }

        public string ErrorCode => ResponseStatus?.ErrorCode ?? StatusDescription;

        public string ErrorMessage => ResponseStatus?.Message;

        public override string Message => ErrorMessage ?? base.Message;
    }
}
