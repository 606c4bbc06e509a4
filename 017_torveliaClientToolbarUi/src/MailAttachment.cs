/*
 * Holds the bindable state of one mail attachment for the toolbar UI: identity GUIDs, upload and
 * download flags, status and deadline, plus the commands a view invokes. The Status string is the
 * hub. Its constructor reaction recomputes IsActive, its setter re-raises change notifications for
 * the getters that parse it, and IsExpired, IsDeleted and the two colour brushes derive from it
 * through dependency lists given to Get. The Deadline setter drives IsDeadline in the same way,
 * and AttachmentInfo drives IsDownloaded. The preview URI builders embed ServiceUrl, which can be
 * set only once.
 */
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using Newtonsoft.Json;
using NLog;
using MelraRia.ClientLib.Extensions;
using torvelia.Client.ToolbarUi.Resources;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace torvelia.Client.ToolbarUi
{

    public class MailAttachment : ViewModelBase
    {
        /// <summary>
        /// Static brushes built once per type. C parses each hex string with the WPF
        /// ColorConverter, and the final 0 argument is the gradient angle, so these gradients run
        /// horizontally.
        /// </summary>
        protected static GradientBrush NormalAttachmentBackground = new LinearGradientBrush(C("#56B848"), C("#36803E"), 0);
        protected static GradientBrush SignedBackground = new LinearGradientBrush(C("#56B848"), C("#36803E"), 0);
        protected static GradientBrush SignatureRequiredBackground = new LinearGradientBrush(C("#F7931D"), C("#F05222"), 0);
        
        /// <summary>
        /// Solid brushes chosen by ForegroundColour and BackgroundColour; ForegroundColour reuses
        /// the Deleted, Recalled and Expired background brushes as its text colour.
        /// </summary>
        protected static SolidColorBrush ExpiredBackground = new SolidColorBrush(C("#4C05E8"));
        protected static SolidColorBrush DeadlineBackground = new SolidColorBrush(C("#543FE4"));
        protected static SolidColorBrush DeadlinePassedBackground = new SolidColorBrush(C("#444444"));
        protected static SolidColorBrush DeadlinePassedForeground = new SolidColorBrush(C("#F27A26"));
        protected static SolidColorBrush DeclinedBackground = new SolidColorBrush(C("#4C05E8"));
        protected static SolidColorBrush DeletedBackground = new SolidColorBrush(C("#D42626"));
        protected static SolidColorBrush RecalledBackground = new SolidColorBrush(C("#D42626"));
        protected static SolidColorBrush NormalForeground = new SolidColorBrush(C("#444444"));

        /// <summary>
        /// Used by GetPreviewUri65 to record a missing ServiceUrl.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public MailAttachment()
        {
            // Created eagerly so that a binding to DownloadProgress on a freshly built instance
            // does not meet null.
            DownloadProgress = new ProgressViewModel();

            // IsActive follows Status and is true only for the exact, case-sensitive strings
            // Active, Completed and Expired; anything else, including null, yields false.
            React(() => Status, () =>
            {
                IsActive = (Status == "Active" || Status == "Completed" || Status == "Expired");
            });

            // Sample values for the XAML designer only; Size 1234567890 gives the designer a large
            // byte count to lay out.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                DisplayName = "DesignMode.pdf";
                IsLinked = true;
                IsIncluded = true;
                Size = 1234567890;
            }

            // Each execution flips ShowDetails, so false becomes true and back again.
            ShowDetailsCommand = new SimpleCommand(() 
                => 
                { 
                    ShowDetails = !ShowDetails; 
                });

            // The base type starts every attachment as not e-sign; only subclasses can change this
            // through the protected setter, and IsPreviewAllowed reads it.
            IsEsign = false;
        }

        public virtual string DisplayName {
            get { return Get(() => DisplayName); }
            set { Set(value, () => DisplayName); }
        }
        public bool IsIncluded {
            get { return Get(false); }
            set { Set(value); }
        }
        public bool IsLinked {
            get { return Get(() => IsLinked, false); }
            set { Set(value, () => IsLinked); }
        }
        /// <summary>
        /// JsonIgnore keeps the command properties, and several derived values below, out of
        /// Json.NET serialization.
        /// </summary>
        [JsonIgnore]
        public ICommand ShowPreviewCommand { get; set; }

        [JsonIgnore]
        public ICommand DownloadCommand { get { return Get<ICommand>((ICommand)null); } set { Set(value); } }

        [JsonIgnore]
        public ICommand CannotDownloadCommand { get { return Get<ICommand>((ICommand)null); } set { Set(value); } }
        [JsonIgnore]
        public ICommand DownloadOriginalCommand { get { return Get<ICommand>((ICommand)null); } set { Set(value); } }
        
        [JsonIgnore]
        public ICommand EsigDesignCommand { get { return Get<ICommand>((ICommand)null); } set { Set(value); } }
        [JsonIgnore]
        public ICommand DeadlineCommand { get { return Get<ICommand>((ICommand)null); } set { Set(value); } }
        [JsonIgnore]
        public ICommand RemoveCommand { get { return Get<ICommand>((ICommand)null); } set { Set(value); } }
        [JsonIgnore]
        public ICommand SaveInOutlookCommand { get { return Get<ICommand>((ICommand)null); } set { Set(value); } }
        [JsonIgnore]
        public ICommand OpenLocationCommand { get { return Get<ICommand>((ICommand)null); } set { Set(value); } }
        [JsonIgnore]
        public ICommand OpenAttachmentCommand { get { return Get<ICommand>((ICommand)null); } set { Set(value); } }
        [JsonIgnore]
        public ICommand ShowDetailsCommand { get { return Get<ICommand>((ICommand)null); } set { Set(value); } }
        public bool ShowDetails { get { return Get(false); } set { Set(value); } }
        public ProgressViewModel DownloadProgress { get { return Get<ProgressViewModel>((ProgressViewModel)null); } set { Set(value); } }
        /// <summary>
        /// Normally written by the Status reaction set up in the constructor, though the public
        /// setter lets callers write it too.
        /// </summary>
        public bool IsActive {
            get { return Get(() => IsActive, false); }
            set { Set(value); }
        }

        [JsonIgnore]
        public bool IsExpired {
            // Derived from Status, with Status listed as its dependency, so it is true only for
            // the exact string Expired.
            get { return Get(() => Status == "Expired", () => Status); }
            set { Set(value); }
        }

        [JsonIgnore]
        public bool IsDeleted {
            // Derived from Status the same way as IsExpired, true only for the exact string
            // Deleted.
            get { return Get(() => Status == "Deleted", () => Status); }
            set { Set(value); }
        }

        [JsonIgnore]
        public string DisplayStatus {
            get {
                // The four recognised states map to localized text; other enum members and
                // unparseable Status strings, for which AttachmentStatus is null, fall through to
                // the raw Status text.
                switch (AttachmentStatus)
                {
                    case AttachmentStatusEnum.Created:
                        return MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.ATTACHMENT_STATUS.CREATED];

                    case AttachmentStatusEnum.Uploading:
                        return MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.ATTACHMENT_STATUS.UPLOADING];

                    case AttachmentStatusEnum.Completed:
                        return MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.ATTACHMENT_STATUS.COMPLETED];

                    case AttachmentStatusEnum.Deleted:
                        return MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.ATTACHMENT_STATUS.DELETED];
                    case null:
                    default:
                        return Status;
                }
            }
        }

        protected static Color C(string hexColour)
        {
            // Throws if the string is not a colour that ColorConverter recognises; because the
            // static brushes call this during type initialisation, a bad literal would make the
            // whole type fail to initialise.
            return (Color)ColorConverter.ConvertFromString(hexColour);
        }

        public virtual Brush ForegroundColour {
            get {
                // Precedence is deleted, then recalled, then expired, then NormalForeground; the
                // deadline properties are listed as dependencies for re-evaluation but the
                // selector does not read them.
                return Get(() => {
                    return
                    IsDeleted ? DeletedBackground
                    : IsRecalled ? RecalledBackground
                    : IsExpired ? ExpiredBackground
                    : NormalForeground;
                }, () => IsExpired, () => IsDeadlinePassed, () => IsDeadline, () => IsDeleted);
            }
            set { Set(value); }
        }

        public virtual Brush BackgroundColour {
            get {
                // Same precedence as ForegroundColour, ending with the normal gradient; for
                // example, an attachment with IsRecalled true and Status Expired gets
                // RecalledBackground, because IsDeleted is false and IsRecalled is checked before
                // IsExpired.
                return Get<Brush>(() => {
                    if (IsDeleted) return DeletedBackground;
                    if (IsRecalled) return RecalledBackground;
                    if (IsExpired) return ExpiredBackground;
                    
                    return NormalAttachmentBackground;
                }, () => IsExpired, () => IsDeadlinePassed, () => IsDeadline, () => IsDeleted);
            }
            set { Set(value); }
        }

        
        public bool IsRecalled {
            get { return Get(false); }
            set { Set(value); }
        }

        public bool IsSentItem {
            get { return Get(false); }
            set { Set(value); }
        }

        public string Status {
            get { return Get(() => Status); }
            set
            {
                // Captures the old value first so the extra notifications go out only on a real
                // change; setting the same Status again raises none of them.
                var oldValue = Status;
                Set(value, () => Status);
                if (value != oldValue)
                {
                    // AttachmentStatus, DisplayStatus, UploadingMessage and ShowUploadingProgress
                    // compute from Status on every read rather than storing it, so bindings
                    // refresh only through these explicit events.
                    this.RaisePropertyChangedEvent(() => AttachmentStatus);
                    this.RaisePropertyChangedEvent(() => DisplayStatus);
                    this.RaisePropertyChangedEvent(() => UploadingMessage);
                    this.RaisePropertyChangedEvent(() => ShowUploadingProgress);
                    this.RaisePropertyChangedEvent(() => IsUploading);
                }
            }
        }

        public bool IsFailed
        {
            get { return Get(false); }
            // UploadingMessage checks IsFailed before the status, so it is re-announced whenever
            // this flag is written, even with the same value.
            set { Set(value); this.RaisePropertyChangedEvent(() => UploadingMessage); }
        }

        [JsonIgnore]
        public AttachmentStatusEnum? AttachmentStatus {
            get {
                AttachmentStatusEnum attachmentStatus;
                // Parses the Status string through EnumConverter; a failed parse yields null
                // rather than a default enum member.
                return EnumConverter.EnumTryParse<AttachmentStatusEnum>(Status, out attachmentStatus) ? (AttachmentStatusEnum?)attachmentStatus : null;
            }
            // Writes back through Status so its change notifications fire; assigning null stores
            // an empty string, because a nullable without a value formats as empty.
            set { Status = value.ToString(); }
        }

        public string Format {
            get { return Get(() => Format); }
            set { Set(value, () => Format); }
        }

        public string UploadedBy {
            get { return Get<string>(() => UploadedBy); }
            set { Set(value, () => UploadedBy); }
        }
        public DateTime UploadedOn {
            get { return Get<DateTime>(() => UploadedOn); }
            set { Set(value, () => UploadedOn); }
        }
        public long Size {
            get { return Get<long>(() => Size); }
            set { Set(value, () => Size); }
        }
        public long BytesDownloaded {
            get { return Get(0L); }
            set { Set(value); }
        }

        public long BytesUploaded {
            get { return Get(0L); }
            set { Set(value); }
        }

        public string UploadingMessage {
            get {
                // A failure overrides every status; otherwise Created, Uploading and Completed map
                // to localized messages, and any other or unparseable status gives an empty
                // string.
                if (IsFailed) return MelraRiaResources.Instance[MelraRiaResourceKey.File.FAIL_UPLOAD];
                switch (AttachmentStatus)
                    {
                        case AttachmentStatusEnum.Created:
                            return MelraRiaResources.Instance[MelraRiaResourceKey.File.START_UPLOAD];

                        case AttachmentStatusEnum.Uploading:
                            return MelraRiaResources.Instance[MelraRiaResourceKey.File.UPLOAD_IN_PROGRESS];

                        case AttachmentStatusEnum.Completed:
                            return MelraRiaResources.Instance[MelraRiaResourceKey.File.FINISH_UPLOAD];
                        default:
                            return "";
                    }
            }
        }
        public bool ShowUploadingProgress
        {
            get
            {
                // True only while Status parses as Uploading; the Status setter announces changes
                // to this value.
                return AttachmentStatus == AttachmentStatusEnum.Uploading;
            }
        }
        
        public int Id {
            get { return Get(0); }
            set { Set(value); }
        }
        public Guid AttachmentGuid {
            get { return Get<Guid>(default(Guid)); }
            set { Set(value); }
        }
        public string BindingKey {
            get { return Get<string>((string)null); }
            set { Set(value); }
        }
        public Guid MessageGuid {
            get { return Get<Guid>(default(Guid)); }
            set { Set(value); }
        }

        public object Encoding {
            get { return Get<object>((object)null); }
            set { Set(value); 
            }
        }

        public string OutlookMailItemId {
            get { return Get<string>((string)null); }
            set { Set(value); }
        }

        public string FullPath
        {
            get { return Get(() => FullPath); }
            set { Set(value, ()=>FullPath); }
        }

        /// <summary>
        /// Keeps IsDownloaded in step with the pellemex info; clearing the info resets it to
        /// false.
        /// </summary>
        public PelleMexAttachmentInformation AttachmentInfo {
            get { return Get<PelleMexAttachmentInformation>((PelleMexAttachmentInformation)null); }
            set {
                Set(value);
                if (value != null)
                {
                    IsDownloaded = value.IsDownloaded;
                }
                else
                {
                    IsDownloaded = false;
                }
            }
        }

        public bool IsStoreInOlAllowed {
            get { return Get<bool>(false); }
            set { Set(value); }
        }

        public bool IsDownloaded {
            get { return Get<bool>(false); }
            set { Set(value); }
        }
        public bool IsDownloading
        {
            get { return Get(false); }
            set { Set(value); }
        }
        public bool IsUploading
        {
            get { return Get(false); }
            set { Set(value); }
        }
        public bool IsPreviewAllowed
        {
            get
            {
                return Get(() =>
                {
                    // Path.GetExtension keeps the leading dot, so the length check requires at
                    // least one character after it; for example, Report.PDF gives .PDF, which
                    // becomes pdf and is found in the list.
                    var extension = Path.GetExtension(this.DisplayName);

                    if (!IsEsign)
                    {
                        if (string.IsNullOrEmpty(extension) || extension.Length < 2) return false;
                    }

                    // Checked after the extension test, so compose mode blocks preview for e-sign
                    // attachments too.
                    if (IsCompose) return false;

                    // E-sign attachments skip the list; for any other attachment the dot is
                    // stripped, the rest lowercased, and the result searched in the pipe-delimited
                    // extension string.
                    return IsEsign ? true : ("|doc|docx|xls|xlsx|ppt|pptx|jpg|jpeg|gif|png|pdf|".Contains(extension.Substring(1).ToLower()));
                }, () => this.DisplayName, () => this.IsEsign);
            }
        }
        public bool IsOpenAllowed
        {
            get
            {
                // Always true; DisplayName is listed as its dependency, but the result ignores it.
                return Get(() =>
                {
                    // allow all files
                    return true;
                }, () => this.DisplayName);
            }
        }

        public bool IsEmbedded {
            get { return Get(false); }
            set { Set(value); }
        }

        public bool IsCompose
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public bool CanDownload
        {
            get { return Get(false); }
            set { Set(value); }
        }

        /// <summary>
        /// Segment placed after the # in GetPreviewUri65; subclasses may override it to change that
        /// segment.
        /// </summary>
        protected virtual string AttachmentUriType { get { return "f"; } }

        public string ServiceUrl
        {
            get { return Get<string>((string)null); }
            // Write-once: assignment succeeds only while the stored value is null or empty, and
            // any later assignment, even of the same URL, throws InvalidOperationException;
            // assigning null or empty first leaves it still open.
            set { if (string.IsNullOrEmpty(Get<string>((string)null))) { Set(value); } else { throw new InvalidOperationException("Service URL already set."); } }
        }

        public string GetPreviewUri(string session)
        {
            // Placeholder {3} is the session as the t parameter, and both GUIDs use the N format
            // of 32 hex digits without hyphens, giving
            // ServiceUrl?t=SESSION&mg=<message>&preview=<attachment>&fullscreen=1.
            return String.Format("{0}?t={3}&mg={1:N}&preview={2:N}&fullscreen=1", ServiceUrl, this.MessageGuid, this.AttachmentGuid, session);
        }

        public string GetPreviewUri65(string session, bool singleMode, string dt = null)
        {
            // A missing ServiceUrl is only logged; the URI is still built, starting directly with
            // ?t=.
            if (string.IsNullOrEmpty(ServiceUrl))
            {
                logger.Error("ServiceUrl is missing.");
            }
            // For session s1, singleMode true and dt null, this yields
            // ServiceUrl?t=s1&sm=1&ds=0#f/a/v/ followed by the hyphenated D-format attachment
            // GUID; a non-null dt, even an empty one, adds &dt=.
            return String.Format("{0}?t={1}{2}{3}#{4}/a/v/{5:D}", ServiceUrl, session, singleMode ? "&sm=1&ds=0" : "", dt != null ? "&dt=" + dt : "", AttachmentUriType, AttachmentGuid);
        }

        public string GetEsigDesignUri(string serviceUrl, Guid messageGuid, Guid sessionGuid)
        {
            // Uses the serviceUrl argument, not the ServiceUrl property; the session GUID is
            // written in hyphenated D form, while the message and attachment GUIDs use the
            // unhyphenated N form.
            return String.Format("{0}?t={1:D}&sm=1#m/d/c/{2:N}/ed/{3:N}/", serviceUrl, sessionGuid, messageGuid, this.AttachmentGuid);
        }
        
        public bool IsEsign {
            get { return Get(false); }
            protected set { Set(value); }
        }

        [JsonIgnore]
        public bool IsDeadline {
            // Kept equal to Deadline.HasValue by the Deadline setter, so callers set Deadline
            // rather than this flag.
            get { return Get(false); }
            private set { Set(value); }
        }

        public bool IsDeadlinePassed
        {
            get
            {
                return Get(() =>
                {
                    // No deadline means not passed; otherwise the value is compared against the
                    // local DateTime.Now, with Deadline listed as the dependency.
                    if (!Deadline.HasValue) return false;
                    return DateTime.Now > Deadline;
                }, () => Deadline);
            }
        }

        public DateTime? Deadline {
            get { return Get<DateTime?>((DateTime?)null); }
            // Keeps IsDeadline in step, so clearing Deadline to null also clears IsDeadline.
            set { Set(value); IsDeadline = value.HasValue; }
        }

        public bool IsUploaded {
            get { return Get(false); }
            set { Set(value); }
        }

        public List<SignatureDraft> InPlaceSignatures {
            get { return Get<List<SignatureDraft>>((List<SignatureDraft>)null); }
            set { Set(value); }
        }
    }
}
