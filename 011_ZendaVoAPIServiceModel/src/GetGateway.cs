/*
 * GET of one gateway by the Guid in its path, answered with GetGatewayResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/gateways/{GatewayGuid}", "GET")]
    public class GetGateway : IReturn<GetGatewayResponse>
    {
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }
    }
}
