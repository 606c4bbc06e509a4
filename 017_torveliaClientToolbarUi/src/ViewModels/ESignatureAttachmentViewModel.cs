/*
 * Presents an e-signature attachment for binding, deriving tile colours, a status line, whether
 * that line is shown and design eligibility from signing, deadline, decline, deletion and expiry
 * state. Derived values pass Get a calculation together with the properties it reads. Signatures
 * is a list owned here with no public setter; AllSigned, IsSignedBy and the status line read it,
 * while UserSignature, SignedDate and DeclinedDate are set separately. Reading SignatureSummary
 * can also set IsSigned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System.Linq.Expressions;
using torvelia.Client.ToolbarUi.Commands;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Views;
using Infralution.Localization.Wpf;
using System.Windows;
using System.Windows.Media;
using torvelia.Client.ToolbarUi.Extensions;

namespace torvelia.Client.ToolbarUi.ViewModels {
    public class ESignatureAttachmentViewModel : MailAttachment {



        /// <summary>
        /// Both constructors start with an empty signature list and mark the attachment as an
        /// e-signature; only the second sets ServiceUrl.
        /// </summary>
        public ESignatureAttachmentViewModel() {
            Signatures = new List<Signature>();
            IsEsign = true;
        }

        public ESignatureAttachmentViewModel(string serviceUrl)
        {
            ServiceUrl = serviceUrl;
            Signatures = new List<Signature>();
            IsEsign = true;
        }

        /// <summary>
        /// First match wins: recalled and deleted tiles reuse their background brushes as text
        /// colour, and the expired brush applies only when none of recalled, deleted, all signed,
        /// declined or deadline passed matched first. Example: an expired, fully signed attachment
        /// gets NormalForeground because AllSigned is checked earlier.
        /// </summary>
        public override Brush ForegroundColour {
            get {
                return Get<Brush>(() =>
                {
                    if (IsRecalled) return RecalledBackground;
                    if (IsDeleted) return DeletedBackground;
                    if (AllSigned) return NormalForeground;
                    if (IsDeclined) return NormalForeground;
                    if (IsDeadlinePassed) return NormalForeground;
                    if (IsExpired) return ExpiredBackground;
                    if (IsDeadline) return NormalForeground;
                    if (IsSignatureRequired) return NormalForeground;
                    if (IsExpired) return ExpiredBackground;
                    return NormalForeground;
                }, () => IsExpired, () => IsDeadlinePassed,() => IsDeadline, () => IsDeclined, () => IsDeleted, () => AllSigned, () => IsSignatureRequired);
            }
            set { Set(value); }
        }

        /// <summary>
        /// First match wins, so the order sets priority when states overlap. Example: a declined
        /// attachment whose deadline has passed shows DeclinedBackground.
        /// </summary>
        public override Brush BackgroundColour {
            get {
                return Get<Brush>(() =>
                {
                    if (IsRecalled) return RecalledBackground;
                    if (IsDeleted) return DeletedBackground;
                    if (IsDeclined) return DeclinedBackground;
                    if (AllSigned) return SignedBackground;
                    if (IsDeadlinePassed) return DeadlinePassedBackground;
                    if (IsDeadline) return DeadlineBackground;
                    if (IsSignatureRequired) return SignatureRequiredBackground;
                    if (IsExpired) return ExpiredBackground;
                    return NormalAttachmentBackground;
                }, () => IsExpired, () => IsDeadlinePassed, () => IsDeadline, () => IsDeclined, () => IsDeleted, () => AllSigned, () => IsSignatureRequired);
            }
            set { Set(value); }
        }

        /// <summary>
        /// Returns uppercase text: a decline wins; with a deadline it gives the passed-deadline
        /// text when not a sent item, the user's signing date, or a prompt plus the deadline;
        /// without a deadline, a plain sign prompt or an empty string.
        /// </summary>
        private string GetSignatureSummary() {
            if (IsInDesignModeStatic) {
                return "YOU SIGNED AT 9:29AM";
            }

            if (IsDeclined) {
                return MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_TILE.SIGN_DECLINE].ToUpper();
            }

            if (Deadline != null) {
                string additionalText = null;

                if (IsDeadlinePassed && !IsSentItem) return MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DEADLINE_SEND_PASS.TITLE].ToUpper();

                // Marks IsSigned as a side effect of building text; a signature without a
                // SignedDate falls through to the deadline text below.
                if (UserSignature != null) {
                    IsSigned = true;
                    var signedDate = SignedDate;
                    // Example: signed today uses the signed-at text, signed on any other day the
                    // signed-on text, each followed by the date through ShortFormat.
                    if (signedDate != null && (signedDate.Value.Date == DateTime.Today))
                        return string.Format("{0} {1}", MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_TILE.SIGNED_AT], signedDate.Value.ShortFormat())
                            .ToUpper();
                    if (signedDate != null)
                        return string.Format("{0} {1}", MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_TILE.SIGNED_ON], signedDate.Value.ShortFormat()).ToUpper();
                }
                // When a signature is required the prompt is sign-by, otherwise deadline-set;
                // either is followed by the deadline from ShortFormatWithRemainder.
                if (IsSignatureRequired) {
                    additionalText = MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_TILE.PLEASE_SIGN_BY].ToUpper();
                }
                else {
                    additionalText = MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.DEADLINE.DEADLINE_SET].ToUpper();
                }
                return string.Format("{0} {1}", additionalText, Deadline.Value.ShortFormatWithRemainder().ToUpper());
            }

            if (IsSignatureRequired) {
                return MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_TILE.SIGN].ToUpper();
            }

            return string.Empty;
        }

        public bool IsSignatureRequired {
            get { return Get(false); }
            set { Set(value); }
        }

        public bool IsSigned {
            get { return Get(false); }
            set { Set(value); }
        }

        public string SignatureSummary {
            get { return Get(GetSignatureSummary, () => Deadline, () => Signatures, () => UserSignature, () => AllSigned, () => SignedDate, () => IsDeclined); }
        }

        public string ConfirmSignBySummary {
            get { return Get(GetSignBySummary, () => Deadline); }
        }

        private string GetSignBySummary() {
            if (Deadline == null) {
                return string.Empty;
            }

            return string.Format("{0} {1}", MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_CONFIRM_SEND.DEADLINE], Deadline.Value.ShortFormat());
        }

        public bool AllSigned {
            get {
                return Get(() => {
                    // All on an empty list returns true, so this check keeps an attachment with no
                    // signatures from reporting AllSigned.
                    if (!this.Signatures.Any()) {
                        return false;
                    }
                    return this.Signatures.All(s => s.SignedDate != null);
                }, () => Signatures);
            }
        }

        public bool ShowSignatureSummary {
            get { return Get(RecalcShowSignatureSummary, () => IsDownloading, () => IsUploading, () => IsSignatureRequired, () => IsCompose, () => Deadline, () => AllSigned, () => IsDeleted, () => IsExpired); }
        }

        /// <summary>
        /// Deleted, expired, downloading or uploading attachments hide the summary; in compose mode
        /// only a deadline shows it. Otherwise a required signature shows it even when all have
        /// signed, and a deadline shows it only while some are unsigned. Example: not composing,
        /// nothing required, deadline set, all signed gives false.
        /// </summary>
        private bool RecalcShowSignatureSummary() {
            if (IsDeleted) return false;
            if (IsExpired) return false;

            if (IsDownloading || IsUploading) return false;

            if (IsCompose) {
                if (Deadline != null) {
                    return true;
                }
            }

            if (IsCompose) return false;

            if (IsSignatureRequired) {
                return true;
            }
            if (AllSigned) return false;
            if (Deadline != null) {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Matched against the lowercased extension of FullName, so "Contract.PDF" qualifies; no
        /// extension or no name does not.
        /// </summary>
        private static readonly string[] designAvailableFormats = { ".pdf", ".doc", ".docx", ".jpg", ".png", ".gif" };

        public bool IsDesignAvailable {
            get {
                return Get(() =>
                {
                    var extension = Path.GetExtension(FullName)?.ToLower();
                    return designAvailableFormats.Contains(extension);
                }, () => FullName);
            }
        }

        protected override string AttachmentUriType {
            get { return "d"; }

        }

        public List<Signature> Signatures { get; private set; }

        /// <summary>
        /// Takes the first signature whose user email equals the address exactly, letter case
        /// included; no match or no SignedDate gives false.
        /// </summary>
        public bool IsSignedBy(string emailAddress) {
            var userSignature = this.Signatures.FirstOrDefault(sig => sig.User.Email == emailAddress);
            if (userSignature == null) {
                return false;
            }
            return userSignature.SignedDate != null;
        }

        public Signature UserSignature {
            get { return Get<Signature>(); }
            set { Set(value); }
        }

        public DateTime? SignedDate {
            get { return Get<DateTime?>(); }
            set { Set(value); }
        }

        public bool IsDeclined {
            get { return Get(() => DeclinedDate != null, () => DeclinedDate); }
        }

        public DateTime? DeclinedDate {
            get { return Get<DateTime?>(); }
            set { Set(value); }
        }

        public class ESigAttachmentRemovedEventArgs : EventArgs {
            public ESigAttachmentRemovedEventArgs() {
            }
        }

        public override string DisplayName {
            get { return Get<string>(); }
            // Keeps neither directory nor extension: "docs\contract.pdf" becomes "contract", and
            // null or whitespace becomes empty.
            set { Set(string.IsNullOrWhiteSpace(value) ? string.Empty : Path.GetFileNameWithoutExtension(value)); }
        }

        public string FullName {
            get {
                var n = Get<string>();
                // With no stored name the file name part of FullPath is returned without being
                // stored, so it follows later FullPath changes.
                if (n == null && FullPath != null) {
                    n = Path.GetFileName(FullPath);
                }
                return n;
            }
            set { Set(value); }
        }

        /// <summary>
        /// Uses FullName, which keeps its extension; a missing name gives no extension and the
        /// result is true.
        /// </summary>
        public bool IsDesignable {
            // Unlike IsDesignAvailable this excludes .gif, .png and .jpg, so those images count as
            // available for design yet not designable.
            get {
                return Get(() => {
                    var extension = Path.GetExtension(FullName)?.ToUpper();
                    return !new[] { ".XLS", ".XLSX", ".PPT", ".PPTX", ".GIF", ".PNG", ".JPG" }.Contains(extension);
                }, () => FullName);
            }
        }
    }
}
