using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.AddressResolution;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.Client.COMAddin.OL.Properties;
using NLog;
using Exception = System.Exception;

namespace galvadex.Client.COMAddin
{
    /// <summary>
    /// Process-wide Outlook session state kept in one lazily created instance and exposed through
    /// static members. Most accessors take _lockInstance, and several call other locked members
    /// while holding it; this works because C# lock is re-entrant on the same thread.
    /// </summary>
    public class COlState
    {
        private COlState()
        {
            _bLoaded = false;
            _bMultipleEmailMenu = false;
            _bNeedReloadMenus = false;
            _needReloadDefPENMenuIcon = false;
            _sSelectedItemId = string.Empty;
            _sInspIdRecordingVideo = string.Empty;

            _bOptionalVersionNotified = false;

            _sOLVersion = string.Empty;
            _iMajorOlVersion = -1;

            _sSentItemsFullFolderName = string.Empty;
            _sDraftsFullFolderName = string.Empty;
            _sOutboxFullFolderName = string.Empty;
            _sDeletedItemsFullFolderName = string.Empty;
            _sJunkEMailFullFolderName = string.Empty;

            _adxModule = null;
            _bNeedShowWelcomeDialog = false;

            _bPaneIsVisible = true;
            _autoRefreshExAliases = false;

            _isClickTwiceDeployed = _isClickOnceDeployed = null;
        }

        private bool _autoRefreshExAliases { get; set; }

        public static string draftSaveEntryID
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._sDraftSaveEntryID;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                }
            }
        }

        public static void ResetADXReferences()
        {
            lock (_lockInstance)
            {
                // Config is reset together with the module reference, so the next Init starts from
                // fresh configuration and a null host module.
                CConfig.Reset();

                olStateInstance._adxModule = null;
                olStateInstance._bLoaded = false;
            }
        }

        private static COlState olStateInstance
        {
            get
            {
                // The instance is created on first access. ResetADXReferences clears the module
                // reference and loaded flag but keeps this same instance.
                if (_oOlStateSingleton == null)
                {
                    lock (typeof(COlState))
                    {
                        _oOlStateSingleton = new COlState();
                    }
                }
                return _oOlStateSingleton;
            }
        }
        public static bool email2Loaded
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._bLoaded;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._bLoaded = value;
                }
            }
        }

        public static bool paneIsVisible
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._bPaneIsVisible;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._bPaneIsVisible = value;
                }
            }
        }

        public static bool autoRefreshExAliases
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._autoRefreshExAliases;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._autoRefreshExAliases = value;
                }
            }
        }

        public static bool multipleEmailMenu
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._bMultipleEmailMenu;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._bMultipleEmailMenu = value;
                }
            }
        }

        public static string explorerSelectedItem
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._sSelectedItemId;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._sSelectedItemId = value;
                }
            }
        }

        public static MailItem SelectedItem
        {
            private get
            {
                // This getter and the setter below do not take _lockInstance; the RcwHolder owns
                // the stored reference.
                return (MailItem)olStateInstance._e1mSelectedItem.Value;
            }

            set
            {
                olStateInstance._e1mSelectedItem.SetValue(value);
            }
        }

        /// <summary>
        /// Callers get the result of CopyRCW rather than the reference held in _e1mSelectedItem.
        /// </summary>
        public static MailItem GetSelectedItem()
        {
            return SelectedItem.CopyRCW();
        }

        public static bool e1mAlreadySelected
        {
            get
            {
                lock (_lockInstance)
                {
                    // True only when a non-empty explorer selection id equals the EntryID of the
                    // held item, so an empty id never counts as a match.
                    return
                        olStateInstance._e1mSelectedItem != null &&
                        olStateInstance._e1mSelectedItem.Value != null &&
                        olStateInstance._sSelectedItemId != null &&
                        olStateInstance._sSelectedItemId.Length > 0 &&
                        olStateInstance._sSelectedItemId == olStateInstance._e1mSelectedItem.Value.EntryID;
                }
            }
        }

        public static string inspIdRecordingVideo
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._sInspIdRecordingVideo;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._sInspIdRecordingVideo = value;
                }
            }
        }

        public static AddinModule adxModule
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._adxModule;
                }
            }
        }

        public static int majorOlVersion
        {
            get
            {
                lock (_lockInstance)
                {
                    return GetMajorOlVersion();
                }
            }
        }

        private static int GetMajorOlVersion()
        {
            // -1 means "not computed yet". While no host module is set, the value stays -1 and is
            // computed on a later call. For a host version "16.0.1234.1000", the text before the
            // first dot gives 16.
            if (olStateInstance._iMajorOlVersion < 0)
            {
                if (olStateInstance._adxModule != null)
                {
                    olStateInstance._iMajorOlVersion = Convert.ToInt32(olStateInstance._adxModule.HostVersion.Split('.')[0]);
                }
            }
            // Callers compare this value with 11 and 12. A value of -1 fails both checks and takes
            // the older-version paths.
            return olStateInstance._iMajorOlVersion;
        }

        public static string hostVersion
        {
            get
            {
                lock (_lockInstance)
                {
                    if (olStateInstance._adxModule != null)
                        return olStateInstance._adxModule.HostVersion;
                    else
                        return string.Empty;
                }
            }
        }

        public static bool needReloadMenus
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._bNeedReloadMenus;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._bNeedReloadMenus = value;
                }
            }
        }

        public static _MailItem rightClickSelectedItem
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._e1mRightClickSelectedItem;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    // The field is cleared before the old RCW is released, so the field never
                    // points at a released COM object, even if the release throws.
                    if (olStateInstance._e1mRightClickSelectedItem != null)
                    {
                        var tmp = olStateInstance._e1mRightClickSelectedItem;
                        olStateInstance._e1mRightClickSelectedItem = null;
                        Marshal.ReleaseComObject(tmp);
                    }
                    olStateInstance._e1mRightClickSelectedItem = value;
                }
            }
        }

        public static _MailItem uploadAttachSelectedItem
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._e1mUploadAttachSelectedItem;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    if (olStateInstance._e1mUploadAttachSelectedItem != null)
                    {
                        var tmp = olStateInstance._e1mUploadAttachSelectedItem;
                        olStateInstance._e1mUploadAttachSelectedItem = null;
                        Marshal.ReleaseComObject(tmp);
                    }
                    olStateInstance._e1mUploadAttachSelectedItem = value;
                }
            }
        }

        public static bool uploadAttachsInProgress
        {
            get
            {
                lock (_lockInstance)
                {
                    return _oOlStateSingleton._bUploadAttachsInProgress;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    _oOlStateSingleton._bUploadAttachsInProgress = value;
                }
            }
        }

        public static bool updateNotificationInProgress
        {
            get
            {
                lock (_lockInstance)
                {
                    return _oOlStateSingleton._bUpdateNotificationInProgress;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    _oOlStateSingleton._bUpdateNotificationInProgress = value;
                }
            }
        }

        public static event EventHandler OnDefaultPENIconChange;
        public static bool needReloadDefPENMenuIcon
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._needReloadDefPENMenuIcon;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._needReloadDefPENMenuIcon = value;
                    // The event fires only when the flag is set to true. Handlers run while
                    // _lockInstance is held, so they should not wait on another thread that needs
                    // this lock.
                    if (value && OnDefaultPENIconChange != null)
                    {
                        OnDefaultPENIconChange.Invoke(olStateInstance, null);
                    }
                }
            }
        }
        public static bool optionalVersionNotified
        {
            get
            {
                lock (_lockInstance)
                {
                    return _oOlStateSingleton._bOptionalVersionNotified;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    _oOlStateSingleton._bOptionalVersionNotified = value;
                }
            }
        }

        public bool needShowWelcomeDialog
        {
            get
            {
                lock (_lockInstance)
                {
                    return _bNeedShowWelcomeDialog;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    _bNeedShowWelcomeDialog = value;
                }
            }
        }

        public static string startingSessionInfo
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._sStartingSessionInfo;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._sStartingSessionInfo = value;
                }
            }
        }

        public static OlExchangeConnectionMode exchangeMode
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._eExMode;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._eExMode = value;
                }
            }
        }

        public static bool isExchangeModeConnected
        {
            get
            {
                lock (_lockInstance)
                {
                    // Connected means not in any of the four offline or disconnected modes.
                    // olNoExchange and all online modes count as connected.
                    return
                        olStateInstance._eExMode != OlExchangeConnectionMode.olCachedOffline &&
                        olStateInstance._eExMode != OlExchangeConnectionMode.olCachedDisconnected &&
                        olStateInstance._eExMode != OlExchangeConnectionMode.olDisconnected &&
                        olStateInstance._eExMode != OlExchangeConnectionMode.olOffline
                        ;
                }
            }
        }

        /// <summary>
        /// Queries Outlook for the mode at call time, stores it in the cached exchangeMode, and
        /// releases the Session RCW. This needs a host module; without one, the outlookApp access
        /// throws.
        /// </summary>
        public static OlExchangeConnectionMode exchangeModeLive
        {
            get
            {
                lock (_lockInstance)
                {
                    NameSpace ns = null;
                    try
                    {
                        ns = olStateInstance._adxModule.outlookApp.Session;

                        // Hosts below major version 11 are treated as olNoExchange instead of
                        // reading ExchangeConnectionMode from the session.
                        if (majorOlVersion >= 11)
                        {
                            olStateInstance._eExMode = ns.ExchangeConnectionMode;
                        }
                        else
                        {
                            olStateInstance._eExMode = OlExchangeConnectionMode.olNoExchange;
                        }
                        return olStateInstance._eExMode;
                    }
                    finally
                    {
                        if (ns != null)
                        {
                            Marshal.ReleaseComObject(ns);
                        }
                    }
                }
            }


        }


        public static string profileName
        {
            get
            {
                lock (_lockInstance)
                {
                    return _oOlStateSingleton._sProfileName;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    _oOlStateSingleton._sProfileName = value;
                }
            }
        }

        public static bool isInspectorActive()
        {
            lock (_lockInstance)
            {
                using (var container = new CComContainer())
                {
                    Microsoft.Office.Interop.Outlook.Inspector activeInspector;
                    // The inspector reference is added to the container so it is released when the
                    // using block ends. A null or non-inspector active window gives false.
                    container.Add(activeInspector = AddinModule.CurrentInstance.outlookApp.ActiveWindow() as Microsoft.Office.Interop.Outlook.Inspector);
                    return activeInspector != null;
                }
            }
        }

        public static bool isInteractiveSession
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._bIsInteractiveSession;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._bIsInteractiveSession = value;
                }
            }
        }

        public static bool isUsingOutlookConnector
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._bIsUsingOutlookConnector;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._bIsUsingOutlookConnector = value;
                }
            }
        }

        public static string olProductCode
        {
            get
            {
                lock (_lockInstance)
                {
                    return _oOlStateSingleton._sOlProductCode;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._sOlProductCode = value;
                }
            }
        }

        public static void OlSocialConnectorMarkAsNotified()
        {
            lock (_lockInstance)
            {
                // Writes to the stored instance directly, without creating one as the
                // olSocialConnector getter does.
                olStateInstance._olSocialConnector.notified = true;
            }
        }

        public static OlSocialConnector olSocialConnector
        {
            get
            {
                lock (_lockInstance)
                {
                    if (_oOlStateSingleton._olSocialConnector == null)
                    {
                        _oOlStateSingleton._olSocialConnector = new OlSocialConnector();
                    }
                    return _oOlStateSingleton._olSocialConnector;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    olStateInstance._olSocialConnector = value;
                }
            }
        }

        public static string toolbarVersionStr
        {
            get
            {
                var version = toolbarVersion;
                // Formats all four parts, for example 1.2.3.4.
                return version == null ? String.Empty : version.ToString(4);
            }
        }
        public static Version toolbarVersion
        {
            get
            {
                lock (_lockInstance)
                {
                    if (olStateInstance._toolbarVersion == null)
                    {
                        // The assembly version is read once and cached for the rest of the
                        // session.
                        olStateInstance._toolbarVersion = Assembly.GetExecutingAssembly().GetName().Version;
                    }
                    return olStateInstance._toolbarVersion;
                }
            }
        }


        internal static bool DisableSecWarnOOMSafe()
        {
            lock (_secManLock)
            {
                // Only the _secManLock serialisation happens here; the unsafe variant returns true
                // unconditionally.
                return DisableSecWarnOOMUnsafe();
            }
        }

        internal static bool DisableSecWarnOOMUnsafe()
        {
            return true;
        }

        internal static void EnableSecWarnOOMSafe()
        {
            lock (_secManLock)
            {
                EnableSecWarnOOMUnsafe();
            }
        }

        internal static void EnableSecWarnOOMUnsafe()
        {
        }

        internal static void DisableSecWarning()
        {
            if (olStateInstance != null && olStateInstance._adxModule != null)
            {
                olStateInstance._adxModule.DisableSecWarning();
            }
        }

        internal static void EnableSecWarning()
        {
            if (olStateInstance != null && olStateInstance._adxModule != null)
            {
                olStateInstance._adxModule.EnableSecWarning();
            }
        }


        public static string defaultEmailAddress
        {
            get
            {
                lock (_lockInstance)
                {
                    // An empty default address is only logged. Callers receive it as it is, and it
                    // stays null until the accounts have been loaded.
                    if (string.IsNullOrEmpty(_oOlStateSingleton._sDefaultEmailAddress))
                    {
                        logger.Info("Warning. ColState.defaultEmailAddress is empty");
                    }
                    return _oOlStateSingleton._sDefaultEmailAddress;
                }
            }
        }

        public static string defaultAccountName
        {
            get
            {
                lock (_lockInstance)
                {
                    if (string.IsNullOrEmpty(_oOlStateSingleton._sDefaultAccountName))
                    {
                        logger.Info("Warning. ColState.defaultAccountName is empty");
                    }
                    return _oOlStateSingleton._sDefaultAccountName;
                }
            }
        }

        /// <summary>
        /// Counts accounts with exactly the given status. A null or empty account map gives 0.
        /// </summary>
        private int GetStatusCount(EOlAccountStatus eStatus)
        {
            if (_accounts == null || _accounts.Count == 0)
            {
                return 0;
            }
            int iC = 0;
            foreach (var acc in _accounts.Values)
            {
                if (acc.accStatus == eStatus)
                {
                    ++iC;
                }
            }
            return iC;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. Callers that enumerate or modify it after this
        /// getter returns do so outside the lock.
        /// </summary>
        internal static Dictionary<string, COlAccount> accounts { get { lock (_lockInstance) return olStateInstance._accounts; } }

        public static int olAccountsCount
        {
            get
            {
                lock (_lockInstance)
                {
                    if (olStateInstance._accounts == null)
                    {
                        return 0;
                    }
                    return olStateInstance._accounts.Count;
                }
            }
        }

        public static int pendingAccountsCount
        {
            get
            {
                lock (_lockInstance)
                {
                    // Both pending kinds count. For example, 1 Pending plus 2 PendingExchange
                    // gives 3.
                    return
                        olStateInstance.GetStatusCount(EOlAccountStatus.Pending) +
                        olStateInstance.GetStatusCount(EOlAccountStatus.PendingExchange);
                }
            }
        }

        public static string olEmailAddressesList
        {
            get
            {
                lock (_lockInstance)
                {
                    if (olStateInstance._accounts == null || olStateInstance._accounts.Count == 0)
                    {
                        return "";
                    }
                    string sOLEmails = "";
                    if (olStateInstance._accounts.Count > 0)
                    {
                        foreach (COlAccount olAcc in olStateInstance._accounts.Values)
                        {
                            if (AddressResolver.IsValidSmtp(olAcc.srcEmail))
                            {
                                sOLEmails = sOLEmails + olAcc.srcEmail + ",";
                            }
                            if (olAcc.srcEmail != olAcc.email)
                            {
                                sOLEmails = sOLEmails + olAcc.email + ",";
                            }
                        }
                    }
                    // Strips the trailing comma left by the loop.
                    CUtils.NormalizeCSVList(ref sOLEmails);
                    return sOLEmails;
                }
            }
        }

        public static string olEmailAccountsList
        {
            get
            {
                lock (_lockInstance)
                {
                    if (olStateInstance._accounts == null ||
                        olStateInstance._accounts.Count == 0)
                    {
                        return "";
                    }
                    string sOLEmails = "";
                    if (olStateInstance._accounts.Count > 0)
                    {
                        foreach (COlAccount olAcc in olStateInstance._accounts.Values)
                        {
                            // Produces entries like "EX:Work,POP:Home" after normalisation.
                            sOLEmails += String.Format("{0}:{1},", olAcc.accType, olAcc.name);
                        }
                    }
                    CUtils.NormalizeCSVList(ref sOLEmails);
                    return sOLEmails;
                }
            }
        }

        /// <summary>
        /// Matches the master email against account emails, ignoring case. The accounts are
        /// reloaded once when it is missing, and then any identity is checked against the address
        /// list. sMasterEmail must not be null, because it is lowercased before any check.
        /// </summary>
        public static bool OlAccountEmailExists(string sMasterEmail, List<string> asIdentities)
        {
            lock (_lockInstance)
            {
                sMasterEmail = sMasterEmail.ToLower();
                if (olStateInstance._accounts == null || olStateInstance._accounts.Count == 0)
                {
                    logger.Info("OlAccountEmailExists:: olStateInstance._accounts is null or empty?");
                    // An empty map is reloaded first and then checked by the same code as a
                    // reloaded non-empty map.
                    COlState.ReLoadOlAccounts();
                }
                else
                {
                    foreach (COlAccount olAcc in olStateInstance._accounts.Values)
                    {
                        if (olAcc.email.ToLower() == sMasterEmail)
                        {
                            return true;
                        }
                    }
                    logger.Info("OlAccountEmailExists:: Reloading accounts, because olStateInstance._accounts does not contain " + sMasterEmail);
                    COlState.ReLoadOlAccounts();
                }

                if (olStateInstance._accounts == null || olStateInstance._accounts.Count == 0)
                {
                    logger.Info(" ** Configuration problem. This Outlook profile does not have any accounts created or the Toolbar has no access to this information");
                    return false;
                }

                foreach (COlAccount olAcc in olStateInstance._accounts.Values)
                {
                    if (olAcc.email.ToLower() == sMasterEmail)
                    {
                        return true;
                    }
                }

                if (asIdentities != null && asIdentities.Count > 0)
                {
                    string sOLEmails = "," + olEmailAddressesList.ToLower() + ",";
                    foreach (string sId in asIdentities)
                    {
                        if (sOLEmails.Contains("," + sId.ToLower() + ","))
                        {
                            return true;
                        }
                    }
                }

                logger.Info(" ** Configuration problem. This Outlook profile does not have an account that matches any of the identities for the given activation");
                return false;
            }
        }

        /// <summary>
        /// Account keys are lowercase account names. sAccountName must not be null, and the map
        /// must already be loaded.
        /// </summary>
        public static string GetOlEmailAddressForAccount(string sAccountName)
        {
            lock (_lockInstance)
            {
                sAccountName = sAccountName.ToLower();
                if (olStateInstance._accounts.ContainsKey(sAccountName))
                {
                    return olStateInstance._accounts[sAccountName].email;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Runs without _lockInstance. Matches name, userId or srcEmail, ignoring case. When
        /// nothing matches, the accounts are reloaded and the search runs a second time.
        /// </summary>
        internal static COlAccount GetOlAccountFromEmailAddress(string sEmail)
        {
            if (string.IsNullOrEmpty(sEmail))
            {
                return null;
            }
            sEmail = sEmail.ToLower();
            COlAccount[] results = null;
            for (int ic = 0; ic < 2; ++ic)
            {
                results =
                    olStateInstance._accounts.Where(
                        acc => 
                        string.Equals(acc.Value.name, sEmail, StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(acc.Value.userId, sEmail, StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(acc.Value.srcEmail, sEmail, StringComparison.InvariantCultureIgnoreCase)
                    ).Select(acc=>acc.Value).ToArray();
                if (results.Any())
                {
                    break;
                }
                COlState.ReLoadOlAccounts();
            }
            var res = results.FirstOrDefault();
            if (res != null)
            {
                string sUserId = res.userId.ToLower();
                string sName = res.name.ToLower();
                // Authorized and AutoConfirmed accounts are returned as soon as the first match is
                // found.
                if (res.accStatus == EOlAccountStatus.Authorized ||
                    res.accStatus == EOlAccountStatus.AutoConfirmed)
                {
                    logger.Info("GetOlAccountFromEmailAddress :: Found OL account userid '{0}' for email address '{1}' ({2})", res.userId, sEmail, res.accStatus);
                    return res;
                }

                // Plain Pending accounts are returned as well; callers check isPending or
                // accStatus themselves.
                if (res.accStatus == EOlAccountStatus.Pending)
                {
                    logger.Info("GetOlAccountFromEmailAddress :: Found PENDING OL account userid '{0}' for email address '{1}'", res.userId, sEmail);
                    return res;
                }

                // Any other status is accepted only for Exchange-style accounts. The Exchange type
                // or a "cn=" user id marks such an account. Acceptance requires that the address
                // book aliases map the address to this account.
                if (res.accType == EOlAccountType.EX ||
                    sUserId.Contains("cn="))
                {
                    var aliases = (List<string>)null;
                    // Aliases are looked up by lowercase userId first and by account name only
                    // when the userId key is missing.
                    if (MapiHelper.addressbookAliases.ContainsKey(sUserId))
                    {
                        aliases = MapiHelper.addressbookAliases[sUserId];
                    }
                    else if (MapiHelper.addressbookAliases.ContainsKey(sName))
                    {
                        aliases = MapiHelper.addressbookAliases[sName];
                    }
                    if (aliases != null && aliases.Count > 0)
                    {
                        foreach (string alias in aliases)
                        {
                            if (alias.ToLower() == sEmail)
                            {
                                logger.Info("GetOlAccountFromEmailAddress :: Found OL account userid '{0}' for email address '{1}' via alias '{2}'", res.userId, sEmail, alias);
                                return res;
                            }
                        }
                    }
                    if (res.accStatus == EOlAccountStatus.PendingExchange)
                    {
                        // A PendingExchange account is returned only when the address equals its
                        // userId or name exactly. A match through srcEmail alone is not enough.
                        if (sUserId == sEmail || sName == sEmail)
                        {
                            logger.Info("GetOlAccountFromEmailAddress :: Found PENDING EX OL account userid '{0}' for email address '{1}'", res.userId, sEmail);
                            return res;
                        }
                    }
                }
            }

            return null;
        }

        public static string ReLoadOlAccounts()
        {
            logger.Info(" . detecting ex mode");
            // Reads the live Exchange mode, so the cached exchangeMode is refreshed as a side
            // effect.
            COlState.ReLoadSessionOlAccounts(exchangeModeLive, null);
            return "";
        }

        /// <summary>
        /// Replaces the account map with a fresh load from the profile. The method always returns
        /// true; load failures are only logged.
        /// </summary>
        internal static bool ReLoadSessionOlAccounts(OlExchangeConnectionMode eExMode, NameSpace mapiSession)
        {
            lock (_lockInstance)
            {
                bool r = true;
                string sPrevHash = null;

                bool bNew = false;
                if (olStateInstance._accounts == null)
                {
                    olStateInstance._accounts = new Dictionary<string, COlAccount>();
                    bNew = true;
                }
                else
                {
                    foreach (COlAccount ac in olStateInstance._accounts.Values)
                    {
                        if (ac.accStatus == EOlAccountStatus.Pending ||
                            ac.accStatus == EOlAccountStatus.PendingExchange)
                        {
                            // The hash of the first pending account is taken before Clear, while
                            // the old entries still exist. It is used only in the log line below.
                            sPrevHash = ac.GetPendingAccountHash(olStateInstance._sOlProductCode);
                            break;
                        }
                    }
                    // The map is emptied before loading. If Load throws, the map stays empty, and
                    // the previous default email and account are kept.
                    olStateInstance._accounts.Clear();
                }

                logger.Info(" >> ReLoadOlAccounts :: EXISTING list isNew? {0}, existingHash? {1}", bNew, sPrevHash);

                try
                {
                    if (eExMode == OlExchangeConnectionMode.olCachedDisconnected)
                    {
                        logger.Info(" >> ReLoadOlAccounts :: Exchange mode CachedDisconnected detected");
                    }

                    Accounts newAccounts = new Accounts();
                    newAccounts.Load(olStateInstance._adxModule.HostVersion, olStateInstance._sProfileName,
                        olStateInstance._sOlProductCode, eExMode, 
                        !CConfig.settings.rtOps.disableGSyncSupport, mapiSession);

                    // An empty result is still written to the cache and installed as the current
                    // map.
                    if (newAccounts.olAccounts == null || newAccounts.olAccounts.Count == 0)
                    {
                        logger.Info(" >> ReLoadOlAccounts :: System error.  Accounts list cannot be determined");
                    }
                    else if (newAccounts.pendingAccountsCount > 0 || newAccounts.pendingExAccountsCount > 0)
                    {
                        logger.Info(" >> ReLoadOlAccounts :: Warning. There are PENDING Accounts in the NEW list (count: '{0}')", newAccounts.pendingExAccountsCount);
                    }

                    logger.Info(" >> ReLoadOlAccounts :: Updating OL Accounts cache");
                    CConfig.UpdateCachedOlAccounts(olStateInstance._sOlProductCode, newAccounts.olAccounts);

                    // The loaded dictionary replaces the old instance. References obtained earlier
                    // from accounts still point at the cleared map.
                    olStateInstance._accounts = newAccounts.olAccounts;
                    logger.Info(" >> ReLoadOlAccounts :: getting default email");
                    _oOlStateSingleton._sDefaultEmailAddress = newAccounts.DefaultEmail;
                    logger.Info(" >> ReLoadOlAccounts :: getting default account");
                    _oOlStateSingleton._sDefaultAccountName = newAccounts.DefaultAccount;

                    logger.Info(" >> ReLoadOlAccounts :: reloadAccounts done");
                }
                catch (Exception ex)
                {
                    logger.Info(ex);
                }
                return r;
            }
        }

        /// <summary>
        /// The in-memory caches are emptied first, so the Save calls that follow persist the
        /// emptied state.
        /// </summary>
        internal static void RemoveAliasesCache()
        {
            logger.Info("Resetting cached SMTP dictionary");
            MapiHelper.ResetCachedSmtpDictionary();
            logger.Info("Resetting cached EX address book");
            MapiHelper.ResetAddressbookAliasesList();
            CConfig.SaveAliasesCache();
            CConfig.SaveCachedOlAccounts();
        }

        public static void RefreshExchangeAliases()
        {
            MapiHelper.RefreshAddressbookAliases();
            CConfig.SaveAliasesCache();
        }

        public static string userAgent
        {
            get
            {
                // COlState.adxModule must be set, otherwise HostVersion throws. The exchange mode
                // is written as its integer value.
                return
                    string.Format(
                        "Mozilla/4.0 (compatible;) galvadex Toolbar (Windows; {0}/{1}; rv:{2}; .NET CLR {3}; hv:{4}/{5};)", 
                        Environment.OSVersion.Platform, 
                        Environment.OSVersion.Version,
                        COlState.toolbarVersionStr,
                        Environment.Version,
                        COlState.adxModule.HostVersion,
                        (int)COlState.exchangeMode
                    );
            }
        }

        public static bool isClickOnceDeployed
        {
            get
            {
                lock (_lockInstance)
                {
                    // Stays null until Init has run, and a null value reads as false.
                    return olStateInstance._isClickOnceDeployed.GetValueOrDefault(false);
                }
            }
        }

        public static bool isClickTwiceDeployed
        {
            get
            {
                lock (_lockInstance)
                {
                    return olStateInstance._isClickTwiceDeployed.GetValueOrDefault(false);
                }
            }
        }

        public static string CheckLocalAddressBooksForExID(string sExchangeID)
        {
            return null;
        }

        /// <summary>
        /// The active Outlook window, as owner of dialogs.
        /// </summary>
        public static galvadex.Client.Utils.CWinRef olWinRef
        {
            get { return new galvadex.Client.Utils.CWinRef(adxModule.GetOutlookWindowHandle(adxModule.outlookApp.ActiveWindow())); }
        }

        /// <summary>
        /// Makes the activation the default one; the setter flags menus and icon for reload.
        /// </summary>
        public static void ChangeDefaultActivation(string sActivationGUID)
        {
            logger.Info("ChangeDefaultActivation :: " + sActivationGUID);
            CConfig.defaultActivationGUID = sActivationGUID;
        }

        /// <summary>
        /// Remembers a registration waiting for its confirmation e-mail ("penGuid|email").
        /// </summary>
        public static void RegisterPendingRegistration(string sPenGuid, string sEmailAddress)
        {
            CConfig.settings.rtOps.pendingReg = sPenGuid + "|" + sEmailAddress;
        }

        /// <summary>
        /// Binds the session to the host module and loads, in dependency order: product code,
        /// profile name, configuration, Exchange mode, cached alias lists, the COM add-in inventory
        /// and the accounts. Returns false if any step throws; the error is logged.
        /// </summary>
        public static bool Init(AddinModule adxMod, string sADXVersion)
        {
            NameSpace mapiSession = null;
            AddressEntry aEntry = null;
            AddressEntries aEntries = null;
            COMAddIns addIns = null;
            COMAddIn cAddIn = null;
            AddressLists ALists = null;
            AddressList AList = null;

            // A handler is added on every Init call. It accepts a certificate (0) only when the
            // address, the validity period and the chain all pass validation; otherwise it rejects
            // it (-1).
            CHttpPostRequest.CertificateApprovalCallback += (address, certificate, chain, sslPolicyErrors) =>
            {
                bool bCertificateAddressMatches;
                bool bCertificateValidPeriod;
                bool bValidatedCertificateChain;

                CHttpPostRequest.ValidateCertificate(
                    chain, sslPolicyErrors,
                     out bCertificateAddressMatches,
                     out bCertificateValidPeriod,
                     out bValidatedCertificateChain);

                if (!bCertificateAddressMatches || !bCertificateValidPeriod || !bValidatedCertificateChain)
                {
                    return -1;
                }
                return 0;
            };
            // The service clients (CClientServices) post through the galvadex.Utils copy; it gets the same check.
            galvadex.Utils.CHttpPostRequest.CertificateApprovalCallback += (address, certificate, chain, sslPolicyErrors) =>
            {
                CHttpPostRequest.ValidateCertificate(chain, sslPolicyErrors, out bool bAddress, out bool bPeriod, out bool bChain);
                return (bAddress && bPeriod && bChain) ? 0 : -1;
            };

			try
			{
				//*** adxMod
				olStateInstance._adxModule = adxMod;

				//*** sToolbarVersion
				string sToolbarVersion = toolbarVersionStr;

				//*** sOLVersion
				string sOLVersion = "OL" + adxMod.outlookApp.Version;

				//*** ProductCode
				olProductCode = adxMod.outlookApp.ProductCode;

				logger.Info("obtaining ol session");
                mapiSession = adxMod.outlookApp.Session;
                // Reading majorOlVersion here parses HostVersion for the first time, and the
                // result is cached from then on.
                MapiHelper.majorOlVersion = majorOlVersion;

				logger.Info("obtaining profile name");
				if (majorOlVersion >= 12)
				{
					// For major version 12 and above, the profile name is read through late
					// binding on the session. Older hosts get it from the MAPI helper instead.
					olStateInstance._sProfileName = (string)mapiSession.GetType().InvokeMember("CurrentProfileName", BindingFlags.GetProperty, null, mapiSession, null);
			}
				else
				{
					olStateInstance._sProfileName = MAPIUtils.Mapi.GetProfileName();
				}

				logger.Info("loading configuration from registry");
				// The configuration is keyed by the profile name, so the name must be resolved
				// before this call.
				CConfig.Init(sToolbarVersion, sOLVersion, profileName);

				logger.Info("checking Ex mode");
				if (majorOlVersion >= 11)
				{
					exchangeMode = mapiSession.ExchangeConnectionMode;
				}
				else
				{
					exchangeMode = OlExchangeConnectionMode.olNoExchange;
				}
                logger.Info(" > Ex mode: {0}", exchangeMode);

                bool isClickOnceDeployed = adxMod.IsNetworkDeployed();
                bool isClickTwiceDeployed = adxMod.IsMSINetworkDeployed();
                _oOlStateSingleton._isClickOnceDeployed = isClickOnceDeployed;
                _oOlStateSingleton._isClickTwiceDeployed = isClickTwiceDeployed;
                logger.Info(" > ClickOnce Deployment: {0}", isClickOnceDeployed);
                logger.Info(" > ClickTwice Deployment: {0}", isClickTwiceDeployed);

                logger.Info(" > olacc cache: \n" +
                    CRegistry.GetCUValue(CConfig.profileAccountOpsStore,
                    CConfig.olAccountsCacheStore));

                // The cached lists are stored encrypted under these registry values. A failed
                // decrypt or import is logged and skipped, and Init continues without that cache.
                string cachedSmtpList = CRegistry.GetCUValue("B3DV56KX");
                if (!string.IsNullOrEmpty(cachedSmtpList))
                {
                    logger.Info("cached smtp list: " + cachedSmtpList);
                    try
                    {
                        MapiHelper.ImportCachedSmtpDictionary(
                            CCryptoEngine.Decrypt(cachedSmtpList));
                        logger.Info("cache smtp list loaded");
                    }
                    catch (Exception ex)
                    {
                        logger.Info(ex);
                    }
                }
                else
                {
                    logger.Info("cached smtp list: EMPTY");
                }

                string exAliasesList = CRegistry.GetCUValue("XK6POD3B");
                if (!string.IsNullOrEmpty(exAliasesList))
                {
                    logger.Info("cached exchange list: " + exAliasesList);
                    try
                    {
                        MapiHelper.ImportAddressbookAliasesList(
                            CCryptoEngine.Decrypt(exAliasesList));
                        logger.Info("cached ex-alias list loaded");
                    }
                    catch (Exception ex)
                    {
                        logger.Info(ex);
                    }
                }

                //*** FOR OLCON INTEROP
                bool bHasOLConnector = false;
                logger.Info("retrieving list of COM addins");
				//*** COM ADD-INS
				string sCOMAIList = "No COM objects detected (uh?)";
				addIns = adxMod.outlookApp.COMAddIns;
				if (addIns != null)
				{
                    sCOMAIList = addIns.Count + " plugin(s) detected:";
					// The Office COMAddIns collection is 1-based, so the loop runs from 1 to Count
					// inclusive.
					for (int iC = 1; iC <= addIns.Count; ++iC)
					{
                        object item = iC;
						cAddIn = addIns.Item(ref item);
						if (cAddIn != null)
						{
							sCOMAIList += String.Format("\n   * {0} ({1}) - connected: {2}",
								cAddIn.Description, cAddIn.Guid, cAddIn.Connect);
                            // Detection uses a substring of the add-in description.
                            bHasOLConnector |= cAddIn.Description.Contains("Microsoft Office Outlook Connector");
                            if (cAddIn.Description.Contains("Microsoft Outlook Social Connector"))
                            {
                                _oOlStateSingleton._olSocialConnector = new OlSocialConnector(cAddIn.Description, cAddIn.Guid, cAddIn.ProgId, cAddIn.Connect);
                            }
							// Each add-in is released inside the loop, as soon as its fields have
							// been read.
							Marshal.ReleaseComObject(cAddIn);
							cAddIn = null;
						}
					}
				}
                _oOlStateSingleton._bIsUsingOutlookConnector = bHasOLConnector;

                //*** Read accounts list.
                logger.Info("loading accounts");
				// Uses the session obtained above and the Exchange mode just read. Accounts must
				// load after CConfig.Init, because the loader reads CConfig.settings.
				ReLoadSessionOlAccounts(exchangeMode, mapiSession);
                // PENs and activations of this profile (the upgrade to bindings reads them).
                CConfig.LoadEmail2Accounts(accounts);
                if (olAccountsCount == 0)
                {
                    try
                    {
                        // Only for diagnostics: when no accounts were found, the current user's
                        // address is logged. A failure here does not abort Init.
                        logger.Info(string.Format("Default OL account: {0}", adxModule.outlookApp.Session.CurrentUser.Address));
                    }
                    catch (Exception ex)
                    {
                        logger.Info(ex);
                    }
                }

                try
                {
                    isInternetAvailable = NetworkInterface.GetIsNetworkAvailable();
                    NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;
                    NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
                }
                catch (Exception ex)
                {
                    logger.Info(ex, "NetworkChange");
                }

                string sInitialSettings = ToolbarDiagnostics.GenerateInitialSettingsText();
                logger.Info("\n *** Initial Settings ***\n" + sInitialSettings);
                COlState.startingSessionInfo = sInitialSettings;

    			FlushCLog();

				FlushCLog();
                logger.Info("Done Init::try block.");
    			FlushCLog();

                return true;
			}
            catch (Exception ex)
            {
                logger.Info(ex, "COlState.Init");
				return false;
			}
			finally
			{
				logger.Info("Finally...");
                FlushCLog();

				if (aEntries!=null) {Marshal.ReleaseComObject(aEntries);}
				if (aEntry!=null) {Marshal.ReleaseComObject(aEntry);}
				if (AList != null) { Marshal.ReleaseComObject(AList); }
				if (ALists != null) { Marshal.ReleaseComObject(ALists); }
				if (cAddIn!=null) {Marshal.ReleaseComObject(cAddIn);}
				if (addIns!=null) {Marshal.ReleaseComObject(addIns);}
				if (mapiSession != null) { Marshal.ReleaseComObject(mapiSession); }

				logger.Info("Done Init.");
                FlushCLog();
			}
		}

        public static string TimedLog { get; set; }

        private static void FlushCLog()
        {
        }

        public static event EventHandler OnInternetConnectionChange;
        public static bool isInternetAvailable
        {
            get
            {
                lock (_lockInstance)
                {
                    return _oOlStateSingleton._bIsInternetAvailable;
                }
            }

            set
            {
                lock (_lockInstance)
                {
                    _oOlStateSingleton._bIsInternetAvailable = value;
                }
            }
        }

        private static void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            logger.Info("System information :: Internet connection status has changed. Connected: " + e.IsAvailable.ToString());
            // The flag is set before the event is raised, so handlers read the new value.
            isInternetAvailable = e.IsAvailable;
            if (OnInternetConnectionChange != null)
            {
                OnInternetConnectionChange.Invoke(olStateInstance, null);
            }
        }

        /// <summary>
        /// Returns the registration key found in the body of a mail item. It returns an empty
        /// string for a null item, a non-mail item, an empty body, a missing key or any exception.
        /// </summary>
        public static string GetSelretecRegKey(_MailItem e1mItem)
        {
            lock (_lockInstance)
            {
                try
                {
                    if (e1mItem == null ||
    						e1mItem.Class != OlObjectClass.olMail)
                    {
                        logger.Info(string.Format("GetSelretecRegKey :: e1mItem is null ({0}) or not mail item (type: {1})", e1mItem == null,
                            (e1mItem == null ? "n/a" : e1mItem.Class.ToString())));
                        return string.Empty;
                    }

                    var sLocalBody = COlUtils.GetMailItemBody(e1mItem);
                    if (sLocalBody == null || sLocalBody.Length < 1)
                    {
                        logger.Info("GetSelretecRegKey :: GetMailItemBody(e1mItem) returned null or empty body message");
                        return string.Empty;
                    }

                    int iE2kBegins;
                    int iE2kEnds;
                    string sSelretecRegKey;
                    bool bE2KFound = CE2mItem.FindE2Reg(sLocalBody, out iE2kBegins, out iE2kEnds, out sSelretecRegKey);
                    if (bE2KFound)
                    {
                        return sSelretecRegKey;
                    }

                    return string.Empty;
                }
                catch (Exception ex)
                {
                    logger.Info(ex);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same contract as GetSelretecRegKey, but it searches for the assisted-activation key.
        /// </summary>
        public static string GetSelretecAssistedActKey(_MailItem e1mItem)
        {
            lock (_lockInstance)
            {
                try
                {
                    if (e1mItem == null || e1mItem.Class != OlObjectClass.olMail)
                    {
                        logger.Info(string.Format("GetSelretecAssistedActKey :: e1mItem is null ({0}) or not mail item (type: {1})", e1mItem == null,
                            (e1mItem == null ? "n/a" : e1mItem.Class.ToString())));
                        return string.Empty;
                    }

                    var sLocalBody = COlUtils.GetMailItemBody(e1mItem);
                    if (sLocalBody == null || sLocalBody.Length < 1)
                    {
                        logger.Info("GetSelretecAssistedActKey :: GetMailItemBody(e1mItem) returned null or empty body message");
                        return string.Empty;
                    }

                    int iE2kBegins;
                    int iE2kEnds;
                    string sAssistedKey;
                    bool bE2KFound = CE2mItem.FindE2AssistedActKey(sLocalBody, out iE2kBegins, out iE2kEnds, out sAssistedKey);
                    if (bE2KFound)
                    {
                        logger.Info("GetSelretecAssistedActKey :: Found AssistedKEY: " + sAssistedKey);
                        return sAssistedKey;
                    }

                    return string.Empty;
                }
                catch (Exception ex)
                {
                    logger.Info(ex);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Builds a secure-message item from raw body text. It returns null for an empty body, a
        /// missing signature or any exception.
        /// </summary>
        internal static CE2mItem GetSELRETECItem(string sBody, bool isHtml)
        {
            DebugLog.Log("GetSELRETECItem");

            using (var container = new CComContainer())
            {
                try
                {
                    var addressResolver = AddressResolver.CreateInstance(AddinModule.CurrentInstance.HostMajorVersion);

                    if (string.IsNullOrEmpty(sBody))
                    {
                        return null;
                    }

                    int iE2kBegins;
                    int iE2kEnds;
                    CMessageKey oE2k;
                    Ee2mRetrievalStatus selretecStatus;
                    var bE2KFound = CE2mItem.FindE2K(
                        sBody,
                        out oE2k,
                        out iE2kBegins,
                        out iE2kEnds,
                        out selretecStatus);
                    if (!bE2KFound)
                    {
                        logger.Warn("Cannot find an e2k signature in this message. Not secure.");
                        return null;
                    }

                    var sEmail = "";
                    var selretecItem = CE2mItem.FindEmail2Item(
                        sBody,
                        sEmail,
                        bIsInbox: false,
                        olAccount: null);

                    if (selretecItem != null)
                    {
                        if (selretecItem.e2K.sender.Length == 0 &&
                            sEmail != null && sEmail.Length > 0)
                        {
                            selretecItem.notificationEmailAddress = sEmail;
                        }
                    }
                    else
                    {
                        return null;
                    }

                    //** Check if this e1m is an IM. If it is, replace the message body with the original content.
                    if (selretecItem.retrievalStatus == Ee2mRetrievalStatus.rsIntroMessage)           //** Intro IM as e1m
                    {
                        if (CE2mItem.FindE2K(sBody, out iE2kBegins, out iE2kEnds))
                        {
                            sBody = sBody.Remove(iE2kBegins, iE2kEnds);
                            while (CE2mItem.FindE2K(sBody, out iE2kBegins, out iE2kEnds))
                            {
                                sBody = sBody.Remove(iE2kBegins, iE2kEnds);
                            }
                        }

                        var olFormat = isHtml ? OlBodyFormat.olFormatHTML : OlBodyFormat.olFormatPlain;

                        // HTML bodies are decoded before they are stored, while plain text is
                        // stored as it is.
                        if (olFormat == OlBodyFormat.olFormatHTML || olFormat == OlBodyFormat.olFormatRichText)
                        {
                            selretecItem.imBodyFormat = EMail2Format.mfHtml;
                            selretecItem.imBody = CHttpPostRequest.HtmlDecode(sBody);
                        }
                        else
                        {
                            selretecItem.imBodyFormat = EMail2Format.mfText;
                            selretecItem.imBody = sBody;
                        }
                    }
                    return selretecItem;
                }
                catch (Exception ex)
                {
                    logger.Info(ex, "GetSELRETECItem");
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds a secure-message item from a mail item. The account is resolved from the sender
        /// (sent items) or from the real recipient (received items), and the body is parsed for the
        /// signature.
        /// </summary>
        internal static CE2mItem GetSELRETECItem(_MailItem e1mItem, bool bAllowExConvDialog = false)
        {
            DebugLog.Log("GetSELRETECItem");

            using (var container = new CComContainer())
            {
                try
                {
                    var addressResolver = AddressResolver.CreateInstance(AddinModule.CurrentInstance.HostMajorVersion);

                    if (e1mItem == null || e1mItem.Class != OlObjectClass.olMail)
                    {
                        logger.Warn(string.Format("e1mItem is null ({0}) or not a mail item (type: {1}", e1mItem == null,
                            (e1mItem == null ? "n/a" : e1mItem.Class.ToString())));
                        return null;
                    }

                    string sLocalBody = COlUtils.GetMailItemBody(e1mItem);
                    if (string.IsNullOrEmpty(sLocalBody))
                    {
                        logger.Warn("GetSELRETECItem :: GetMailItemBody(e1mItem) returned null or empty body message");
                        return null;
                    }

                    CMessageKey oE2k;
                    int iE2kBegins;
                    int iE2kEnds;
                    Ee2mRetrievalStatus selretecStatus;
                    bool bE2KFound = CE2mItem.FindE2K(sLocalBody, out oE2k, out iE2kBegins, out iE2kEnds, out selretecStatus);
                    if (!bE2KFound)
                    {
                        logger.Warn("Cannot find an e2k signature in this message. Not secure.");
                        return null;
                    }

                    var dtSentOn = e1mItem.SentOn;
                    // Outlook reports a far-future placeholder date for items that were never sent
                    // or received. A date more than 100 years ahead therefore marks a new, unsent
                    // message.
                    var bisNewMail = (dtSentOn > DateTime.Now.AddYears(100) || e1mItem.ReceivedTime > DateTime.Now.AddYears(100));

                    var bSentItem = e1mItem.IsSentItem();
                    var bFromFile = COlUtils.IsMailItemFromMsgFile(e1mItem);
                    string sOlAccName = "";
                    string sAccId = "";
                    string sSenderEmail = "";
                    ResolvedAddress resolveResult = null;

                    if (e1mItem.EntryID == null)
                    {
                        logger.Warn("The mail item has no entryId.");
                    }

                    // A sent item is resolved by its sender only when it has an EntryID or comes
                    // from a .msg file. Everything else is resolved by the ReceivedBy recipient.
                    if (bSentItem == true && (bFromFile || e1mItem.EntryID != null))
                    {
                        resolveResult =
                            addressResolver.Resolve((MailItem)e1mItem, EResolveWhat.SenderOnly).FirstOrDefault();
                        if (resolveResult != null && resolveResult.IsResolved)
                        {
                            sSenderEmail = resolveResult.PrimarySmtpAddress;
                        }
                    }
                    else
                    {
                        resolveResult = addressResolver.Resolve((MailItem)e1mItem, EResolveWhat.ReceivedByOnly).FirstOrDefault();
                        if (resolveResult != null && resolveResult.IsResolved)
                        {
                            sSenderEmail = resolveResult.PrimarySmtpAddress;
                        }

                        if (string.IsNullOrEmpty(sSenderEmail) || !CUtils.IsSingleEmailAddressValid(sSenderEmail))
                        {
                            logger.Warn(string.Format("Warning. GetSELRETECItem :: Cannot determine valid SMTP email address for real recipient. AccName: {0}, PortalUser: {1}", sOlAccName, sSenderEmail));
                        }
                    }

                    // When resolution gives no address, the sending account recorded on the item
                    // is tried; this can also fill in the account name and id.
                    if (string.IsNullOrEmpty(sSenderEmail))
                    {
                        if (!MapiHelper.GetSentAccountName(e1mItem, out sAccId, out sOlAccName, out sSenderEmail))
                        {
                            if (string.IsNullOrEmpty(sSenderEmail) || !CUtils.IsSingleEmailAddressValid(sSenderEmail))
                            {
                                logger.Warn(string.Format("Warning. GetSELRETECItem :: Cannot determine valid SMTP email address (Sent: {0}). AccId: {1}, AccName: {2}, PortalUser: {3}", bSentItem, sAccId, sOlAccName, sSenderEmail));
                            }
                        }
                    }

                    // At least one of the account name or the address is needed for the account
                    // lookup below.
                    if (string.IsNullOrWhiteSpace(sOlAccName) && string.IsNullOrWhiteSpace(sSenderEmail))
                    {
                        logger.Warn("The account name and email address are both null. Stopping because we cannot resolve.");
                        return null;
                    }

                    logger.Debug("Found email: {0}.", sSenderEmail);

                    var account = GetOlAccountForMailItem(
                        sOlAccName,
                        sAccId,
                        sSenderEmail,
                        oE2k,
                        bIsSentItem: bSentItem == true,
                        bAllowPendingAccounts: true);

                    if (account == null)
                    {
                        // As a fallback, the first pending account is used. This applies only when
                        // just an address is known and pending accounts exist.
                        if (string.IsNullOrEmpty(sOlAccName) && string.IsNullOrEmpty(sAccId) &&
                        !string.IsNullOrEmpty(sSenderEmail) &&
                            olAccountsCount > 0 && pendingAccountsCount > 0)
                        {
                            account =
                                COlState.accounts.Values.FirstOrDefault(
                                    acc => acc.accStatus == EOlAccountStatus.Pending ||
                                           acc.accStatus == EOlAccountStatus.PendingExchange);
                        }

                        if (account == null)
                        {
                            logger.Info(string.Format("Did not find an account matching {0}/{1} - pen guid: {2}. May be a shared sent item.", sAccId, sOlAccName, oE2k.penGuid));
                        }
                    }
                    else
                    {
                        if (account != null && account.isPending)
                        {
                            // A pending account matched through an Exchange-format address gets
                            // one reload and a fresh lookup. If that lookup fails, the whole call
                            // returns null.
                            if (CMailClientAccount.IsExchangeFmt(sSenderEmail))
                            {
                                ReLoadSessionOlAccounts(exchangeModeLive, null);
                                account = GetOlAccountFromEmailAddress(sSenderEmail);
                                if (account == null)
                                {
                                    logger.Warn("GetSELRETECItem :: Cannot find OL account for reloaded email address {0}", sSenderEmail);
                                    return null;
                                }
                            }
                        }
                    }

                    if (account != null)
                    {
                        account.ResolutionResult = resolveResult;
                    }

                    var selretecItem = CE2mItem.FindEmail2Item(
                        sLocalBody,
                        sSenderEmail,
                        bIsInbox: bSentItem != true && !bisNewMail,
                        olAccount: account);
                    selretecItem.ReceivedById = e1mItem.GetReceivedByEntryId();
                    selretecItem.SenderId = e1mItem.GetSenderEntryId();
                    selretecItem.CurrentUserId = e1mItem.GetCurrentUserEntryId();

                    if (selretecItem != null)
                    {
                        if (selretecItem.e2K.sender.Length == 0 &&
                            sSenderEmail != null && sSenderEmail.Length > 0)
                        {
                            selretecItem.notificationEmailAddress = sSenderEmail;
                        }
                    }
                    else
                    {
                        logger.Info("GetSELRETECItem :: FindEmail2Item(e1mItem) returned null instance");
                        return null;
                    }

                    //** Check if this e1m is an IM. If it is, replace the message body with the original content.
                    if (selretecItem.retrievalStatus == Ee2mRetrievalStatus.rsIntroMessage)           //** Intro IM as e1m
                    {
                        logger.Info("GetSELRETECItem :: Found intro IM. Storing original content for later use");
                        if (CE2mItem.FindE2K(sLocalBody, out iE2kBegins, out iE2kEnds))
                        {
                            sLocalBody = sLocalBody.Remove(iE2kBegins, iE2kEnds);
                            while (CE2mItem.FindE2K(sLocalBody, out iE2kBegins, out iE2kEnds))
                            {
                                sLocalBody = sLocalBody.Remove(iE2kBegins, iE2kEnds);
                            }
                        }

                        var olFormat = COlUtils.GetMailFormat(e1mItem);

                        if (olFormat == OlBodyFormat.olFormatHTML || olFormat == OlBodyFormat.olFormatRichText)
                        {
                            selretecItem.imBodyFormat = EMail2Format.mfHtml;
                            selretecItem.imBody = CHttpPostRequest.HtmlDecode(sLocalBody);
                        }
                        else
                        {
                            selretecItem.imBodyFormat = EMail2Format.mfText;
                            selretecItem.imBody = sLocalBody;
                        }
                    }
                    return selretecItem;
                }
                catch (Exception ex)
                {
                    logger.Info(ex, "GetSELRETECItem");
                    return null;
                }
            }
        }

        /// <summary>
        /// Resolves the account by name first, or by address when no name is known. It reloads once
        /// for an unknown name. Pending accounts are returned only when bAllowPendingAccounts is
        /// true.
        /// </summary>
        private static COlAccount GetOlAccountForMailItem(string sOlAccName, string sAccId, string sEmailAddress, CMessageKey oE2k, bool bIsSentItem, bool bAllowPendingAccounts = false)
        {
            COlAccount acc = null;
            var acc_name_is_empty = string.IsNullOrWhiteSpace(sOlAccName);
            var senderEmail_is_empty = string.IsNullOrWhiteSpace(sEmailAddress);

            if (acc_name_is_empty && senderEmail_is_empty)
            {
                logger.Info("GetOlAccountForMailItem :: Account name and PortalUser address are both null. Returning null account.");
                return null;
            }

            if (acc_name_is_empty && !senderEmail_is_empty)
            {
                logger.Info("GetOlAccountForMailItem :: Account name is null. Using email address to look up account.");
                acc = GetOlAccountFromEmailAddress(sEmailAddress);
                if (acc == null)
                {
                    logger.Info(string.Format("GetOlAccountForMailItem :: Cannot find OL account for email {0}", sEmailAddress ?? "null"));
                    return null;
                }
            }
            else if (COlState.accounts != null)
            {
                if (!string.IsNullOrEmpty(sOlAccName) &&
                    COlState.accounts.ContainsKey(sOlAccName.ToLower()))
                {
                    acc = COlState.accounts[sOlAccName.ToLower()];
                }
                else
                {
                    logger.Info(string.Format("GetSELRETECItem :: Warning, the account name '{0}' does not exist in the cached list of accounts (old email? new OL account?) for email address '{1}'. Trying reloading accounts one more time.", sOlAccName, sEmailAddress));
                    COlState.ReLoadOlAccounts();
                    if (!string.IsNullOrEmpty(sOlAccName) &&
                        COlState.accounts.ContainsKey(sOlAccName.ToLower()))
                    {
                        acc = COlState.accounts[sOlAccName.ToLower()];
                    }
                    else if (!string.IsNullOrEmpty(sEmailAddress))
                    {
                        logger.Info(string.Format("GetSELRETECItem :: Warning, the account name '{0}' does not exist in Outlook (old email?) for email address '{1}'.  Cannot process galvadex actions.", sOlAccName, sEmailAddress));
                        acc = GetOlAccountFromEmailAddress(sEmailAddress);
                        // An unknown account name that matches a live account by address is added
                        // under that name for the rest of the session. The entry is lost at the
                        // next reload, which clears the map.
                        if (acc != null && !string.IsNullOrEmpty(sOlAccName) && !string.IsNullOrEmpty(sAccId))
                        {
                            logger.Info(string.Format("GetSELRETECItem :: Found live account '{0}' matching email address '{1}'. The missing account '{2}' will be cached for this session", acc.name, sEmailAddress, sOlAccName));
                            COlState.accounts.Add(sOlAccName.ToLower(), new COlAccount(acc.userId, sAccId, sOlAccName, sEmailAddress, acc.accType));
                        }
                    }
                }
                // When the address was blank, the matched account's email is copied into it, so
                // the pending log line below shows a real address.
                if (acc != null && !string.IsNullOrEmpty(acc.email) && string.IsNullOrEmpty(sEmailAddress))
                {
                    sEmailAddress = acc.email;
                }
                else if (acc == null)
                {
                    logger.Info(string.Format("GetOlAccountForMailItem :: Cannot find OL account for account name {0} / email {1}", sOlAccName ?? "null", sEmailAddress ?? "null"));
                    return null;
                }
            }

            if (acc != null)
            {
                if (acc.accStatus == EOlAccountStatus.Pending || acc.accStatus == EOlAccountStatus.PendingExchange)
                {
                    logger.Info(string.Format("GetSELRETECItem :: Found PENDING OL account for email address {0}. Waiting for confirmation.", sEmailAddress));
                    if (bAllowPendingAccounts)
                    {
                        return acc;
                    }
                    return null;
                }
            }

            return acc;
        }

        public static string sentItemsFullFoldername
        {
            get
            {
                lock (_lockInstance)
                {
                    // Empty means the folders are not loaded yet, so every getter triggers
                    // PopulateDefaultFolders until it succeeds.
                    if (olStateInstance._sSentItemsFullFolderName == String.Empty)
                    {
                        olStateInstance.PopulateDefaultFolders();
                    }
                    return olStateInstance._sSentItemsFullFolderName;
                }
            }
        }

        public static string draftsFullFoldername
        {
            get
            {
                lock (_lockInstance)
                {
                    if (olStateInstance._sDraftsFullFolderName == String.Empty)
                    {
                        olStateInstance.PopulateDefaultFolders();
                    }
                    return olStateInstance._sDraftsFullFolderName;
                }
            }
        }

        public static string outboxFullFoldername
        {
            get
            {
                lock (_lockInstance)
                {
                    if (olStateInstance._sOutboxFullFolderName == String.Empty)
                    {
                        olStateInstance.PopulateDefaultFolders();
                    }
                    return olStateInstance._sOutboxFullFolderName;
                }
            }
        }

        public static string deletedItemsFullFoldername
        {
            get
            {
                lock (_lockInstance)
                {
                    if (olStateInstance._sDeletedItemsFullFolderName == String.Empty)
                    {
                        olStateInstance.PopulateDefaultFolders();
                    }
                    return olStateInstance._sDeletedItemsFullFolderName;
                }
            }
        }

        public static string junkEMailFullFolderName
        {
            get
            {
                lock (_lockInstance)
                {
                    if (olStateInstance._sJunkEMailFullFolderName == String.Empty)
                    {
                        olStateInstance.PopulateDefaultFolders();
                    }
                    return olStateInstance._sJunkEMailFullFolderName;
                }
            }
        }

        /// <summary>
        /// Loads the full paths of the default folders, lowercased for case-insensitive comparison.
        /// Does nothing while the module or the Outlook application is missing.
        /// </summary>
        private void PopulateDefaultFolders()
        {
            if (_adxModule == null || _adxModule.outlookApp == null)
            {
                return;
            }

            _NameSpace mapiSession = null;
            MAPIFolder folItem = null;
            string sCurrFolder = "(none)";
            try
            {
                mapiSession = _adxModule.outlookApp.GetNamespace("MAPI");

                // sCurrFolder names the step in progress, so the error log shows which default
                // folder failed.
                sCurrFolder = "Junk";
                folItem = mapiSession.GetDefaultFolder(OlDefaultFolders.olFolderJunk);
                // The prefix is two backslashes, giving paths like "\\mailbox\junk e-mail" in the
                // same form as Outlook folder paths.
                _sJunkEMailFullFolderName = "\\\\" + MapiHelper.GetFullFolderName(folItem).ToLower();
                Marshal.ReleaseComObject(folItem);
                folItem = null;

                sCurrFolder = "Outbox";
                folItem = mapiSession.GetDefaultFolder(OlDefaultFolders.olFolderOutbox);
                _sOutboxFullFolderName = "\\\\" + MapiHelper.GetFullFolderName(folItem).ToLower();
                Marshal.ReleaseComObject(folItem);
                folItem = null;

                sCurrFolder = "Drafts";
                folItem = mapiSession.GetDefaultFolder(OlDefaultFolders.olFolderDrafts);
                _sDraftsFullFolderName = "\\\\" + MapiHelper.GetFullFolderName(folItem).ToLower();
                Marshal.ReleaseComObject(folItem);
                folItem = null;

                sCurrFolder = "DeletedItems";
                folItem = mapiSession.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
                _sDeletedItemsFullFolderName = "\\\\" + MapiHelper.GetFullFolderName(folItem).ToLower();
                Marshal.ReleaseComObject(folItem);
                folItem = null;

                sCurrFolder = "SentItems";
                folItem = mapiSession.GetDefaultFolder(OlDefaultFolders.olFolderSentMail);
                _sSentItemsFullFolderName = "\\\\" + MapiHelper.GetFullFolderName(folItem).ToLower();
                Marshal.ReleaseComObject(folItem);
                folItem = null;
                return;
            }
            catch (Exception ex)
            {
                logger.Info(ex, "PopulateDefaultFolders." + sCurrFolder);
                // Resetting to empty lets a later getter call retry the load.
                _sJunkEMailFullFolderName = _sOutboxFullFolderName = _sDraftsFullFolderName = _sDeletedItemsFullFolderName = "";
            }
            finally
            {
                if (mapiSession != null) { Marshal.ReleaseComObject(mapiSession); }
                if (folItem != null) { Marshal.ReleaseComObject(folItem); }
            }
        }

        public static void SetSelectedInspInfo(EInspectorAction eInspectorAction, string sActivationGUID, CE2mItem selretecItem, int iPreCreateMsgId)
        {
            SetSelectedInspInfo(eInspectorAction, sActivationGUID, selretecItem, iPreCreateMsgId, false);
        }

        public static void SetSelectedInspInfo(EInspectorAction eInspectorAction, string sActivationGUID, CE2mItem selretecItem, int iPreCreateMsgId, bool bDoNotAllowChangePENonNewMsg)
        {
            SetSelectedInspInfo(eInspectorAction, sActivationGUID, selretecItem, iPreCreateMsgId, bDoNotAllowChangePENonNewMsg, "", "");
        }

        /// <summary>
        /// Stores the pending inspector context for the next inspector that opens. The context is
        /// written without _lockInstance.
        /// </summary>
        public static void SetSelectedInspInfo(EInspectorAction eInspectorAction, string sActivationGUID, CE2mItem selretecItem, int iPreCreateMsgId, bool bDoNotAllowChangePENonNewMsg, string sPreCreateToList, string sPreCreateCcList)
        {
            logger.Info(string.Format("ColState.SetSelectedInspInfo :: action '{0}', activation '{1}', preCreateId '{2}', selretecItem? '{3}'", 
                eInspectorAction, sActivationGUID, iPreCreateMsgId, selretecItem != null));
            _oOlStateSingleton._eSelInspAction = eInspectorAction;
            _oOlStateSingleton._sSelInspActGuid = sActivationGUID;
            _oOlStateSingleton._selretecSelItem = selretecItem;
            _oOlStateSingleton._iPreCreateMsgId = iPreCreateMsgId;
            _oOlStateSingleton._bDoNotAllowChangePENonNewMsg = bDoNotAllowChangePENonNewMsg;
            _oOlStateSingleton._sPreCreateToList = sPreCreateToList;
            _oOlStateSingleton._sPreCreateCcList = sPreCreateCcList;
        }

        public static void ResetSelectedInspInfo()
        {
            SetSelectedInspInfo(EInspectorAction.iaUnknown, string.Empty, null, -1);
        }

        /// <summary>
        /// Read-once hand-off: the stored context is returned and then reset, so a second call gets
        /// iaUnknown, null and -1.
        /// </summary>
        public static void GetSelectedInspInfo(
            out EInspectorAction eInspectorAction,
            out string sActivationGUID,
            out CE2mItem selretecItem,
            out int iPreCreateMsgId,
            out bool bDoNotAllowChangePENonNewMsg,
            out string sPreCreateToList,
            out string sPreCreateCcList
        )
        {
            eInspectorAction = _oOlStateSingleton._eSelInspAction;
            sActivationGUID = _oOlStateSingleton._sSelInspActGuid;
            selretecItem = _oOlStateSingleton._selretecSelItem;
            iPreCreateMsgId = _oOlStateSingleton._iPreCreateMsgId;
            bDoNotAllowChangePENonNewMsg = _oOlStateSingleton._bDoNotAllowChangePENonNewMsg;
            sPreCreateToList = _oOlStateSingleton._sPreCreateToList;
            sPreCreateCcList = _oOlStateSingleton._sPreCreateCcList;

            SetSelectedInspInfo(EInspectorAction.iaUnknown, string.Empty, null, -1);
        }

        /// <summary>
        /// Overwrites the body and subject of the message being composed with a notice that matches
        /// the error code. Codes without a notice of their own get the generic one.
        /// </summary>
        private static void InvalidateComposingMessage(_MailItem e1mItem, int iErrCode)
        {
            logger.Info(string.Format("Invalidating composing e1M. Error code: {0}", iErrCode));
            if(iErrCode == 915)
            {
                e1mItem.HTMLBody = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_CannotReplyOrForwardRecalledMessageHTMLBodyWarning;
                e1mItem.Subject = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_CannotReplyOrForwardRecalledMessageSubjectWarning;
            }
            else if (iErrCode == 908)
            {
                e1mItem.HTMLBody = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_ReplyDisabledHTMLBodyMessage;
                e1mItem.Subject = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_ReplyDisabledSubjectMessage;
            }
            else if (iErrCode == 909)
            {
                e1mItem.HTMLBody = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_ForwardDisabledHTMLBodyMessage;
                e1mItem.Subject = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_ForwardDisabledSubjectMessage;
            }
            else if(iErrCode == 37 || iErrCode == 36)
            {
                e1mItem.HTMLBody = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_LockedFYEOProtectedHTMLBodyMessage;
				e1mItem.Subject = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_LockedFYEOProtectedSubjectMessage;
            }
            else if (iErrCode == 2365)
            {
                e1mItem.HTMLBody = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_ForwardOrReplyingUnretrievedMessageHTMLBody;
                e1mItem.Subject = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_ReplyOrForwardUnallowedMessage;
            }
            else
            {
				e1mItem.HTMLBody = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_UnknownErrorWhenFowardOrReplyMessageHTMLBody;
				e1mItem.Subject = OL.Properties.Toolbar.COlState_InvalidateComposingMessage_ReplyOrForwardUnallowedMessage;
            }
        }

        /// <summary>
        /// Treats the explorer's current selection as the original of a reply or forward being
        /// composed. This holds when the topics are equal and the new conversation index extends
        /// the original one.
        /// </summary>
        public static bool FindOriginalMessage(_MailItem actionItem, out _MailItem originalItem)
        {
            originalItem = null;
            if (actionItem == null)
            {
                return false;
            }
            try
            {
                EInspectorAction eComposeMsgAction = GetComposeMsgAction(actionItem);
                if (eComposeMsgAction != EInspectorAction.iaReplayMail &&
                    eComposeMsgAction != EInspectorAction.iaReplyAllMail &&
                    eComposeMsgAction != EInspectorAction.iaForwardMail)
                {
                    return false;
                }

                originalItem = COlUtils.GetSelectedMailItem(adxModule.outlookApp);

                if (originalItem == null)
                {
                    return false;
                }

                // Replies and forwards append to the parent's conversation index, so the
                // original's index must be a prefix of the new item's index.
                if (originalItem.ConversationTopic != actionItem.ConversationTopic ||
                    !actionItem.ConversationIndex.StartsWith(originalItem.ConversationIndex))
                {
                    return false;
                }

                logger.Info("FindOriginalMessage (ResolveInspectorInfo) :: Found a R/F original message for editing msg (C+R)");

                //** Found a R/F e1m for editing msg
                return true;
            }
            catch (Exception e)
            {
                logger.Info(e);
            }
            return false;
        }

        /// <summary>
        /// Signature layout is hash#penGuid#email#accountHash, encrypted and pretty-printed into
        /// the localized key text.
        /// </summary>
        private static string GetAssistedActivationSignature(string sPenGuid, string sEmailAddress, string sAccountHashID)
        {
            string sHash = CCryptoEngine.GeneratePasswordHash(sEmailAddress, sPenGuid);
            string sSignature = string.Format("{0}#{1}#{2}#{3}", sHash, sPenGuid, sEmailAddress, sAccountHashID);
            return string.Format(OL.Properties.Toolbar.COlState_GetAssistedActivationSignature_Email2AssistedKeyText,
                CCryptoEngine.PrettyPrint64(CCryptoEngine.EncryptBase(sSignature)));
        }

        /// <summary>
        /// Guesses the compose action from the recipient count and whether a subject exists. One
        /// recipient means reply, several mean reply-all, none with a subject means forward, and
        /// none without a subject means a new mail.
        /// </summary>
        private static EInspectorAction GetComposeMsgAction(_MailItem actionItem)
        {
            Recipients recipients = null;
            try
            {
                recipients = actionItem.Recipients;
                if (recipients == null)
                {
                    return EInspectorAction.iaUnknown;
                }
                if (recipients.Count == 1 && !string.IsNullOrEmpty(actionItem.Subject))
                {
                    return EInspectorAction.iaReplayMail;
                }
                if (recipients.Count > 1 && !string.IsNullOrEmpty(actionItem.Subject))
                {
                    return EInspectorAction.iaReplyAllMail;
                }
                if (recipients.Count == 0 && !string.IsNullOrEmpty(actionItem.Subject))
                {
                    return EInspectorAction.iaForwardMail;
                }
                if (recipients.Count == 0)
                {
                    return EInspectorAction.iaNewMail;
                }
                return EInspectorAction.iaUnknown;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return EInspectorAction.iaUnknown;
            }
            finally
            {
                if (recipients != null)
                {
                    Marshal.ReleaseComObject(recipients);
                }
            }
        }

        private static object _lockInstance = new object();
        private static object _secManLock = new object();
        private static object _selectedItemCheckLock = new object();
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private string _sSentItemsFullFolderName;
        private string _sDraftsFullFolderName;
        private string _sOutboxFullFolderName;
        private string _sDeletedItemsFullFolderName;
        private string _sJunkEMailFullFolderName;
        private bool _bLoaded;
        private bool _bMultipleEmailMenu;
        private bool _bNeedReloadMenus;
        private bool _bNeedShowWelcomeDialog;
        private string _sStartingSessionInfo = "";
        private bool _needReloadDefPENMenuIcon;
        private bool _bUpdateNotificationInProgress;
        private string _sSelectedItemId;
        private string _sInspIdRecordingVideo;

        private bool _bOptionalVersionNotified;
        private bool _bPaneIsVisible;

        private AddinModule _adxModule;
        private string _sOLVersion;
        private int _iMajorOlVersion;
        private string _sDraftSaveEntryID;

        private bool? _isClickOnceDeployed = null;
        private bool? _isClickTwiceDeployed = null;

        private static COlState _oOlStateSingleton;
        private _MailItem _e1mRightClickSelectedItem;
        private _MailItem _e1mUploadAttachSelectedItem;
        private bool _bUploadAttachsInProgress;
        private OlExchangeConnectionMode _eExMode;
        private string _sProfileName;
        private bool _bSecManConnected = true;
        private bool _bIsInteractiveSession;
        private bool _bIsUsingOutlookConnector;
        private string _sOlProductCode;
        private OlSocialConnector _olSocialConnector;

        private string _sToolbarVersionStr;
        private Version _toolbarVersion;
        private bool _bSecManDisabled;
        private string _sDefaultEmailAddress;
        private string _sDefaultAccountName;

        private Dictionary<string, COlAccount> _accounts;
        private bool _bIsInternetAvailable;
        private string _sSelInspActGuid = string.Empty;
        private EInspectorAction _eSelInspAction;
        private CE2mItem _selretecSelItem;
        private int _iPreCreateMsgId = -1;
        private bool _bDoNotAllowChangePENonNewMsg;
        private readonly RcwHolder<_MailItem> _e1mSelectedItem = RcwHolderFactory.Create<_MailItem>("_e1mSelectedItem");

        private string _sPreCreateToList = "";
        private string _sPreCreateCcList = "";

        /// <summary>
        /// Describes the Outlook Social Connector add-in when Init finds it. The default
        /// constructor describes an add-in that is not installed.
        /// </summary>
        public class OlSocialConnector
        {
            public bool isInstalled;
            public bool isConnected;
            public string name;
            public string guid;
            public string progId;
            public bool notified;

            public OlSocialConnector()
            {
                isInstalled = false;
                isConnected = false;
                name = "";
                guid = "";
                progId = "";
                notified = false;
            }

            public OlSocialConnector(string sName, string sGuid, string sProgId, bool bConnected)
            {
                name = sName;
                guid = sGuid;
                progId = sProgId;
                isConnected = bConnected;
                isInstalled = true;
                notified = false;
            }

            public bool needNotification
            {
                get
                {
                    // A notification is needed only once, for an add-in that is installed and
                    // connected.
                    return isInstalled && isConnected && !notified;
                }
            }
        }
    }
}
