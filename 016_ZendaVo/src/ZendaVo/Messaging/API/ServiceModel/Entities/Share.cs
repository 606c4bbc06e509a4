using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// One grant of access to an asset. Inactive shares stay in the record, with the unsharer, date
    /// and reason filled in.
    /// </summary>
    public class Share
    {
        /// <summary>
        /// The share unique identifier
        /// </summary>
        [DataMember]
        public virtual Guid Guid { get; set; }

        /// <summary>
        /// The unique identifier of the asset being shared
        /// </summary>
        [DataMember]
        public virtual Guid AssetGuid { get; set; }

        /// <summary>
        /// The type of asset being shared, valid values are messages, application forms, or attachments
        /// </summary>
        [DataMember]
        public virtual string ShareType { get; set; }

        /// <summary>
        /// The userServiceGuid that has access to the item
        /// </summary>
        [DataMember]
        public virtual Guid UserServiceGuid { get; set; }

        /// <summary>
        /// The userServiceGuid that has shared the item with the person above
        /// </summary>
        [DataMember]
        public virtual Guid SharerGuid { get; set; }

        /// <summary>
        /// If the share is no longer active the userServiceGuid that removed the share for the above person
        /// </summary>
        [DataMember]
        public virtual Guid? UnsharerGuid { get; set; }

        /// <summary>
        /// Whether the share is currently active and should be counted towards the number of shares made
        /// </summary>
        [DataMember]
        public virtual Boolean IsActive { get; set; }

        /// <summary>
        /// If the share is A Share With Everyone (ETA or ETCP)
        /// </summary>
        [DataMember]
        public virtual Boolean IsPublic { get; set; }

        /// <summary>
        /// The date/time the item was shared
        /// </summary>
        [DataMember]
        public virtual DateTime ShareDate { get; set; }

        /// <summary>
        /// If the share is no longer active the the date the item was unshared
        /// </summary>
        [DataMember]
        public virtual DateTime? UnshareDate { get; set; }

        /// <summary>
        /// If the share is no longer active the the reason the item was unshared
        /// </summary>
        [DataMember]
        public virtual String UnshareReason { get; set; }

        /// <summary>
        /// Whether the share is no longer active and the reason was that the the person above is a recipient of the message
        /// and therefore should have access to the item
        /// </summary>
        [DataMember]
        public virtual Boolean? IsRecipient { get; set; }

        /// <summary>
        /// If the share is no longer active and the reason was that the the person above is a recipient of the message then
        /// has accessed the item and this is the date/time the item was marked as read
        /// </summary>
        [DataMember]
        public virtual Boolean? IsRead { get; set; }
    }
}
