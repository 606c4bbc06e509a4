/*
 * GET request that looks up a message by an external identifier, which comes from the query string
 * because the route has no placeholder; the matching Guid comes back as a nullable value.
 */
using System;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/messages/ext", "GET")]
	[DataContract]
    public class GetMessageExt: IReturn<GetMessageExtResponse>
    {
		[DataMember]
		public virtual string ExternalMessageId { get; set; }
}

	[DataContract]
	public class GetMessageExtResponse
	{
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual Guid? MessageGuid { get; set; }
	}
}
