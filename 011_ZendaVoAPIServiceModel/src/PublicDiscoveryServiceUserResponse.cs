using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents the response for public requests made on service users.
	/// </summary>
	[DataContract]
	public class PublicDiscoveryServiceUserResponse : BaseResponse
	{
		/// <summary>
		/// Starts empty so that serializing the response never gives null Results.
		/// </summary>
		public PublicDiscoveryServiceUserResponse()
		{
			Results = new List<SSOUser>();
		}

		[DataMember]
		public virtual List<SSOUser> Results { get; set; }

		/// <summary>
		/// Set by the service separately from Results, so the two are not tied together by this
		/// type.
		/// </summary>
		[DataMember]
		public virtual Int32 Count { get; set; }
	}
}
