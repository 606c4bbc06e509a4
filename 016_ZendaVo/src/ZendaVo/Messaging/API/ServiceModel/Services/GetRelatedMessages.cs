/*
 * GET request that lists the messages linked to one attachment, whose Guid binds from the path.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/attachments/{AttachmentGuid}/messages", "GET")]
	[DataContract]
    public class GetRelatedMessages: IReturn<GetRelatedMessagesResponse>
    {
		[DataMember]
		public virtual Guid AttachmentGuid { get; set; }
}

	[DataContract]
	public class GetRelatedMessagesResponse
	{
		/// <summary>
		/// RelatedMessages begins empty, so an attachment linked to no messages still yields an
		/// empty list rather than null.
		/// </summary>
		public GetRelatedMessagesResponse()
		{
			RelatedMessages = new List<MessageSummary>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual List<MessageSummary> RelatedMessages { get; set; }
	}
}
