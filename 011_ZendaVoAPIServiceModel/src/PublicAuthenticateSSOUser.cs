/*
 * POST request DTO for /public/sso that carries an email address and password, plus optional
 * service, collection or site identifiers, and returns PublicAuthenticateSSOUserResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	[Route("/public/sso", "POST")]
	[DataContract]
	public class PublicAuthenticateSSOUser : IReturn<PublicAuthenticateSSOUserResponse>
	{
		[DataMember]
		public virtual Guid? ServiceGuid { get; set; }

		[DataMember]
		public virtual Guid? CollectionGuid { get; set; }

		[DataMember]
		public virtual Guid? SiteGuid { get; set; }

		[DataMember]
		public virtual String EmailAddress { get; set; }

		[DataMember]
		public virtual String Password { get; set; }
	}
}
