/*
 * The main attachment record. It holds the file's identity, size, upload data, preview link,
 * options, tracking totals, e-signature state, labels, shares and group. Attachment extends it
 * with recipients. The nullable dates, coordinates and group guid may be null, which marks them as
 * not set.
 */
using System;
using System.Collections.Generic;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    public class AttachmentSummary
    {
        public virtual Guid Guid { get; set; }
        public virtual string FileName { get; set; }
        public virtual string Type { get; set; }
        public virtual long FileSize { get; set; }
        public virtual string Status { get; set; }
        public virtual DateTime UploadDate { get; set; }
        public virtual string UploadedBy { get; set; }
        public virtual int ChunkCount { get; set; }
        public virtual bool CanPreview { get; set; }
        public virtual string PreviewUrl { get; set; }
        public virtual AttachmentOptions AttachmentOptions { get; set; }
        public virtual AttachmentTrackingSummary TrackingSummary { get; set; }
        public virtual DateTime? ESignatureDeadline { get; set; }
        public virtual List<Extension> Extensions { get; set; }
        public virtual bool ESignatureRequired { get; set; }
        public virtual DateTime? DateSigned { get; set; }
        public virtual bool ESignatureDeclined { get; set; }
        public virtual string OriginalFileExtension { get; set; }
        public virtual DateTime? LastArchiveDate { get; set; }
        public virtual List<Label> Labels { get; set; }
        public virtual List<Share> Shares { get; set; }
        public virtual bool HasAccess { get; set; }
        public virtual Guid? AttachmentGroupGuid { get; set; }
        public virtual DateTime? ExpiryDate { get; set; }
        public virtual int? QrCodeXPosition { get; set; }
        public virtual int? QrCodeYPosition { get; set; }
        /// <summary>
        /// The constructor creates Extensions, Labels and Shares as empty lists, so code that
        /// builds a summary can add to them without a null check. AttachmentOptions and
        /// TrackingSummary are not created here and stay null until they are set.
        /// </summary>
        public AttachmentSummary()
        {
            Extensions = new List<Extension>();
            Labels = new List<Label>();
            Shares = new List<Share>();
        }
    }
}
