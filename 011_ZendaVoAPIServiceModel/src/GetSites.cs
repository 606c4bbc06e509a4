/*
 * Paged request for GET /sites in which every member binds from the query string, because the
 * route has no placeholders.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;
    using MelraRia.SS.ServiceModel.Common.Paging;

    [DataContract]
    [Route("/sites", "GET")]
    public class GetSites : IReturn<SitesPagedResponse>, IPagingRequest
    {
        /// <summary>
        /// Both filters are nullable, so leaving one out sends null rather than Guid.Empty.
        /// </summary>
        [DataMember]
        public virtual Guid? PartnerGuid { get; set; }

        [DataMember]
        public virtual Guid? ResellerGuid { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }
}
