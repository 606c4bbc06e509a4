/*
 * POST request DTO that provisions a service through the gateway named in the route; GatewayGuid
 * comes from the path, while ResellerGuid and Domain come from the body.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Provisions a new service from a gateway.
	/// </summary>
	[Route("/gateways/{GatewayGuid}/service", "POST")]
	[DataContract]
	public class ProvisionGatewayService : IReturn<ProvisionGatewayServiceResponse>
	{
		/// <summary>
		/// Bound from the {GatewayGuid} route segment.
		/// </summary>
		[DataMember]
		public virtual Guid GatewayGuid { get; set; }
		[DataMember]
		public virtual Guid ResellerGuid { get; set; }
		[DataMember]
		public virtual String Domain { get; set; }
	}
}
