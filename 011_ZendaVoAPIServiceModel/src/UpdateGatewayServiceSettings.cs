/*
 * PUT request that sets two notification flags for one service on one gateway, both named in the
 * route. The flags are plain bools, so a flag left out of the request arrives as false.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/gateways/{GatewayGuid}/services/{ServiceGuid}/settings", "PUT")]
    [DataContract]
    public class UpdateGatewayServiceSettings : IReturn<GatewayServiceSettingsResponse>
    {
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual bool DiscardSameDomainNotifications { get; set; }

        [DataMember]
        public virtual bool SendNotificationViaServer { get; set; }
    }
}
