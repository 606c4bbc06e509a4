/*
 * POST request carrying an email address, answered with only a ResponseStatus. The unversioned
 * route takes EmailAddress from the path, while the v1 route has no placeholder, so the address
 * must come from the body or query.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/public/users/{EmailAddress}/forgotpassword", "POST")]
	[Route("/v1/public/users/forgotpassword", "POST")]
	[DataContract]
	[ComVisible(false)]
	public class ForgotPassword : IReturn<ForgotPasswordResponse>
	{
		[DataMember]
		public virtual string EmailAddress { get; set; }
	}

	[DataContract]
	[ComVisible(false)]
	public class ForgotPasswordResponse : IZendaVoResponse
	{
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
	}

}
