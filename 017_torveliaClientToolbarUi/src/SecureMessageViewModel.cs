using System;
using System.Linq;
using torvelia.Client.ToolbarUi.Commands;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Utilities;
using torvelia.Client.ToolbarUi.ViewModels;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules.ReadingMessageAttachments;
using NLog;
using Newtonsoft.Json;
using System.Collections.Specialized;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Utilities;


namespace torvelia.Client.ToolbarUi
{

    /// <summary>
    /// Besides its bindable state, the class owns one disposable Item, which Dispose releases once.
    /// </summary>
    public class SecureMessageViewModel : ViewModelBase, IDisposable
    {

        #region Stats for items tracking


        /// <summary>
        /// Process-wide counters, raised with Interlocked in SetItem and Dispose(bool). Comparing
        /// them shows how many stored items were set against how many were disposed, across all
        /// instances.
        /// </summary>
        static long setItemCount = 0;
        static long disposeItemCount = 0;

        #endregion

        /// <summary>
        /// Invoked by the handlers that SetBasic attaches when attachments or e-signature documents
        /// are added. It is called without a null check, so it must be assigned before items are
        /// added to a model that went through SetBasic. Its return value is ignored.
        /// </summary>
        public static Func<SecureMessageViewModel, bool> MakeSecureAction;

        #region Item handling

        /// <summary>
        /// Holds an object that is both IDisposable and, through SetItem's constraint, an
        /// ICopyObjects of some element type. Dispose(bool) disposes it and clears the reference.
        /// </summary>
        [JsonIgnore]
        protected IDisposable Item { get; set; }

        [JsonIgnore]
        public ZendaVoClient Client { get; set; }

        public ICopyObjects<T> GetItem<T>()
        {
            // This is a soft cast, so the result is null when no item is stored or when T differs
            // from the U used in SetItem. For example, after SetItem<X, A>(x), GetItem<B>()
            // returns null unless x also implements ICopyObjects<B>.
            return Item as ICopyObjects<T>;
        }

        public void SetItem<T, U>(T item) where T : IDisposable, ICopyObjects<U>
        {
            // The constraint guarantees that the stored object can later be disposed and fetched
            // again with GetItem<U>.
            this.Item = item;
            Interlocked.Increment(ref setItemCount);
        }

        #endregion


        public object ComposeAction { get; set; }

        [JsonIgnore]
        public bool ShowDebug => false;

        /// <summary>
        /// Change this to set both Minimized and Maximized view to update
        /// </summary>
        public PelleMexState State
        {
            // Defaults to Hidden. Each change runs the React handler in the constructor, which
            // recomputes IsEditing and IsReading from the new value.
            get { return Get<PelleMexState>(() => State, PelleMexState.Hidden); }
            set { Set(value, () => State); }
        }

        public bool IsDlp
        {
            get { return this.Get<bool>(false); }
            set { Set(value); }
        }

        public string NotificationBody { get; set; }

        public bool? IsNotificationHtml { get; set; }


        /// <summary>
        /// Ui for header : reading, editing
        /// </summary>
        public SecureMessageModuleState HeaderState
        {
            get { return Get(SecureMessageModuleState.Active); }
            set { Set(value); }
        }

        /// <summary>
        /// Ui for overview : reading, editing, loading
        /// </summary>
        public SecureMessageModuleState OverviewState
        {
            get { return Get(SecureMessageModuleState.Active); }
            set { Set(value); }
        }

        /// <summary>
        /// The function to set for checking if the user's account has a configuration for eSignature.
        /// </summary>
        public bool CheckEsignatureEnabled()
        {
            // The delegate is copied to a local so that the null test and the call use the same
            // reference. The method returns false when no check function is assigned.
            var f = EsignatureEnabledCheckFunc;
            return f != null && f(this);
        }

        public SecureMessageModuleState SecurePoliciesState
        {
            get { return Get(SecureMessageModuleState.Active); }
            set { Set(value); }
        }

        public SecureMessageModuleState SecureFilesState
        {
            get { return Get(SecureMessageModuleState.Active); }
            set { Set(value); }
        }

        public SecureMessageModuleState EsigDocumentsState
        {
            get { return Get(SecureMessageModuleState.Active); }
            set { Set(value); }
        }

        public SecureMessageModuleState TrackingState
        {
            get { return Get(SecureMessageModuleState.Active); }
            set { Set(value); }
        }

        /// <summary>
        /// Specific function to see if the user's account has a valid configuration for eSignature.
        /// </summary>
        [JsonIgnore]
        public Func<SecureMessageViewModel, bool> EsignatureEnabledCheckFunc { get; set; }
		public bool ForceSecureConversion
		{
			get { return Get(false); }
            set
            {
                // Assignments are ignored while IsGalvadex is set, so the flag keeps its current
                // value.
                if(!IsGalvadex)
				    Set(value);
			}
		}

        public bool CanUserChangeActivation
        {
            get { return Get(true); }
            set { Set(value); }
		}

        public SecureTideViewModel SecureTide
        {
            get { return Get<SecureTideViewModel>(); }
            set { Set(value); }
        }

        public SecureMessageModuleState SecureTideState
        {
            get { return Get(SecureMessageModuleState.Active); }
            set { Set(value); }
        }

        public bool IsSecureTideExpanded
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public CiscoDlpViewModel CiscoDlp
        {
            get { return Get<CiscoDlpViewModel>(); }
            set { Set(value); }
        }

        public SecureMessageModuleState CiscoDlpState
        {
            get { return Get(SecureMessageModuleState.Active); }
            set { Set(value); }
        }

        public bool IsCiscoDlpExpanded
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public MsForefrontViewModel MsForefront
        {
            get { return Get<MsForefrontViewModel>(); }
            set { Set(value); }
        }

        public SecureMessageModuleState MsForefrontState
        {
            get { return Get(SecureMessageModuleState.Active); }
            set { Set(value); }
        }

        public bool IsMsForefrontExpanded
        {
            get { return Get(false); }
            set { Set(value); }
        }

        /// <summary>
        /// Computed on every read rather than stored: true as soon as any one of the three view
        /// models is non-null.
        /// </summary>
        public bool IsBasicDlp => SecureTide != null || CiscoDlp != null || MsForefront != null;


        /// <summary>
        /// Used to know if we can allow the user to see and modify the message's envelope
        /// </summary>
        public bool CanUserModifyOptions
        {
            get { return Get(true); }
            set { Set(value); }
        }

        /// <summary>
        /// Call to set the state of fyeo to unlocked
        /// </summary>
        public void UnlockFyeo()
        {
            // Throws if Options is null. Recording the time starts the two-minute window read by
            // IsFyeoUnlocked, so a read 119 seconds later gives true and one at exactly 120
            // seconds gives false, because the comparison is strict.
            Options.FYEOStatus = FyeoStatus.Ok;
            FyeoUnlockedAt = DateTime.Now;
        }

		public bool IsNotificationSent
        {
            get { return Get(false); }
            set { Set(value); }
        }


		/// <summary>
		/// Assigned by the UserActivations handler when a default activation is added. The PenInfo
		/// setter uses it for a basic user's guest state, and the Basic* visibility properties read
		/// it.
		/// </summary>
		public PenInformation DefaultPortalInfo
        {
            get { return Get<PenInformation>(); }
            set
            {
                Set(value);
                if (value != null)
                {
                    var x = UserActivations.FirstOrDefault(ua => ua.IsBasic);
                }
            }
        }

        /// <summary>
        /// You can only use one PenInfo object during the lifetime cycle of a SecureMessageModel because the setter will trigger some functions that might fail.
        /// </summary>
        public PenInformation PenInfo
        {

            get { return Get<PenInformation>(); }
            set
            {
                // Only the store is guarded by the reference check; the rest of the setter runs on
                // every assignment, including reassigning the same object.
                if (PenInfo != value)
                {
                    Set(value);
                }
                // A null value forces IsSecure off and returns before any option handling, so
                // Options.IsGuest keeps its previous value.
                if (value == null)
                {
                    if (IsSecure)
                        IsSecure = false;
                    return;
                }

                // For secure pen info, guest status comes from UserLevel containing "guest" in any
                // letter case. For basic pen info, it is copied from DefaultPortalInfo, and only
                // when that has been set. PenInfo here already reads the value just stored.
                if (Options != null && !value.IsBasic)
                {
                    Options.IsGuest = PenInfo != null && PenInfo.UserLevel != null && PenInfo.UserLevel.ToLower().Contains("guest");
                }
                else if (Options != null && value.IsBasic && DefaultPortalInfo != null)
                {
                    Options.IsGuest = DefaultPortalInfo.IsGuest;
                }

                // A switch between secure and basic flips IsSecure and returns at once, so the
                // guest reset below runs only on an assignment where IsSecure already matches the
                // pen info. For example, a basic model given secure guest pen info first turns
                // secure; its options are reset only if PenInfo is assigned again.
                if (!PenInfo.IsBasic && !IsSecure)
                {
                    IsSecure = true;
                    return;
                }
                else if (PenInfo.IsBasic && IsSecure)
                {
                    IsSecure = false;
                    return;
                }

                // For guest senders, FYEO and confidential are turned off, forward, reply and both
                // tracking flags are turned on, and all e-signature documents are removed. Each
                // flag is written only when it differs from the target value.
                if (Options != null && Options.IsGuest)
                {
                    if (Options.IsFYEO) Options.IsFYEO = false;
                    if (Options.IsConfidential) Options.IsConfidential = false;
                    if (!Options.AllowForward) Options.AllowForward = true;
                    if (!Options.AllowReply) Options.AllowReply = true;
                    if (!Options.ShareTracking) Options.ShareTracking = true;
                    if (!Options.AllowTracking) Options.AllowTracking = true;
                    ESignatureDocuments.Clear();
                }
            }

        }

        /// <summary>
        /// Negative sizes give "N/A", sizes below 1024 are shown as whole bytes, and larger sizes
        /// are divided into KB or MB, rounded to two places and formatted with "N". For example,
        /// 1536 gives 1.5, shown as "1.50 KB" in a culture with two decimal digits, and 5242880
        /// gives "5.00 MB".
        /// </summary>
        private static string FormatBytes(long iSizeInBytes)
		{
			const string notAvailable = "N/A";
			var ret = notAvailable;
			if (iSizeInBytes > -1)
			{
				if (iSizeInBytes < 1024)
				{
					ret = iSizeInBytes + " bytes";
				}
				else if (iSizeInBytes < (1024 * 1024))
				{
					ret = (Math.Round(Convert.ToDouble(iSizeInBytes) / 1024, 2)).ToString("N") + " KB";
				}
				else
				{
					ret = (Math.Round(Convert.ToDouble(iSizeInBytes) / 1024 / 1024, 2)).ToString("N") + " MB";
				}
			}
			return ret;
		}

		public string UploadLimitText => Get(() =>
		{
			// The pen info binding's large-file setting wins whenever it is present, and the
			// model's own Binding is used only when that setting is null. So a pen info value of
			// false produces the limit text even if the portal enables large files.
			var ssfTokens = PenInfo?.Binding?.ServiceSettings?.SecureLargeFiles?.Enabled;
			var ssfPortal = Binding?.ServiceSettings?.SecureLargeFiles?.Enabled == true;
            if(ssfTokens ?? ssfPortal)
			{
				return MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.MESSAGE_ATTACHMENTS_NOTE_TITLE];
			}

			// A missing size maps to -1, which FormatBytes turns into "N/A". The limit text then
			// has its span tags swapped for strike tags and the {size} placeholder filled in.
			var maxSize = FormatBytes(PenInfo?.Binding?.ServiceSettings?.MaxMessageFileSizeBytes ?? -1);
			return MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.MESSAGE_ATTACHMENTS_NOTE_LIMIT_TITLE]
				.Replace("<span>", "<strike>")
				.Replace("</span>", "</strike>")
				.Replace("{size}", maxSize);
		}, () => PenInfo);


        /// <summary>
        /// Call this function when you plan to edit this message
        /// This will set NewMessageDetails to a non-null state
        /// </summary>
        public void SetEditing(bool maximized = true)
        {
            // An existing NewMessageDetails is kept, so calling this again does not discard edits
            // already in progress. The State change then sets IsEditing through the React handler.
            if (NewMessageDetails == null)
            {
                NewMessageDetails = new NewMessageDetailsViewModel();
            }
            if (maximized)
            {
                State = PelleMexState.EditingMaximized;
            }
            else
            {
                State = PelleMexState.EditingMinimized;
            }
        }

        public void SetReading()
        {
            State = PelleMexState.ReadingMaximized;
        }

        public bool IsStoreInOlAllowed
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public string E2k
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string RecallReason
        {
            get { return Get(string.Empty); }
            set { Set(value); }
        }

        [JsonConverter(typeof(JsonPropertyConverter<IAccountBinding>))]
        public IAccountBinding Binding { get; set; }

        /// <summary>
        /// Setting true clears autoBasicToSecureEnabled, so the next SetBasic attaches another pair
        /// of collection handlers. Setting false leaves the flag as it is.
        /// </summary>
        public bool AllowSwitchToBasic
        {
            get { return Get(false); }
            set
            {
                Set(value);
                if (value)
                {
                    autoBasicToSecureEnabled = false;
                }
            }
        }

        public void ParticipantsChanged()
        {
            RaisePropertyChangedEvent("ParticipantsChanged", false);
        }



        /// <summary>
        /// The save in outlook feature must be executed in the main thread
        /// </summary>
        [JsonIgnore]
        public Func<MenuInfo, Task> SaveInOutlookFunc { private get; set; }

        /// <summary>
        /// Does nothing when no function is assigned; otherwise it awaits the function's task.
        /// </summary>
        public async Task SaveInOutlook(MenuInfo inf)
        {
            if (SaveInOutlookFunc != null)
            {
                await SaveInOutlookFunc(inf);
            }
        }

        /// <summary>
        /// Get the message uri
        /// </summary>
        public string GetMessageUri(string webAppLink, string session)
        {
            // Index 2 is the session and goes after t=, and index 1 is MessageGuid, which the "N"
            // format writes as 32 hex digits without hyphens. For example, link L and session S
            // give L?t=S&mg= followed by those digits.
            return string.Format("{0}?t={2}&mg={1:N}", webAppLink, MessageGuid, session);
        }

        /// <summary>
        /// This the default text which will be shown on the notification button, 
        /// and later can be modified to 'Show secure message buton text' from FYEO info from the server.
        /// </summary>
        /// <value>The notify sender button text.</value>
        public string NotifySenderButtonText
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Show the Notify Sender Button, visibility depends on the outcome of the message.
        /// default is hidden!
        /// </summary>
        public bool ShowNotifySenderButton
        {
            get { return Get(false); }
            set { Set(value); }
        }

        [JsonIgnore]
        public object ImplementationData { get; set; }

        /// <summary>
        /// Share the tracking number with the other user (use email or IM)
        /// </summary>
        [JsonIgnore]
        public ICommand ShowTrackingNumberCommand { get; set; }

        /// <summary>
        /// Open portal with mobile form showing the information
        /// </summary>
        [JsonIgnore]
        public ICommand ShowPenInformationCommand { get; set; }

        /// <summary>
        /// User must login again to continue using the website
        /// </summary>
        [JsonIgnore]
        public ICommand RefreshCommand { get; set; }

        /// <summary>
        /// Notify the sender that the recipient wishes to get the message
        /// </summary>
        [JsonIgnore]
        public ICommand NotifySender { get; set; }

		/// <summary>
		/// Open browser to access the message details on the web
		/// </summary>
		[JsonIgnore]
        public ICommand ShowInWebAppCommand { get => Get<ICommand>(); set => Set(value); }

		/// <summary>
		/// Add E-signature documents to a secure message email.
		/// </summary>
		[JsonIgnore]
        public ICommand AddEsigDocumentCommand { get; set; }
		[JsonIgnore]
        public ICommand ReportAnErrorCommand { get; set; }
		[JsonIgnore]
        public ICommand RetrieveFyeoCommand { get; set; }

        /// <summary>
        /// Retract the mail, can only be done by the sender, and not on read messages
        /// </summary>
        [JsonIgnore]
        public ICommand RecallCommand { get; set; }

        /// <summary>
        /// Retrieve a FYEO message 
        /// </summary>
        [JsonIgnore]
        public ICommand RetrieveCommand { get; set; }


		/// <summary>
		/// Navigate to the web app and display message for the sender to be able 
        /// to unblock the activation of a secure recipient
		/// </summary>
		[JsonIgnore]
        public ICommand UnblockActivationCommand { get; set; }

		[JsonIgnore]
        public ICommand LogInCommand { get; set; }
		[JsonIgnore]
        public ICommand SwitchSecureCommand { get; set; }

		/// <summary>
		/// Enable or disable the message to be forwarded.
		/// </summary>
		[JsonIgnore]
        public ICommand ToggleAllowForwardCommand { get; set; }
		[JsonIgnore]
        public ICommand ToggleAllowReplyCommand { get; set; }
		[JsonIgnore]
        public ICommand ToggleFyeoCommand { get; set; }
		[JsonIgnore]
        public ICommand ToggleConfidentialCommand { get; set; }

		[JsonIgnore]
        public ICommand ToggleMessageExpiryCommand { get; private set; }
		[JsonIgnore]
        public ICommand ToggleEnableTrackingCommand { get; set; }

		/// <summary>
		/// Enable or disable tracking information from being shared with recipients.
		/// </summary>
		[JsonIgnore]
        public ICommand ToggleShareTrackingCommand { get; set; }

        /// <summary>
        /// Invokes the command to Open the message expiry form.
        /// </summary>
        [JsonIgnore]
        public ICommand OpenExpiryFormCommand { get; private set; }

        [JsonIgnore]
        public ICommand AddSecureFileCommand { get; set; }
		[JsonIgnore]
        public ICommand DownloadAllCommand { get; set; }
		[JsonIgnore]
        public ICommand DownloadAllDocsCommand { get; set; }

		[JsonIgnore]
        public ICommand PoweredByCommand { get; set; }

        /// <summary>
        /// Set a to be opened message as reading 
        /// (do not forget to fill the Details to complete the setup !)
        /// </summary>
        [JsonIgnore]
        public bool IsReading { get => Get(false); set => Set(value); }

        /// <summary>
        /// Set a new message as being editing 
        /// (do not forget to fill the NewMessageDetails if you need to save the result of your editing!)
        /// </summary>
        [JsonIgnore]
        public bool IsEditing { get => Get(false); set => Set(value); }

        public bool IsReady
        {
            get => Get(false);
            set => Set(value);
        }

        public bool IsInlineResponseParent { get; set; }

        /// <summary>
        /// Besides computing the value, the getter raises a change for FyeoInfoVisibility whenever
        /// its result differs from the last one. That property is derived from this one, so this
        /// keeps it current.
        /// </summary>
        public Visibility FyeoVisibility => Get(() =>
        {
            Visibility v;

            // The first matching rule wins. Missing pen info or options hides the section, and so
            // does FYEO being neither allowed by the pen info nor set. A secure message whose
            // options the user can't modify shows it when FYEO is set. Otherwise it is shown only
            // when the message is secure and details are expanded. For example, IsSecure true,
            // CanUserModifyOptions false and IsFYEO true give Visible even with details collapsed.
            if (PenInfo == null || Options == null) v = Visibility.Collapsed;
            else if (!PenInfo.IsFyeoEnabled && !Options.IsFYEO) v = Visibility.Collapsed;
            else if (IsSecure && !CanUserModifyOptions && Options.IsFYEO) v = Visibility.Visible;
            else if (IsSecure && IsDetailsExpanded) v = Visibility.Visible;
            else v = Visibility.Collapsed;

            if (v != previousFyeoVisibility)
            {
                previousFyeoVisibility = v;
                RaisePropertyChangedEvent(() => FyeoInfoVisibility);
            }

            return v;

        }, () => IsESOExpanded, () => IsDetailsExpanded, () => IsSecure, () => CanUserModifyOptions, () => PenInfo, () => Options.IsFYEO, () => PenInfo.IsFyeoEnabled);

        public Visibility BasicFyeoVisibility => Get(() =>
        {
            // Visible only when DefaultPortalInfo exists, it enables FYEO, the message is neither
            // being read nor secure, and the ESO section is expanded; failing any one of these
            // gives Collapsed.
            return DefaultPortalInfo != null ? DefaultPortalInfo.IsFyeoEnabled ? !IsReading ? !IsSecure ? IsESOExpanded ? Visibility.Visible : Visibility.Collapsed : Visibility.Collapsed : Visibility.Collapsed : Visibility.Collapsed : Visibility.Collapsed;

        }, () => IsESOExpanded, () => IsSecure, () => CanUserModifyOptions, () => DefaultPortalInfo, () => DefaultPortalInfo.IsFyeoEnabled, () => IsReading);

        public string LogInTimerDisplayText { get => Get<string>(); set => Set(value); }

        public Visibility MailOptionSeparatorVisibility => Get(() =>
        {
            // Collapsed when neither info row is visible. When one is, the separator shows if
            // details are expanded; with details collapsed it shows only while FYEO or
            // confidential is set. For example, a visible FYEO row, collapsed details and both
            // flags false give Collapsed.
            return this.ConfidentialInfoVisibility != Visibility.Collapsed || this.FyeoInfoVisibility != Visibility.Collapsed ? !IsDetailsExpanded ? !Options.IsFYEO && !Options.IsConfidential ? Visibility.Collapsed : Visibility.Visible : Visibility.Visible : Visibility.Collapsed;
        }, () => ConfidentialInfoVisibility, () => FyeoInfoVisibility, () => IsDetailsExpanded, () => Options.IsFYEO, () => Options.IsConfidential);

        /// <summary>
        /// Last result of FyeoVisibility. Starting at Collapsed means the first Visible result
        /// raises the FyeoInfoVisibility change.
        /// </summary>
        private Visibility previousFyeoVisibility = Visibility.Collapsed;

        /// <summary>
        /// Number of outstanding LockSend handles. It is changed only through Interlocked, and
        /// ReadyToSend is false while it is above zero.
        /// </summary>
        private int SendDelays;

        /// <summary>
        /// Makes the item disposal in Dispose(bool) run once, even when both an explicit dispose
        /// and the finalizer reach it.
        /// </summary>
        private bool disposedValue;

        public Visibility ConfidentialVisibility => Get(() =>
        {
            if (IsEditing && (PenInfo?.IsBasic ?? false))
            {
                var d = UserActivations.FirstOrDefault(a => a.IsDefault);
                if (d?.IsSso ?? false)
                {
                }
            }
            else { _ = PenInfo?.IsSso; }

            if (PenInfo == null || Options == null) return Visibility.Collapsed;
            // Since && binds tighter than ||, this reads as (not enabled and not set) or
            // user-driven SSO, so a user-driven SSO binding always hides the section.
            if (!PenInfo.IsConfidentialEnabled && !Options.IsConfidential || (Binding?.IsUserDrivenSso ?? false)) return Visibility.Collapsed;
            // While reading, the section shows whenever the ESO section is expanded or
            // confidential is set, regardless of IsSecure.
            if (IsReading)
            {
                if (!IsESOExpanded && !Options.IsConfidential) return Visibility.Collapsed;
                return Visibility.Visible;
            }
            if (IsSecure && !CanUserModifyOptions && Options.IsConfidential) return Visibility.Visible;
            if (IsSecure && IsDetailsExpanded) return Visibility.Visible;
            return Visibility.Collapsed;

        }, () => IsESOExpanded, () => IsDetailsExpanded, () => IsSecure, () => CanUserModifyOptions, () => PenInfo, () => Options.IsConfidential, () => PenInfo.IsConfidentialEnabled);

        public Visibility BasicConfidentialVisibility => Get(() =>
        {
            // Same chain as BasicFyeoVisibility, with confidential in place of FYEO and an extra
            // requirement that PenInfo is non-null.
            return PenInfo != null ? DefaultPortalInfo != null ? DefaultPortalInfo.IsConfidentialEnabled ? !IsReading ? !IsSecure ? IsESOExpanded ? Visibility.Visible : Visibility.Collapsed : Visibility.Collapsed : Visibility.Collapsed : Visibility.Collapsed : Visibility.Collapsed : Visibility.Collapsed;
        }, () => IsESOExpanded, () => IsSecure, () => CanUserModifyOptions, () => DefaultPortalInfo, () => DefaultPortalInfo.IsConfidentialEnabled);

        /// <summary>
        /// While reading, this mirrors FyeoVisibility. Otherwise it is visible when either the
        /// secure or the basic variant is visible. FyeoVisibility's getter raises this property's
        /// change when its own result flips.
        /// </summary>
        public Visibility FyeoInfoVisibility => Get(() => IsReading ? FyeoVisibility : (FyeoVisibility != Visibility.Visible && BasicFyeoVisibility != Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible, () => ConfidentialVisibility, () => BasicConfidentialVisibility);

        /// <summary>
        /// Same combination as FyeoInfoVisibility, applied to the confidential visibilities.
        /// </summary>
        public Visibility ConfidentialInfoVisibility => Get(() => IsReading ? ConfidentialVisibility : (ConfidentialVisibility != Visibility.Visible && BasicConfidentialVisibility != Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible, () => ConfidentialVisibility, () => BasicConfidentialVisibility);

        /// <summary>
        /// When true, ReadyToSend returns false whatever else holds.
        /// </summary>
        public bool NeverSend { get => Get(false); set => Set(value); }

        /// <summary>
        /// Set this to true to discard the draft when the form is closed
        /// </summary>
        public bool DiscardOnClose { get => Get(false); set => Set(value); }

        /// <summary>
        /// Recomputed on every read with no change notification. A basic message is ready once
        /// nothing blocks it. A secure one also needs NewMessageDetails whose PreCreateTask ran to
        /// completion or which already has a non-empty MessageGuid; for example, a faulted task
        /// with an empty guid gives false.
        /// </summary>
        public bool ReadyToSend
        {
            get
            {
                if (!NeverSend && SendDelays == 0)
                {
                    if (IsSecure)
                    {
                        // shortcircuit if detail update done before saving draft
                        return NewMessageDetails != null && (IsRanToCompletion(NewMessageDetails.PreCreateTask) || NewMessageDetails.MessageGuid != default(Guid));
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Disposing the returned handle runs the decrement. While any handle is still undisposed,
        /// ReadyToSend stays false; for example, with two locks taken and one disposed, SendDelays
        /// is 1 and sending is still blocked.
        /// </summary>
        public IDisposable LockSend()
        {
            Interlocked.Increment(ref SendDelays);
            return new ActionOnDispose(() => Interlocked.Decrement(ref SendDelays));
        }


        public string OutlookId { get => Get<string>(); set => Set(value); }



        /// <summary>
        /// Created empty in the constructor; the private setter leaves callers only the
        /// dictionary's contents to change.
        /// </summary>
        public IDictionary<string, string> Extensions { get; private set; }


		/// <summary>
		/// Mark if the participants are how they were when the message was loaded from cache
		/// Cache will not fetch them again
		/// </summary>
		[JsonIgnore]
        public bool ParticipantsLoadedFromCache { get; set; }

        public bool IsExpired { get => Get(false); set => Set(value); }
        public bool HasAccess { get => Get(true); set => Set(value); }

        /// <summary>
        /// Created empty in the constructor. A ConcurrentBag takes additions from several threads
        /// without extra locking.
        /// </summary>
        public ConcurrentBag<Task> PendingTasks
        {
            get;
            private set;

        }


		#region IDisposable Support

		/// <summary>
		/// Use this function to dispose of your custom resources
		/// dispose(false) should be only called by the finalizer(destructor)
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            // The base dispose runs on every call, while the item is disposed and cleared only on
            // the first call, guarded by disposedValue.
            base.Dispose(disposing);
            if (!disposedValue)
            {
				if (Item != null)
				{
					Interlocked.Increment(ref disposeItemCount);

					Item.Dispose();
				}

				Item = null;

                disposedValue = true;
            }
        }

        /// <summary>
        /// Covers instances that were never disposed explicitly by running the same cleanup path
        /// with disposing set to false.
        /// </summary>
        ~SecureMessageViewModel()
        {
            Dispose(false);
        }

        #endregion

        #region Uid handling

        public bool IsConnectedToView { get => Get(false); set => Set(value); }

        public bool IsInlineResponse { get; set; }

        public bool IsExplorer { get; set; }

        public bool IsReadOnlyDraft { get => Get(false); set => Set(value); }


        /// <summary>
        /// Static initializers run in textual order, so this instance is built before the _all
        /// initializer further down; the lazy all getter creates a list for its weak reference, and
        /// the later _all = null initializer then drops that list, so HiddenModel never appears in
        /// All. The static constructor body runs after every initializer and calls SetReadOnly on
        /// it.
        /// </summary>
        public static readonly SecureMessageViewModel HiddenModel = new SecureMessageViewModel { State = PelleMexState.Hidden, PenInfo = PenInformation.BasicNonSecure };

        static SecureMessageViewModel()
        {
            if (HiddenModel != null)
                HiddenModel.SetReadOnly();
        }

        /// <summary>
        /// Weak references to constructed instances, so the registry does not keep models alive.
        /// The getter below creates the list on first use.
        /// </summary>
        static List<WeakReference> _all = null;
        static List<WeakReference> all
        {
            get
            {
                if (_all == null)
                    _all = new List<WeakReference>();
                return _all;
            }
        }

        public static IEnumerable<SecureMessageViewModel> All
        {
            get
            {
                // Walking backwards lets RemoveAt drop collected entries without shifting the
                // indexes still to be visited. Newest instances are yielded first, and pruning
                // happens only as far as the caller enumerates.
                for (int i = all.Count - 1; i >= 0; i--)
                {
                    var wr = all[i];
                    if (!(wr.Target is SecureMessageViewModel m))
                    {
                        all.RemoveAt(i);
                        continue;
                    }
                    yield return m;
                }
            }
        }

        #endregion

        public bool EsigRecipientsHandled { get; set; }


        /// <summary>
        /// This constructor needs to be public in order for the ViewModel binding to work 
        /// </summary>
        public SecureMessageViewModel()
        {
            #region Extensions

            this.Extensions = new Dictionary<string, string>();

            #endregion

            #region Initialize bindable properties

            this.Participants = new ObservableCollection<PelleMexParticipant>();
            this.UserActivations = new ObservableCollection<PenInformation>();
            this.SecureUserActivations = new ObservableCollection<PenInformation>();
            this.PendingTasks = new ConcurrentBag<Task>();

            // Keeps ShowUserActivations in step with whether the list is empty. On additions, a
            // default entry becomes DefaultPortalInfo, so the last default in a batch wins, and
            // each non-basic entry is copied into SecureUserActivations.
            this.UserActivations.CollectionChanged += (sender, args) =>
            {
                if (this.UserActivations.Count > 0 && !this.ShowUserActivations)
                {
                    this.ShowUserActivations = true;
                }
                else if (this.UserActivations.Count == 0 && this.ShowUserActivations)
                {
                    this.ShowUserActivations = false;
                }
                if (args.NewItems != null)
                {
                    foreach (var newItem in args.NewItems)
                    {
                        if (((PenInformation)newItem).IsDefault)
                        {
                            this.DefaultPortalInfo = (PenInformation)newItem;
                        }
                        if (!((PenInformation)newItem).IsBasic)
                        {
                            this.SecureUserActivations.Add((PenInformation)newItem);
                        }
                    }
                }
            };
            this.Details = new MessageDetails();
            // Options is created before the toggle commands below, whose getter and setter lambdas
            // read Options when they run. PenInfo is still null here, so the Options setter leaves
            // IsGuest alone.
            this.Options = new MailOptions(false);
            
            this.State = PelleMexState.Hidden;
            this.Attachments = new ObservableCollection<MailAttachment>();
            this.ESignatureDocuments = new ObservableCollection<ESignatureAttachmentViewModel>();
            // HasAttachments follows the count, and the same change args are passed on to
            // AttachmentsChanged subscribers. The e-signature handler below does the same for its
            // own collection.
            this.Attachments.CollectionChanged += (s, e) =>
            {
                HasAttachments = Attachments.Count > 0;
                AttachmentsChanged.RaiseEvent(this, e);
            };
            this.ESignatureDocuments.CollectionChanged += (s, e) =>
            {
                HasEsigDocuments = ESignatureDocuments.Count > 0;
                EsigDocumentsChanged.RaiseEvent(this, e);
            };
            this.TrackingInfo = new TrackingInformation();



            this.SwitchSecureCommand = new SwitchToSecureCommand(this);

            // For forward and reply, the command's flag is the negation of the option, so on means
            // disallowed. For example, with AllowForward true the command reads false, and
            // toggling it with v true writes AllowForward false.
            var allowFwd = new ToggleMailOptionCommand(() => !Options.AllowForward, v => Options.AllowForward = !v, this, ToggleMailOptionCommand.ToggleMailOptionFeatureType.Forward);
            // Any forward toggle clears FYEO afterwards.
            allowFwd.AfterToggle += (sender, args) => { if (Options.IsFYEO) Options.IsFYEO = false; };
            this.ToggleAllowForwardCommand = allowFwd;
            this.ToggleAllowReplyCommand = new ToggleMailOptionCommand(() => !Options.AllowReply, v => Options.AllowReply = !v, this, ToggleMailOptionCommand.ToggleMailOptionFeatureType.Reply);
            // FYEO and confidential exclude each other: turning either on turns the other off.
            // After a FYEO toggle, forwarding is allowed exactly when FYEO is off.
            var fyeo = new ToggleMailOptionCommand(() => Options.IsFYEO, v =>
            {
                Options.IsFYEO = v;
                if (v) Options.IsConfidential = false;
            }, this, ToggleMailOptionCommand.ToggleMailOptionFeatureType.Fyeo);
            fyeo.AfterToggle += (sender, args) => Options.AllowForward = !Options.IsFYEO;
            this.ToggleFyeoCommand = fyeo;
            this.ToggleConfidentialCommand = new ToggleMailOptionCommand(() => Options.IsConfidential, v =>
            {
                Options.IsConfidential = v;
                if (v) Options.IsFYEO = false;
            }, this, ToggleMailOptionCommand.ToggleMailOptionFeatureType.Confidential);

            this.ToggleEnableTrackingCommand = new ToggleMailOptionCommand(() => Options.AllowTracking, v =>
            {
                Options.AllowTracking = v;
                if (!v) Options.ShareTracking = false;
            }, this, ToggleMailOptionCommand.ToggleMailOptionFeatureType.Tracking);

            this.ToggleShareTrackingCommand = new ToggleMailOptionCommand(() => Options.ShareTracking, v =>
            {
                Options.ShareTracking = v;
                if (v && !Options.AllowTracking) Options.AllowTracking = true;
            }, this, ToggleMailOptionCommand.ToggleMailOptionFeatureType.ShareTracking);

            this.ToggleMessageExpiryCommand = new ToggleMailOptionCommand(() => Options.IsExpirySet, v => { Options.IsExpirySet = v; }, this, ToggleMailOptionCommand.ToggleMailOptionFeatureType.MessageExpiry);

            this.OpenExpiryFormCommand = new OpenExpiryFormCommand(this);


            // Becoming retrieved makes the message no longer retrievable. A false IsRetrieved
            // changes nothing here; the FYEO reaction below sets retrievable back to !IsRetrieved
            // when FYEO stops being required.
            React(() => IsRetrieved, () =>
            {
                if (IsRetrieved)
                    IsRetrievable = false;
            });

            React(() => IsFYEORequired, () =>
            {
                if (IsFYEORequired)
                    IsRetrievable = false;
                else IsRetrievable = !IsRetrieved;
            });

            // Options stay modifiable for basic pen info or for a user level without "guest". A
            // null PenInfo, or secure pen info with a null UserLevel, gives false.
            React(() => PenInfo, () => CanUserModifyOptions = PenInfo != null && (PenInfo.IsBasic || (PenInfo.UserLevel != null && !PenInfo.UserLevel.ToLower().Contains("guest"))));

            // Hidden and ErrorMaximized set both flags false; each maximized or minimized variant
            // sets exactly one of them.
            React(() => State, () =>
            {
                IsEditing = State == PelleMexState.EditingMaximized || State == PelleMexState.EditingMinimized;
                IsReading = State == PelleMexState.ReadingMaximized || State == PelleMexState.ReadingMinimized;
            });


            this.Participants.CollectionChanged += (s, e) =>
            {
                // Rebuilt on every collection change as the count followed by the localized label.
                CountHeader = $"{Participants.Count} {MelraRiaResources.Instance.GetString("Pellemex.PARTICIPANTS")}";
            };


            // Each instance adds its own weak entry, which All removes once the instance has been
            // collected.
            all.Add(new WeakReference(this));

            #endregion
        }

        public void SetHidden()
        {
            State = PelleMexState.Hidden;
        }

        /// <summary>
        /// Fills the message with sample participants, reproducible from the given seed
        /// </summary>
        public SecureMessageViewModel Randomize(Guid seed)
        {
            var seedBytes = seed.ToByteArray();
            // The last four bytes of the Guid form the Random seed, so the same seed always
            // produces the same participant list.
            var random = new Random(BitConverter.ToInt32(seedBytes, seedBytes.Length - 4));
            Subject = "RE: New Toolbar";
            ClearParticipants();
            Participants.AddRange(new List<PelleMexParticipant>
            {
                new PelleMexParticipant { RecipientType = "FR:", Name = "Jordan", EmailAddress = "sam.taylor@mail.example", IsDeleted = false, IsForwarded = true, IsOpened = true, IsRetrieved = true, IsReplied = false, IsPrinted = true },
                new PelleMexParticipant { RecipientType = "TO:", Name = "Sam Taylor", EmailAddress = "sam.taylor@mail.example", IsDeleted = false, IsForwarded = true, IsOpened = true, IsRetrieved = true, IsReplied = false, IsPrinted = true }
            });
            int count = 0;
            // Each pass continues when Next(1000) returns 11 to 999, a 989 in 1000 chance, so
            // about 90 extra participants are expected. The count++ < 1000 test caps the extras at
            // 1000.
            while (random.Next(1000) > 10 && count++ < 1000)
            {
                // Each flag is true when Next(10) returns 6 to 9, a 40% chance.
                Participants.AddRange(new[]
                {
                    new PelleMexParticipant { RecipientType = "CC:", Name = "Casey", EmailAddress = "casey@mail.example", IsDeleted = random.Next(10) > 5, IsForwarded = random.Next(10) > 5, IsOpened = random.Next(10) > 5, IsRetrieved = random.Next(10) > 5, IsReplied = random.Next(10) > 5, IsPrinted = random.Next(10) > 5 }
                });
            }
            return this;
        }

        public void ClearParticipants()
        {
            Participants.Clear();
            // Clear already triggers the Participants handler that rebuilds CountHeader; this adds
            // a second change notification for it.
            RaisePropertyChangedEvent("CountHeader", false);
        }

        public void SetBasic()
        {
            // The handlers are attached once per enable cycle and are never detached. Once set,
            // they hand the model to MakeSecureAction whenever an add brings in at least one new
            // item. AllowSwitchToBasic true resets the flag, so a later SetBasic adds a further
            // pair and every pair fires.
            if (autoBasicToSecureEnabled == false)
            {
                Attachments.CollectionChanged += (s, e) =>
                {
                    if (e.NewItems != null && e.NewItems.Count > 0) MakeSecureAction(this);
                };
                ESignatureDocuments.CollectionChanged += (s, e) =>
                {
                    if (e.NewItems != null && e.NewItems.Count > 0) MakeSecureAction(this);
                };
                autoBasicToSecureEnabled = true;
            }

            // Assigning basic pen info clears IsSecure through the PenInfo setter, and both
            // tracking flags are turned off afterwards.
            PenInfo = PenInformation.BasicNonSecure;
            Options.AllowTracking = false;
            Options.ShareTracking = false;
        }

        public Guid MessageGuid { get => Get(() => MessageGuid, default(Guid)); set => Set(value, () => MessageGuid); }

        private bool? autoBasicToSecureEnabled = false;

        /// <summary>
        /// Call this to make the secure message view model Minimized
        /// </summary>
        public void Minimize()
        {
            // Only the maximized editing and reading states move; hidden, error and already
            // minimized states are left unchanged.
            if (State == PelleMexState.EditingMaximized)
            {
                State = PelleMexState.EditingMinimized;
            }
            else if (State == PelleMexState.ReadingMaximized)
            {
                State = PelleMexState.ReadingMinimized;
            }
        }

        public TrackingInformation TrackingInfo { get => Get<TrackingInformation>(); set => Set(value); }

        /// <summary>
        /// Property with all the participants in the message
        /// This list should always be kept updated and contain the copied items
        /// (databinding is used to update the view)
        /// </summary>
        public ObservableCollection<PelleMexParticipant> Participants { get => Get<ObservableCollection<PelleMexParticipant>>(); private set => Set(value); }


        /// <summary>
        /// The message participant who sent the message (if any).
        /// </summary>
        public PelleMexParticipant FromParticipant => Participants.FirstOrDefault(p => p.RecipientType == "FR:");

        public bool ShowUserActivations { get => Get(() => ShowUserActivations, false); set => Set(value, () => ShowUserActivations); }

        [JsonIgnore]
        public ObservableCollection<PenInformation> UserActivations { get => Get<ObservableCollection<PenInformation>>(); private set => Set(value); }

        public ObservableCollection<PenInformation> SecureUserActivations { get => Get<ObservableCollection<PenInformation>>(); private set => Set(value); }

        /// <summary>
        /// Call this to make the secure message view model Maximized
        /// </summary>
        public void Maximize()
        {
            // Mirrors Minimize: only the minimized editing and reading states move, and an error
            // or hidden state is left unchanged.
            if (State == PelleMexState.EditingMinimized)
            {
                State = PelleMexState.EditingMaximized;
            }
            else if (State == PelleMexState.ReadingMinimized)
            {
                State = PelleMexState.ReadingMaximized;
            }
        }

        /// <summary>
        /// The default text is looked up and has its {type} placeholder filled on every read,
        /// because the argument to Get is evaluated before the call.
        /// </summary>
        public string BasicMessage { get => Get(MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.BASIC_EMAIL_INFO_COMPOSE]
            .Replace("{type}", MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.BASIC_EMAIL_INFO_COMPOSE_TYPE.NORMAL])); set => Set(value); }

        public string ErrorMessage { get => Get(() => ErrorMessage); set => Set(value, () => ErrorMessage); }

        public bool IsColourMode { get => Get(false); set => Set(value); }

        public Brush BackgroundColor { get => Get(new SolidColorBrush(System.Windows.Media.Colors.White)); set => Set(value); }

        /// <summary>
        /// When portal/recipient have traditional keys, the sender can ask the recipient to unblock it,
        /// This happens on the portal
        /// </summary>
        public bool ShowUnblockActivation { get => Get(false); set => Set(value); }

        public bool ShowRetryButton { get => Get(true); set => Set(value); }
        public bool ShowLogInButton { get => Get(false); set => Set(value); }

        public bool ShowDownloadAll { get => Get(false); set => Set(value); }
        public bool ShowDownloadAllEsigs { get => Get(false); set => Set(value); }

        public int ErrorCode { get => Get(() => ErrorCode, 0); set => Set(value, () => ErrorCode); }

        /// <summary>
        /// Tbe verbose status of retrieval from server attempts
        /// </summary>
        public string RetrievalStatus { get => Get(() => RetrievalStatus, default(String)); set => Set(value, () => (object)RetrievalStatus); }
        

        public bool IsRecalled { get => Get(false); set => Set(value); }

        /// <summary>
        /// view model is inbox or sent items
        /// </summary>
        public bool IsInbox { get => Get(true); set => Set(value); }

        /// <summary>
        /// The message details (Status, Sender, Recipient List, Preferences)
        /// </summary>
        public MessageDetails Details { get => Get(() => Details, default(MessageDetails)); set => Set(value, () => Details); }

        /// <summary>
        /// The message options (FYEO, Expire, Disallow Print/Forward)
        /// </summary>
        public MailOptions Options
        {
            get { return Get(() => Options, default(MailOptions)); }
            set
            {
                // Guest status is recomputed from the current PenInfo's UserLevel before the new
                // options are stored, so replacing Options keeps IsGuest in step. If PenInfo or
                // the value is null, IsGuest is left as the new object has it.
                if (PenInfo != null && value != null)
                    value.IsGuest = PenInfo.UserLevel != null && PenInfo.UserLevel.ToLower().Contains("guest");
                Set(value, () => Options);
            }
        }

        /// <summary>
        /// Enable it to download or to view the message of the first time
        /// </summary>
        public bool IsFYEORequired
        {
            get { return Get(() => IsFYEORequired, false); }
            set { Set(value); }
        }


        /// <summary>
        /// Returns if the message has been fyeo-unlocked if fyeo is required. Returns null if fyeo is not used.
        /// </summary>
        public bool? IsFyeoUnlocked
        {
            // Null when FYEO isn't required, false when it was never unlocked, and otherwise true
            // only within fyeoUnlockTimeOut of FyeoUnlockedAt. Because the value depends on the
            // clock, it raises no change notification when the window runs out.
            get { return IsFYEORequired ? (FyeoUnlockedAt == default(DateTime) ? (bool?)false : DateTime.Now - FyeoUnlockedAt < fyeoUnlockTimeOut) : (bool?)null; }
        }

        public DateTime FyeoUnlockedAt
        {
            get => Get(default(DateTime)); private set { Set(value); }
        }

        /// <summary>
        /// Length of the unlock window that IsFyeoUnlocked measures from the UnlockFyeo call.
        /// </summary>
        static TimeSpan fyeoUnlockTimeOut = TimeSpan.FromMinutes(2);

        public bool IsRetrievable
        {
            get { return Get(false); }
            set { Set(value); }
        }

        /// <summary>
        /// This is used to determine if a message has been retrieved before the user view model is initialized
        /// </summary>
        public bool IsRetrieved
        { get { return Get(false); } set { Set(value); } }



        /// <summary>
        /// Attachments
        /// </summary>
        public ObservableCollection<MailAttachment> Attachments
        {
            get { return Get<ObservableCollection<MailAttachment>>(); }
            private set { Set(value); }
        }

        public ObservableCollection<ESignatureAttachmentViewModel> ESignatureDocuments
        {
            get { return Get<ObservableCollection<ESignatureAttachmentViewModel>>(); }
            private set { Set(value); }
        }

        public bool IsGalvadex
        {
            get => Get(() => IsGalvadex, false);
            set => Set(value, () => IsGalvadex);
        }

        public void SetError()
        {
            State = PelleMexState.ErrorMaximized;
        }

        public bool IsESOExpanded
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public bool IsDetailsExpanded
        {
            get { return Get(() => IsDetailsExpanded, false); }
            set { Set(value); }
        }

        /// <summary>
        /// True only for ErrorMaximized, the state SetError sets; StartLoading replaces it with
        /// ReadingMaximized.
        /// </summary>
        public bool IsError => State == PelleMexState.ErrorMaximized;

        public void StartLoading(bool checkCounts = false)
        {
            SecureMessageModuleState loadingOrNot = SecureMessageModuleState.Loading;
            // With checkCounts, the e-signature and file sections switch to Loading only when
            // their collections hold items and otherwise keep their current state. For example, no
            // attachments and two documents give EsigDocumentsState Loading with SecureFilesState
            // unchanged.
            EsigDocumentsState = checkCounts ? (ESignatureDocuments.Any() ? loadingOrNot : EsigDocumentsState) : loadingOrNot;
            SecureFilesState = checkCounts ? (Attachments.Any() ? loadingOrNot : SecureFilesState) : loadingOrNot;

            if (IsError)
                SetReading();

            // Overview, policies and tracking switch to Loading in every case.
            OverviewState = loadingOrNot;
            SecurePoliciesState = loadingOrNot;
            TrackingState = loadingOrNot;
        }

        public void StopLoading()
        {
            // Returns the five sections StartLoading touches to Active; HeaderState and the DLP
            // states are not changed.
            SecureMessageModuleState d = SecureMessageModuleState.Active;

            EsigDocumentsState = d;
            SecureFilesState = d;
            OverviewState = d;
            SecurePoliciesState = d;
            TrackingState = d;
        }

        public bool HasAttachments { get => Get(false); set => Set(value); }
        public bool HasEsigDocuments { get => Get(false); set => Set(value); }

        public bool IsEsignatureDocsExpanded { get => Get(false); set => Set(value); }


        public bool IsAttachmentsExpanded { get => Get(false); set => Set(value); }

        public event EventHandler<NotifyCollectionChangedEventArgs> AttachmentsChanged;

        public event EventHandler<SecureMessageViewModel.ParticipantsChangedEventArgs> MailParticipantsChanged;

        public event EventHandler<NotifyCollectionChangedEventArgs> EsigDocumentsChanged;

        /// <summary>
        /// Subscribers to MailParticipantsChanged set Cancel to veto a pending change. Added and
        /// Removed are the same list instances that ChangeParticipants built.
        /// </summary>
        public class ParticipantsChangedEventArgs : EventArgs
        {
            public SecureMessageViewModel ViewModel { get; set; }
            public List<string> Removed { get; private set; }
            public List<string> Added { get; private set; }
            public string RecipientType { get; private set; }

            public bool Cancel { get; set; }

            public ParticipantsChangedEventArgs(SecureMessageViewModel vm, List<string> added, List<string> removed, string type)
            {
                ViewModel = vm;
                Removed = removed;
                Added = added;
                RecipientType = type;
            }
        }

        public NewMessageDetailsViewModel NewMessageDetails
        {
            get { return Get<NewMessageDetailsViewModel>(); }
            private set { Set(value); }
        }

        public bool IsSecure
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public bool IsTrackingExpanded
        {
            get => Get(() => IsTrackingExpanded, false);
            set => Set(value);
        }

        public string Subject
        {
            get => Get(() => Subject);
            set => Set(value, () => Subject);
        }

        public string CountHeader { get => Get<string>(); set => Set(value); }

        public string EntryId { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Exposed directly through XHeaders, so callers add and remove entries on this same
        /// dictionary.
        /// </summary>
        private Dictionary<string, string> xheaders = new Dictionary<string, string>();

        public Dictionary<string, string> XHeaders => xheaders;

        static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Hack to track event from UI Automation life cycle
        /// </summary>
        [JsonIgnore]
        public bool StartedByAutomation { get; set; }

        /// <summary>
        /// Marked to cancel the automatic creation of a draft when editing our complementary view
        /// </summary>
        public CancellationToken Token { get; set; }

        /// <summary>
        /// contains information about in-progress save draft
        /// </summary>
        public string PreCreateTaskId { get; set; }


        public bool IsSending { get; set; }

        /// <summary>
        /// Shared inbox state for received messages
        /// </summary>
        public bool SharedSentItemsReadRights { get; set; }

        public bool DisableSharedSentItemsReadRights { get; set; }

        public Task PendingTaskBeforeDispose { get; set; }

		#region Helpers

		/// <summary>
		/// Call to notify a participant change is pending, you will be able to abort/cancel by listening to MailParticipantsChanged event
		/// </summary>
		public bool ChangeParticipants(IEnumerable<string> added, IEnumerable<string> removed, string type)
        {
            // Both sequences are materialized once so they can be tested and handed to
            // subscribers; a null argument throws here.
            var aL = added.ToList();
            var rL = removed.ToList();
            var cArgs = new ParticipantsChangedEventArgs(this, aL, rL, type);

            // The event is raised only when something changes, so with both lists empty nobody is
            // asked and the method returns true.
            if (aL.Any() || rL.Any())
            {
                MailParticipantsChanged.RaiseEvent(this, cArgs);
            }

            return !cArgs.Cancel;
        }

        /// <summary>
        /// Retrieves all the in-place draft signatures in this security object.
        /// </summary>
        /// <returns></returns>
        public List<SignatureDraft> GetAllInPlaceDraftSignatures()
        {
            // Flattens each document's in-place signatures into one new list, in document order;
            // with no documents the list is empty.
            var signaturesList = new List<SignatureDraft>();
            foreach (var esignDoc in ESignatureDocuments)
            {
                signaturesList.AddRange(esignDoc.InPlaceSignatures);
            }
            return signaturesList;
        }

        internal static bool IsRanToCompletion(Task t)
        {
            // Null, unfinished, faulted and canceled tasks all give false; only a task that ran to
            // completion gives true.
            if (t == null)
                return false;
            if (!t.IsCompleted)
                return false;
            if (t.Status != TaskStatus.RanToCompletion)
                return false;
            return true;
        }

        #endregion

    }
}
