/*
 * Request answering POST and DELETE on one partner and site path, so the verb picks the operation.
 * It has no PUT route and no members beyond the two Guids.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;

    [Route("/partners/{PartnerGuid}/siteaccess/{SiteGuid}", "POST")]
    [Route("/partners/{PartnerGuid}/siteaccess/{SiteGuid}", "DELETE")]
    [DataContract]
    public class PartnerSiteAccess : IReturn<PartnerSiteAccessResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        [DataMember]
        public virtual Guid SiteGuid { get; set; }
    }

    public class PartnerSiteAccessResponse : BaseResponse
    {

    }
    
}
