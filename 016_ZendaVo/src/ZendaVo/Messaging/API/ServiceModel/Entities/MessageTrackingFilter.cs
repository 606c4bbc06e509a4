using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Query filter for tracking events. Every field is optional; null or empty lists add no
    /// constraint.
    /// </summary>
    [ComVisible(false)]
    public class MessageTrackingFilter
    {
        /// <summary>
        /// Lists start empty so an empty filter means no restriction by guid or type.
        /// </summary>
        public MessageTrackingFilter() 
        {
            this.MessageGuids = new List<Guid>();
            this.Types = new List<string>();
        }
        /// <summary>
        /// (Optional) To be used when querying for tracking for a subset of sent Message Guids.
        /// </summary>
        [DataMember]
        public virtual List<Guid> MessageGuids { get; set; }

        /// <summary>
        /// (Optional) The type of events to be returned. Truncated tracking report; type must be specified.
        /// </summary>
        [DataMember]
        public virtual List<string> Types { get; set; }

        /// <summary>
        /// (Optional) The time bounded beginning of an event's occurrence.
        /// </summary>
        [DataMember]
        public virtual DateTime? StartTime { get; set; }

        /// <summary>
        /// (Optional) The time bounded upper limit of an event's occurrence.
        /// </summary>
        [DataMember]
        public virtual DateTime? EndTime { get; set; }

        /// <summary>
        /// (Optional) The UserGuid that the event occurred against. Typically Recipient events or sharer/unsharer events.
        /// </summary>
        [DataMember]
        public virtual Guid? OwnerUserGuid { get; set; }

        /// <summary>
        /// (Optional)
        /// </summary>
        [DataMember]
        public virtual Guid? ActorUserGuid { get; set; }

        /// <summary>
        /// (Optional) The campaign that the event occurred in
        /// </summary>
        [DataMember]
        public virtual Guid? CampaignGuid { get; set; }

        /// <summary>
        /// (Optional) To be used when querying for message tracking for only the messages where receipts have been tracked
        /// </summary>
        [DataMember]
        public virtual bool? IgnoreSender { get; set; }
    }
}
