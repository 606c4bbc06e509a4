/*
 * The reseller twin of GetPartnerServiceUserCountReport: same fields, same member orders and same
 * GetServiceUserCountReportPagedResponse, but keyed by ResellerGuid from the path.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/resellers/{ResellerGuid}/serviceusercountreport", "GET")]
    [DataContract]
    public class GetResellerServiceUserCountReport : IReturn<GetServiceUserCountReportPagedResponse>, IPagingRequest
    {
        [DataMember(Order = 1)]
        public virtual Guid ResellerGuid { get; set; }
        [DataMember(Order = 2)]
        public virtual DateTime StartPeriod { get; set; }
        [DataMember(Order = 3)]
        public virtual DateTime? EndPeriod { get; set; }
        [DataMember(Order = 4)]
        public virtual int? Page { get; set; }
        [DataMember(Order = 5)]
        public virtual int? PageSize { get; set; }
    }
}
