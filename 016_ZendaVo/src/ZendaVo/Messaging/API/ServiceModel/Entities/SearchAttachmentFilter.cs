using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Attachment search filter. Every field is optional, and null or empty lists add no
    /// constraint.
    /// </summary>
    [ComVisible(false)]
    public class SearchAttachmentFilter
    {
        //member variables
        public SearchAttachmentFilter() 
        {
            // All lists start empty, meaning no restriction on that dimension.
            this.Associations = new List<string>();
            this.AttachmentGuids = new List<Guid>();
            this.Types = new List<string>();
            this.UploaderGuids = new List<Guid>();
            this.RecipientGuids = new List<Guid>(); //user guid
            this.AttachmentGroupGuids = new List<Guid>();
            this.LabelGuids = new List<Guid>();
        }

        /// <summary>
        /// (Optional) A list of values to explicitly define the search scope. These values will be used 
        /// as a logical or criteria to search the inbox, sent, or archive folders contents for files.
        /// 
        /// Values must be taken from the SearchAssociation enum defined in the Meta namespace.
        /// </summary>
        [DataMember]
        public virtual List<string> Associations { get; set; }

        /// <summary>
        /// (Optional) This wild card search filter may be applied against attachment guids, message sender, recipients, subject, and body.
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
        /// (Optional) This is an explicit filter to restrict the search activity to an exact set of attachment guids.
        /// </summary>
        [DataMember]
        public virtual List<Guid> AttachmentGuids { get; set; }

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to a given set of attachment types.
        /// 
        /// Values must be taken from the SearchType enum defined in the Meta namespace.
        /// </summary>
        [DataMember]
        public virtual List<string> Types { get; set; }

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to the attachments uploaded by senders.
        /// </summary>
        [DataMember]
        public virtual List<Guid> UploaderGuids { get; set; } //user guid

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to the attachments uploaded by recipients.
        /// </summary>
        [DataMember]
        public virtual List<Guid> RecipientGuids { get; set; } //user guid

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to the attachments uploaded in a campaign.
        /// </summary>
        [DataMember]
        public virtual Guid? CampaignGuid { get; set; }

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to the attachments uploaded in a campaign.
        /// </summary>
        [DataMember]
        public virtual List<Guid> AttachmentGroupGuids { get; set; }

        /// <summary>
        /// (Optional) This is a fixed filter to restrict the search activity to the attachments with this label.
        /// </summary>
        [DataMember]
        public virtual List<Guid> LabelGuids { get; set; }

        /// <summary>
        /// (Optional) The hash algorithm with which the value below was generated. 
        /// Valid values can be found within the AttachmentHashAlgorithm entity.
        /// </summary>
        [DataMember]
        public virtual string HashAlgorithm { get; set; }

        /// <summary>
        /// (Optional) Filters the attachment search results so only attachments matching the specified hash are returned.
        /// </summary>
        [DataMember]
        public virtual string HashValue { get; set; }

        /// <summary>
        /// (Optional) Include any attachment that has been signed by the requester.
        /// </summary>
        [DataMember]
        public virtual bool? SignedByMe { get; set; }

        /// <summary>
        /// (Optional) Include any attachment that has not yet been signed by the requester.
        /// </summary>
        [DataMember]
        public virtual bool? NotYetSignedByMe { get; set; }

        /// <summary>
        /// (Optional) Attachments must have a Signature_Scope of "Max".
        /// </summary>
        [DataMember]
        public virtual bool? CompleteEsignaturesOnly { get; set; }

        /// <summary>
        /// (Optional) Attachments must not have a Signature_Scope of "Max".
        /// </summary>
        [DataMember]
        public virtual bool? IncompleteEsignaturesOnly { get; set; }

        /// <summary>
        /// (Optional) Attachments must have a Signature deadline.
        /// </summary>
        [DataMember]
        public virtual bool? EsigsWithDeadlineOnly { get; set; }

        /// <summary>
        /// (Optional) Attachments must not have a Signature deadline.
        /// </summary>
        [DataMember]
        public virtual bool? EsigsWithoutDeadlineOnly { get; set; }

        /// <summary>
        /// (Optional) Include only attachments created after this date
        /// </summary>
        [DataMember]
        public virtual DateTime? EarliestDate { get; set; }

        /// <summary>
        /// (Optional) Include only attachments created before this date
        /// </summary>
        [DataMember]
        public virtual DateTime? LatestDate { get; set; }
    }
}
