/*
 * Fetches one service user group by the GUID in the path; the response reuses
 * ServiceUserGroupDetails and adds a ResponseStatus member for error details.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/serviceusergroups/{ServiceUserGroupGuid}", "GET")]
    [DataContract]
    public class GetServiceUserGroup : IReturn<GetServiceUserGroupResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceUserGroupGuid { get; set; }
    }

	[DataContract]
	public class GetServiceUserGroupResponse : ServiceUserGroupDetails
	{
		[DataMember(Order = 1)]
		public virtual ResponseStatus ResponseStatus { get; set; }
	}
}
