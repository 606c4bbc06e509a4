/*
 * GET request DTO that pings one site; ServiceStack binds SiteGuid from the route path and returns
 * PingSiteResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Pings the specified site.
	/// </summary>
	[Route("/sites/{SiteGuid}/ping", "GET")]
	[DataContract]
	public class PingSite : IReturn<PingSiteResponse>
	{
		[DataMember]
		public virtual Guid SiteGuid { get; set; }
	}
}
