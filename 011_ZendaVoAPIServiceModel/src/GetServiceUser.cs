/*
 * Looks up one user of a service by ServiceUserGuid or EmailAddress, both optional in the type;
 * the /single suffix gives it a path distinct from the paged GetServiceUsers route.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/users/single", "GET")]
    [DataContract]
	[ApiResponse (Description="Both ServiceUserGuid and EmailAddress are empty.", 
					StatusCode=400)]
	[ApiResponse (Description="Both ServiceUserGroupGuid and ServiceUserGroupType are empty.", 
					StatusCode=400)]
	[ApiResponse (Description="ServiceUserGroupGuid identifies a group whose type does not match ServiceUserGroupType.", 
					StatusCode=400)]
    public class GetServiceUser : IReturn<ServiceUserResponse>
    {
		[DataMember (Order = 1)]
		public virtual Guid ServiceGuid { get; set; }
        [DataMember(Order=2)]
        public virtual Guid? ServiceUserGuid { get; set; }
        [DataMember(Order=3)]
        public virtual String EmailAddress { get; set; }
    }
}
