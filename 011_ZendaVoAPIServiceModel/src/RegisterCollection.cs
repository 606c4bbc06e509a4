using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Request to register a collection
	/// </summary>
	[Route("/resellers/{ResellerGuid}/collections", "POST")]
	[DataContract]
	public class RegisterCollection : IReturn<RegisterCollectionResponse>
	{
		/// <summary>
		/// Gets or sets the unique resource identifier for the reseller with which the collection is associated.
		/// </summary>
		/// <value>
		/// The reseller unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid ResellerGuid { get; set; }

		/// <summary>
		/// Gets or sets the unique resource identifier for the site with which the collection is associated.
		/// </summary>
		/// <value>
		/// The site unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid SiteGuid { get; set; }

		/// <summary>
		/// Gets or sets the display name of the region for the Collection.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		[DataMember]
		public virtual String Name { get; set; }

		/// <summary>
		/// Gets or sets the code of the collection.
		/// </summary>
		/// <value>
		/// The collection code.
		/// </value>
		[DataMember]
		public virtual String CollectionCode { get; set; }

		/// <summary>
		/// Gets or sets the Services API base URL.
		/// </summary>
		/// <value>
		/// The Services API base URL.
		/// </value>
		[DataMember]
		public virtual String ServicesApiBaseUrl { get; set; }
	}
}
