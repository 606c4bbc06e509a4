/*
 * POSTs to start a report for a campaign. Unlike the other campaign calls, its response returns a
 * CampaignReportGuid along with the ResponseStatus.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/campaigns/{CampaignGuid}/report", "POST")]
    [DataContract]
    public class StartCampaignReport : IReturn<StartCampaignReportResponse>
    {
        [DataMember]
        public virtual Guid CampaignGuid { get; set; }
    }

    [DataContract]
    public class StartCampaignReportResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual Guid CampaignReportGuid { get; set; }
    }
}
