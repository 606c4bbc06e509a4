/*
 * POSTs to stop the campaign named in the route, the counterpart of StartCampaign. The reply holds
 * only a ResponseStatus.
 */
using ServiceStack;
using System.Runtime.Serialization;
using System;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/campaigns/{CampaignGuid}/stop", "POST")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StopCampaign : IReturn<StopCampaignResponse>
    {
        [DataMember]
        public virtual Guid CampaignGuid { get; set; }
    }

    [DataContract]
    public class StopCampaignResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
