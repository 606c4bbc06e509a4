/*
 * Full description of a message archiving provider attached to a service: identity, free-text type
 * and status, the domains it covers, and how archived messages are delivered, with
 * DeliveryModeOptions holding further delivery detail.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class ArchiveProvider
    {
        /// <summary>
        /// Domains begins empty so a new instance can be filled with Add without a null check.
        /// </summary>
        public ArchiveProvider()
        {
            Domains = new List<string>();
        }

        [DataMember]
        public virtual Guid ArchiveProviderGuid { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Type { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual DateTime CreatedOn { get; set; }

        [DataMember]
        public virtual List<string> Domains { get; set; }

        /// <summary>
        /// Plain int here, while CreateArchiveProvider uses int? so a create request may leave the
        /// size unset.
        /// </summary>
        [DataMember]
        public virtual int MaxAttachmentSize { get; set; }

        [DataMember]
        public virtual string Destination { get; set; }

        [DataMember]
        public virtual string DeliveryAddress { get; set; }

        [DataMember]
        public virtual string DeliveryMode { get; set; }

        [DataMember]
        public virtual DeliveryModeOptions DeliveryModeOptions { get; set; }

        [DataMember]
        public virtual string MessageType { get; set; }

        [DataMember]
        public virtual bool AddEnvelopeHeaders { get; set; }
    }
}
