/*
 * Lists users of a service a page at a time, keyed by ServiceGuid or ServiceCode, with group GUID,
 * group type and Token as further inputs; the response carries paging counters and a ServiceUser
 * list.
 */
using System;
using System.Collections.Generic;
using MelraRia.SS.ServiceModel.Common.Paging;
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/users", "GET")]
    [Route("/services/single/users", "GET")]
    [DataContract]
    [ApiResponse (Description=
						"ServiceUserGroupGuid identifies a group whose type does not " 
                     + "match ServiceUserGroupType.", StatusCode=400)]
    public class GetServiceUsers : IReturn<GetServiceUsersResponse>, IPagingRequest
    {
		[DataMember (Order=1)]
		public virtual Guid? ServiceGuid { get; set; }

		[DataMember (Order=2)]
		public virtual String ServiceCode { get; set; }

        [DataMember(Order=3)]		
		public virtual Guid? ServiceUserGroupGuid { get; set; }

        [DataMember(Order=4)]		
		public virtual String ServiceUserGroupType { get; set; }

        [DataMember(Order=5)]		
		public virtual String Token { get; set; }

        [DataMember(Order=6)]		
		public virtual int? Page { get; set; }

        [DataMember(Order=7)]		
		public virtual int? PageSize { get; set; }
    }


    [DataContract]
    public class GetServiceUsersResponse: BaseResponse {
        /// <summary>
        /// Results starts empty, so a page with no users holds an empty list, not null.
        /// </summary>
        public GetServiceUsersResponse () {
            this.Results = new List<ServiceUser> ();
        }

        [DataMember (Order = 1)]
        public virtual int PageSize { get; set; }

        [DataMember (Order = 2)]
        public virtual int TotalPages { get; set; }

        [DataMember (Order = 3)]
        public virtual int TotalItems { get; set; }

        [DataMember (Order = 4)]
        public virtual int CurrentPage { get; set; }

        [DataMember (Order = 5)]
        public virtual List<ServiceUser> Results { get; set; }
    }
}
