using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Position of one signer mark. Page, x and y are plain ints, so zero is a valid value and also
    /// the default when omitted.
    /// </summary>
    public class SignatureDraftPlaceholder
    {
        /// <summary>
        /// The type of signer placeholder, valid values can be found within the MessageSignaturePlaceholder entity.
        /// </summary>
        [DataMember]
        public virtual String Type { get; set; }

        /// <summary>
        /// The index of the page placeholders placement will occur
        /// </summary>
        [DataMember]
        public virtual int Page { get; set; }

        /// <summary>
        /// The x-position location the placeholders placement will occur
        /// </summary>
        [DataMember]
        public virtual int XPosition { get; set; }

        /// <summary>
        /// The y-position location the placeholders placement will occur
        /// </summary>
        [DataMember]
        public virtual int YPosition { get; set; }
    }
}
