/*
 * Request DTO that deletes a gateway's settings for one service. ServiceStack fills both Guids
 * from the route placeholders of the same name, and typed clients expect the empty response below.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/gateways/{GatewayGuid}/services/{ServiceGuid}/settings", "DELETE")]
    public class DeleteGatewayServiceSettings : IReturn<DeleteGatewayServiceSettingsResponse>
    {
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }
    }

    [DataContract]
    public class DeleteGatewayServiceSettingsResponse : BaseResponse
    {

    }

}
