/*
 * Lists a reseller's services in pages, typed to return ServicesPagedResponse; ResellerGuid is
 * taken from the path, and a nullable Page or PageSize stays null when omitted.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/resellers/{ResellerGuid}/services", "GET")]
    [DataContract]
    public class GetResellerServices : IReturn<ServicesPagedResponse>, IPagingRequest
    {
        [DataMember(Order=1)]
        public virtual Guid ResellerGuid { get; set; }
        [DataMember(Order = 2)]
        public virtual int? Page { get; set; }
        [DataMember(Order = 3)]
        public virtual int? PageSize { get; set; }
    }
}
