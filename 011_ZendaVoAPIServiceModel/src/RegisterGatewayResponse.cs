using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Gives the guid assigned to the new gateway.
	/// </summary>
	[DataContract]
	public class RegisterGatewayResponse : BaseResponse
	{
		/// <summary>
		/// Gets the gateways's unique resource identifier that has been registered.
		/// </summary>
		/// <value>
		/// The gateway's unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid GatewayGuid { get; set; }
	}
}
