/*
 * Paged GET of a partner's admin users. PartnerGuid binds from the path, and the nullable Page and
 * PageSize meet IPagingRequest and come from the query string.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/partners/{PartnerGuid}/users", "GET")]
    public class GetPartnerAdminUsers : IReturn<AdminUsersPagedResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }
}
