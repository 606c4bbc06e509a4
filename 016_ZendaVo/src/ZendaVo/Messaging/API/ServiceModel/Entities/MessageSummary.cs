using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Summary of one message as returned by the service. Status, Action, Method and BodyFormat are
    /// plain strings, not enum types, so unknown values pass through unchecked.
    /// </summary>
    [ComVisible(false)]
    public class MessageSummary
    {
        //constructor
        public MessageSummary()
        {
            // All collections start empty so readers can enumerate them without null checks; a
            // payload with an explicit null can still replace them.
            this.To = new List<User>();
            this.Cc = new List<User>();
            this.Bcc = new List<User>();
            this.Attachments = new List<AttachmentSummary>();
            this.Labels = new List<Label>();
            this.Extensions = new List<Extension>();
            // Shares mirror the recipient list by index, so reordering either list without the
            // other breaks that pairing.
            this.Shares = new List<Share>();
            // Empty means no forms are linked to this message.
            this.FormGuids = new List<Guid>();
        }

        //member variables

        /// <summary>
        /// A unique identifier used to identify Messages.
        /// </summary>
        [DataMember]
        public virtual Guid Guid { get; set; }

        /// <summary>
        /// The Guid of the Message that is replied, forwarded, or replied to all of.
        /// </summary>
        [DataMember]
        public virtual Guid? ParentGuid { get; set; }

        /// <summary>
        /// A unique identifier used to identify the campaign the message was sent from
        /// </summary>
        [DataMember]
        public virtual Guid? CampaignGuid { get; set; }

        /// <summary>
        /// The Message sent or modified date.
        /// </summary>
        [DataMember]
        public virtual DateTime Date { get; set; }

        /// <summary>
        /// The subject of the Message.
        /// </summary>
        [DataMember]
        public virtual string Subject { get; set; }

        /// <summary>
        /// The status of a Message. Can have a value defined by the EntityStatus enum.
        /// </summary>
        [DataMember]
        public virtual string Status { get; set; } //RecordStatus

        /// <summary>
        /// The action associated with this Message. Can have a value defined by the MessageAction enum.
        /// </summary>
        [DataMember]
        public virtual string Action { get; set; } //MessageAction

        /// <summary>
        /// The method of creation. Can have a value defined by the MessageMethod enum.
        /// </summary>
        [DataMember]
        public virtual string Method { get; set; } //MessageMethod

        /// <summary>
        /// Information of the Message Sender.
        /// </summary>
        [DataMember]
        public virtual User Sender { get; set; }

        /// <summary>
        /// The Reply To email address of the Message Sender.
        /// </summary>
        [DataMember]
        public virtual string ReplyTo { get; set; }

        /// <summary>
        /// Information of all the To Recipients.
        /// </summary>
        [DataMember]
        public virtual List<User> To { get; set; }

        /// <summary>
        /// Information of all the CC Recipients.
        /// </summary>
        [DataMember]
        public virtual List<User> Cc { get; set; }

        /// <summary>
        /// Information of all the BCC Recipients.
        /// </summary>
        [DataMember]
        public virtual List<User> Bcc { get; set; }

        /// <summary>
        /// The body format Text (False) or HTML (True), only returned for the Sender
        /// </summary>
        [DataMember]
        public virtual string BodyFormat { get; set; }

        /// <summary>
        /// Information of the Message Options.
        /// </summary>
        [DataMember]
        public virtual MessageOptionsResponse MessageOptions { get; set; }

        /// <summary>
        /// List of Attachments contained in this Message.
        /// </summary>
        [DataMember]
        public virtual List<AttachmentSummary> Attachments { get; set; }

        /// <summary>
        /// List of all Label Guids associated this Message.
        /// </summary>
        [DataMember]
        public virtual List<Label> Labels { get; set; }

        /// <summary>
        /// A collection of identifiers to external resources associated with this Message.
        /// </summary>
        [DataMember]
        public virtual List<Extension> Extensions { get; set; }

        /// <summary>
        /// If this Message that came from an archive, this will be the last date that it was archived.
        /// </summary>
        [DataMember]
        public virtual DateTime? LastArchiveDate { get; set; }

        /// <summary>
        /// The date that this Message will expire on. Will be null, if the message does not expire.
        /// </summary>
        [DataMember]
        public virtual DateTime? ExpiryDate { get; set; }

        /// <summary>
        /// If this is user belonged to a user's monthly message expiry group, then this will be the expiry group name.
        /// </summary>
        [DataMember]
        public virtual string ExpiryGroup { get; set; }

        /// <summary>
        /// The date that this Message will be auto-deleted after expiration. Will be null, if the message does not expire.
        /// </summary>
        [DataMember]
        public virtual DateTime? RetentionDate { get; set; }

        /// <summary>
        /// When this Message has been recalled, this is the date that the recall occurred.
        /// </summary>
        [DataMember]
        public virtual DateTime? RecallDate { get; set; }

        /// <summary>
        /// Any reason given when the Message was recalled.
        /// </summary>
        [DataMember]
        public virtual string RecallReason { get; set; }

        /// <summary>
        /// Denotes if all recipients have retrieved this message
        /// </summary>
        [DataMember]
        public virtual bool Retrieved { get; set; }

        /// <summary>
        /// Denotes if some subset of the recipients have retrieved this message
        /// </summary>
        [DataMember]
        public virtual bool PartiallyViewed { get; set; }

        /// <summary>
        /// Provides a count aggregation of the tracking activity for this message.
        /// </summary>
        [DataMember]
        public virtual MessageTrackingSummary TrackingSummary { get; set; }

        /// <summary>
        /// A unique identifier used to identify the conversation that this message is linked to.
        /// </summary>
        [DataMember]
        public virtual Guid ConversationGuid { get; set; }

        /// <summary>
        /// Provide the originating IP address of the OutboundMessage
        /// </summary>
        [DataMember]
        public virtual string SenderIpAddress { get; set; }

        /// <summary>
        /// A list of share guids, which mirror the recipient list by index
        /// if this message has any recipients with shares
        /// </summary>
        [DataMember]
        public virtual List<Share> Shares { get; set; }

        /// <summary>
        /// Returns a value of true if the requestor has a share or is a recipient of this message
        /// default value is false if no share or recipient
        /// </summary>
        [DataMember]
        public virtual bool HasAccess { get; set; }

        /// <summary>
        /// List of application level form guids associated with this message.
        /// </summary>
        [DataMember]
        public virtual List<Guid> FormGuids { get; set; }
    }
}
