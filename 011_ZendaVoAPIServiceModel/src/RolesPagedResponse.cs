/*
 * One page of roles with paging metadata; PageSize, TotalPages, TotalItems and CurrentPage are
 * plain values set by whoever builds the response and are not computed from Results.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class RolesPagedResponse : BaseResponse
    {
		public RolesPagedResponse()
		{
			// Results starts empty, so an empty page serializes as an empty list rather than null.
			Results = new List<Role>();
		}

        [DataMember]
        public virtual Int32 PageSize { get; set; }

        [DataMember]
        public virtual Int32 TotalPages { get; set; }

        [DataMember]
        public virtual Int32 TotalItems { get; set; }

        [DataMember]
        public virtual Int32 CurrentPage { get; set; }

		[DataMember]
        public virtual List<Role> Results { get; set; }
    }
}
