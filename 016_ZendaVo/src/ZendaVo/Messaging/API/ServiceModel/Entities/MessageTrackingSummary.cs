using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Per-message counts of tracked actions. Totals are independent counters, so the counts need
    /// not add up to TotalRecipients.
    /// </summary>
    public class MessageTrackingSummary
    {
        /// <summary>
        /// The total number of recipients to this message.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalRecipients { get; set; }

        /// <summary>
        /// The total number of retrieved message actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalRetrieved { get; set; }

        /// <summary>
        /// The total number of review message actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalReviewed { get; set; }

        /// <summary>
        /// The total number of reply message actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalReplied { get; set; }
        
        /// <summary>
        /// The total number of forward message actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalForwarded { get; set; }

        /// <summary>
        /// The total number of print message actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalPrinted { get; set; }

        /// <summary>
        /// The total number of deleted message actions tracked.
        /// </summary>
        [DataMember]
        public virtual Int32 TotalDeleted { get; set; }
    }
}
