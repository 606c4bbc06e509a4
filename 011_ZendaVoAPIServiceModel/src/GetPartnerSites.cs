/*
 * Lists a partner's sites a page at a time, keyed by PartnerGuid from the path; Page and PageSize
 * are nullable, so an omitted value stays null rather than zero.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/partners/{PartnerGuid}/sites", "GET")]
    [DataContract]
    public class GetPartnerSites : IReturn<SitesPagedResponse>, IPagingRequest
    {
        [DataMember(Order=1)]
        public virtual Guid PartnerGuid { get; set; }
        [DataMember(Order = 2)]
        public virtual int? Page { get; set; }
        [DataMember(Order = 3)]
        public virtual int? PageSize { get; set; }
    }
}
