/*
 * Three per-attachment settings sent with the data contract: an FYEO type string and two tracking
 * switches.
 */
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    public class AttachmentOptions
    {
        [DataMember]
        public virtual string FYEOType { get; set; }

        [DataMember]
        public virtual bool TrackingEnabled { get; set; }

        [DataMember]
        public virtual bool TrackingShared { get; set; }
    }
}
