/*
 * Request put to a service user group's assignments route with lists of service, reseller and
 * partner ids; the reply carries only a status.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    [Route("/serviceusergroups/{ServiceUserGroupGuid}/assignments", "PUT")]
    public class AssignServiceUserGroup : IReturn<AssignServiceUserGroupResponse>
    {
        /// <summary>
        /// All three lists start empty so a client can fill only the ones it needs and leave the
        /// others as empty lists, never null.
        /// </summary>
        public AssignServiceUserGroup()
        {
            ServiceGuids = new List<Guid>();
            ResellerGuids = new List<Guid>();
            PartnerGuids = new List<Guid>();
        }

        [DataMember]
        public virtual Guid ServiceUserGroupGuid { get; set; }

        [DataMember]
        public virtual List<Guid> ServiceGuids { get; set; }

        [DataMember]
        public virtual List<Guid> ResellerGuids { get; set; }

        [DataMember]
        public virtual List<Guid> PartnerGuids { get; set; }
    }

    [DataContract]
    public class AssignServiceUserGroupResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
