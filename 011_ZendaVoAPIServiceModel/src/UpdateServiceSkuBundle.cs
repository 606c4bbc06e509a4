/*
 * PUT request that renames the service SKU bundle named by the route GUID, sending only the new
 * Name in the body.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/skubundles/{ServiceSkuBundleGuid}", "PUT")]
    [DataContract]
    public class UpdateServiceSkuBundle : IReturn<UpdateServiceSkuBundleResponse>
    {
        [DataMember]
        public virtual Guid ServiceSkuBundleGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }
    }
}
