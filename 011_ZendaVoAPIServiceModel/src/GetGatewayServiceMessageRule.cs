/*
 * GET for one message rule under a gateway's service settings. The gateway, service and rule Guids
 * all bind from the route, so this path needs all three.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/gateways/{GatewayGuid}/services/{ServiceGuid}/settings/messagerules/{MessageRuleGuid}", "GET")]
    public class GetGatewayServiceMessageRule : IReturn<GatewayServiceMessageRuleResponse>
    {
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid MessageRuleGuid { get; set; }
    }
}
