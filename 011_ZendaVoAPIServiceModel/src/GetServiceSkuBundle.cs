/*
 * Fetches one SKU bundle by its own GUID, with no service key in the route path.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/skubundles/{ServiceSkuBundleGuid}", "GET")]
    [DataContract]
    public class GetServiceSkuBundle : IReturn<ServiceSkuBundleResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceSkuBundleGuid { get; set; }
    }
}
