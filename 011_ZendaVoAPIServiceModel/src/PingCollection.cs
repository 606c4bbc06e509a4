/*
 * GET request DTO that pings one collection; ServiceStack fills CollectionGuid from the route path
 * and replies with PingCollectionResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Pings the specified collection.
	/// </summary>
	[Route("/collections/{CollectionGuid}/ping", "GET")]
	[DataContract]
	public class PingCollection : IReturn<PingCollectionResponse>
	{
		[DataMember]
		public virtual Guid CollectionGuid { get; set; }
	}
}
