/*
 * Declares the GET request that searches message-archiving log entries in one collection, and the
 * paged response that returns them. The collection is bound from the route path, and the remaining
 * members are nullable or reference-typed filters a caller may leave unset. The response pairs the
 * paging figures with a list of ArchiveLogItem results and a ResponseStatus.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// The {CollectionGuid} placeholder binds to the property of the same name, so this route only
    /// matches when a collection id is in the path.
    /// </summary>
    [Route("/collections/{CollectionGuid}/messagearchiving/logs", "GET")]
    [DataContract]
    public class SearchArchiveLogs : IReturn<SearchArchiveLogsResponse>, IPagingRequest
    {
        public SearchArchiveLogs()
        {
            // Starting Status as an empty list lets code add several status values to a new
            // request without a null check.
            Status = new List<string>();
        }

        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid? ArchiveProviderGuid { get; set; }
        [DataMember]
        public virtual Guid? ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid? MessageGuid { get; set; }

        [DataMember]
        public virtual List<string> Status { get; set; }

        [DataMember]
        public virtual string Token { get; set; }

        [DataMember]
        public virtual ArchiveLogItemSort Sort { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }

    [DataContract]
    public class SearchArchiveLogsResponse
    {
        public SearchArchiveLogsResponse()
        {
            // A newly constructed response has an empty Results list rather than null, so an empty
            // page can be returned without extra setup.
            this.Results = new List<ArchiveLogItem>();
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
        public virtual List<ArchiveLogItem> Results { get; set; }
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
