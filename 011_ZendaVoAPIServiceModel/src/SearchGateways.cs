/*
 * Declares the GET request that pages through gateways, optionally filtered by gateway name, and
 * returns a GatewaysPagedResponse.
 */
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/gateways", "GET")]
    [DataContract]
    public class SearchGateways : IReturn<GatewaysPagedResponse>, IPagingRequest
    {
        [DataMember]
        public virtual string GatewayName { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }
}
