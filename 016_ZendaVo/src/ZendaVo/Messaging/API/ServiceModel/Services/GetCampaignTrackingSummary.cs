/*
 * GET request for the tracking data of the campaign whose Guid is in the path; the response pairs
 * one message summary with a list of per-attachment summaries.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/campaigns/{CampaignGuid}/tracking", "GET")]
	[DataContract]
    public class GetCampaignTrackingSummary: IReturn<GetCampaignTrackingSummaryResponse>
    {
		[DataMember]
		public virtual Guid CampaignGuid { get; set; }
}

	[DataContract]
	public class GetCampaignTrackingSummaryResponse
	{
		/// <summary>
		/// Only the attachment list is created up front; MessageTrackingSummary stays null until
		/// something assigns it.
		/// </summary>
		public GetCampaignTrackingSummaryResponse()
		{
			AttachmentTrackingSummaries = new List<CampaignAttachmentTrackingSummary>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual CampaignMessageTrackingSummary MessageTrackingSummary { get; set; }
		[DataMember]
		public virtual List<CampaignAttachmentTrackingSummary> AttachmentTrackingSummaries { get; set; }
	}
}
