/*
 * GET that lists the user groups of one collection, addressed by the Guid in its path. The reply
 * holds its own ResponseStatus instead of deriving from BaseResponse. Its constructor starts
 * UserGroups as an empty list, so a collection with no groups gives an empty list, not null.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/collections/{CollectionGuid}/usergroups", "GET")]
    public class GetCollectionUserGroups : IReturn<GetCollectionUserGroupsResponse>
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }
    }

    [DataContract]
    public class GetCollectionUserGroupsResponse
    {
        public GetCollectionUserGroupsResponse()
        {
            this.UserGroups = new List<UserGroup>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual List<UserGroup> UserGroups { get; set; }
    }
}
