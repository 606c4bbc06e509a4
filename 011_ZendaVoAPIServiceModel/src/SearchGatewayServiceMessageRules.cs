/*
 * Declares the GET request that pages through the message rules of one service on one gateway;
 * both ids come from the route path and are non-nullable, and it returns a
 * GatewayServiceMessageRulesResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/gateways/{GatewayGuid}/services/{ServiceGuid}/settings/messagerules", "GET")]
    [DataContract]
    public class SearchGatewayServiceMessageRules : IReturn<GatewayServiceMessageRulesResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }
}
