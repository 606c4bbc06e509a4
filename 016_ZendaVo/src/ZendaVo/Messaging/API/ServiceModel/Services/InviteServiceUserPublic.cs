/*
 * Contract for POST /v1/public/users/invite, which sends a single email address and gets back only
 * a ResponseStatus. The response does not implement IZendaVoResponse.
 */
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/public/users/invite", "POST")]
    [DataContract]
    public class InviteServiceUserPublic : IReturn<InviteServiceUserPublicResponse>
    {
        [DataMember]
        public virtual string EmailAddress { get; set; }
    }

    [DataContract]
    public class InviteServiceUserPublicResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
