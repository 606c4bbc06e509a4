using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Draft signer entry before sending. The nullable Order leaves the signing position unset when
    /// null.
    /// </summary>
    public class SignatureDraft
    {
        /// <summary>
        /// Recipient Email Address
        /// </summary>
        [DataMember]
        public virtual String EmailAddress { get; set; }

        /// <summary>
        /// The signing order
        /// </summary>
        [DataMember]
        public virtual int? Order { get; set; }

        /// <summary>
        /// Collection of placeholders to be placed for the recipient
        /// </summary>
        [DataMember]
        public virtual List<SignatureDraftPlaceholder> Placeholders { get; set; }

        /// <summary>
        /// The constructor follows the properties but still sets Placeholders before any caller can
        /// read it.
        /// </summary>
        public SignatureDraft()
        {
            this.Placeholders = new List<SignatureDraftPlaceholder>();
        }
    }
}
