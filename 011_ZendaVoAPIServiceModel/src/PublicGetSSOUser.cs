/*
 * GET request DTO for /public/sso that looks up SSO users by email address, scoped by optional
 * service, collection or site identifiers.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	[Route("/public/sso", "GET")]
	[DataContract]
	public class PublicGetSSOUser : IReturn<PublicGetSSOUserResponse>
	{
		[DataMember]
		public virtual Guid? ServiceGuid { get; set; }

		[DataMember]
		public virtual Guid? CollectionGuid { get; set; }

		[DataMember]
		public virtual Guid? SiteGuid { get; set; }

		[DataMember]
		public virtual String EmailAddress { get; set; }
	}
}
