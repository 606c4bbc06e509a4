/*
 * Pages through all roles; with no key in the route, Page and PageSize are the only inputs, at
 * member orders 1 and 2.
 */
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/roles", "GET")]
    [DataContract]
    public class GetRoles : IReturn<RolesPagedResponse>, IPagingRequest
    {
        [DataMember(Order = 1)]
        public virtual int? Page { get; set; }
        [DataMember(Order = 2)]
        public virtual int? PageSize { get; set; }
    }

}
