/*
 * Carries the paged result shared by GetPartnerServiceUserCountReport and
 * GetResellerServiceUserCountReport: the reporting span, per-period pro and guest totals, paging
 * counters, and one page of PeriodServiceUserCountRecord rows.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class GetServiceUserCountReportPagedResponse: BaseResponse
    {
        /// <summary>
        /// All three lists start empty, so a report with no data holds empty lists rather than
        /// null.
        /// </summary>
        public GetServiceUserCountReportPagedResponse()
        {
            this.TotalPeriodProUserCounts = new List<PeriodStat> ();
            this.TotalPeriodGuestUserCounts = new List<PeriodStat> ();
            this.Results = new List<PeriodServiceUserCountRecord> ();
        }

        [DataMember (Order = 1)]
        public virtual DateTime StartPeriod { get; set; }
        /// <summary>
        /// Not nullable, unlike the request's EndPeriod, so the response always holds a value,
        /// which is DateTime.MinValue if it is never set.
        /// </summary>
        [DataMember (Order = 2)]
        public virtual DateTime EndPeriod { get; set; }

        [DataMember (Order = 3)]
        public virtual List<PeriodStat> TotalPeriodProUserCounts { get; set; }
        [DataMember (Order = 4)]
        public virtual List<PeriodStat> TotalPeriodGuestUserCounts { get; set; }


        [DataMember (Order = 5)]
        public virtual int PageSize { get; set; }
        [DataMember (Order = 6)]
        public virtual int TotalPages { get; set; }
        [DataMember (Order = 7)]
        public virtual int TotalItems { get; set; }
        [DataMember (Order = 8)]
        public virtual int CurrentPage { get; set; }

        [DataMember (Order = 9)]
        public virtual List<PeriodServiceUserCountRecord> Results { get; set; }
    }
}
