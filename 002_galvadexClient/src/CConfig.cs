/*
 * Holds the client's configuration in one lazily created instance: install and user folders, the
 * client GUID, the PEN list, the activations of the current profile, client settings and a cache
 * of OL accounts, each exposed through static properties. Init has to run first. It flags a new
 * install when the current-user registry key is missing, creates the root and data folders, loads
 * or creates the encrypted client GUID, and sets up settings, logging, proxies and the directory
 * client. LoadEmail2Accounts then reads PENs and activations from the registry and moves older
 * single-value storage into key/value lists. Activation changes are written back by
 * SaveActivations and announced through onActivationsChangedEvent.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using galvadex.Client;
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.ViewModels;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.Client.COMAddin.OL.Implementation.ZendaVoRestClient;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using galvadex.Client.Dialogs;
using NLog;
using ZendaVo.Common.Serialization;

namespace galvadex.Client
{
    /// <summary>
    /// Helper class for application configuration settings and information
    /// General public properties are static. Internal mechanics are non-static and defined in a new instance
    /// </summary>
    public class CConfig
    {
        #region delegates

        /// <summary>
        /// Signature for onActivationsChangedEvent handlers. RegisterActivation raises it as added
        /// or updated, and RemoveActivation raises it as deleted; each call carries the affected
        /// activation.
        /// </summary>
        public delegate void ActivationNotifier(ActivationsChangedEventArgs e);

        #endregion

        #region Member variables

        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Backing field for configInstance. Reset sets it to null, so the next access builds a
        /// fresh instance with empty defaults.
        /// </summary>
        private static CConfig _oConfigSingleton = null;

        /// <summary>
        /// Client GUID as plain text. Init fills it by decrypting the "cpguid" registry value, or
        /// by generating a new one. SetCPGuid replaces it, and cpIsRegistered compares it with the
        /// empty string.
        /// </summary>
        private string _sCPGuid = "";
        /// <summary>
        /// Root of all per-user folders. dataFolder, mediaFolder and the attachment, message cache
        /// and member folders all build on it. InitialSettings or SetRootFolder sets it.
        /// </summary>
        private string _sRootUserFolder = "";
        private string _sInstallFolder = "";
        /// <summary>
        /// Activations of the current profile. In-memory changes reach the registry only through
        /// SaveActivations.
        /// </summary>
        private CActivationList _oActivationsList;
        private CPENList _oPENList;
        private string _sCPVersion = "";
        private string _sCPType = "";
        /// <summary>
        /// Init sets this from whether appconfig.xml exists in the install folder, so the true
        /// default holds only before Init.
        /// </summary>
        private bool _bUsingClickOnce = true;
        private string _sServerUpdateSWF = "";
        /// <summary>
        /// Init sets this when no current-user registry key existed. ResetNewInstallFlag clears it.
        /// </summary>
        private bool _bIsNewInstall = false;

        /// <summary>
        /// Appended under the local application data path for the drafts cache and PEN icon
        /// folders. ROOT_USER_FOLDER alone forms the root folder under ApplicationDataPath, or
        /// under LocalApplicationDataPath as a fallback.
        /// </summary>
        private const string ROOT_USER_TOOLBAR_FOLDER = @"PelleMex\Toolbar";
        private const string ROOT_USER_FOLDER = @"PelleMex";
        private const string USER_DATA_FOLDER = "data";
        private const string MEDIA_FOLDER = "media";
        private bool _bAcceptCertPermanentlyAfterActivation = false;
        private bool _bCandidateActivation = false;
        /// <summary>
        /// Stays null until candidatePENs is first read. Reset sets it back to null.
        /// </summary>
        private List<CPEN> _oCandidatePENs = null;
        private CClientSettings _oSettings = new CClientSettings();
        /// <summary>
        /// Profile name passed to Init. It names the registry subkey "accounts\&lt;profile&gt;"
        /// that holds the activations. It also seeds the hashed value names for the default
        /// activation and the accounts cache, so it must be set before any of these is read or
        /// saved.
        /// </summary>
        private string _sCurrentProfileName = "";
        private string _sOlProductCode = "";
        /// <summary>
        /// Cached default activation GUID. While it is empty, the defaultActivationGUID getter goes
        /// back to the registry on every read.
        /// </summary>
        private string _sDefaultActivationGUID = "";
        /// <summary>
        /// Null until LoadCachedOlAccounts, ResetCachedOlAccounts or UpdateCachedOlAccounts creates
        /// it. UpdatePendingAccount uses it without a null check, so one of those must run first.
        /// </summary>
        private COlAccountsCache _olAccountsCache = null;

        #endregion

        #region Events

        /// <summary>
        /// Static event, raised synchronously on the thread that changed the activations.
        /// Subscribers stay attached across Reset because the event does not belong to the
        /// instance.
        /// </summary>
        public static event ActivationNotifier onActivationsChangedEvent;

        #endregion

        #region Singleton instance

        /// <summary>
        /// Creates the instance on first read. Every static property below goes through here, so
        /// touching any of them before Init builds a CConfig that holds only its empty defaults.
        /// </summary>
        public static CConfig configInstance
        {
            get
            {
                if (_oConfigSingleton == null)
                {
                    lock (typeof(CConfig))
                    {
                        _oConfigSingleton = new CConfig();
                    }
                }
                return _oConfigSingleton;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor. Initializes default values
        /// </summary>
        public CConfig()
        {
            // Only sets empty defaults. Nothing is read from the registry or the file system until
            // Init runs.
            _sCPGuid = string.Empty;
            _sInstallFolder = string.Empty;
            _oActivationsList = new CActivationList();
            // Every activation added to this list is passed to SessionCreator.ActivationAdded.
            // After Reset, the next instance creates a new list and subscribes it again.
            _oActivationsList.ActivationAdded += SessionCreator.ActivationAdded;
            _oPENList = new CPENList();
            _sCPVersion = string.Empty;
            _sCPType = string.Empty;
            _bUsingClickOnce = true;
            _sServerUpdateSWF = string.Empty;
            _sCurrentProfileName = "";
            _sOlProductCode = "";
            _bIsNewInstall = false;
            _bCandidateActivation = false;
            _bAcceptCertPermanentlyAfterActivation = false;
            _oCandidatePENs = null;
            _oSettings = new CClientSettings();
            _olAccountsCache = null;
            _sDefaultActivationGUID = "";

            _sRootUserFolder = "";
        }

        #endregion

        #region Public Static Properties

        public static bool readOnlyReadMode
        {
            get
            {
                // Always false; no code path here changes it.
                return false;
            }
        }

        public static bool isNewInstall
        {
            get { return configInstance._bIsNewInstall; }
        }

        /// <summary>
        /// True once the current-user registry key exists. Init reads this before InitialSettings
        /// creates the key; reversing that order would mean isNewInstall is never set.
        /// </summary>
        public static bool configured
        {
            get
            {
                return CRegistry.ExistsCUKey();
            }
        }

        /// <summary>
        /// Is clickonce running?
        /// </summary>
        public static bool usingClickOnce
        {
            get { return configInstance._bUsingClickOnce; }
        }

        /// <summary>
        /// Current version for the Client
        /// </summary>
        public static string cpVersion
        {
            get { return configInstance._sCPVersion; }
        }

        /// <summary>
        /// Current version type (e.g."Private Enterprise") for the Client
        /// </summary>
        public static string cpType
        {
            get { return configInstance._sCPType; }
        }

        /// <summary>
        /// Current security profile GUID for the Client
        /// </summary>
        public static string cpGUID
        {
            get { return configInstance._sCPGuid; }
        }

        /// <summary>
        /// Returns the Client Root Folder
        /// Everything non volatile/s*gr* goes here. Backup/KB/Data/etc.
        /// </summary>
        public static string rootFolder
        {
            get { return configInstance._sRootUserFolder; }
        }

        /// <summary>
        /// Returns the Client Data Folder
        /// </summary>
        public static string dataFolder
        {
            // Example: a root of "D:\Profile\PelleMex" gives "D:\Profile\PelleMex\data". With an
            // empty root, as before Init, the result is just the relative path "data".
            get { return Path.Combine(configInstance._sRootUserFolder, USER_DATA_FOLDER); }
        }

        /// <summary>
        /// Returns the Client Media Folder
        /// </summary>
        public static string mediaFolder
        {
            get { return Path.Combine(configInstance._sRootUserFolder, MEDIA_FOLDER); }
        }

        /// <summary>
        /// Returns the Install location for CP/OL Addin
        /// </summary>
        public static string installFolder
        {
            get { return configInstance._sInstallFolder; }
        }

        public static string currentProfileName
        {
            get { return configInstance._sCurrentProfileName; }
        }

        /// <summary>
        /// 'True' if the corporate client is registered (or has a client profile i.e.: CP GUID)
        /// </summary>
        public static bool cpIsRegistered
        {
            get
            {
                // After Init the GUID is either decrypted or freshly generated, so this stays true
                // from then on unless SetCPGuid stores an empty string.
                return configInstance._sCPGuid != string.Empty;
            }
        }

        /// <summary>
        /// Private Encryption Networks
        /// </summary>
        public static CPENList pens
        {
            get
            {
                return configInstance._oPENList;
            }
        }

        /// <summary>
        /// Number of activations in the configuration
        /// </summary>
        public static int activationsCount
        {
            // Counts all activations, whatever their status. activationsAllowedCount and
            // activationsAllowedEmailsCount ask the list for its allowed subsets.
            get { return configInstance._oActivationsList.count; }
        }

        public static int activationsAllowedCount
        {
            get { return configInstance._oActivationsList.allowedCount; }
        }

        public static int activationsAllowedEmailsCount
        {
            get { return configInstance._oActivationsList.allowedEmailsCount; }
        }

        /// <summary>
        /// Returns the Attachments Folder
        /// </summary>
        public static string attachmentsFolder
        {
            get { return Path.Combine(dataFolder, "attachments"); }
        }

        /// <summary>
        /// Returns the Messages Cache Folder
        /// </summary>
        public static string messageCacheFolder
        {
            get { return Path.Combine(dataFolder, "msgcache"); }
        }

        public static string draftsCacheFolder
        {
            get
            {
                // Cuts the local app data path at its first double backslash, if it has one, then
                // appends PelleMex\Toolbar\data\drcache. Example: "C:\A\B\\C" becomes
                // "C:\A\B\PelleMex\Toolbar\data\drcache". Unlike dataFolder, the result does not
                // depend on the root folder.
                string s = COMAddin.OL.AddinModule.LocalApplicationDataPath;
                int idx;
                if (((idx = s.IndexOf(@"\\")) >= 0))
                {
                    s = s.Substring(0, idx);
                }
                return Path.Combine(Path.Combine(Path.Combine(s, ROOT_USER_TOOLBAR_FOLDER),
                    USER_DATA_FOLDER), "drcache");
            }
        }

        public static string penIconCacheFolder
        {
            get
            {
                // Uses the same truncation rule as draftsCacheFolder but ends in "icons", so both
                // caches share the PelleMex\Toolbar\data folder under local app data.
                string s = COMAddin.OL.AddinModule.LocalApplicationDataPath;
                int idx;
                if (((idx = s.IndexOf(@"\\")) >= 0))
                {
                    s = s.Substring(0, idx);
                }
                return Path.Combine(Path.Combine(Path.Combine(s, ROOT_USER_TOOLBAR_FOLDER),
                    USER_DATA_FOLDER), "icons");
            }
        }

        /// <summary>
        /// The blank attachment file name installed on the per user data folder.
        /// Only for new installs 12.5.8+
        /// </summary>
        public static string blankAttachFileName
        {
            // ReSharper disable InconsistentNaming
            get { return "galvadex-attachments.txt"; }
            // ReSharper restore InconsistentNaming
        }

        /// <summary>
        /// Combines attachmentsFolder (root\data\attachments) with the fixed blank attachment file
        /// name. It only names the path and does not check whether the file exists.
        /// </summary>
        public static string blankAttachFullPath
        {
            // ReSharper disable InconsistentNaming
            get { return Path.Combine(attachmentsFolder, blankAttachFileName); }
            // ReSharper restore InconsistentNaming
        }

        /// <summary>
        /// Return the MemberInfo Folder
        /// </summary>
        public static string memberInfoFolder
        {
            get
            {
                return Path.Combine(dataFolder, "members");
            }
        }

        #endregion

        #region Public Static Instance-Fascade

        /// <summary>
        /// This and candidateActivation are plain in-memory flags on the instance. They are not
        /// persisted and are lost on Reset.
        /// </summary>
        public static bool acceptCertPermanentlyAfterActivation
        {
            get { return configInstance._bAcceptCertPermanentlyAfterActivation; }
            set { configInstance._bAcceptCertPermanentlyAfterActivation = value; }
        }

        public static bool candidateActivation
        {
            get { return configInstance._bCandidateActivation; }
            set { configInstance._bCandidateActivation = value; }
        }

        public static List<CPEN> candidatePENs
        {
            get
            {
                // Creates the list on demand, so callers always get a non-null list they can add
                // to.
                if (configInstance._oCandidatePENs == null)
                {
                    configInstance._oCandidatePENs = new List<CPEN>();
                }
                return configInstance._oCandidatePENs;
            }
        }

        public static CActivationList activations
        {
            get { return configInstance._oActivationsList; }
        }

        public static CClientSettings settings
        {
            get { return configInstance._oSettings; }
        }

        #endregion

        #region Public instance methods

        /// <summary>
        /// Attached to each activation's getActivationPEN event by RegisterActivation and
        /// LoadEmail2Accounts. It lets an activation resolve its PEN by GUID from the shared PEN
        /// list.
        /// </summary>
        public CPEN OnActivationGetPEN(string sPENGuid)
        {
            return pens.GetPEN(sPENGuid);
        }

        #endregion

        #region Public Properties

        public static string swfServerUrl
        {
            get
            {
                return configInstance._sServerUpdateSWF;
            }
        }

        #endregion

        #region ProfileAccounts Cache

        internal static COlAccountsCache olAccountsCache
        {
            get { return configInstance._olAccountsCache; }
        }

        internal static string profileAccountOpsStore
        {
            // Registry key under which both the default activation value and the accounts cache
            // value are stored.
            get { return "accounts"; }
        }

        internal static string olAccountsCacheStore
        {
            get
            {
                // The value name is a hash of the profile name plus a fixed suffix, so each
                // profile gets its own cache entry. defaultActivationStore uses a different
                // suffix, which keeps the two values apart under the same key.
                return
                    CCryptoEngine.GeneratePasswordHash(
                        string.Format("{0}.A1HJKS", configInstance._sCurrentProfileName), "account-settings");
            }
        }

        private static string defaultActivationStore
        {
            get
            {
                return
                    CCryptoEngine.GeneratePasswordHash(
                        string.Format("{0}.A0DGJL", configInstance._sCurrentProfileName), "account-settings");
            }
        }

        private static void SaveDefaultActivation(string sGUID)
        {
            // Stores "random#guid#ticks#millisecond" in encrypted form. Any '#' in the random key
            // becomes '-', so the getter's Split('#') still finds the GUID at index 1 of four
            // parts. The random and time parts make the plaintext differ on each save of the same
            // GUID.
            string sVal = CCryptoEngine.EncryptBase(
                string.Format("{0}#{1}#{2}#{3}",
                    CCryptoEngine.GetRandomKey().Replace("#", "-"),
                    sGUID,
                    DateTime.Now.Ticks,
                    DateTime.Now.Millisecond));
            CRegistry.SetCUValue(profileAccountOpsStore, defaultActivationStore, sVal);
        }

        private static void ResetDefaultActivation()
        {
            // Picks the first enabled activation and persists it. With no enabled activations,
            // only the in-memory value is cleared and the registry keeps its old entry, so the
            // getter will read that entry again next time.
            if (activations != null && activations.countEnabled > 0)
            {
                // Get the first activation of the enabled ones
                configInstance._sDefaultActivationGUID = activations.enabledActivations[0].guid;
                SaveDefaultActivation(configInstance._sDefaultActivationGUID);
            }
            else
            {
                configInstance._sDefaultActivationGUID = "";
            }
        }

        public static string defaultActivationGUID
        {
            get
            {
                // Check if already retrieved from a previous call
                if (string.IsNullOrEmpty(configInstance._sDefaultActivationGUID))
                {
                    // Get the user value
                    string sVal = CRegistry.GetCUValue(profileAccountOpsStore, defaultActivationStore);

                    // If it doesn't exist, this is the first setting call after original install and we set it up
                    // with the first Activation
                    if (string.IsNullOrEmpty(sVal))
                    {
                        ResetDefaultActivation();

                    }
                    // Else try to decrypt it.  If it fails, reset it
                    else
                    {
                        try
                        {
                            // A value that decrypts but does not split into exactly four parts is
                            // replaced with the first enabled activation.
                            string[] params1 = CCryptoEngine.DecryptBase(sVal).Split('#');

                            if (params1 == null || params1.Length != 4)
                            {
                                ResetDefaultActivation();
                            }
                            else
                            {
                                configInstance._sDefaultActivationGUID = params1[1];
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure to decrypt is only logged. The cached GUID stays empty, so
                            // the next read tries the registry again.
                            logger.Info(ex);
                        }
                    }

                }
                return configInstance._sDefaultActivationGUID;
            }
            set
            {
                // Guard.  ignore empty values
                if (string.IsNullOrEmpty(value))
                {
                    // Empty values are ignored, so this setter can never clear the default. Only
                    // ResetDefaultActivation does that.
                    return;
                }

                // Saves and flags the menus and the default PEN icon for reload only when the GUID
                // actually changes. Assigning the same GUID twice writes once.
                if (string.IsNullOrEmpty(configInstance._sDefaultActivationGUID) ||
                    configInstance._sDefaultActivationGUID != value)
                {
                    configInstance._sDefaultActivationGUID = value;
                    SaveDefaultActivation(configInstance._sDefaultActivationGUID);
                    COMAddin.COlState.needReloadMenus = true;
                    COMAddin.COlState.needReloadDefPENMenuIcon = true;
                }
            }
        }

        public static bool defaultActivationDisableDraftHooks
        {
            get
            {
                // Returns false when there is no default activation or when it has no PEN profile.
                // Otherwise it returns that profile's setting.
                CActivation e2DefAct = GetDefaultActivation();

                // If null. Activation does not exist.
                if (e2DefAct == null) return false;

                // Should not be null but just in case
                if (e2DefAct.pen == null || e2DefAct.pen.penProfile == null) return false;

                return e2DefAct.pen.penProfile.disableDraftHooks;
            }
        }

        public static CActivation GetDefaultActivation()
        {
            // Reading the property can itself reset and persist the default when the stored value
            // is missing or malformed.
            string sDefActGui = defaultActivationGUID;

            if (activations == null || activations.countEnabled == 0 || string.IsNullOrEmpty(sDefActGui))
            {
                logger.Info(string
                    .Format("GetDefaultActivation :: there are no enabled activations. Default Activation cannot be determined ({0}).",
                        sDefActGui));
                return null;
            }

            // Only activations in allowed status count. A stored GUID that points to a disabled or
            // pending activation triggers the reset below.
            CActivation e2DefAct = GetAllowedActivationByGUID(sDefActGui);

            if (e2DefAct == null)
            {
                logger.Info("GetDefaultActivation :: Configured Default activation does not exist. Resetting it to first one of the list.");
                // Falls back to the first enabled activation and looks it up once more. If that
                // activation is not in allowed status either, the second lookup fails and null is
                // returned.
                ResetDefaultActivation();
                sDefActGui = defaultActivationGUID;

                // Test again
                if (string.IsNullOrEmpty(sDefActGui))
                {
                    logger.Info("GetDefaultActivation :: Default Activation cannot be determined.");
                    return null;
                }
                e2DefAct = GetAllowedActivationByGUID(sDefActGui);

                if (e2DefAct == null)
                {
                    logger.Info("GetDefaultActivation :: Reset Default Activation cannot be determined.");
                    return null;
                }
            }

            return e2DefAct;
        }

        public static List<CActivation> preferredActivations
        {
            get
            {
                // Passes the list's own preferred collection through unchanged; no filtering
                // happens here.
                return activations.preferredActivations;
            }
        }

        #endregion
        #region Activation Query Support

        // Table support
        public static CActivation GetAllowedActivationByGUID(string sActivationGUID)
        {
            CActivation oAct = null;

            if (sActivationGUID == null || sActivationGUID == string.Empty)
            {
                // A null or empty GUID returns null without a lookup.
                return null;
            }

            oAct = configInstance._oActivationsList.GetActivationByGUID(sActivationGUID);

            // An activation that exists but is not e2asAllowed is treated as absent, so callers
            // cannot tell "not found" from "not activated".
            if (oAct != null &&
                oAct.status != EMail2ActStatus.e2asAllowed)
            {
                return null;
            }

            return oAct;
        }

        public static string GetPreferredEmail(int iIndex)
        {
            return activations.GetPreferredEmail(iIndex);
        }

        public static int GetPreferredActivationCountForEmail(string sEMail)
        {
            return activations.GetPreferredActivationCountForEmail(sEMail);
        }

        /// <summary>
        /// Unlike GetAllowedActivationByGUID, this returns the activation whatever its status.
        /// </summary>
        public static CActivation GetActivationByGUID(string sActivationGUID)
        {
            return activations.GetActivationByGUID(sActivationGUID);
        }

        #endregion

        /// <summary>
        /// Adds the activation, or replaces it when its GUID is already known, then saves. Events
        /// fire only when the save succeeds; a new activation also gets OnActivationGetPEN attached
        /// at that point.
        /// </summary>
        public static void RegisterActivation(CActivation oAct)
        {
            logger.Info("CConfig.RegisterActivation :: starting");

            if (oAct == null)
            {
                logger.Info("CConfig.RegisterActivation :: Act is null");
                return;
            }

            // Must be checked before Add, because Add overwrites an existing entry and would hide
            // whether this is an update.
            bool bExisted = activations.Exists(oAct.guid);

            // Add or Update
            activations.Add(oAct);

            // If successfully saved
            if (SaveActivations())
            {
                // Activations event
                if (!bExisted)
                {
                    oAct.getActivationPEN += configInstance.OnActivationGetPEN;

                    if (onActivationsChangedEvent != null)
                    {
                        onActivationsChangedEvent(new ActivationsChangedEventArgs(EActivationAction.aaAdded, oAct));
                    }
                }
                else
                {
                    if (onActivationsChangedEvent != null)
                    {
                        onActivationsChangedEvent(new ActivationsChangedEventArgs(EActivationAction.aaUpdated, oAct));
                    }
                }
            }

        }

        public static CActivation GetActivationByE2UK(string sE2UK)
        {

            // An empty key returns null without a lookup. Any other value returns whatever the
            // list lookup finds.
            if (sE2UK == string.Empty || sE2UK == "")
            {
                return null;
            }

            CActivation e2Act = activations.GetActivation(sE2UK);

            if (e2Act != null)
            {
                return e2Act;
            }

            return null;
        }

        public static IEnumerable<CActivation> GetActivationsByPenGuid(Guid penGuid)
        {
            // Matches only enabled activations and lowercases both sides. Guid.ToString() gives
            // the hyphenated form without braces, so a stored penGuid in braces never matches. The
            // query is deferred and reflects the list at the time it is enumerated.
            return activations.enabledActivations.Where(activation => activation.penGuid.ToLower() == penGuid.ToString().ToLower());
        }

        public static CActivation GetActivationByEntryId(string entryId)
        {
            // Compares EntryId exactly, case included, among enabled activations only. Returns the
            // first match, or null if none.
            return activations.enabledActivations.FirstOrDefault(a => a.EntryId == entryId);
        }


        public static CActivation GetActivationByPENGuid(string sEmail, string sPENGuid)
        {
            // An empty email or PEN GUID returns null. Otherwise the result of the lookup by email
            // and PEN is returned.
            if (sEmail == string.Empty || sEmail == "" || sPENGuid == "")
            {
                return null;
            }
            CActivation e2Act = activations.GetActivation(sEmail, sPENGuid);

            if (e2Act != null)
            {
                return e2Act;
            }

            return null;
        }

        /// <summary>
        /// Removes the activation's PEN as well when no other activation uses it, then removes the
        /// activation, saves and raises a deleted event. Any exception is logged and returns false;
        /// changes already made in memory before the exception are kept.
        /// </summary>
        public static bool RemoveActivation(CActivation oAct)
        {
            if (oAct == null)
            {
                return false;
            }
            try
            {
                logger.Info("RemoveActivation :: Removing Activation:\n" + Serializer.Serialize(oAct));
                // An activation whose pen is null throws here, so nothing is removed and the
                // method returns false.
                string sPenGuid = oAct.pen.penGuid;

                if (activations.IsOnlyActWithService(oAct.guid, oAct.penGuid))
                {
                    pens.Remove(oAct.pen);
                }

                activations.Remove(oAct);
                // The save result is not checked. When the last activation is removed, the stored
                // list is emptied and the deleted event is still raised.
                SaveActivations();

                if (onActivationsChangedEvent != null)
                {
                    onActivationsChangedEvent(new ActivationsChangedEventArgs(EActivationAction.aaDeleted, oAct));
                }
            }
            catch (Exception ex)
            {
                logger.Info(ex, "RemoveActivation");
                return false;
            }

            return true;
        }
        /// <summary>
        /// Changes only the in-memory list; SavePENs is not called here. Returns false only if
        /// Remove throws.
        /// </summary>
        public static bool RemovePEN(CPEN oPEN)
        {
            try
            {
                pens.Remove(oPEN);
            }
            catch (Exception ex)
            {
                logger.Info(ex, "RemovePEN");
                return false;
            }

            return true;
        }
        #region Accounts support

        internal static void ResetCachedOlAccounts(string sReason)
        {
            logger.Info("Removing accounts cache. Reason: '{0}'", sReason);
            // Logs the current accounts before discarding them, but only when there are some. The
            // new empty cache exists only in memory until SaveCachedOlAccounts writes it.
            if (configInstance._olAccountsCache != null
                && configInstance._olAccountsCache.accounts != null
                && configInstance._olAccountsCache.accounts.Count > 0)
            {
                // Log a backup of the current accounts just in case
                string sCachedData = Serializer.Serialize(configInstance._olAccountsCache);
                logger.Info("Accounts backup:\n" + sCachedData);
            }
            configInstance._olAccountsCache = new COlAccountsCache();
            logger.Info("Accounts cache reset successfully");
        }

        internal static void LoadCachedOlAccounts()
        {
            // The value is stored encrypted and serialized under the profile-specific hashed name.
            string sCachedData = CRegistry.GetCUValue(profileAccountOpsStore, olAccountsCacheStore);
            logger.Info("Loading OL cached account\n" + sCachedData ?? "");

            if (string.IsNullOrEmpty(sCachedData))
            {
                // With no stored value the cache starts empty and nothing is written back.
                configInstance._olAccountsCache = new COlAccountsCache();
                return;
            }

            try
            {
                configInstance._olAccountsCache =
                    Serializer.Deserialize<COlAccountsCache>(CCryptoEngine.DecryptBase(sCachedData));
            }
            catch (Exception ex)
            {
                logger.Info(ex,
                    "Accounts had wrong format.  Recreating the list and removing the registry entry");
                // Keeps the unreadable data under the name "<hashed name>_<ticks>" and removes the
                // original entry. The cache then starts empty, so the next save writes a fresh
                // entry while the bad data remains available.
                CRegistry.SetCUValue(profileAccountOpsStore,
                    String.Format("{0}_{1}", olAccountsCacheStore, DateTime.Now.Ticks), sCachedData);
                CRegistry.RemoveCUValue(profileAccountOpsStore, olAccountsCacheStore);
                configInstance._olAccountsCache = new COlAccountsCache();
            }
        }

        internal static void UpdateCachedOlAccounts(string sProductCode, Dictionary<string, COlAccount> olAccounts)
        {
            logger.Info<string, bool>("Started. ProdCode: {0}, IsCacheNull?: {1}", sProductCode, configInstance._olAccountsCache == null);
            if (olAccounts != null)
            {
                logger.Info(Serializer.Serialize(olAccounts));
            }

            // Remembers the product code even when nothing else changes.
            configInstance._sOlProductCode = sProductCode;
            if (configInstance._olAccountsCache == null)
            {
                // Loads from the registry only when no cache exists yet; later calls reuse the
                // in-memory cache.
                LoadCachedOlAccounts();
            }

            // Saves only when the cache reports that the update changed something, so repeated
            // identical updates cause no registry writes.
            bool applied = configInstance._olAccountsCache.UpdateAccounts(sProductCode, olAccounts);
            if (applied)
            {
                // Save it
                SaveCachedOlAccounts();
            }
        }

        internal static void SaveCachedOlAccounts()
        {
            if (configInstance._olAccountsCache != null)
            {
                // Serializes, encrypts and writes the cache under the current profile's hashed
                // name. A null cache is skipped with a warning.
                string sCachedStr = Serializer.Serialize(configInstance._olAccountsCache);
                logger.Info("Started. Data for registry:\n" + sCachedStr);
                logger.Info<string, string>("Saving data to registry. Profile: {0}, cacheStore: {1}", profileAccountOpsStore, olAccountsCacheStore);
                CRegistry.SetCUValue(profileAccountOpsStore, olAccountsCacheStore, CCryptoEngine.EncryptBase(sCachedStr));
            }
            else
            {
                logger.Info("Warning, configInstance._olAccountsCache is NULL (Skipped)");
            }
        }

        public static bool UpdatePendingAccount(string sHashID, string sEmailAddress, string sAccType)
        {
            // Saves only when the cache reports a change. The return value tells the caller
            // whether one was made.
            if (configInstance._olAccountsCache.UpdatePendingAccount(sHashID, sEmailAddress, sAccType))
            {
                SaveCachedOlAccounts();
                return true;
            }

            return false;
        }

        #endregion
        public static void Init(string sCPVersion, string sCPType, string sOlProfileName)
        {
            // Must run before InitialSettings, which creates the registry key that configured
            // looks for.
            if (!configured)
            {
                configInstance._bIsNewInstall = true;
            }
            // Sets up the root and data folders before anything below relies on them. If neither
            // root location can be created, the exception escapes and Init stops here.
            configInstance.InitialSettings();

            configInstance._sCPVersion = sCPVersion;
            configInstance._sCPType = sCPType;
            configInstance._sCurrentProfileName = sOlProfileName;

            string sProfile = CRegistry.GetCUValue("cpguid");

            if (!string.IsNullOrEmpty(sProfile))
            {
                configInstance._sCPGuid = CCryptoEngine.Decrypt(sProfile);
            }

            // Covers both a missing entry and one that decrypts to empty. The new GUID is stored
            // encrypted at once, so the same GUID is reused on later runs.
            if (String.IsNullOrEmpty(configInstance._sCPGuid))
            {
                configInstance._sCPGuid = Guid.NewGuid().ToString();
                CRegistry.SetCUValue("cpguid", CCryptoEngine.Encrypt(configInstance._sCPGuid));
            }

            configInstance._sServerUpdateSWF = CRegistry.GetCUValue("swfURL");

            // If there is no entry for the Server update for the SWF in the registry
            if (configInstance._sServerUpdateSWF == string.Empty)
            {
                // Used only when the registry value is an empty string.
                configInstance._sServerUpdateSWF = "http://docs.vendor-media.example/redist/mediaplayer1.8.swf";
            }

            var FI = new FileInfo(Assembly.GetExecutingAssembly().CodeBase.Replace("file:///", string.Empty));
            configInstance._sInstallFolder = FI.Directory.FullName;

            configInstance._bUsingClickOnce = File.Exists(Path.Combine(configInstance._sInstallFolder, "appconfig.xml"));

            string sSettings = string.Empty;
            // Settings are stored encrypted under "settings". When that value is absent or empty,
            // Initialize receives an empty string.
            string sSetts = CRegistry.GetCUValue("settings");
            if (sSetts != null && sSetts != string.Empty)
            {
                sSettings = CCryptoEngine.Decrypt(sSetts);
            }
            settings.Initialize(sSettings);
            // The logging level comes from settings, so Initialize must run before this line.
            COMAddin.OL.AddinModule.CurrentInstance.SetLogConfiguration(
                NLog.LogLevel.FromString(settings.LoggingLevel));

            // Two separate request classes each keep their own proxy flag, so both are set to the
            // same setting.
            CHttpPostRequest.useSystemProxy = settings.useSystemProxy;
            galvadex.Utils.CHttpPostRequest.useSystemProxy = settings.useSystemProxy;

            // The runtime operations must be loaded before the pending sync list is read.
            settings.rtOps.LoadAll();
            WpfRenderingModeSelector.SetRenderingMode();
            var syncSentItems = settings.rtOps.syncSentItemsList;
            if (syncSentItems != null)
            {
                // IDs left over from an earlier session are logged and then cleared, so they are
                // not processed in this session.
                logger.Info("CConfig.Init :: Warning. There are pending SyncSentItems IDs from a previous session. Clearing the flag. Original value: " + string.Join(",",syncSentItems.ToArray()));
                settings.rtOps.syncSentItemsList = null;
            }
            // The URL key is set only when an ID is configured, and an empty URL becomes null.
            // Both are assigned before CreateInstance.
            if (!string.IsNullOrEmpty(settings.rtOps.cccID))
            {
                MelraRia.ClientLib.DirectoryClient.SetDirectoryUrlKey(settings.rtOps.cccID);
            }
            MelraRia.ClientLib.DirectoryClient.DirectoryUrl = string.IsNullOrEmpty(settings.rtOps.cccUrl) ? null : settings.rtOps.cccUrl;
            MelraRia.ClientLib.DirectoryClient.CreateInstance(COMAddin.OL.AddinModule.CurrentInstance.AddinName, COMAddin.COlState.toolbarVersionStr);
            // Registers three read-mode handlers with DlpReadMode as the last step of Init.
            DlpReadMode.Load(new SecureTideReadMode(), new CiscoDlpReadMode(), new MsForefrontReadMode());
        }

        internal static void LoadEmail2Accounts(Dictionary<string, COlAccount> accounts)
        {
            #region PENs Loading

            // Try the new way of loading the PENs
            Dictionary<string, string> pensSettings = CRegistry.GetCUValueList("services");

            if (pensSettings != null)
            {
                // It loaded OK. We do not need to use the old, plain text version of PENs
                configInstance._oPENList.Load(pensSettings);
            }
            // There are no PENs recorded in the new location
            else
            {
                // Load them from the old place and save them to the new location
                string oldPens = string.Empty;
                // The older format is a single encrypted value that happens to share the name
                // "services".
                string penEnvelopes = CRegistry.GetCUValue("services");
                if (penEnvelopes != null && penEnvelopes != string.Empty)
                {
                    oldPens = CCryptoEngine.Decrypt(penEnvelopes);
                }

                if (oldPens == string.Empty || oldPens == null || oldPens == "")
                {
                    logger.Info(string.Format(
                        "***Info***\nThere are no PENs detected. Stopped loading settings here. NewInstall?: {0}",
                        configInstance._bIsNewInstall));
                    // With no PENs in either format, the method returns before any activations are
                    // loaded.
                    return;
                }

                logger.Info("***Info***\nImporting old style PENs storage");
                configInstance._oPENList.ImportFromV16(oldPens);

                // Backup PENs + Remove old version of the PENs user profile entry
                CRegistry.SetCUValue("svcs_", penEnvelopes);
                CRegistry.RemoveCUValue("services");

                // Save the received pens to the new location
                SavePENs();
            }
            #endregion

            // Load Activations 
            var activationSettings = CRegistry.GetCUValueList(@"accounts" + "\\" + configInstance._sCurrentProfileName);

            if (activationSettings != null)
            {
                // An entry with an empty name is dropped from memory and from the registry before
                // the list is loaded.
                if (activationSettings.ContainsKey(""))
                {
                    logger.Info("Config.LoadEmail2Accounts. Found empty default activation. **REMOVED** \n" + activationSettings[""]);
                    activationSettings.Remove("");
                    // Save it immediately
                    CRegistry.RemoveCUValue(@"accounts" + "\\" + configInstance._sCurrentProfileName, "");
                }
                configInstance._oActivationsList.Load(activationSettings, pens);
                foreach (CActivation oAct in configInstance._oActivationsList.activationsList.Values)
                {
                    // Attaches the PEN lookup to every loaded activation, the same way
                    // RegisterActivation does for new ones.
                    oAct.getActivationPEN += configInstance.OnActivationGetPEN;
                }
            }
            else
            {
                // Activations were not loaded from the new location
                string strActs = string.Empty;
                string acts = CRegistry.GetCUValue("activations");

                // With no old-style activations either, the method returns before the duplicate
                // and unknown-PEN checks.
                if (acts == null || acts.Length < 1)
                {
                    return;
                }

                try
                {
                    strActs = CCryptoEngine.Decrypt(acts);
                }
                catch (Exception exc)
                {
                    // When decryption fails, the old value is left in place, so the import is
                    // tried again on the next load.
                    logger.Info(exc, "CConfig.Load.ActivationsDecrypt");
                    return;
                }

                configInstance._oActivationsList.LoadOldSource(strActs, pens);

                // Backup activations
                CRegistry.SetCUValue("activations_", acts);
                CRegistry.RemoveCUValue("activations");

                List<CActivation> actsToRemove = new List<CActivation>();

                if (accounts != null && accounts.Count > 0)
                {
                    // Builds a comma-delimited list of lowercased account emails. Example:
                    // accounts a@x and B@y give ",a@x,b@y,". An activation for "b@y" matches
                    // ",b@y,", and the delimiters stop "a@x" from matching "aa@x".
                    var allOlAccounts = "," + String.Join(",", accounts.Select(x => x.Value.email.ToLower())) + ",";
                    foreach (var a in activations.activationsList.Values)
                    {
                        if (!allOlAccounts.Contains(String.Format(@",{0},", a.email.ToLower())))
                        {
                            logger.Info(
                                $"Warning:  Outdated activation. This Activation ID {a.e2uk} (PEN {a.penUrl}, email {a.email}) does not have a corresponding Outlook account. Activation not imported");
                            actsToRemove.Add(a);
                        }
                    }
                }

                // Removal happens after the loop, because the dictionary being enumerated cannot
                // change during enumeration. When accounts is null or empty, every imported
                // activation is kept.
                if (actsToRemove != null && actsToRemove.Count > 0)
                {
                    foreach (var a in actsToRemove)
                    {
                        activations.Remove(a);
                    }
                    actsToRemove = null;
                }

                // Save them to the new location
                SaveActivations();
            }

            // These checks run for both the new and the old load path. They save only when they
            // report a change.
            if (configInstance._oActivationsList.CheckForDuplicates())
            {
                SaveActivations();
            }

            // Here it also checks for: if Activations point to unknown PENs, create the PEN and add it to the list
            if (configInstance._oActivationsList.CheckForUnknownPENs())
            {
                SaveActivations();
            }

        }

        public static void ResetNewInstallFlag()
        {
            // Cleared first, so handlers already see isNewInstall as false.
            configInstance._bIsNewInstall = false;

            if (onNewInstallCompleted != null)
            {
                // Raises onNewInstallCompleted on a new background STA thread, so handlers run off
                // the caller's thread. STA allows them to use UI components, and the background
                // flag means the thread does not keep the process alive.
                Thread thNewInstall = new Thread(NotifyNewInstallCompleted);
                thNewInstall.IsBackground = true;
                thNewInstall.SetApartmentState(ApartmentState.STA);
                thNewInstall.Start();
            }
        }

        public static event EventHandler onNewInstallCompleted;

        private static void NotifyNewInstallCompleted(object oArgs)
        {
            // The sender is the configuration instance.
            onNewInstallCompleted(configInstance, new EventArgs());
        }

        public static void UpdateActivationStatus(CActivation oAct, EMail2ActStatus eNewStatus)
        {
        }

        /// <summary>
        /// Stores the user data the service sent with a newer user service version (name, modes,
        /// identities, package and features) on the activation, and saves the activations when asked.
        /// </summary>
        public static void UpdateActivation(CActivation oAct, int iUserServiceVersion, string sFirstName, string sLastName,
            EDefaultSecure eDefaultSecure, EBlacklistMode eBlacklistMode, galvadex.Utils.CEncodingList identities,
            string sJsonPackage, string sJsonFeatureSet, bool bSave)
        {
            if (oAct == null) return;
            oAct.userServiceVersion = iUserServiceVersion;
            oAct.firstName = sFirstName;
            oAct.lastName = sLastName;
            oAct.defaultSecureModeCode = eDefaultSecure;
            oAct.blacklistModeCode = eBlacklistMode;
            // The email list starts with the activation's own address. Identities are read at
            // indexes 1 to count, and each non-empty "str-email" not yet present, ignoring case,
            // is added. Example: own "a@x", identities "A@X" and "b@y" give ["a@x", "b@y"]. With
            // no identities, emailsList is left unchanged.
            if (identities != null && identities.count > 0)
            {
                var emails = new List<string> { oAct.email };
                for (int i = 1; i <= identities.count; i++)
                {
                    var sEmail = identities.GetEnc(i)?.GetValue("str-email");
                    if (!string.IsNullOrEmpty(sEmail) && !emails.Contains(sEmail, StringComparer.OrdinalIgnoreCase))
                        emails.Add(sEmail);
                }
                oAct.emailsList = emails;
            }
            // Package and features are applied whether or not identities were given.
            oAct.SetJsonPackageFeatures(sJsonPackage, sJsonFeatureSet);
            if (bSave) SaveActivations();
        }

        internal static bool SaveActivations()
        {
            logger.Info("CConfig.SaveActivations :: starting..");
            // An empty list still writes an empty set to the profile's accounts key, clearing what
            // was stored, and returns false.
            if (activations == null || activations.count == 0)
            {
                logger.Info("Warning :: SaveActivations. There are no Activations to save. Removing all");
                CRegistry.SetCUValueList(@"accounts" + "\\" + configInstance._sCurrentProfileName,
                                         new Dictionary<string, string>());
                return false;
            }

            // Get Activations to save
            Dictionary<string, string> serializedActivations = configInstance._oActivationsList.GetSerializedList();

            // Returns false without writing anything when serialization gives null.
            if (serializedActivations == null)
            {
                logger.Info("System Error. SaveActivations :: ActivationsList.GetSerializedList() returned an empty reference");
                return false;
            }

            CRegistry.SetCUValueList(@"accounts" + "\\" + configInstance._sCurrentProfileName, serializedActivations);

            return true;

        }

        public static void SavePENs()
        {
            // With no PENs, nothing is written, so a previously stored list stays as it was.
            if (pens == null || pens.count == 0)
            {
                logger.Info("Warning :: SavePENs. There are no PENs to save");
                return;
            }

            // Get PENs to save
            Dictionary<string, string> pensSerialized = configInstance._oPENList.GetSerializedList();

            if (pensSerialized == null)
            {
                logger.Info("System Error. SavePENs :: PENList.GetSerializedList() returned an empty reference");
                return;
            }

            CRegistry.SetCUValueList("services", pensSerialized);
        }

        public static void SaveSettings(CClientSettings settingsToSave = null)
        {
            // With no argument, a copy of the live settings is made and passed through
            // Preferences.CopyRestartRequiredSettings before saving. A settings object passed in
            // is saved as given.
            if (settingsToSave == null)
            {
                settingsToSave = new CClientSettings(configInstance._oSettings);
                Preferences.CopyRestartRequiredSettings(settingsToSave);
            }
            CRegistry.SetCUValue("settings", CCryptoEngine.Encrypt(settingsToSave.ReturnData()));
        }
        internal static void SaveAliasesCache()
        {
            // Each export is encrypted under its own value name, or that value is removed when the
            // export is empty, so old alias data does not remain.
            var smptDict = MapiHelper.ExportCachedSmtpDictionary();
            logger.Info("CConfig.SaveAliasesCache :: SMTP aliases data:\n" + smptDict);
            if (!string.IsNullOrEmpty(smptDict))
            {
                CRegistry.SetCUValue("B3DV56KX", CCryptoEngine.Encrypt(smptDict));
            }
            else
            {
                CRegistry.RemoveCUValue("B3DV56KX");
            }
            var addressbookAliases = MapiHelper.ExportAddressbookAliasesList();
            logger.Info("CConfig.SaveAliasesCache :: AddressbookAliases data:\n" + addressbookAliases);
            if (!string.IsNullOrEmpty(addressbookAliases))
            {
                CRegistry.SetCUValue("XK6POD3B", CCryptoEngine.Encrypt(addressbookAliases));
            }
            else
            {
                CRegistry.RemoveCUValue("XK6POD3B");
            }
        }
        public static bool SetCPGuid(string sCPGuid, out string sErr)
        {
            sErr = "";

            try
            {
                // Memory is updated before the registry. If the write throws, the new GUID stays
                // in memory while the method returns false with the error message.
                configInstance._sCPGuid = sCPGuid;
                CRegistry.SetCUValue("cpguid", CCryptoEngine.Encrypt(sCPGuid));
            }
            catch (Exception ex)
            {
                logger.Info(ex, "SetCPGuid");
                sErr = ex.Message;
                return false;
            }

            return true;
        }
        public static bool SetRootFolder(string sFolder)
        {
            logger.Info(string.Format("CConfig.SetRootFolder :: Setting root folder at '{0}'", sFolder));
            // Sets memory and the registry only; it does not create the folder and always returns
            // true.
            configInstance._sRootUserFolder = sFolder;
            CRegistry.SetCUValue("root", sFolder);
            return true;
        }

        public static bool CheckFirstAction(EFirstActionTutorial eAction)
        {
            // The action is a flag. Example: flags 01 and action 10 give 01 & 10 = 00, which is
            // not 10, so the tutorial is shown and flags become 11. The flag is saved before
            // showing, so each action is shown at most once. Returns true only when shown.
            if (((settings.firstActionsFlags & eAction) != eAction) && !settings.disableFirstTimeActions)
            {
                logger.Info("Doing first actions.");
                settings.firstActionsFlags = settings.firstActionsFlags | eAction;
                SaveSettings();
                logger.Info("Showing first actions.");
                frmFirstAction.ShowFirstAction(eAction);
                return true;
            }

            return false;
        }

        public static void SaveMsgInfo(CMessageKey oE2K, CEncoding oMsgInfo, CPEN oPEN, params string[] asEncodingKeys)
        {
            string sMsgRelativePath = oE2K.msgRefId;

            // A key without a path gets a new GUID-named file in the PEN's storage folder under
            // the message cache. The path is saved back on the key, so later calls update the same
            // file.
            if (sMsgRelativePath.Length == 0)
            {
                sMsgRelativePath = Path.Combine(
                    CfsHelper.GetStorageFolder(messageCacheFolder, oPEN.penGuid, settings.storageFolderMaxFiles),
                    Guid.NewGuid().ToString() + ".selretec");
                oE2K.msgRefId = sMsgRelativePath;
            }



            // Writes the given encoding keys into the file at that path.
            CfsHelper.UpdateEncoding(sMsgRelativePath, oMsgInfo, asEncodingKeys);
        }

        /// <summary>
        /// Set to true when the root folder had to fall back to local application data.
        /// </summary>
        public bool IsLocalAppDataOnly { get; set; }

        /// <summary>
        /// Performs initial config for the settings/folder locations
        /// </summary>
        private void InitialSettings()
        {
            // Ensure cpguid is cleared before user init
            if (!CRegistry.ExistsCUKey())
            {
                // Without a registry key, one is created and the default root is used. Otherwise
                // the stored root is used only if that directory still exists.
                CRegistry.CreateCUKey();
            }
            else
            {
                var root = CRegistry.GetCUValue("root");
                if (Directory.Exists(root))
                {
                    configInstance._sRootUserFolder = root;
                }
            }

            if (String.IsNullOrEmpty(rootFolder))
            {
                // The default root is ApplicationDataPath\PelleMex, and it is persisted through
                // SetRootFolder.
                SetRootFolder(Path.Combine(COMAddin.OL.AddinModule.ApplicationDataPath, ROOT_USER_FOLDER));
            }

            if (!Directory.Exists(rootFolder))
            {
                logger.Info(string.Format("CConfig.InitialSettings :: Root folder '{0}' does not exist. First install? Attempting to create it", rootFolder));
                try
                {
                    Directory.CreateDirectory(rootFolder);
                }
                catch (Exception ex)
                {
                    // If creation fails, falls back to LocalApplicationDataPath\PelleMex and sets
                    // IsLocalAppDataOnly. If that also fails, the exception is rethrown and Init
                    // fails.
                    string tempAppDataFolder = COMAddin.OL.AddinModule.LocalApplicationDataPath;
                    logger.Info(ex, "CConfig.InitialSettings", string.Format("Cannot create RootFolder: '{0}'. Trying local user folder '{1}'", rootFolder, tempAppDataFolder));
                    SetRootFolder(Path.Combine(tempAppDataFolder, ROOT_USER_FOLDER));
                    IsLocalAppDataOnly = true;
                    try
                    {
                        if (!Directory.Exists(rootFolder))
                        {
                            Directory.CreateDirectory(rootFolder);
                        }
                    }
                    catch (Exception exc)
                    {
                        logger.Info(exc, "CConfig.InitialSettings", string.Format("Cannot create RootFolder: '{0}'. Application cannot start!", rootFolder));
                        throw;
                    }
                }
            }



            // Only the data folder is created here. The media and other subfolders are not.
            if (!Directory.Exists(dataFolder))
            {
                Directory.CreateDirectory(dataFolder);
            }
        }

        internal static void Reset()
        {
            // Drops the state and then the instance itself. The next access builds an empty
            // CConfig, so Init must run again before folders, GUID and settings are available.
            configInstance._oCandidatePENs = null;
            configInstance._oActivationsList = null;
            configInstance._oSettings = null;
            configInstance._oPENList = null;
            _oConfigSingleton = null;
        }

        // Provides the first found activation that matches the PEN and email of the given activation
        internal static CActivation FindAliasActivation(CActivation preAct)
        {
            // Scans every activation, not only enabled ones, using exact, case-sensitive equality.
            // If preAct is itself in the list, it can be returned.
            foreach (KeyValuePair<string, CActivation> actPair in activations.activationsList)
            {
                var alias = actPair.Value;
                if (alias.penGuid == preAct.penGuid && alias.email == preAct.email)
                {
                    return alias;
                }
            }
            return null;
        }
    }

}
