using System.Linq;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents a response from a <see cref="ProvisionGatewayService"/> request.
	/// </summary>
	[DataContract]
	public class ProvisionGatewayServiceResponse : BaseResponse
	{

	}
}
