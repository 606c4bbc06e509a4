/*
 * GET request that returns a new authentication token string, optionally limited to a maximum
 * number of days. It shares its path with ExpireAuthenticationToken, which uses DELETE.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/user/authenticationtoken", "GET")]
	[Route("/v1/user/authenticationtoken", "GET")]
	[DataContract]
	[ComVisible(false)]
	public class GetNewAuthenticationToken : IReturn<GetNewAuthenticationTokenResponse>
	{
		/// <summary>
		/// Nullable, so this is null when the client sends no limit.
		/// </summary>
		[DataMember]
		public virtual int? AuthenticationTokenMaxDays { get; set; }
	}

	[DataContract]
	[ComVisible(false)]
	public class GetNewAuthenticationTokenResponse : IZendaVoResponse
	{
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual string AuthenticationToken { get; set; }
	}

}
