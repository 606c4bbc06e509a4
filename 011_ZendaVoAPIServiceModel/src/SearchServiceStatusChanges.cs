/*
 * Declares the GET request that pages through service status changes, returning a
 * ServiceStatusChangesResponse; all filters are optional and cover service, reseller, partner, the
 * changing user and a time window.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// No path placeholders, so ServiceGuid is optional query data here, unlike routes nested under
    /// /services/{ServiceGuid}.
    /// </summary>
    [Route("/services/status", "GET")]
    [DataContract]
    public class SearchServiceStatusChanges : IReturn<ServiceStatusChangesResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid? ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid? ResellerGuid { get; set; }

        [DataMember]
        public virtual Guid? PartnerGuid { get; set; }

        [DataMember]
        public virtual Guid? ChangedByUserGuid { get; set; }

        [DataMember]
        public virtual string ChangedByUserEmail { get; set; }

        /// <summary>
        /// Pairs with ChangedBeforeDateTime as a window whose bounds can each be omitted.
        /// </summary>
        [DataMember]
        public virtual DateTime? ChangedAfterDateTime { get; set; }

        [DataMember]
        public virtual DateTime? ChangedBeforeDateTime { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }
}
