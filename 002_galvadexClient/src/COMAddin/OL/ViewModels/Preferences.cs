/*
 * Backs the preferences dialog by copying stored client settings into bindable properties and
 * writing them back. Load fills the properties, enables the queue monitor option from the profile
 * of the default or first pen, and lists the activations. CommitChanges writes into the live
 * settings, can change the default activation, and warns when the interface style changed. It then
 * saves a copy that also carries the style. Two static fields hold the interface choice across
 * dialog instances, and Load must run first so the selected width and logging level find a match.
 */
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Preferences;
using galvadex.Client.COMAddin.OL.Legacy;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using System;
using System.Linq;
using galvadex.Client.COMAddin.OL.Properties;
using NLog;
using System.Windows;

namespace galvadex.Client.COMAddin.OL.ViewModels
{
    using galvadex.Client.COMAddin.OL.Implementation.Accounts;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using Toolbar = galvadex.Client.COMAddin.OL.Properties.Toolbar;

    /// <summary>
    /// View model for the preferences dialog; Load fills it from the stored client settings and
    /// CommitChanges writes it back and saves a copy of the live settings.
    /// </summary>
    public class Preferences : ViewModelBase
    {
        /// <summary>
        /// Interface style last committed in this process; static so a new dialog instance sees it,
        /// and null until the first CommitChanges.
        /// </summary>
        private static bool? prevUseNewUserInterface;
        /// <summary>
        /// Stored interface style captured by the first Load only, so later Loads keep comparing
        /// against that first value.
        /// </summary>
        private static bool? originalUseNewUserInterface;
        /// <summary>
        /// Static and rewritten by every Load; EnableUseQueueMonitor just returns it.
        /// </summary>
        public static bool AllowEnableSecureQueueMonitor = true;

        public Preferences()
        {
            // These two reactions keep the browser options exclusive with one of them on. For
            // example, with default on and specified off, unchecking default turns specified on,
            // and specified's reaction then finds default already off.
            React(() => UseDefaultWebBrowser, () =>
            {
                if (UseDefaultWebBrowser) UseSpecifiedWebBrowser = false;
                else if (!UseDefaultWebBrowser && !UseSpecifiedWebBrowser) UseSpecifiedWebBrowser = true;
            });
            React(() => UseSpecifiedWebBrowser, () =>
            {
                if (UseSpecifiedWebBrowser) UseDefaultWebBrowser = false;
                else if (!UseDefaultWebBrowser && !UseSpecifiedWebBrowser) UseDefaultWebBrowser = true;
            });

            Activations = new ObservableCollection<SecureAccountBinding>();

            ResetTipsCommand = new ResetTipsCommand();
            // Each entry pairs localized display text with the code that is stored;
            // SelectedLoggingLevel matches on the code in Item2.
            LoggingLevels = new List<Tuple<string, string>>
            {
                Tuple.Create(MelraRiaResources.Instance["Preferences.LoggingLevels.Trace"], "Trace"),
                Tuple.Create(MelraRiaResources.Instance["Preferences.LoggingLevels.Info"], "Info"),
                Tuple.Create(MelraRiaResources.Instance["Preferences.LoggingLevels.Error"], "Error")
            };
        }

        public bool UseDefaultWebBrowser { get { return Get(() => UseDefaultWebBrowser, true); } set { Set(value, () => UseDefaultWebBrowser); } }
        public bool UseSpecifiedWebBrowser { get { return Get(() => UseSpecifiedWebBrowser, false); } set { Set(value, () => UseSpecifiedWebBrowser); } }
        public string SpecifiedWebBrowserPath { get { return Get(() => SpecifiedWebBrowserPath, default(string)); } set { Set(value, () => SpecifiedWebBrowserPath); } }

        public bool AutoRetrieveSecureMessages { get { return Get(() => AutoRetrieveSecureMessages, true); } set { Set(value, () => AutoRetrieveSecureMessages); } }
        public bool AutoRetrieveSendSecureMessages { get { return Get(() => AutoRetrieveSendSecureMessages, true); } set { Set(value, () => AutoRetrieveSendSecureMessages); } }
        public bool HideDeliveryOptionsWhenCreatingNewBasic { get { return Get(() => HideDeliveryOptionsWhenCreatingNewBasic, false); } set { Set(value, () => HideDeliveryOptionsWhenCreatingNewBasic); } }
        public bool EnableSendSecureButton { get { return Get(() => EnableSendSecureButton, false); } set { Set(value, () => EnableSendSecureButton); } }
        public bool AutomaticallyRemoveReadReceipt { get { return Get(() => AutomaticallyRemoveReadReceipt, false); } set { Set(value, () => AutomaticallyRemoveReadReceipt); } }
        /// <summary>
        /// Read back in Load from the stored settings; true until then.
        /// </summary>
        public bool UseQueueMonitor { get { return Get(true); } set {Set(value); } }
        public bool HideDidYouKnowTooltips { get { return Get(() => HideDidYouKnowTooltips, false); } set { Set(value, () => HideDidYouKnowTooltips); } }
        public bool UserSystemProxySettings { get { return Get(() => UserSystemProxySettings, false); } set { Set(value, () => UserSystemProxySettings); } }

        /// <summary>
        /// Reads the static flag set by Load and raises no change notification, so it shows
        /// whatever the last Load computed.
        /// </summary>
        public bool EnableUseQueueMonitor
        {
            get
            {
                return AllowEnableSecureQueueMonitor;
            }
        }

        public bool UseNewUserInterface { get { return Get(() => UseNewUserInterface, false); } set { Set(value, () => UseNewUserInterface); } }

        /// <summary>
        /// Zoom choices for the pellemex; the stored width must be one of these factors or
        /// SelectedPelleMexWidth throws when nothing was selected.
        /// </summary>
        private static List<Tuple<string, double>> pelleMexWidths = new List<Tuple<string, double>>
        {
            Tuple.Create("100%", 1.00),
            Tuple.Create("125%", 1.25),
            Tuple.Create("150%", 1.50),
            Tuple.Create("200%", 2.00),
            Tuple.Create("250%", 2.50),
            Tuple.Create("300%", 3.00),
            Tuple.Create("350%", 3.50),
            Tuple.Create("400%", 4.00)
        };

        public List<Tuple<string, double>> PelleMexWidths
        {
            get { return pelleMexWidths; }
        }

        public List<Tuple<string, string>> LoggingLevels { get { return Get<List<Tuple<string, string>>>(); } private set { Set(value); } }
        public bool ScanBasicDlpHeaders { get { return Get(() => ScanBasicDlpHeaders, false); } set { Set(value, () => ScanBasicDlpHeaders); } }
        
        public ObservableCollection<SecureAccountBinding> Activations { get; set; }

        public SecureAccountBinding DefaultActivation
        {
            get { return Get(() => DefaultActivation, default(SecureAccountBinding)); }
            set { Set(value, () => DefaultActivation); }
        }

        public double PelleMexWidth
        {
            get { return Get(1.0); }
            set { Set(value); }
        }

        public Tuple<string, double> SelectedPelleMexWidth
        {
            // Without an explicit selection, the width is matched by exact double equality, so a
            // stored 1.5 resolves to the "150%" entry.
            get { return Get<Tuple<string, double>>() ?? PelleMexWidths.First(dsw => dsw.Item2 == PelleMexWidth); }
            // Setting the tuple also updates PelleMexWidth, which is what gets saved; a null
            // value throws here.
            set { Set(value); PelleMexWidth = value.Item2; }
        }

        public string LoggingLevel
        {
            get { return Get("Info"); }
            set { Set(value); }
        }

        public Tuple<string, string> SelectedLoggingLevel
        {
            // The match is computed on every read and passed as the fallback, so LoggingLevel must
            // be "Trace", "Info" or "Error", or First throws. Setting it updates LoggingLevel,
            // which is the value saved.
            get { return Get(LoggingLevels.First(ll => ll.Item2 == LoggingLevel)); }
            set { Set(value); LoggingLevel = value.Item2; }
        }


        public void Load()
        {
            // Reads the live settings object itself, not a copy.
            var e1mSettings = CConfig.settings;

            UseDefaultWebBrowser = e1mSettings.useDefaultBrowser;

            // The browser path is loaded only when the default browser is off; otherwise
            // SpecifiedWebBrowserPath keeps its earlier value.
            if (!UseDefaultWebBrowser)
            {
                UseSpecifiedWebBrowser = true;
                SpecifiedWebBrowserPath = e1mSettings.specifiedBrowserEXELocation;
            }

            AutoRetrieveSecureMessages = e1mSettings.autoRetrieveSELRETEC;
            AutoRetrieveSendSecureMessages = e1mSettings.autoRetrieveSentItems;
            HideDeliveryOptionsWhenCreatingNewBasic = e1mSettings.hidePaneForNewE1M;
            EnableSendSecureButton = e1mSettings.showSendSecure;
            AutomaticallyRemoveReadReceipt = e1mSettings.automaticallyRemoveReadRcptRequest;
            HideDidYouKnowTooltips = e1mSettings.disableFirstTimeActions;
            UserSystemProxySettings = e1mSettings.useSystemProxy;
            UseQueueMonitor = e1mSettings.useQueueMonitor;
            PelleMexWidth = e1mSettings.PelleMexWidth;
            LoggingLevel = e1mSettings.LoggingLevel;
            ScanBasicDlpHeaders = e1mSettings.scanBasicDlpHeaders;

            // Prefers the first pen whose default activation is flagged default, else any first
            // pen, else null when there are no pens.
            var defaultOrFirstPen =
                CConfig.pens.penList.Values.FirstOrDefault(
                    p =>
                    {
                        var defaultActivation = CConfig.activations.GetDefaultActivationForPEN(p);
                        return defaultActivation != null && defaultActivation.isDefault;
                    })
                ?? CConfig.pens.penList.Values.FirstOrDefault();

            // The queue monitor option stays enabled when there is no pen or no profile, or when
            // the profile allows asynchronous upload.
            AllowEnableSecureQueueMonitor = defaultOrFirstPen == null 
                || defaultOrFirstPen.penProfile == null 
                || defaultOrFirstPen.penProfile.IsAsynchronousUploadEnabled;

            if (!originalUseNewUserInterface.HasValue) originalUseNewUserInterface = e1mSettings.useNewUI;

            // Shows the choice awaiting a restart if one was committed, else the stored value,
            // else false.
            UseNewUserInterface = prevUseNewUserInterface ?? originalUseNewUserInterface ?? false;

            LoadActivations();
        }

        private void LoadActivations()
        {
            // Cleared first so that repeated Loads do not duplicate entries. When several
            // activations are flagged default, the last one wins, and when none is flagged,
            // DefaultActivation keeps its earlier value.
            Activations.Clear();
            foreach (var activation in SecureAccountBinding.Activated)
            {
                Activations.Add(activation);
                if (activation.IsDefault) DefaultActivation = activation;
            }
        }

        /// <summary>
        /// Shared by the write to the live settings and by the write to the saved copy. The browser
        /// path is left to CommitChanges, and useNewUI is written only when copyUiSetting is true.
        /// </summary>
        private void CopySettingsTo(CClientSettings settings, bool copyUiSetting = false)
        {
            settings.useDefaultBrowser = UseDefaultWebBrowser;
            settings.autoRetrieveSELRETEC = AutoRetrieveSecureMessages;
            settings.autoRetrieveSentItems = AutoRetrieveSendSecureMessages;
            settings.hidePaneForNewE1M = HideDeliveryOptionsWhenCreatingNewBasic;
            settings.showSendSecure = EnableSendSecureButton;
            settings.automaticallyRemoveReadRcptRequest = AutomaticallyRemoveReadReceipt;
            settings.disableFirstTimeActions = HideDidYouKnowTooltips;
            settings.useSystemProxy = UserSystemProxySettings;
            settings.useQueueMonitor = UseQueueMonitor;

            if (copyUiSetting)
                settings.useNewUI = UseNewUserInterface;

            settings.PelleMexWidth = PelleMexWidth;
            settings.LoggingLevel = LoggingLevel;
            settings.scanBasicDlpHeaders = ScanBasicDlpHeaders;
        }

        /// <summary>
        /// Overlays the committed interface choice onto the given settings and leaves useNewUI
        /// unchanged when nothing has been committed in this process.
        /// </summary>
        public static void CopyRestartRequiredSettings(CClientSettings settings)
        {
            settings.useNewUI = prevUseNewUserInterface ?? settings.useNewUI;
        }

        public void CommitChanges()
        {
            CClientSettings settings = CConfig.settings;
            // The live settings get everything except useNewUI, because copyUiSetting defaults to
            // false.
            CopySettingsTo(settings);

            // When the default browser is chosen, the previously stored path is left in place.
            if (UseSpecifiedWebBrowser)
                settings.specifiedBrowserEXELocation = SpecifiedWebBrowserPath;

            // MakeDefault is called only when the selection is not already the default.
            if (DefaultActivation != null && !DefaultActivation.IsDefault)
                SecureAccountBinding.MakeDefault(DefaultActivation, true);
                        
            // The comparison is against the last committed choice, or the original one. For
            // example, with an original of false, committing true shows the message. Committing
            // true again shows nothing, and switching back to false shows it again.
            if (
                (prevUseNewUserInterface ?? originalUseNewUserInterface) != UseNewUserInterface 
                )
            {
                ToolbarMessage.ShowMessage(Toolbar.restartRequiredBody, Toolbar.restartRequiredTitle, EMail2MsgBoxType.selretecOK, null, null);    
            }

            // Recorded before saving so that later Loads and CopyRestartRequiredSettings pick up
            // the pending choice.
            prevUseNewUserInterface = UseNewUserInterface;

            // A copy of the live settings including the interface style is what gets persisted,
            // keeping the new style out of the running configuration.
            settings = new CClientSettings(settings);
            CopySettingsTo(settings, true); // copy this on save
            CConfig.SaveSettings(settings);
        }

        public ICommand ResetTipsCommand { get; private set; }
    }
}
