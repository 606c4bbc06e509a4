/*
 * DELETE request DTO that resets one image of a service, with ServiceGuid and ImageType both bound
 * from the route path.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	[Route("/services/{ServiceGuid}/images/{ImageType}", Verbs="DELETE")]
	public class ResetServiceImage : IReturn<ResetServiceImageResponse>
	{
		[DataMember]
		public virtual Guid ServiceGuid { get; set; }

		[DataMember]
		public virtual String ImageType { get; set; }
	}
}
