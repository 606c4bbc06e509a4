/*
 * Parameterless GET for tracking counts. The response holds two optional unread totals plus
 * separate label count lists for messages, attachments and e-signatures.
 */
using System.Collections.Generic;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/tracking/counts", "GET")]
	[DataContract]
    public class GetCounts: IReturn<GetCountsResponse>
    {
    }

	[DataContract]
	public class GetCountsResponse
	{
		/// <summary>
		/// Each label list begins empty, so callers can iterate without null checks.
		/// </summary>
		public GetCountsResponse()
		{
			MessageLabelCounts = new List<LabelCount>();
			AttachmentLabelCounts = new List<LabelCount>();
			ESignatureLabelCounts = new List<LabelCount>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		/// <summary>
		/// The unread counts are nullable, so they stay null when not set, whereas a plain int
		/// would read 0.
		/// </summary>
		[DataMember]
		public virtual int? UnreadInboxFolderCount { get; set; }
		[DataMember]
		public virtual int? InboxSystemLabelUnreadCount { get; set; }
		[DataMember]
		public virtual List<LabelCount> MessageLabelCounts { get; set; }
		[DataMember]
		public virtual List<LabelCount> AttachmentLabelCounts { get; set; }
		[DataMember]
		public virtual List<LabelCount> ESignatureLabelCounts { get; set; }
	}
}
