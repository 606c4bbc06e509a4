/*
 * Lists the user groups of a service, with a ServiceUserGroupType string as a second input; that
 * type is free text here, not an enum.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/serviceusergroups", "GET")]
    [DataContract]
    public class GetServiceServiceUserGroups : IReturn<GetServiceServiceUserGroupsResponse>
    {
        [DataMember(Order = 1)]
        public virtual Guid ServiceGuid { get; set; }
        [DataMember(Order = 2)]
        public virtual string ServiceUserGroupType { get; set; }
    }

    [DataContract]
    public class GetServiceServiceUserGroupsResponse : BaseResponse
    {
        /// <summary>
        /// ServiceUserGroups starts empty, so a response with no groups holds an empty list, not
        /// null.
        /// </summary>
        public GetServiceServiceUserGroupsResponse()
        {
            this.ServiceUserGroups = new List<ServiceUserGroup>();
        }

        [DataMember(Order = 1)]
        public virtual List<ServiceUserGroup> ServiceUserGroups { get; set; }
    }
}
