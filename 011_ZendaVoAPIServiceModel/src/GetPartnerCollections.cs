/*
 * GET of a partner's collections by the Guid in its path; unlike GetCollections, it has no paging
 * fields.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/partners/{PartnerGuid}/collections", "GET")]
    public class GetPartnerCollections : IReturn<CollectionsResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }
    }
}
