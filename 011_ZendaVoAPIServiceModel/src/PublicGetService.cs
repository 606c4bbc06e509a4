/*
 * GET request DTO with two routes: /public/services/{ServiceGuid} binds the GUID from the path,
 * while /public/services/single leaves it unbound and ServiceCode comes from the query.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	[Route("/public/services/{ServiceGuid}", "GET")]
	[Route("/public/services/single", "GET")]
	[DataContract]
	public class PublicGetService : IReturn<PublicGetServiceResponse>
	{
		[DataMember]
		public virtual Guid? ServiceGuid { get; set; }

		[DataMember]
		public virtual String ServiceCode { get; set; }
	}
}
