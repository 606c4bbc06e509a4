/*
 * Paged request for GET /sites/{SiteGuid}/endpoints, where SiteGuid comes from the path and Page
 * and PageSize come from the query string.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    [Route("/sites/{SiteGuid}/endpoints", "GET")]
    public class GetSiteEndpoints : IReturn<GetSiteEndpointsPagedResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid SiteGuid { get; set; }

        /// <summary>
        /// Nullable, so a value the client leaves out stays null rather than becoming zero.
        /// </summary>
        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }
}
