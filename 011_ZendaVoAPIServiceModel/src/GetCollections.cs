/*
 * Paged GET of collections that meets IPagingRequest through its Page and PageSize properties. The
 * partner, reseller and site Guids are nullable and stay null when not supplied.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/collections", "GET")]
    public class GetCollections : IReturn<CollectionsPagedResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid? PartnerGuid { get; set; }

        [DataMember]
        public virtual Guid? ResellerGuid { get; set; }

        [DataMember]
        public virtual Guid? SiteGuid { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }
}
