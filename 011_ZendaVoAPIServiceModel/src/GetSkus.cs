/*
 * Paged request listing a partner's SKUs. The route template ends in a slash, and PartnerGuid
 * binds from the path.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;
    using MelraRia.SS.ServiceModel.Common.Paging;

    [DataContract]
    [Route("/partners/{PartnerGuid}/skus/", "GET")]
    public class GetSkus : IReturn<SkusPagedResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        /// <summary>
        /// Nullable, so an omitted bundle filter stays null, and Status, Page and PageSize likewise
        /// come from the query string when given.
        /// </summary>
        [DataMember]
        public virtual Guid? SkuBundleGuid { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }
}
