using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents a response to pinging the service.
	/// </summary>
	[DataContract]
	public class PingResponse : BaseResponse
	{
		/// <summary>
		/// Gets or sets the timestamp.
		/// </summary>
		/// <value>
		/// The timestamp.
		/// </value>
		[DataMember]
		public virtual DateTime Timestamp { get; set; }

		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <value>
		/// The version.
		/// </value>
		[DataMember]
		public virtual String Version { get; set; }
	}
}
