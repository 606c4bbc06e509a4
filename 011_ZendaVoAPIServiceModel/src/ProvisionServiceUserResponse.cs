using System;
using System.Linq;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents a response from a <see cref="ProvisionServiceUser"/> request.
	/// </summary>
	[DataContract]
	public class ProvisionServiceUserResponse : BaseResponse
	{
		/// <summary>
		/// Gets the service user's unique resource identifier that has been provisioned.
		/// </summary>
		/// <value>
		/// The service user identifier.
		/// </value>
		[DataMember]
		public virtual Guid ServiceUserGuid { get; set; }
	}
}
