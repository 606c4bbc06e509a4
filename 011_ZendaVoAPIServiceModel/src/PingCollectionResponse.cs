using System;
using System.Linq;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents a response from pinging a collection.
	/// </summary>
	[DataContract]
	public class PingCollectionResponse : BaseResponse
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
		/// Gets or sets the directory version.
		/// </summary>
		/// <value>
		/// The directory version.
		/// </value>
		[DataMember]
		public virtual String DirectoryVersion { get; set; }

		/// <summary>
		/// Gets or sets the site version.
		/// </summary>
		/// <value>
		/// The site version.
		/// </value>
		[DataMember]
		public virtual String SiteVersion { get; set; }

		/// <summary>
		/// Gets or sets the collection version.
		/// </summary>
		/// <value>
		/// The collection version.
		/// </value>
		[DataMember]
		public virtual String CollectionVersion { get; set; }
	}
}
