/*
 * Pages through the status changes of a service; it implements IPagingRequest yet is typed to
 * return ServiceStatusChangesResponse rather than a paged response type.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;


namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/status", "GET")]
    [DataContract]
    public class GetServiceStatusChanges : IReturn<ServiceStatusChangesResponse>, IPagingRequest
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember(Order = 2)]
        public virtual int? Page { get; set; }

        [DataMember(Order = 3)]
        public virtual int? PageSize { get; set; }
    }
}
