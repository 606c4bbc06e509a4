/*
 * Pages through a service's SKUs, with a nullable SKU GUID and two nullable dates as further
 * inputs beside the ServiceGuid from the path.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;


namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/skus", "GET")]
    [DataContract]
    public class GetServiceSkus : IReturn<ServiceSkusPagedResponse>, IPagingRequest
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember(Order=2)]
        public virtual Guid? SkuGuid { get; set; }

        /// <summary>
        /// Both dates are nullable DateTime values bound from the query, so either may be omitted
        /// and then stays null.
        /// </summary>
        [DataMember(Order = 3)]
        public virtual DateTime? AssignedDate { get; set; }

        [DataMember(Order = 4)]
        public virtual DateTime? EndedDate { get; set; }
        
        [DataMember(Order = 5)]
        public virtual int? Page { get; set; }

        [DataMember(Order = 6)]
        public virtual int? PageSize { get; set; }
    }
}
