/*
 * Request posted to link a SKU, named in the URL, to a service; its reply returns a
 * ServiceSkuGuid.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    [Route("/services/{ServiceGuid}/skus/{SkuGuid}", "POST")]
    public class AssignServiceSku : IReturn<AssignServiceSkuResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid SkuGuid { get; set; }

        /// <summary>
        /// Nullable, so the assignment may be sent without an end date.
        /// </summary>
        [DataMember]
        public virtual DateTime? EndedDate { get; set; }

    }
}
