/*
 * A single request type answers POST, PUT and DELETE on the same path, so the HTTP verb alone
 * selects the operation on the partner and collection pair.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;
    
    [Route("/partners/{PartnerGuid}/collectionaccess/{CollectionGuid}", "POST")]
    [Route("/partners/{PartnerGuid}/collectionaccess/{CollectionGuid}", "PUT")]
    [Route("/partners/{PartnerGuid}/collectionaccess/{CollectionGuid}", "DELETE")]
    [DataContract]
    public class PartnerCollectionAccess : IReturn<PartnerCollectionAccessResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        /// <summary>
        /// Nullable, so leaving it out sends null rather than false.
        /// </summary>
        [DataMember]
        public virtual bool? IsDefaultCollectionForSite { get; set; }
    }

    public class PartnerCollectionAccessResponse : BaseResponse
    {
        
    }
}
