/*
 * Paged request for GET /partners/{PartnerGuid}/skubundles, where PartnerGuid is required by the
 * path while Status, Page and PageSize are optional query values.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;
    using MelraRia.SS.ServiceModel.Common.Paging;

    [DataContract]
    [Route("/partners/{PartnerGuid}/skubundles", "GET")]
    public class GetSkuBundles : IReturn<SkuBundlesPagedResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        /// <summary>
        /// Status is a free string here, not an enum.
        /// </summary>
        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }
}
