/*
 * Pages through service usage for one reseller; it shares ServiceUsagePagedResponse with
 * GetServicesUsage, which takes ResellerGuid as an optional query value rather than from the path.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/resellers/{ResellerGuid}/serviceusagelist", "GET")]
    [DataContract]
    public class GetResellerServiceUsage : IReturn<ServiceUsagePagedResponse>, IPagingRequest
    {
        [DataMember(Order=1)]
        public virtual Guid ResellerGuid { get; set; }
        [DataMember(Order = 2)]
        public virtual int? Page { get; set; }
        [DataMember(Order = 3)]
        public virtual int? PageSize { get; set; }
    }
}
