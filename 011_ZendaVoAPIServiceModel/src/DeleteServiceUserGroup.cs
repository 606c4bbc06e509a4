/*
 * DELETE request for one service user group, addressed by the Guid in its path. Unlike the other
 * delete replies, its response declares its own ResponseStatus instead of deriving from
 * BaseResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/serviceusergroups/{ServiceUserGroupGuid}", "DELETE")]
    public class DeleteServiceUserGroup : IReturn<DeleteServiceUserGroupResponse>
    {
        [DataMember]
        public virtual Guid ServiceUserGroupGuid { get; set; }
    }


    [DataContract]
    public class DeleteServiceUserGroupResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
