/*
 * One log entry linking an archive provider, a service and a message, with free-text status and
 * notes.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class ArchiveLogItem
    {
        [DataMember]
        public virtual Guid ArchiveLogItemGuid { get; set; }

        [DataMember]
        public virtual Guid ArchiveProviderGuid { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual DateTime CreatedOn { get; set; }

        /// <summary>
        /// Nullable, so it can be left unset, while CreatedOn always holds a value.
        /// </summary>
        [DataMember]
        public virtual DateTime? CompletedOn { get; set; }
		
		[DataMember]
        public virtual string Notes { get; set; }

        [DataMember]
        public virtual string NoteDetail { get; set; }
    }
}
