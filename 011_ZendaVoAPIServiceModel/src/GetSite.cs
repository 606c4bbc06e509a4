/*
 * Request for GET /sites/{SiteGuid}, where the path segment binds to SiteGuid and the reply is a
 * SiteResponse.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;

    [DataContract]
    [Route("/sites/{SiteGuid}", "GET")]
    public class GetSite : IReturn<SiteResponse>
    {
        [DataMember]
        public virtual Guid SiteGuid { get; set; }
    }
}
