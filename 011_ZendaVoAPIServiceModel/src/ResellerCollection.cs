using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents a reseller-collection mapping response.
	/// </summary>
	[DataContract]
	public class ResellerCollection : Collection
	{
		/// <summary>
		/// Gets or sets whether the collection is the default collection for a site.
		/// </summary>
		/// <value>
		/// A value indicating whether the collection is a default collection for its site.
		/// </value>
		[DataMember]
		public virtual Boolean IsDefaultCollectionForSite { get; set; }
	}
}
