/*
 * POSTs to start a campaign whose guid comes from the route. The reply is a StartCampaignResponse
 * holding only a ResponseStatus.
 */
using ServiceStack;
using System.Runtime.Serialization;
using System;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/campaigns/{CampaignGuid}/start", "POST")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StartCampaign : IReturn<StartCampaignResponse>
    {
        [DataMember]
        public virtual Guid CampaignGuid { get; set; }
    }

    [DataContract]
    public class StartCampaignResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
