/*
 * GET of a gateway's service settings. GatewayGuid comes from the path, while ServiceGuid and
 * Domain are optional and come from the query string.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/gateways/{GatewayGuid}/services/settings", "GET")]
    public class GetGatewayServiceSettings : IReturn<GatewayServiceSettingsResponse>
    {
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }

        [DataMember]
        public virtual Guid? ServiceGuid { get; set; }

        [DataMember]
        public virtual string Domain { get; set; }
    }
}
