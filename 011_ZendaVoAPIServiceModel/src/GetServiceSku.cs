/*
 * Fetches one service SKU by its own GUID; the route sits under /services/skus with no service
 * key.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/skus/{ServiceSkuGuid}/", "GET")]
    [DataContract]
    public class GetServiceSku : IReturn<ServiceSkuResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceSkuGuid { get; set; }
    }
}
