/*
 * Paged GET request for campaign report summaries, optionally narrowed to one campaign, whose
 * response echoes the paging figures next to the page of results.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/campaigns/reports", "GET")]
	[DataContract]
    public class GetCampaignReports: IReturn<GetCampaignReportsPagedResponse>
    {
		/// <summary>
		/// Page, PageSize and CampaignGuid are nullable, so each is null when the client leaves it
		/// out of the request.
		/// </summary>
		[DataMember]
		public virtual int? Page { get; set; }
		[DataMember]
		public virtual int? PageSize { get; set; }
		[DataMember]
		public virtual Guid? CampaignGuid { get; set; }
}

	[DataContract]
	public class GetCampaignReportsPagedResponse
	{
		public GetCampaignReportsPagedResponse()
		{
			Results = new List<CampaignReportSummary>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		/// <summary>
		/// The paging figures are plain ints, so they always serialize and read 0 when nothing sets
		/// them.
		/// </summary>
		[DataMember]
		public virtual int PageSize { get; set; }
		[DataMember]
		public virtual int TotalPages { get; set; }
		[DataMember]
		public virtual int TotalItems { get; set; }
		[DataMember]
		public virtual int CurrentPage { get; set; }
		[DataMember]
		public virtual List<CampaignReportSummary> Results { get; set; }
	}
}
