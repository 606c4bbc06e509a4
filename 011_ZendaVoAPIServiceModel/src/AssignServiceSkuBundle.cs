/*
 * Request and reply for linking a SKU bundle to a service, mirroring AssignServiceSku: ids come
 * from the URL, an optional end date from the body, and the reply holds a ServiceSkuBundleGuid.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    [Route("/services/{ServiceGuid}/skubundles/{SkuBundleGuid}", "POST")]
    public class AssignServiceSkuBundle : IReturn<AssignServiceSkuBundleResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid SkuBundleGuid { get; set; }

        [DataMember]
        public virtual DateTime? EndedDate { get; set; }

    }

    [DataContract]
    public class AssignServiceSkuBundleResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid ServiceSkuBundleGuid { get; set; }
    }
}
