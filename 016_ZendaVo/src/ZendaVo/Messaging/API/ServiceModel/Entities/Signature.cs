using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// One signature request for one user. Signed and declined dates are separate nullable fields,
    /// and both null means still pending.
    /// </summary>
    [ComVisible(false)]
    public class Signature
    {
        //member variables
        public Signature()
        {
            // Created empty so placeholders can be added without a null check.
            Placeholders = new List<SignaturePlaceholder>();
        }

        /// <summary>
        /// The unique identifier for this specific instance of a signature request.
        /// </summary>
        [DataMember]
        public virtual Guid Guid { get; set; }

        /// <summary>
        /// Information of the Requested User.
        /// </summary>
        [DataMember]
        public virtual SignatureUser User { get; set; }

        /// <summary>
        /// The date the signature was signed.
        /// </summary>
        [DataMember]
        public virtual DateTime? SignedDate { get; set; }

        /// <summary>
        /// The date the signature was declined.
        /// </summary>
        [DataMember]
        public virtual DateTime? DeclinedDate { get; set; }

        /// <summary>
        /// The answer to the required signature.
        /// </summary>
        [DataMember]
        public virtual string Answer { get; set; }

        /// <summary>
        /// A collection of Signature Placeholders that when applied, closes the loop of a signature request.
        /// </summary>
        [DataMember]
        public virtual List<SignaturePlaceholder> Placeholders { get; set; }

        /// <summary>
        /// The IP Address which fulfilled the signing.
        /// </summary>
        [DataMember]
        public virtual string IpAddress { get; set; }

        /// <summary>
        /// The reason given by the recipient to decline to sign.
        /// </summary>
        [DataMember]
        public virtual string DeclineReason { get; set; }
        
    }
}
