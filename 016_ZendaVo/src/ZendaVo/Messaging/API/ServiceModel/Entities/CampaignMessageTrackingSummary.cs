using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Adds the send count to the per-message tracking totals, so one object carries both what was
    /// sent and what recipients did with it.
    /// </summary>
    public class CampaignMessageTrackingSummary : MessageTrackingSummary
    {
        /// <summary>
        /// The total number of message send actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalSent { get; set; }
    }
}
