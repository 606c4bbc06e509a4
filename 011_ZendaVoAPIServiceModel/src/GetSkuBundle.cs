/*
 * Request for GET /skubundles/{SkuBundleGuid} that binds the path segment to SkuBundleGuid and
 * returns a SkuBundleResponse.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;

    [DataContract]
    [Route("/skubundles/{SkuBundleGuid}", "GET")]
    public class GetSkuBundle : IReturn<SkuBundleResponse>
    {
        [DataMember]
        public virtual Guid SkuBundleGuid { get; set; }
    }
}
