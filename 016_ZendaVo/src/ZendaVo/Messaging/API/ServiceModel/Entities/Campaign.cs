using System;
using System.Collections.Generic;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Data carrier for a bulk-mailing campaign as the service sends and receives it. Mode and
    /// Status are plain strings, so nothing here checks them against their enums; an unknown value
    /// passes through unchanged.
    /// </summary>
    public class Campaign
    {
        //member variables
        public Campaign()
        {
            // The list is created here so callers can add attachment groups without a null check.
            // A deserializer may still assign null when the payload carries an explicit null.
            this.TemplateAttachmentGroups = new List<AttachmentGroup>();
        }

        /// <summary>
        /// A unique identifier used to identify a Campaign.
        /// </summary>
        public virtual Guid Guid { get; set; }

        /// <summary>
        /// A descriptive name assigned to this Campaign.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// A longer, more detailed description of the Campaign. 
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// The Campaign email sending mode. Can have one of the values defined by the CampaignMode enum.
        /// </summary>
        public virtual string Mode { get; set; }

        /// <summary>
        /// The time the Campaign was created.
        /// </summary>
        public virtual DateTime Created { get; set; }

        /// <summary>
        /// The current status of the campaign. Can have one of the values defined by the RecordStatus enum.
        /// </summary>
        public virtual string Status { get; set; }

        /// <summary>
        /// The Message that is sent to campaign recipients when launched.
        /// </summary>
        public virtual Guid? TemplateMessageGuid { get; set; }

        /// <summary>
        /// The list of Attachment groups that are uploaded to the campaign when launched.
        /// </summary>
        public virtual List<AttachmentGroup> TemplateAttachmentGroups { get; set; }
    }
}
