/*
 * Reply holding only a ServiceStack ResponseStatus; it does not derive from BaseResponse.
 */
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class UpdateRegistrationFilterResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
