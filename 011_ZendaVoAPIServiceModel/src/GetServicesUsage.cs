/*
 * Pages through service usage across services, with partner, reseller and service GUIDs as
 * optional inputs plus a creation window and a period; it shares ServiceUsagePagedResponse with
 * GetResellerServiceUsage.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;


namespace ZendaVo.API.ServiceModel
{
    [Route("/services/usage", "GET")]
    [DataContract]
    public class GetServicesUsage : IReturn<ServiceUsagePagedResponse>, IPagingRequest
    {
        [DataMember(Order=1)]
        public virtual int? Page { get; set; }

        [DataMember(Order=2)]
        public virtual int? PageSize { get; set; }

        [DataMember (Order = 3)]
        public virtual Guid? PartnerGuid { get; set; }

        [DataMember (Order = 4)]
        public virtual Guid? ResellerGuid { get;  set; }

        [DataMember (Order = 5)]
        public virtual Guid? ServiceGuid { get; set; }

        /// <summary>
        /// The route holds no keys, so every field here binds from the query; each window bound is
        /// nullable, so either can be omitted and then stays null.
        /// </summary>
        [DataMember(Order = 6)]
        public virtual DateTime? CreatedAfterDateTime { get; set; }

        [DataMember(Order = 7)]
        public virtual DateTime? CreatedBeforeDateTime { get; set; }

        [DataMember(Order = 8)]
        public virtual String PeriodType { get; set; }

        [DataMember(Order = 9)]
        public virtual DateTime? Period { get; set; }
    }
}
