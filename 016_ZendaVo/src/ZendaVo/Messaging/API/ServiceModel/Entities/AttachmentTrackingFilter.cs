/*
 * Criteria for querying attachment tracking events: attachment and group guids, event types, a
 * time window, owner, actor, campaign, and two optional switches. The nullable members may be left
 * null, and the lists start empty. The shown code does not say how the query treats an empty list
 * or a null value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    [ComVisible(false)]
    public class AttachmentTrackingFilter
    {
        [DataMember]
        public virtual List<Guid> AttachmentGuids { get; set; }

        [DataMember]
        public virtual List<string> Types { get; set; }

        [DataMember]
        public virtual DateTime? StartTime { get; set; }

        [DataMember]
        public virtual DateTime? EndTime { get; set; }

        [DataMember]
        public virtual Guid? OwnerUserGuid { get; set; }

        [DataMember]
        public virtual Guid? ActorUserGuid { get; set; }

        [DataMember]
        public virtual Guid? CampaignGuid { get; set; }

        [DataMember]
        public virtual List<Guid> AttachmentGroupGuids { get; set; }

        [DataMember]
        public virtual bool? IgnoreUploader { get; set; }

        [DataMember]
        public virtual bool? OriginalParticipantsOnly { get; set; }

        /// <summary>
        /// The three lists are created empty so that callers can add guids or types directly.
        /// StartTime, EndTime and the other nullable filters stay null unless set.
        /// </summary>
        public AttachmentTrackingFilter()
        {
            AttachmentGuids = new List<Guid>();
            Types = new List<string>();
            AttachmentGroupGuids = new List<Guid>();
        }
    }
}
