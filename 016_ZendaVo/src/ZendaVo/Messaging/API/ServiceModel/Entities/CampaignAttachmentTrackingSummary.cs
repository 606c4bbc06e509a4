using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Per-attachment-group action counts for a campaign. Each total is a separate counter, so one
    /// attachment can add to several of them, and none is derived from another.
    /// </summary>
    public class CampaignAttachmentTrackingSummary
    {
        /// <summary>
        /// The attachment group that this summary describes.
        /// </summary>
        [DataMember]
        public virtual Guid AttachmentGroupGuid { get; set; }

        /// <summary>
        /// The total number of attachment download actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalDownloaded { get; set; }

        /// <summary>
        /// The total number of attachment reviewed actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalReviewed { get; set; }

        /// <summary>
        /// The total number of attachment previewed actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalPreviewed { get; set; }
        
        /// <summary>
        /// The total number of attachment print actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalPrinted { get; set; }

        /// <summary>
        /// The total number of signed attachment actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalEsigned { get; set; }

        /// <summary>
        /// The total number of signed declined actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalEsignDeclined { get; set; }

        /// <summary>
        /// The total number of attachment reminded actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalReminded { get; set; }
    }
}
