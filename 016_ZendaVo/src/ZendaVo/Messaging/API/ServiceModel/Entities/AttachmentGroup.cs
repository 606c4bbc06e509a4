/*
 * Names a group of attachments by its guid, with an optional template attachment guid that may be
 * null.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    public class AttachmentGroup
    {
        public virtual Guid AttachmentGroupGuid { get; set; }

        public virtual Guid? TemplateAttachmentGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }
    }
}
