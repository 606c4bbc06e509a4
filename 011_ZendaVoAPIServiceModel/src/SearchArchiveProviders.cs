/*
 * Declares the GET request that lists archive providers configured for a collection, optionally
 * narrowed by service or provider id, together with its paged response of ArchiveProvider results.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// This route is the archive-logs route without its trailing "/logs" segment, and both take
    /// CollectionGuid from the same path position.
    /// </summary>
    [Route("/collections/{CollectionGuid}/messagearchiving", "GET")]
    [DataContract]
    public class SearchArchiveProviders : IReturn<SearchArchiveProvidersResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid? ServiceGuid { get; set; }

        /// <summary>
        /// Nullable, unlike CollectionGuid, so an unset value stays distinguishable from
        /// Guid.Empty.
        /// </summary>
        [DataMember]
        public virtual Guid? ArchiveProviderGuid { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }

    [DataContract]
    public class SearchArchiveProvidersResponse
    {
        public SearchArchiveProvidersResponse()
        {
            // Results starts empty rather than null for a newly built response.
            this.Results = new List<ArchiveProvider>();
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
        public virtual List<ArchiveProvider> Results { get; set; }
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

}
