/*
 * Counters for one attachment's tracking totals, sent in AttachmentSummary.TrackingSummary. Each
 * is a plain int that defaults to zero, so a summary that was never filled in reads as all zeros
 * rather than null.
 */
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    public class AttachmentTrackingSummary
    {
        [DataMember]
        public virtual int TotalSeen { get; set; }

        [DataMember]
        public virtual int TotalRecipients { get; set; }

        [DataMember]
        public virtual int TotalESignaturesRequired { get; set; }

        [DataMember]
        public virtual int TotalDownloaded { get; set; }

        [DataMember]
        public virtual int TotalReviewed { get; set; }

        [DataMember]
        public virtual int TotalPreviewed { get; set; }

        [DataMember]
        public virtual int TotalPrinted { get; set; }

        [DataMember]
        public virtual int TotalEsigned { get; set; }

        [DataMember]
        public virtual int TotalEsignDeclined { get; set; }

        [DataMember]
        public virtual int TotalReminded { get; set; }
    }
}
