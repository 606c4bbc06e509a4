using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// One DTO serves POST, PUT and DELETE on the same reseller–collection pair.
	/// </summary>
	[Route("/resellers/{ResellerGuid}/collectionaccess/{CollectionGuid}", "POST"),
		Route("/resellers/{ResellerGuid}/collectionaccess/{CollectionGuid}", "PUT"),
		Route("/resellers/{ResellerGuid}/collectionaccess/{CollectionGuid}", "DELETE")]
	[DataContract]
	public class ResellerCollectionAccess : IReturn<ResellerCollectionAccessResponse>
	{
		/// <summary>
		/// Gets or sets the reseller's unique resource identifier.
		/// </summary>
		/// <value>
		/// The reseller's unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid ResellerGuid { get; set; }

		/// <summary>
		/// Gets or sets the collection's unique resource identifier.
		/// </summary>
		/// <value>
		/// The collection's unique resource identifier.
		/// </value>		
		[DataMember]
		public virtual Guid CollectionGuid { get; set; }

		/// <summary>
		/// Gets or sets boolean flag that sets collection to default for a site.
		/// </summary>
		/// <value>
		/// The flag for default collection for site.
		/// </value>
		[DataMember]
		public virtual Boolean? IsDefaultCollectionForSite { get; set; }
	}
}
