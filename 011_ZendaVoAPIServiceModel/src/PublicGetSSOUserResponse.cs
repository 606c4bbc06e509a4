/*
 * Response to PublicGetSSOUser; Results starts as an empty list, and Count is a separate field
 * rather than being derived from Results.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public class PublicGetSSOUserResponse : BaseResponse
	{
		public PublicGetSSOUserResponse()
		{
			Results = new List<SSOUser>();
		}

		[DataMember]
		public virtual List<SSOUser> Results { get; set; }

		[DataMember]
		public virtual Int32 Count { get; set; }
	}
}
