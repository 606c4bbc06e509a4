using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Message search filter. Every field is optional, and null or empty lists add no constraint.
    /// </summary>
    [ComVisible(false)]
    public class SearchMessagesFilter
    {
        //member variables
        public SearchMessagesFilter() 
        {
            // Lists start empty so an unset filter means no restriction on that dimension.
            this.Types = new List<string>();
            this.MessageGuids = new List<Guid>();
            this.SenderGuids = new List<Guid>();
            this.RecipientGuids = new List<Guid>();
            this.LabelGuids = new List<Guid>();
        }

        /// <summary>
        /// (Optional) This wild card search filter may be applied against message guids, sender, recipient, subject, body and content, and options.
        /// </summary>
        [DataMember]
        public virtual string SearchCriteria { get; set; }

        /// <summary>
        /// (Optional) This wild card search filter may be applied against message extension names
        /// </summary>
        [DataMember]
        public virtual String SearchExtensionNameCriteria { get; set; }

        /// <summary>
        /// (Optional) This wild card search filter may be applied against message extension values
        /// </summary>
        [DataMember]
        public virtual String SearchExtensionValueCriteria { get; set; }


        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to messages of a given type.
        /// 
        /// Values must be taken from the SearchType enum defined in the Meta namespace.
        /// </summary>
        [DataMember]
        public virtual List<string> Types { get; set; }

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to the matching message guids.
        /// </summary>
        [DataMember]
        public virtual List<Guid> MessageGuids { get; set; }

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to the messages from a campaign.
        /// </summary>
        [DataMember]
        public virtual Guid? CampaignGuid { get; set; }

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to the matching message sender.
        /// </summary>
        [DataMember]
        public virtual List<Guid> SenderGuids { get; set; }

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to any of the matching message recipients.
        /// </summary>
        [DataMember]
        public virtual List<Guid> RecipientGuids { get; set; }

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to the messages with this label.
        /// </summary>
        [DataMember]
        public virtual List<Guid> LabelGuids { get; set; }

        /// <summary>
        /// (Optional) Filter for messages with attachments only if it was created/modified after this date
        /// </summary>
        [DataMember]
        public virtual DateTime? EarliestDate { get; set; }

        /// <summary>
        /// (Optional) Filter for messages with attachments only if it was created/modified before this date
        /// </summary>
        [DataMember]
        public virtual DateTime? LatestDate { get; set; }
    }
}
