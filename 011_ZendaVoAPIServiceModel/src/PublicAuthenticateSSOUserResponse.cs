/*
 * Response to the /public/sso POST that carries the matched SSO users; Results starts as an empty
 * list rather than null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public class PublicAuthenticateSSOUserResponse : BaseResponse
	{
		public PublicAuthenticateSSOUserResponse()
		{
			Results = new List<SSOUser>();
		}

		[DataMember]
		public virtual List<SSOUser> Results { get; set; }
	}
}
