/*
 * GET request for one conversation by the Guid in its path, with three optional flags naming which
 * sections the caller asks for: message summaries, attachment summaries and members. The response
 * has an owner slot plus three lists.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/conversations/{ConversationGuid}", "GET")]
	[DataContract]
    public class GetConversation: IReturn<GetConversationResponse>
    {
		[DataMember]
		public virtual Guid ConversationGuid { get; set; }
		/// <summary>
		/// The flags are nullable, so an omitted flag arrives as null, which is distinct from an
		/// explicit false.
		/// </summary>
		[DataMember]
		public virtual bool? ReturnMessageSummaries { get; set; }
		[DataMember]
		public virtual bool? ReturnAttachmentSummaries { get; set; }
		[DataMember]
		public virtual bool? ReturnConversationMembers { get; set; }
}

	[DataContract]
	public class GetConversationResponse
	{
		/// <summary>
		/// All three lists start empty, so a section left unfilled serializes as an empty array,
		/// not null.
		/// </summary>
		public GetConversationResponse()
		{
			MessageSummaries = new List<MessageSummary>();
			AttachmentSummaries = new List<AttachmentSummary>();
			ConversationMembers = new List<Contact>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual Contact ConversationOwner { get; set; }
		[DataMember]
		public virtual List<MessageSummary> MessageSummaries { get; set; }
		[DataMember]
		public virtual List<AttachmentSummary> AttachmentSummaries { get; set; }
		[DataMember]
		public virtual List<Contact> ConversationMembers { get; set; }
	}
}
