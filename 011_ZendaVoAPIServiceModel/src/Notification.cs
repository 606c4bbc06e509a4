/*
 * Describes one notification by Guid, Name and Description, with an Enabled flag that is false
 * unless it is set.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class Notification
    {
        [DataMember]
        public virtual Guid NotificationGuid { get; set; }

        [DataMember]
        public virtual bool Enabled { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }
    }
}
