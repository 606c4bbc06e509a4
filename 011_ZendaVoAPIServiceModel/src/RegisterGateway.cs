using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Takes only a display name; the guid comes back in the response.
	/// </summary>
	[Route("/gateways", "POST")]
	[DataContract]
	public class RegisterGateway : IReturn<RegisterGatewayResponse>
	{
		/// <summary>
		/// Gets or sets the display name of the Gateway.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		[DataMember]
		public virtual String Name { get; set; }
	}
}
