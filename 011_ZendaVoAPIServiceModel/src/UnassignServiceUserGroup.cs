/*
 * DELETE request that removes assignments of the service user group named in the route. Its three
 * GUID lists name the services, resellers and partners to detach.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/serviceusergroups/{ServiceUserGroupGuid}/assignments", "DELETE")]
    [DataContract]
    public class UnassignServiceUserGroup : IReturn<UnassignServiceUserGroupResponse>
    {
        /// <summary>
        /// The lists start empty, so a target kind that is left out is sent as an empty list rather
        /// than null.
        /// </summary>
        public UnassignServiceUserGroup()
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
}
