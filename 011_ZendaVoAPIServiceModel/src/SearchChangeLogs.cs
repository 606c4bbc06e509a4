/*
 * Declares the GET request that searches change-log records across the system, and the paged
 * response of ChangeLog results. Every filter is optional: the request can narrow by request type
 * names, by who made the change, by a time window, or by the id of the changed service,
 * collection, reseller, partner, site, user, role, service user or service user group.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// The route has no path placeholders, so every filter, including CollectionGuid, must arrive
    /// as query data.
    /// </summary>
    [Route("/reports", "GET")]
    [DataContract]
    public class SearchChangeLogs : IReturn<SearchChangeLogsPagedResponse>, IPagingRequest
    {
        public SearchChangeLogs()
        {
            // RequestTypeNames starts empty so several type names can be added to a new request
            // without a null check.
            RequestTypeNames = new List<string>();
        }

        [DataMember]
        public virtual List<string> RequestTypeNames { get; set; }

        [DataMember]
        public virtual Guid? ChangedByUserGuid { get; set; }

        [DataMember]
        public virtual string ChangedByUserEmail { get; set; }

        /// <summary>
        /// Together with ChangedBeforeDateTime this forms a time window; either bound can be left
        /// null independently.
        /// </summary>
        [DataMember]
        public virtual DateTime? ChangedAfterDateTime { get; set; }

        [DataMember]
        public virtual DateTime? ChangedBeforeDateTime { get; set; }

        [DataMember]
        public virtual Guid? ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid? CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid? ResellerGuid { get; set; }

        [DataMember]
        public virtual Guid? PartnerGuid { get; set; }

        [DataMember]
        public virtual Guid? SiteGuid { get; set; }

        [DataMember]
        public virtual Guid? UserGuid { get; set; }

        [DataMember]
        public virtual Guid? RoleGuid { get; set; }

        [DataMember]
        public virtual Guid? ServiceUserGuid { get; set; }

        [DataMember]
        public virtual Guid? ServiceUserGroupGuid { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }

    [DataContract]
    public class SearchChangeLogsPagedResponse : BaseResponse
    {
        public SearchChangeLogsPagedResponse()
        {
            // Results starts as an empty list on construction.
            this.Results = new List<ChangeLog>();
        }

        [DataMember]
        public virtual int PageSize { get; set; }
        [DataMember]
        public virtual int TotalPages { get; set; }
        [DataMember]
        public virtual int TotalItems { get; set; }
        [DataMember]
        public virtual int CurrentPage { get; set; }
        [DataMember]
        public virtual List<ChangeLog> Results { get; set; }
    }
}
