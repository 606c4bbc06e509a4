/*
 * DELETE request naming one authentication token to expire, answered with only a ResponseStatus.
 * Its path is the same as the GET route of GetNewAuthenticationToken; the HTTP verb selects which
 * request type binds.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/user/authenticationtoken", "DELETE")]
	[Route("/v1/user/authenticationtoken", "DELETE")]
	[DataContract]
	[ComVisible(false)]
	public class ExpireAuthenticationToken : IReturn<ExpireAuthenticationTokenResponse>
	{
		[DataMember]
		public virtual string AuthenticationToken { get; set; }
	}

	[DataContract]
	[ComVisible(false)]
	public class ExpireAuthenticationTokenResponse : IZendaVoResponse
	{
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
	}

}
