/*
 * GET request on a public path that takes a quick registration token from the query string and
 * answers with an EmailAddress and a ResponseStatus; neither type is visible to COM.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/public/users/quickregistration", "GET")]
	[DataContract]
	[ComVisible(false)]
	public class GetQuickRegistration : IReturn<GetQuickRegistrationResponse>
	{
		[DataMember]
		public virtual string QuickRegistrationToken { get; set; }
	}

	[DataContract]
	[ComVisible(false)]
	public class GetQuickRegistrationResponse : IZendaVoResponse
	{
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual string EmailAddress { get; set; }
	}

}
