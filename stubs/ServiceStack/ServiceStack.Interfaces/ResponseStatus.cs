// Stand-in for ServiceStack.Interfaces: ResponseStatus / ResponseError, the error part of a response DTO.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ServiceStack
{
    [DataContract]
    public class ResponseStatus
    {
        public ResponseStatus() { }

        public ResponseStatus(string errorCode) : this(errorCode, errorCode) { }

        public ResponseStatus(string errorCode, string message)
        {
            ErrorCode = errorCode;
            Message = message;
        }

        [DataMember(Order = 1)]
        public string ErrorCode { get; set; }

        [DataMember(Order = 2)]
        public string Message { get; set; }

        [DataMember(Order = 3)]
        public List<ResponseError> Errors { get; set; }
    }

    [DataContract]
    public class ResponseError
    {
        [DataMember(Order = 1)]
        public string ErrorCode { get; set; }

        [DataMember(Order = 2)]
        public string FieldName { get; set; }

        [DataMember(Order = 3)]
        public string Message { get; set; }
    }
}
