/*
 * GET for a user's AuthKey, identified by gateway Guid, service Guid and email, all three bound
 * from route segments.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/gateways/{GatewayGuid}/services/{ServiceGuid}/users/{Email}", "GET")]
    public class GetGatewayUserAuthKey : IReturn<GetGatewayUserAuthKeyResponse>
    {
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string Email { get; set; }
    }
}
