/*
 * Renames or redescribes the campaign given in the route through PUT. The reply holds only a
 * ResponseStatus.
 */
using ServiceStack;
using System.Runtime.Serialization;
using System;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/campaigns/{CampaignGuid}", "PUT")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UpdateCampaign : IReturn<UpdateCampaignResponse>
    {
        [DataMember]
        public virtual Guid CampaignGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }
    }

    [DataContract]
    public class UpdateCampaignResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
