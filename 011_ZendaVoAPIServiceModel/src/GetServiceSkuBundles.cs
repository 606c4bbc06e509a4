/*
 * Pages through a service's SKU bundles, keyed by ServiceGuid in the path; SkuBundleGuid is a
 * nullable extra input bound from the query.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/skubundles", "GET")]
    [DataContract]
    public class GetServiceSkuBundles : IReturn<ServiceSkuBundlesPagedResponse>, IPagingRequest
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceGuid { get; set; }
        /// <summary>
        /// Nullable and outside the route, so leaving it out gives null.
        /// </summary>
        [DataMember(Order=2)]
        public virtual Guid? SkuBundleGuid { get; set; }
        [DataMember(Order = 3)]
        public virtual int? Page { get; set; }
        [DataMember(Order = 4)]
        public virtual int? PageSize { get; set; }
    }
}
