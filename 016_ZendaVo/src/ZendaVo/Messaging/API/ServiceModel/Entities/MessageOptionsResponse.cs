using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Response-side counterpart of MessageOptions. These flags are plain bools, so a value the
    /// service omits reads as false and cannot be told apart from an explicit false.
    /// </summary>
    [ComVisible(false)]
    public class MessageOptionsResponse
    {
        /// <summary>
        /// Can the recipient forward the message
        /// </summary>
        [DataMember]
        public virtual bool AllowForward { get; set; }

        /// <summary>
        /// Can the recipient reply to the message
        /// </summary>
        [DataMember]
        public virtual bool AllowReply { get; set; }

        /// <summary>
        /// Can the recipient reply to all message recipients
        /// </summary>
        [DataMember]
        public virtual bool AllowReplyAll { get; set; }

        /// <summary>
        /// Can the sender track the message
        /// </summary>
        [DataMember]
        public virtual bool AllowTracking { get; set; }

        /// <summary>
        /// Type of File Type Override
        /// </summary>
        [DataMember]
        public virtual string FYEOType { get; set; }

        /// <summary>
        /// Can all recipients track the message
        /// </summary>
        [DataMember]
        public virtual bool ShareTracking { get; set; }
    }
}
