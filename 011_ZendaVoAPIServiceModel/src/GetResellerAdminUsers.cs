/*
 * Lists the admin users of a reseller page by page; ResellerGuid comes from the path, and an unset
 * Page or PageSize stays null rather than zero.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/resellers/{ResellerGuid}/users", "GET")]
    [DataContract]
    public class GetResellerAdminUsers : IReturn<AdminUsersPagedResponse>, IPagingRequest
    {
        [DataMember(Order=1)]
        public virtual Guid ResellerGuid { get; set; }
        [DataMember(Order = 2)]
        public virtual int? Page { get; set; }
        [DataMember(Order = 3)]
        public virtual int? PageSize { get; set; }
    }
}
