/*
 * Data contract for one message within a service, covering the sender, recipients, status,
 * subject, sent date and attachment references.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class Message
    {
        /// <summary>
        /// All four lists start empty, so a newly built message with no recipients or attachments
        /// holds empty lists rather than null.
        /// </summary>
        public Message()
        {
            To = new List<String>();
            Cc = new List<String>();
            Bcc = new List<String>();
            AttachmentGuids = new List<System.Guid>();
        }

        [DataMember]
        public virtual System.Guid ServiceGuid { get; set; }

        /// <summary>
        /// The message, its parent and its sender are each identified twice, by an int id and by a
        /// Guid, and nothing in this class keeps each pair in agreement.
        /// </summary>
        [DataMember]
        public virtual int MessageId { get; set; }

        [DataMember]
        public virtual System.Guid MessageGuid { get; set; }

        [DataMember]
        public virtual int ParentId { get; set; }

        [DataMember]
        public virtual System.Guid ParentGuid { get; set; }

        [DataMember]
        public virtual String MessageAction { get; set; }

        [DataMember]
        public virtual int SenderId { get; set; }

        [DataMember]
        public virtual System.Guid SenderGuid { get; set; }

        [DataMember]
        public virtual String SenderName { get; set; }

        [DataMember]
        public virtual String SenderEmailAddress { get; set; }

        /// <summary>
        /// To, Cc and Bcc hold addresses as plain strings, and this class applies no format check
        /// to them.
        /// </summary>
        [DataMember]
        public virtual List<String> To { get; set; }

        [DataMember]
        public virtual List<String> Cc { get; set; }

        [DataMember]
        public virtual List<String> Bcc { get; set; }

        /// <summary>
        /// These counts are stored separately, because nothing here derives RecipientCount from the
        /// recipient lists or AttachmentCount from AttachmentGuids, so whoever fills the message
        /// must keep them in step.
        /// </summary>
        [DataMember]
        public virtual int RecipientCount { get; set; }

        [DataMember]
        public virtual int UnreadCount { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual DateTime SentDate { get; set; }

        [DataMember]
        public virtual String Subject { get; set; }

        [DataMember]
        public virtual int AttachmentCount { get; set; }

        [DataMember]
        public virtual List<System.Guid> AttachmentGuids { get; set; }

        [DataMember]
        public virtual string ToolbarVersion { get; set; }
    }
}
