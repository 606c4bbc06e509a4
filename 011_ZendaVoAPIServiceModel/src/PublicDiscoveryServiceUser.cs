using System;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel.Enumerations;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Retrieves a list of service users with email address and password supplied.  
	/// If the email address is supplied without a password, then all service users with 
	/// that email address is returned.  Otherwise, the service user whose email address 
	/// and password match those supplied in the request is returned.  At least one of the 
	/// service guid, collection guid or site guid must be provided.
	/// </summary>
	[Route("/public/discovery", "GET")]
	[Route("/public/discovery", "POST")]
	[DataContract]
	public class PublicDiscoveryServiceUser : IReturn<PublicDiscoveryServiceUserResponse>
	{
		/// <summary>
		/// Gets or sets the unique resource identifier for the service.
		/// </summary>
		/// <value>
		/// The service unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid? ServiceGuid { get; set; }

		/// <summary>
		/// Gets or sets the unique resource identifier for the collection.
		/// </summary>
		/// <value>
		/// The collection unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid? CollectionGuid { get; set; }

		/// <summary>
		/// Gets or sets the unique resource identifier for the site.
		/// </summary>
		/// <value>
		/// The site unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid? SiteGuid { get; set; }

		/// <summary>
		/// Gets or sets an email address.
		/// </summary>
		/// <value>
		/// The email address.
		/// </value>
		[DataMember]
		public virtual String EmailAddress { get; set; }

		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		/// <value>
		/// The password.
		/// </value>
		[DataMember]
		public virtual String Password { get; set; }
	}
}
