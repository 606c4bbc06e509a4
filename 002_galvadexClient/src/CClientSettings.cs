/*
 * Keeps the add-in's client options in one CEncoding key/value store and puts a typed property
 * over each string key. The default constructor seeds most keys with defaults. Initialize rebuilds
 * the store from an encoded string through ImportData, and ReturnData encodes the store back, so
 * the two form an export/import round trip. Every property reads and writes through the private
 * SetSetting and GetSetting helpers, which turn bools, ints and doubles into strings and back.
 * Several getters ignore the store and return a fixed value, and a few write in a default when
 * their key is missing.
 */
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using Fasterflect;
using System;
using System.Linq;

namespace galvadex.Client
{
    // CLIENT SETTINGS
    public class CClientSettings
    {
        // settings properity
        const string CP_AUTO_CONVERT_TO_PELLEMEX = "bool-autoConvert";
        /// <summary>
        /// Each key's prefix (bool-, str-, int-, double-) matches the type its property reads it
        /// as. These exact strings are what ImportData looks up and Serialize writes, so renaming
        /// one makes values saved under the old name unreachable.
        /// </summary>
        const string CP_AUTO_CONVERT_TO_PELLEMEX_ONLY_RECEIVED_ITEMS = "bool-autoConOnlyReceivedItems";
        const string CP_AUTO_RETRIEVE = "bool-autoRetrieve";
        const string CP_AUTO_RETRIEVE_SI = "bool-autoRetrieveSentItems";
        const string CP_AUTO_RETRIEVE_CERTIFIED_SERVICES = "bool-autoRetCertifiedServices";
        const string CP_AUTO_RETRIEVE_TRUSTED_MEMBERS = "bool-autoRetTrustedMembers";
        const string CP_AUTO_RETRIEVE_TEXT_ONLY_MESSAGES = "bool-autoRetTextOnlyMessages";
        const string CP_AUTO_RETRIEVE_NO_ATTACHMENTS = "bool-autoRetOnlyNoAttachments";
        const string CP_AUTO_RETRIEVE_ONLY_RECEIVED_ITEMS = "bool-autoRetOnlyReceivedItems";
        const string CP_USE_DEFAULT_BROWSER = "bool-useDefaultBrowser";
        const string CP_OPEN_BROWSER_NEW_WINDOW = "bool-openBrowserInNewWindow";
        const string CP_SPECIFIED_BROWSER_EXE_LOCATION = "str-specifiedBrowserEXELocation";
        const string CP_DEFAULT_ACTIVATION_GUID = "str-defaultActivationGUID";
        const string CP_SHOW_COMPATIBILITY_TEST = "bool-showCompatibilityTest";
        const string CP_UPDATE_ON_STARTUP = "bool-updateOnStartup";
        const string CP_USE_E2_FOR_NEW_MESSAGES = "bool-useE2ForNewMessages";
        /// <summary>
        /// Written by the constructor and by the storageFolderMaxFiles setter, but ImportData does
        /// not copy this key, so it is gone after Initialize.
        /// </summary>
        const string CP_STORAGE_FOLDER_MAX_FILES = "int-storageFolderMaxFiles";
        const string CP_HIDE_VIDEO_MODULE_ON_NEW_MSG = "bool-hideVideoModuleOnNewMsg";
        const string CP_DISABLE_FIRST_TIME_ACTIONS = "bool-disableFirstTimeActions";
        const string CP_HIDE_PANE_FOR_NEW_E1M = "bool-hidePaneForNewE1M";
        const string CP_DISABLE_SECURITY_WARNINGS = "bool-disableSecurityWarnings";
        const string CP_AUTOMATICALLY_REMOVE_READ_RCPT_REQUEST = "bool-automaticallyRemoveReadRcptRequest";
        const string CP_SHOW_SEND_SECURE_BTN = "bool-showSendSecureBtn";
        const string CP_USE_SYSTEM_PROXY = "bool-useSystemProxy";
        const string CP_CHECK_MENU_DISABLED_ON_ACTIVATE = "bool-checkMenuDisabledOnActivate";
        const string CP_USE_NEW_UI = "bool-useNewUI";
        const string CP_USE_QUEUE_MONITOR = "bool-useQueueMonitor";
        /// <summary>
        /// The constructor gives this key no default; the PelleMexWidth getter falls back to 1
        /// while it is absent.
        /// </summary>
        const string CP_PELLEMEX_WIDTH = "double-pelleMexWidth";
        /// <summary>
        /// The constructor gives this key no default; the LoggingLevel getter falls back to "Info"
        /// while it is absent.
        /// </summary>
        const string CP_LOGGING_LEVEL = "str-loggingLevel";

        /// <summary>
        /// Stored as a plain int and handed out by firstActionsFlags as an EFirstActionTutorial
        /// value.
        /// </summary>
        const string CP_FIRST_ACTIONS_FLAGS = "int-firstActionsFlags";

        /// <summary>
        /// Given its default in the constructor through the scanBasicDlpHeaders setter rather than
        /// by a direct SetValue call.
        /// </summary>
        const string CP_SCAN_BASIC_DLP_HEADERS = "bool-scanBasicDlpHeaders";

        // offline attachments
        const string CP_ATTACH_LOCAL_FOLDER = "str-attachsLocalFolder";
        /// <summary>
        /// The constructor seeds both offline attachment keys, but no property here reads them and
        /// ImportData does not carry them over.
        /// </summary>
        const string CP_ATTACH_AUTO_RETRIEVE_IMAGES = "bool-attachAutoRetrieveImages";

        // data
        COMAddin.OL.Legacy.CEncoding _encData = null;

        /// <summary>
        /// Seeds defaults for most keys. The keys for opening the browser in a new window, the
        /// activation GUID, system proxy, the menu check, width and logging level are left unset.
        /// Of those, only the useSystemProxy, PelleMexWidth and LoggingLevel getters supply a value
        /// when the key is missing.
        /// </summary>
        public CClientSettings()
        {
            _encData = new COMAddin.OL.Legacy.CEncoding();
            if (_encData == null)
            {
                _encData = new COMAddin.OL.Legacy.CEncoding();
            }
            // set default values
            _encData.SetValue(CP_AUTO_CONVERT_TO_PELLEMEX, true);
            _encData.SetValue(CP_AUTO_CONVERT_TO_PELLEMEX_ONLY_RECEIVED_ITEMS, false);
            _encData.SetValue(CP_AUTO_RETRIEVE, true);
            _encData.SetValue(CP_AUTO_RETRIEVE_SI, true);
            _encData.SetValue(CP_AUTO_RETRIEVE_CERTIFIED_SERVICES, true);
            _encData.SetValue(CP_AUTO_RETRIEVE_TRUSTED_MEMBERS, true);
            _encData.SetValue(CP_AUTO_RETRIEVE_TEXT_ONLY_MESSAGES, false);
            _encData.SetValue(CP_AUTO_RETRIEVE_NO_ATTACHMENTS, false);
            _encData.SetValue(CP_AUTO_RETRIEVE_ONLY_RECEIVED_ITEMS, false);
            _encData.SetValue(CP_SHOW_COMPATIBILITY_TEST, false);
            _encData.SetValue(CP_USE_DEFAULT_BROWSER, true);
            _encData.SetValue(CP_SPECIFIED_BROWSER_EXE_LOCATION, "");
            _encData.SetValue(CP_UPDATE_ON_STARTUP, false);
            _encData.SetValue(CP_USE_E2_FOR_NEW_MESSAGES, false);
            _encData.SetValue(CP_STORAGE_FOLDER_MAX_FILES, 200);
            _encData.SetValue(CP_HIDE_VIDEO_MODULE_ON_NEW_MSG, true);
            _encData.SetValue(CP_FIRST_ACTIONS_FLAGS, 0);
            _encData.SetValue(CP_DISABLE_FIRST_TIME_ACTIONS, false);
            _encData.SetValue(CP_HIDE_PANE_FOR_NEW_E1M, false);
            _encData.SetValue(CP_ATTACH_LOCAL_FOLDER, "");
            _encData.SetValue(CP_ATTACH_AUTO_RETRIEVE_IMAGES, true);
            _encData.SetValue(CP_DISABLE_SECURITY_WARNINGS, false);
            _encData.SetValue(CP_AUTOMATICALLY_REMOVE_READ_RCPT_REQUEST, true);
            _encData.SetValue(CP_SHOW_SEND_SECURE_BTN, true);
            _encData.SetValue(CP_USE_NEW_UI, true);
            _encData.SetValue(CP_USE_QUEUE_MONITOR, true);
            // Goes through the property setter and so needs _encData to exist already; it must
            // stay below the store's creation.
            scanBasicDlpHeaders = false;
            // Only this constructor creates a CRuntimeOps object; the copy constructor does not
            // create one itself.
            _rtOps = new CRuntimeOps();
        }

        /// <summary>
        /// settings must not be null, since its _encData is read directly. Fasterflect's Map first
        /// copies members of settings onto this object.
        /// </summary>
        public CClientSettings(CClientSettings settings)
        {
            settings.Map(this);
            // Encoding the source store and parsing the text into a new CEncoding gives the copy
            // its own store. Later changes on either object do not show in the other.
            _encData = new COMAddin.OL.Legacy.CEncoding(settings._encData.Encode());
        }

        // settings - auto convert msg to en
        public bool autoConvertE2IM
        {
            get
            {
                return GetSettingAsBool(CP_AUTO_CONVERT_TO_PELLEMEX);
            }
            set
            {
                SetSetting(CP_AUTO_CONVERT_TO_PELLEMEX, value);
            }
        }

        // settings - auto convert msg to en, only for received items
        public bool autoConOnlyReceivedItems
        {
            get
            {
                return GetSettingAsBool(CP_AUTO_CONVERT_TO_PELLEMEX_ONLY_RECEIVED_ITEMS);
            }
            set
            {
                SetSetting(CP_AUTO_CONVERT_TO_PELLEMEX_ONLY_RECEIVED_ITEMS, value);
            }
        }

        // settings - auto retrieve e2Ms
        public bool autoRetrieveSELRETEC
        {
            get
            {
                // Always true, whatever is stored. The setter still writes the key, so the value
                // goes out in ReturnData but is never read back by this class.
                return true;
            }
            set
            {
                SetSetting(CP_AUTO_RETRIEVE, value);
            }
        }

        // settings - auto retrieve e2Ms for sent items
        public bool autoRetrieveSentItems
        {
            get
            {
                // Reads go straight to the stored value with no existence check. On a fresh object
                // the constructor default (true) is what comes back.
                return GetSettingAsBool(CP_AUTO_RETRIEVE_SI);
            }
            set
            {
                SetSetting(CP_AUTO_RETRIEVE_SI, value);
            }
        }

        // settings - auto retrieve certified services secure messages
        public bool autoRetCertifiedServices
        {
            get
            {
                return GetSettingAsBool(CP_AUTO_RETRIEVE_CERTIFIED_SERVICES);
            }
            set
            {
                SetSetting(CP_AUTO_RETRIEVE_CERTIFIED_SERVICES, value);
            }
        }

        // settings - auto retrieve trusted members messages
        public bool autoRetTrustedMembers
        {
            get
            {
                return GetSettingAsBool(CP_AUTO_RETRIEVE_TRUSTED_MEMBERS);
            }
            set
            {
                SetSetting(CP_AUTO_RETRIEVE_TRUSTED_MEMBERS, value);
            }
        }

        // settings - auto retrieve secure messages from users that do not have attachments
        public bool autoRetTextOnlyMessages
        {
            get
            {
                return GetSettingAsBool(CP_AUTO_RETRIEVE_TEXT_ONLY_MESSAGES);
            }
            set
            {
                SetSetting(CP_AUTO_RETRIEVE_TEXT_ONLY_MESSAGES, value);
            }
        }

        // settings - auto retrieve secure messages from users that have no attachments
        public bool autoRetOnlyNoAttachments
        {
            get
            {
                return GetSettingAsBool(CP_AUTO_RETRIEVE_NO_ATTACHMENTS);
            }
            set
            {
                SetSetting(CP_AUTO_RETRIEVE_NO_ATTACHMENTS, value);
            }
        }

        // settings - auto retrieve secure messages only for received items
        public bool autoRetOnlyReceivedItems
        {
            get
            {
                return GetSettingAsBool(CP_AUTO_RETRIEVE_ONLY_RECEIVED_ITEMS);
            }
            set
            {
                SetSetting(CP_AUTO_RETRIEVE_ONLY_RECEIVED_ITEMS, value);
            }
        }

        /// <summary>
        /// No fallback for a missing key here. After Initialize with data that lacks this key, the
        /// result is whatever CEncoding returns for an absent bool.
        /// </summary>
        public bool scanBasicDlpHeaders
        {
            get
            {
                return GetSettingAsBool(CP_SCAN_BASIC_DLP_HEADERS);
            }
            set
            {
                SetSetting(CP_SCAN_BASIC_DLP_HEADERS, value);
            }
        }

        public bool openBrowserNewWindow
        {
            get
            {
                return GetSettingAsBool(CP_OPEN_BROWSER_NEW_WINDOW);
            }
            set
            {
                SetSetting(CP_OPEN_BROWSER_NEW_WINDOW, value);
            }
        }
        /// <summary>
        /// Returned as the stored string; the constructor default is an empty string.
        /// </summary>
        public string specifiedBrowserEXELocation
        {
            get
            {
                return GetSetting(CP_SPECIFIED_BROWSER_EXE_LOCATION);
            }
            set
            {
                SetSetting(CP_SPECIFIED_BROWSER_EXE_LOCATION, value);
            }
        }
        public bool useDefaultBrowser
        {
            get
            {
                return GetSettingAsBool(CP_USE_DEFAULT_BROWSER);
            }
            set
            {
                SetSetting(CP_USE_DEFAULT_BROWSER, value);
            }
        }

        // settings - if menu disabled check on activation
        public bool checkIfMenuDisabledOnActivate
        {
            get
            {
                return GetSettingAsBool(CP_CHECK_MENU_DISABLED_ON_ACTIVATE);
            }
            set
            {
                SetSetting(CP_CHECK_MENU_DISABLED_ON_ACTIVATE, value);
            }
        }

        // settings - show compatibility test
        public bool showCompatibilityTest
        {
            get
            {
                return GetSettingAsBool(CP_SHOW_COMPATIBILITY_TEST);
            }
            set
            {
                SetSetting(CP_SHOW_COMPATIBILITY_TEST, value);
            }
        }

        // hide video module on new message
        public bool hideVideoModuleOnNewMsg
        {
            get
            {
                // Always true; the setter's stored value is exported but ignored on read.
                return true;
            }
            set
            {
                SetSetting(CP_HIDE_VIDEO_MODULE_ON_NEW_MSG, value);
            }
        }

        // use new UI for outlook
        public bool useNewUI
        {
            get
            {
                // Always true, and the setter discards its value. The key therefore only changes
                // through the constructor default or ImportData.
                return true;
            }
            set
            {
            }
        }

        // use queue monitor
        public bool useQueueMonitor
        {
            get
            {
                // A missing key reads as true but, unlike the getters further down, is not written
                // back. It therefore does not appear in ReturnData until set.
                return _encData.Exists(CP_USE_QUEUE_MONITOR) ? GetSettingAsBool(CP_USE_QUEUE_MONITOR) : true;
            }
            set
            {
                SetSetting(CP_USE_QUEUE_MONITOR, value);
            }
        }

        public String LoggingLevel
        {
            get
            {
                // Falls back to "Info" without storing it, so an absent key stays absent in the
                // exported data.
                if (_encData.Exists(CP_LOGGING_LEVEL))
                    return GetSetting(CP_LOGGING_LEVEL);
                return "Info";
            }
            set
            {
                SetSetting(CP_LOGGING_LEVEL, value);
            }
        }

        public double PelleMexWidth
        {
            get
            {
                // Example: on a store imported without this key the width reads as 1. Once set to
                // 0.5, the value is saved through CUtils.ConvertFromDouble and read back through
                // GetValueAsDouble.
                return _encData.Exists(CP_PELLEMEX_WIDTH) ? GetSettingAsDouble(CP_PELLEMEX_WIDTH) : 1;
            }
            set
            {
                SetSetting(CP_PELLEMEX_WIDTH, value);
            }
        }



        /// <summary>
        /// автоматическое сворачивание окна превью при выборе сообщения E1M 
        /// </summary>
        public bool hidePaneForNewE1M
        {
            get
            {
                return GetSettingAsBool(CP_HIDE_PANE_FOR_NEW_E1M);
            }
            set
            {
                SetSetting(CP_HIDE_PANE_FOR_NEW_E1M, value);
            }
        }


        public bool updateOnStartup
        {
            get
            {
                return GetSettingAsBool(CP_UPDATE_ON_STARTUP);
            }
            set
            {
                SetSetting(CP_UPDATE_ON_STARTUP, value);
            }
        }

        public bool useE2ForNewMessages
        {
            get
            {
                // Always false, regardless of the stored value written by the setter or imported.
                return false;
            }
            set
            {
                SetSetting(CP_USE_E2_FOR_NEW_MESSAGES, value);
            }
        }

        public string oldGlobalDefaultActivationGUID
        {
            get
            {
                // No constructor default, so on a fresh object the result is whatever CEncoding
                // returns for a missing string key.
                return GetSetting(CP_DEFAULT_ACTIVATION_GUID);
            }
            set
            {
                SetSetting(CP_DEFAULT_ACTIVATION_GUID, value);
            }
        }

        // max files for e2 and e1 folders - in orde to improve application speed
        public int storageFolderMaxFiles
        {
            get
            {
                // Always 200, which matches the constructor default; other stored values are kept
                // but not read here.
                return 200;
            }
            set
            {
                SetSetting(CP_STORAGE_FOLDER_MAX_FILES, value);
            }
        }

        /// <summary>
        /// расширенных трюки для прохождения onboarding (первого запуска улепгым способомя)
        /// </summary>
        public EFirstActionTutorial firstActionsFlags
        {
            get
            {
                // Negative stored values are clamped to 0 before the cast. Example: stored -5
                // reads as (EFirstActionTutorial)0, stored 3 reads as (EFirstActionTutorial)3. The
                // enum cast accepts any non-negative int, named member or not.
                int iFlags = GetSettingAsInt(CP_FIRST_ACTIONS_FLAGS);

                if (iFlags < 0)
                    iFlags = 0;

                return (EFirstActionTutorial)iFlags;
            }
            set
            {
                SetSetting(CP_FIRST_ACTIONS_FLAGS, (int)value);
            }
        }

        // disable first time actions
        public bool disableFirstTimeActions
        {
            get
            {
                return GetSettingAsBool(CP_DISABLE_FIRST_TIME_ACTIONS);
            }
            set
            {
                SetSetting(CP_DISABLE_FIRST_TIME_ACTIONS, value);
            }
        }

        // disable security warnings related to open context
        public bool disableSecurityWarnings
        {
            get
            {
                // Reading a missing key writes false into the store. A simple get therefore
                // changes what ReturnData produces afterwards.
                if (_encData.Exists(CP_DISABLE_SECURITY_WARNINGS))
                    return GetSettingAsBool(CP_DISABLE_SECURITY_WARNINGS);
                else
                {
                    SetSetting(CP_DISABLE_SECURITY_WARNINGS, false);
                    return false;
                }
            }
            set
            {
                SetSetting(CP_DISABLE_SECURITY_WARNINGS, value);
            }
        }

        // automatically remove read receipt request from outgoing messages
        public bool automaticallyRemoveReadRcptRequest
        {
            get
            {
                // Same pattern as disableSecurityWarnings but with default true; the first read of
                // a missing key adds it to the store.
                if (_encData.Exists(CP_AUTOMATICALLY_REMOVE_READ_RCPT_REQUEST))
                    return GetSettingAsBool(CP_AUTOMATICALLY_REMOVE_READ_RCPT_REQUEST);
                else
                {
                    SetSetting(CP_AUTOMATICALLY_REMOVE_READ_RCPT_REQUEST, true);
                    return true;
                }
            }
            set
            {
                SetSetting(CP_AUTOMATICALLY_REMOVE_READ_RCPT_REQUEST, true);
            }
        }

        // show send secure button
        public bool showSendSecure
        {
            get
            {
                // A missing key is stored as true on first read, so the button state becomes
                // explicit in the exported data.
                if (_encData.Exists(CP_SHOW_SEND_SECURE_BTN))
                    return GetSettingAsBool(CP_SHOW_SEND_SECURE_BTN);
                else
                {
                    SetSetting(CP_SHOW_SEND_SECURE_BTN, true);
                    return true;
                }
            }
            set
            {
                SetSetting(CP_SHOW_SEND_SECURE_BTN, value);
            }
        }

        // use system proxy for communication
        public bool useSystemProxy
        {
            get
            {
                // The constructor sets no default for this key. On a fresh object the first read
                // adds it as true, and ReturnData output changes from then on.
                if (_encData.Exists(CP_USE_SYSTEM_PROXY))
                    return GetSettingAsBool(CP_USE_SYSTEM_PROXY);
                else
                {
                    SetSetting(CP_USE_SYSTEM_PROXY, true);
                    return true;
                }
            }
            set
            {
                SetSetting(CP_USE_SYSTEM_PROXY, value);
            }
        }

        // Initialize those settings with default value, if value does not exists
        // this is necessary to import and export client settings

        void ImportData(String sSettingsData)
        {
            // Null or empty input leaves the current store untouched, constructor defaults
            // included.
            if (sSettingsData == null || sSettingsData.Length == 0)
                return;

            COMAddin.OL.Legacy.CEncoding encTemp = null;
            try
            {
                // Parsing happens into a temporary object so that a failure cannot damage
                // _encData.
                encTemp = new COMAddin.OL.Legacy.CEncoding(sSettingsData);
            }
            catch (Exception)
            {
                // A parse failure is swallowed and never reported. The object keeps its current
                // store: the constructor defaults or the previous settings.
                return;
            }

            // _encData is replaced only once the input has parsed, and then holds only the keys
            // read below.
            _encData = new COMAddin.OL.Legacy.CEncoding();

            // get all data that exist

            if (encTemp.Exists(CP_AUTO_CONVERT_TO_PELLEMEX))
                _encData.SetValue(CP_AUTO_CONVERT_TO_PELLEMEX, encTemp.GetValueAsBool(CP_AUTO_CONVERT_TO_PELLEMEX));

            // Each known key is read with the typed getter matching its prefix and written back
            // with the matching SetValue overload. Values are re-stored in CEncoding's own form
            // for that type rather than copied as raw text.
            if (encTemp.Exists(CP_AUTO_CONVERT_TO_PELLEMEX_ONLY_RECEIVED_ITEMS))
                _encData.SetValue(CP_AUTO_CONVERT_TO_PELLEMEX_ONLY_RECEIVED_ITEMS, encTemp.GetValueAsBool(CP_AUTO_CONVERT_TO_PELLEMEX_ONLY_RECEIVED_ITEMS));

            if (encTemp.Exists(CP_AUTO_RETRIEVE))
                _encData.SetValue(CP_AUTO_RETRIEVE, encTemp.GetValueAsBool(CP_AUTO_RETRIEVE));

            if (encTemp.Exists(CP_AUTO_RETRIEVE_SI))
                _encData.SetValue(CP_AUTO_RETRIEVE_SI, encTemp.GetValueAsBool(CP_AUTO_RETRIEVE_SI));

            if (encTemp.Exists(CP_AUTO_RETRIEVE_CERTIFIED_SERVICES))
                _encData.SetValue(CP_AUTO_RETRIEVE_CERTIFIED_SERVICES, encTemp.GetValueAsBool(CP_AUTO_RETRIEVE_CERTIFIED_SERVICES));

            if (encTemp.Exists(CP_AUTO_RETRIEVE_TRUSTED_MEMBERS))
                _encData.SetValue(CP_AUTO_RETRIEVE_TRUSTED_MEMBERS, encTemp.GetValueAsBool(CP_AUTO_RETRIEVE_TRUSTED_MEMBERS));

            if (encTemp.Exists(CP_AUTO_RETRIEVE_TEXT_ONLY_MESSAGES))
                _encData.SetValue(CP_AUTO_RETRIEVE_TEXT_ONLY_MESSAGES, encTemp.GetValueAsBool(CP_AUTO_RETRIEVE_TEXT_ONLY_MESSAGES));

            if (encTemp.Exists(CP_AUTO_RETRIEVE_NO_ATTACHMENTS))
                _encData.SetValue(CP_AUTO_RETRIEVE_NO_ATTACHMENTS, encTemp.GetValueAsBool(CP_AUTO_RETRIEVE_NO_ATTACHMENTS));

            if (encTemp.Exists(CP_AUTO_RETRIEVE_ONLY_RECEIVED_ITEMS))
                _encData.SetValue(CP_AUTO_RETRIEVE_ONLY_RECEIVED_ITEMS, encTemp.GetValueAsBool(CP_AUTO_RETRIEVE_ONLY_RECEIVED_ITEMS));

            if (encTemp.Exists(CP_OPEN_BROWSER_NEW_WINDOW))
                _encData.SetValue(CP_OPEN_BROWSER_NEW_WINDOW, encTemp.GetValueAsBool(CP_OPEN_BROWSER_NEW_WINDOW));

            if (encTemp.Exists(CP_SHOW_COMPATIBILITY_TEST))
                _encData.SetValue(CP_SHOW_COMPATIBILITY_TEST, encTemp.GetValueAsBool(CP_SHOW_COMPATIBILITY_TEST));

            // String keys are copied with GetValue, unchanged.
            if (encTemp.Exists(CP_SPECIFIED_BROWSER_EXE_LOCATION))
                _encData.SetValue(CP_SPECIFIED_BROWSER_EXE_LOCATION, encTemp.GetValue(CP_SPECIFIED_BROWSER_EXE_LOCATION));

            if (encTemp.Exists(CP_UPDATE_ON_STARTUP))
                _encData.SetValue(CP_UPDATE_ON_STARTUP, encTemp.GetValueAsBool(CP_UPDATE_ON_STARTUP));

            if (encTemp.Exists(CP_USE_DEFAULT_BROWSER))
                _encData.SetValue(CP_USE_DEFAULT_BROWSER, encTemp.GetValueAsBool(CP_USE_DEFAULT_BROWSER));

            if (encTemp.Exists(CP_USE_E2_FOR_NEW_MESSAGES))
                _encData.SetValue(CP_USE_E2_FOR_NEW_MESSAGES, encTemp.GetValueAsBool(CP_USE_E2_FOR_NEW_MESSAGES));

            // The activation GUID travels as plain text.
            if (encTemp.Exists(CP_DEFAULT_ACTIVATION_GUID))
                _encData.SetValue(CP_DEFAULT_ACTIVATION_GUID, encTemp.GetValue(CP_DEFAULT_ACTIVATION_GUID));

            if (encTemp.Exists(CP_HIDE_VIDEO_MODULE_ON_NEW_MSG))
                _encData.SetValue(CP_HIDE_VIDEO_MODULE_ON_NEW_MSG, encTemp.GetValueAsBool(CP_HIDE_VIDEO_MODULE_ON_NEW_MSG));

            if (encTemp.Exists(CP_HIDE_PANE_FOR_NEW_E1M))
                _encData.SetValue(CP_HIDE_PANE_FOR_NEW_E1M, encTemp.GetValueAsBool(CP_HIDE_PANE_FOR_NEW_E1M));

            // Negative flags are kept as-is here and clamped only when read through
            // firstActionsFlags.
            if (encTemp.Exists(CP_FIRST_ACTIONS_FLAGS))
                _encData.SetValue(CP_FIRST_ACTIONS_FLAGS, encTemp.GetValueAsInt(CP_FIRST_ACTIONS_FLAGS));

            if (encTemp.Exists(CP_DISABLE_FIRST_TIME_ACTIONS))
                _encData.SetValue(CP_DISABLE_FIRST_TIME_ACTIONS, encTemp.GetValueAsBool(CP_DISABLE_FIRST_TIME_ACTIONS));

            if (encTemp.Exists(CP_DISABLE_SECURITY_WARNINGS))
                _encData.SetValue(CP_DISABLE_SECURITY_WARNINGS, encTemp.GetValueAsBool(CP_DISABLE_SECURITY_WARNINGS));

            if (encTemp.Exists(CP_AUTOMATICALLY_REMOVE_READ_RCPT_REQUEST))
                _encData.SetValue(CP_AUTOMATICALLY_REMOVE_READ_RCPT_REQUEST, encTemp.GetValueAsBool(CP_AUTOMATICALLY_REMOVE_READ_RCPT_REQUEST));

            if (encTemp.Exists(CP_SHOW_SEND_SECURE_BTN))
                _encData.SetValue(CP_SHOW_SEND_SECURE_BTN, encTemp.GetValueAsBool(CP_SHOW_SEND_SECURE_BTN));

            if (encTemp.Exists(CP_USE_SYSTEM_PROXY))
                _encData.SetValue(CP_USE_SYSTEM_PROXY, encTemp.GetValueAsBool(CP_USE_SYSTEM_PROXY));

            if (encTemp.Exists(CP_CHECK_MENU_DISABLED_ON_ACTIVATE))
                _encData.SetValue(CP_CHECK_MENU_DISABLED_ON_ACTIVATE, encTemp.GetValueAsBool(CP_CHECK_MENU_DISABLED_ON_ACTIVATE));

            if(encTemp.Exists(CP_USE_NEW_UI))
                _encData.SetValue(CP_USE_NEW_UI, encTemp.GetValueAsBool(CP_USE_NEW_UI));

            if (encTemp.Exists(CP_USE_QUEUE_MONITOR))
                _encData.SetValue(CP_USE_QUEUE_MONITOR, encTemp.GetValueAsBool(CP_USE_QUEUE_MONITOR));

            // The width is copied as a double, so it passes through GetValueAsDouble and the
            // double SetValue overload.
            if (encTemp.Exists(CP_PELLEMEX_WIDTH))
                _encData.SetValue(CP_PELLEMEX_WIDTH, encTemp.GetValueAsDouble(CP_PELLEMEX_WIDTH));

            if (encTemp.Exists(CP_SCAN_BASIC_DLP_HEADERS))
                _encData.SetValue(CP_SCAN_BASIC_DLP_HEADERS, encTemp.GetValueAsBool(CP_SCAN_BASIC_DLP_HEADERS));

            // This is the last key carried over. Keys not checked above, such as the storage
            // max-files key and both attachment keys, do not survive Initialize, even though the
            // constructor set them.
            if (encTemp.Exists(CP_LOGGING_LEVEL))
                _encData.SetValue(CP_LOGGING_LEVEL, encTemp.GetValue(CP_LOGGING_LEVEL));
        }

        /// <summary>
        /// Every typed overload ends in the string overload below. Bools and doubles are formatted
        /// by CUtils, ints by ToString.
        /// </summary>
        void SetSetting(String sKey, Boolean bValue)
        {
            SetSetting(sKey, COMAddin.OL.Legacy.CUtils.ConvertFromBool(bValue));
        }

        void SetSetting(String sKey, double dValue)
        {
            SetSetting(sKey, COMAddin.OL.Legacy.CUtils.ConvertFromDouble(dValue));
        }

        void SetSetting(String sKey, int iValue)
        {
            SetSetting(sKey, iValue.ToString());
        }

        /// <summary>
        /// Every write to the store, from setters, the lazy default getters and the overloads,
        /// passes through this one call.
        /// </summary>
        void SetSetting(String sKey, String sValue)
        {
            _encData.SetValue(sKey, sValue);
        }

        /// <summary>
        /// What a missing key yields is left to CEncoding. That is why a few getters check Exists
        /// before calling these readers.
        /// </summary>
        String GetSetting(String sKey)
        {
            return _encData.GetValue(sKey);
        }

        Boolean GetSettingAsBool(String sKey)
        {
            return _encData.GetValueAsBool(sKey);
        }

        double GetSettingAsDouble(String sKey)
        {
            return _encData.GetValueAsDouble(sKey);
        }

        int GetSettingAsInt(String sKey)
        {
            return _encData.GetValueAsInt(sKey);
        }
        /// <summary>
        /// Decodes into the current store object instead of building a new one, and without the key
        /// filtering that ImportData applies. Null or empty data is ignored.
        /// </summary>
        void Load(String sData)
        {
            if (sData == null || sData.Length == 0)
                return;
            _encData.Decode(sData);
        }

        String Serialize()
        {
            // The output is the text that Initialize and the copy constructor both accept.
            return _encData.Encode();
        }

        /// <summary>
        /// Initialize goes through ImportData, so it keeps only the known keys and keeps the current
        /// store on bad input. It does not use Load.
        /// </summary>
        public void Initialize(String sData)
        {
            ImportData(sData);
        }

        /// <summary>
        /// Send back the settings data
        /// </summary>
        public String ReturnData()
        {
            // The result includes any defaults written lazily by getters, so reading
            // useSystemProxy once on a fresh object adds its key to this output.
            return Serialize();
        }

        /// <summary>
        /// Kept outside _encData, so ReturnData and Initialize neither save nor restore it. Only
        /// the default constructor creates one here.
        /// </summary>
        CRuntimeOps _rtOps = null;
        internal CRuntimeOps rtOps
        {
            get
            {
                return _rtOps;
            }
            set
            {
                _rtOps = value;
            }
        }


    }
}
