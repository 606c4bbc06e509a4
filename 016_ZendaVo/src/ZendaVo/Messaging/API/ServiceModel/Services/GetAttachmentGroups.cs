/*
 * GET request that lists the attachment groups of the campaign whose Guid is in the path.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/attachments/groups/{CampaignGuid}", "GET")]
	[DataContract]
    public class GetAttachmentGroups: IReturn<GetAttachmentGroupsResponse>
    {
		[DataMember]
		public virtual Guid CampaignGuid { get; set; }
}

	public class GetAttachmentGroupsResponse
	{
		/// <summary>
		/// Starting with an empty list means a response built without any groups still sends an
		/// empty array, so callers need no null check before iterating.
		/// </summary>
		public GetAttachmentGroupsResponse()
		{
			AttachmentGroups = new List<AttachmentGroup>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual List<AttachmentGroup> AttachmentGroups { get; set; }
	}
}
