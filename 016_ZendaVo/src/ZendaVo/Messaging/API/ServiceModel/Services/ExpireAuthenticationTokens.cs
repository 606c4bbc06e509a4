/*
 * DELETE request with no parameters on the plural tokens path, answered with only a
 * ResponseStatus; unlike ExpireAuthenticationToken, it names no single token.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/user/authenticationtokens", "DELETE")]
	[Route("/v1/user/authenticationtokens", "DELETE")]
	[DataContract]
	[ComVisible(false)]
	public class ExpireAuthenticationTokens : IReturn<ExpireAuthenticationTokensResponse>
	{
	}

	[DataContract]
	[ComVisible(false)]
	public class ExpireAuthenticationTokensResponse : IZendaVoResponse
	{
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
	}
}
