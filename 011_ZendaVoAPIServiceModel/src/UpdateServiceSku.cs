/*
 * PUT request that sets the ended date of the service SKU named in the route. The date is
 * nullable, so it may be left unset.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/skus/{ServiceSkuGuid}", "PUT")]
    [DataContract]
    public class UpdateServiceSku : IReturn<UpdateServiceSkuResponse>
    {
        [DataMember]
        public virtual Guid ServiceSkuGuid { get; set; }

        [DataMember]
        public virtual DateTime? EndedDate { get; set; }
    }
}
