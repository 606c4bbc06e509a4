/*
 * Holds one user activation: its identity (guid, lowercased email and key string, status,
 * certification level), a link to its PEN service object, and client settings stored as enums but
 * serialized as description strings. It also holds session state and lazily parsed package and
 * feature data. The PEN is fetched on first read of pen through the getActivationPEN delegate, so
 * that delegate must be assigned, or SetPEN called, before pen, penUrl, caption or CopyFrom are
 * used. Reading sessionToken can discard the token for non-SSO activations once the PEN directory
 * check is missing or more than an hour old. SetJsonPackageFeatures replaces the package and
 * feature JSON and drops their caches so the next getter parses again. GetCaption builds display
 * text from the PEN name, the email and the status, and the two UpdateMembers methods keep the
 * per-activation member list and the message members in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using ZendaVo.Common.Serialization;
using Newtonsoft.Json;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using static galvadex.Client.COMAddin.OL.Legacy.svcData;
using System.Runtime.InteropServices;
using Properties = galvadex.Client.COMAddin.OL.Properties;

namespace galvadex.Client
{
    [Obsolete("No more activations.")]
    public class CActivation
    {
        /// <summary>
        /// Used to log package and feature parse failures and a null sender in
        /// UpdateMembersFromSessionList.
        /// </summary>
        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        #region CONSTRUCTORS
        /// <summary>
        /// Constructor
        /// </summary>
        public CActivation()
        {
            // The chained assignment gives all five strings an empty value rather than null, so
            // string checks on a bare instance see "" until the full constructor overwrites them.
            penGuid = e2kPenUrl = email = e2uk = _sGUID = "";
            // s2asNull is the same value ActStatusToString(string) returns for an unrecognised
            // code.
            status = galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.s2asNull;
            userServiceVersion = 0;
            // A null PEN makes the pen getter resolve it through getActivationPEN on first read.
            _oPEN = null;
            // SSO
            isSSO = false;
            IDPXUrl = "";
            IDPXPattern = "";
            // Session
            _sSessionToken = string.Empty;
            _iSessionMsgId = 0;
            _penDirCheckTimestamp = null;
            // The list starts without an activation guid; the guid setter or the full constructor
            // binds it to one.
            _sessionMembers = new CActivationMemberList();
            // Client Settings
            defaultSecureModeCode = EDefaultSecure.Never;
            blacklistModeCode = EBlacklistMode.SecureOnly;
            toolbarUpgradeAvailableNotified = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sEmail">Email address</param>
        /// <param name="sPENGuid">Guid of the connected user service (PEN)</param>
        /// <param name="sPENUrl">URL of the connected user service (PEN)</param>
        public CActivation(string sEmail, string sPENGuid, string sPENUrl) : this(Guid.NewGuid().ToString(), string.Empty, sEmail, sPENGuid, sPENUrl, galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asDisconnected, galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel.e2Unknown)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sE2UK">E2Key serialization</param>
        /// <param name="sEmail">Email address</param>
        /// <param name="sPENGuid">GUID of the connected user service (PEN)</param>
        /// <param name="sPENUrl">URL of the connected user service (PEN)</param>
        /// <param name="sStatus">Activation status</param>
        /// <param name="iCertificationLevel">Indicate if the activation is certified (Unknown, Not certified, Certified)</param>
        public CActivation(string sE2UK, string sEmail, string sPENGuid, string sPENUrl, galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus sStatus, galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel iCertificationLevel) : this(Guid.NewGuid().ToString(), sE2UK, sEmail, sPENGuid, sPENUrl, sStatus, iCertificationLevel)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sGUID">Guid of current activation</param>
        /// <param name="sE2UK">E2Key serialization</param>
        /// <param name="sEmail">Email address</param>
        /// <param name="sPENGuid">GUID of the connected user service (PEN)</param>
        /// <param name="sPENUrl">URL of the connected user service (PEN)</param>
        /// <param name="eStatus">Activation status</param>
        /// <param name="iCertificationLevel">Indicate if the activation is certified (Unknown, Not certified, Certified)</param>
        public CActivation(string sGUID, string sE2UK, string sEmail, string sPENGuid, string sPENUrl, galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus eStatus, galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel iCertificationLevel): this()
        {
            _sGUID = sGUID;
            // Key and email are lowercased so stored values share one case; a null argument throws
            // here, since ToLower is called on it.
            e2uk = sE2UK.ToLower();
            email = sEmail.ToLower();
            status = eStatus;
            penGuid = sPENGuid;
            e2kPenUrl = sPENUrl;
            _certificationLevel = iCertificationLevel;
            _iSessionMsgId = 0;
            _penDirCheckTimestamp = null;
            _sessionMembers = new CActivationMemberList(sGUID);
        }
        #endregion

        #region PROPERTIES
        public int userServiceVersion { get; set; }
        // Basic informations
        public string e2uk { get; set; }
        public string email { get; set; }
        public galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus status { get; set; }
        public string penGuid { get; set; }

        public string firstName { get; set; }
        public string lastName { get; set; }
        public string lastSentItemID { get; set; }

        // Client Settings
        public string defaultSecureMode {
            // Serialized form of the setting: the getter returns the enum's description text, and
            // the setter ignores text that CEnumHelper cannot map, keeping the previous code.
            get { return (CEnumHelper.GetEnumDescription(defaultSecureModeCode)); }
            set { if (CEnumHelper.TryGetEnumValue(value, out EDefaultSecure eVal)) defaultSecureModeCode = eVal; }
        }
        /// <summary>
        /// Excluded from JSON, so persisted data carries only the description string from
        /// defaultSecureMode.
        /// </summary>
        [JsonIgnore()] public EDefaultSecure defaultSecureModeCode { get; set; }
        public string blacklistMode {
            get { return (CEnumHelper.GetEnumDescription(blacklistModeCode)); }
            // Same pattern as defaultSecureMode: unmapped text leaves blacklistModeCode unchanged.
            set { if (CEnumHelper.TryGetEnumValue(value, out EBlacklistMode eVal)) blacklistModeCode = eVal; }
        }
        [JsonIgnore()] public EBlacklistMode blacklistModeCode { get; set; }
        // Extra informations
        public string e2kPenUrl { get; set; }
        /// <summary>
        /// Falls back to the stored e2kPenUrl only when pen yields null; reading pen may call the
        /// delegate or throw if no delegate is set.
        /// </summary>
        public string penUrl {
            get { return (pen == null) ? e2kPenUrl : pen.servicesURL;  }
        }

        public delegate CPEN delegateGetActivationPEN(string sPENGuid);

        /// <summary>
        /// Not serialized, so after deserialization it must be assigned again, unless a PEN is set
        /// directly, before pen is read.
        /// </summary>
        [JsonIgnore]
        public delegateGetActivationPEN getActivationPEN;

        [JsonIgnore()]
        public CPEN pen {
            get {
                // If the delegate returns null, _oPEN stays null and the next read calls the
                // delegate again.
                if (_oPEN == null)
                {
                    if (getActivationPEN == null) throw new Exception("Activation does not know the PEN associated to it. The getActivationService event was not captured");
                    _oPEN = getActivationPEN(penGuid);
                }
                return (_oPEN);
            }
            // Same effect as SetPEN; assigning null forces a new lookup on the next read.
            set { _oPEN = value; }
        }
        [JsonIgnore()]
        public galvadex.Client.COMAddin.OL.Legacy.CEncoding preActivateInfo {
            get { return _encPreActivateInfo; }
            set { _encPreActivateInfo = value; }
        }

        public galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel certificationLevel {
            get { return _certificationLevel; }
            set { _certificationLevel = value; }
        }
        public string guid {
            get { return (_sGUID); }
            // Keeps the member list's actGuid equal to this activation's guid, creating the list
            // if it is missing.
            set {
                _sGUID = value;
                if (_sessionMembers == null)
                {
                    _sessionMembers = new CActivationMemberList(_sGUID);
                }
                else
                {
                    _sessionMembers.actGuid = _sGUID;
                }
            }
        }

        // A default activation
        [JsonIgnore()]
        public bool isDefault { get { return false; } }

        [JsonIgnore()]
        public Version serverVersion { get { return _penServerVersion ?? new Version(1,0,0,0); } private set { _penServerVersion = value; } }

        [JsonIgnore()]
        public string sessionToken {                                    // Returns sessionToken (if necessary, or allowed, resets the session token to null)
            // The getter has a side effect: for a non-SSO activation whose validation is expired,
            // it sets the stored token to null for good. Refreshing the timestamp afterwards does
            // not bring the token back. Example: a check 61 minutes ago gives 3660 seconds > 3600,
            // so the token is dropped. SSO activations skip this check.
            get
            {
                // Session is only valid if isPenDirValidationExpired==false
                if (!isSSO && isPenDirValidationExpired) _sSessionToken = null;
                return(_sSessionToken);
            }
            set { _sSessionToken = value; }
        }

        public bool isSSO { get; set; }
        public string authenticationKey { get; set; }
        [JsonIgnore()]
        public bool hasAuthKey { get { return (!string.IsNullOrEmpty(authenticationKey)); } }
        /// <summary>
        /// Shares _sSessionToken with sessionToken but reads it without the expiry check; an
        /// assignment made while isSSO is false is discarded.
        /// </summary>
        public string ssoToken {
            get { return (_sSessionToken); }
            set { if (isSSO) _sSessionToken = value; }
        }
        public string IDPXUrl { get; set; }
        public string IDPXPattern { get; set; }
        /// <summary>
        /// Goes through the sessionToken getter, so reading this can itself clear an expired
        /// non-SSO token.
        /// </summary>
        [JsonIgnore()]
        public bool hasValidSession { get { return (!string.IsNullOrEmpty(sessionToken)); } }

        [JsonIgnore()]
        public int sessionMsgId { get { return (_iSessionMsgId); } set { _iSessionMsgId = value; } }
        [JsonIgnore()]
        public DateTime? penDirValidationTimestamp { get { return (_penDirCheckTimestamp); } set { _penDirCheckTimestamp = value; } }
        /// <summary>
        /// Clears both the session token and the authentication key, unlike ClearSessionToken,
        /// which keeps the key.
        /// </summary>
        private void ResetCredentials()
        {
            _sSessionToken = null;
            this.authenticationKey = null;
        }

        [JsonIgnore()]
        public bool isPenDirValidationExpired
        {
            get
            {
                // A missing timestamp counts as expired, so a new non-SSO activation has no usable
                // session until penDirValidationTimestamp is set.
                if (penDirValidationTimestamp == null) return true;
                // Uses local time; only an age strictly above 3600 seconds expires, so exactly one
                // hour still counts as valid.
                return ((DateTime.Now - penDirValidationTimestamp.Value).TotalSeconds > 3600);
            }
        }

        [JsonIgnore()]
        public bool toolbarUpgradeAvailableNotified { get; set; }

        /// <summary>
        /// Raw package JSON, serialized as is; package parses it on demand.
        /// </summary>
        public string jsonPackage { get; set; }

        [JsonIgnore()]
        public PackageEx package
        {
            get
            {
                // The parsed object is cached, and the cache is dropped only by
                // SetJsonPackageFeatures.
                if (_package == null)
                {
                    // Empty JSON gives null without caching anything.
                    if (string.IsNullOrEmpty(jsonPackage)) return null;
                    try
                    {
                        _package = Serializer.Deserialize<PackageEx>(jsonPackage);
                    }
                    catch (Exception exc)
                    {
                        // A parse failure is logged at Info level and gives null; the cache stays
                        // empty, so every later read tries to parse again.
                        logger.Info(exc);
                        return null;
                    }
                }
                return _package;
            }
        }

        /// <summary>
        /// Used to set package json string (manually received from service, e.g. upgrade response). Also tries to pre-load the Package object.
        /// </summary>
        /// <param name="sJsonPackage"></param>
        /// <param name="sJsonFeatures"></param>
        public void SetJsonPackageFeatures(string sJsonPackage, string sJsonFeatures)
        {
            // An empty argument leaves that JSON and its cache untouched; a non-empty one replaces
            // the JSON and clears the cache so the next getter reparses.
            if (!string.IsNullOrEmpty(sJsonPackage))
            {
                jsonPackage = sJsonPackage;
                this._package = null;
            }
            if (!string.IsNullOrEmpty(sJsonFeatures))
            {
                jsonFeatureSet = sJsonFeatures;
                _packageFeatures = null;
            }
        }

        public string jsonFeatureSet { get; set; }

        /// <summary>
        /// Feature dictionary keyed by feature key, built as a copy of the given entries; the named
        /// properties all go through GetFeature.
        /// </summary>
        [ComVisible(false)]
        public class PackageFeatureList : Dictionary<string, Feature>
        {
            public PackageFeatureList(IDictionary<string, Feature> data) : base(data)
            {
            }

            /// <summary>
            /// The data copy uses the default case-sensitive key comparer, while GetDefaultFeature
            /// matches keys ignoring case.
            /// </summary>
            public Feature allowTracking { get { return (GetFeature("allowTracking")); } }
            public Feature helpItem1 { get { return (GetFeature("helpItem1")); } }
            public Feature helpItem2 { get { return (GetFeature("helpItem2")); } }
            public Feature helpItem3 { get { return (GetFeature("helpItem3")); } }
            public Feature helpItem4 { get { return (GetFeature("helpItem4")); } }
            public Feature helpItem5 { get { return (GetFeature("helpItem5")); } }
            public Feature helpItem6ContactAdmin { get { return (GetFeature("helpItem6ContactAdmin")); } }
            public Feature helpItem7Policies { get { return (GetFeature("helpItem7Policies")); } }
            public Feature helpItem8About { get { return (GetFeature("helpItem8About")); } }

            /// <summary>
            /// Looks up the key, fills a gap with the built-in default and stores it, then forces
            /// the About entry's attributes. Unknown keys with no default give null and are not
            /// stored.
            /// </summary>
            public Feature GetFeature(string sFeatureKey)
            {
                if (!TryGetValue(sFeatureKey, out Feature feature))
                {
                    feature = GetDefaultFeature(sFeatureKey);
                    // Add is reached only after TryGetValue missed, so it cannot hit a duplicate
                    // key.
                    if (feature != null) Add(sFeatureKey, feature);
                }
                // The About entry always gets extLink "internal", the localized About text and
                // value true, whatever the server sent, and this is reapplied to the stored object
                // on every call.
                if (feature != null && sFeatureKey.Equals("helpItem8About", StringComparison.InvariantCultureIgnoreCase))
                {
                    feature.uiAttributes.extLink = "internal";
                    feature.uiAttributes.customText = Properties.Toolbar.PackageFeatureList_GetFeature_AboutCustomText;
                    feature.value = true;
                }
                return feature;
            }

            /// <summary>
            /// Builds a new Feature on each call for eight known keys, matched ignoring case; any
            /// other key gives null. Items 1, 2, 6, 7 and 8 are enabled and visible, and items 3 to
            /// 5 are disabled and hidden.
            /// </summary>
            public static Feature GetDefaultFeature(string sFeatureKey)
            {
                Feature feature = null;
                if (sFeatureKey.Equals("helpItem1", StringComparison.InvariantCultureIgnoreCase))
                {
                    feature = new Feature() { key = "helpItem1", type = "1", value = true, uiAttributes = new FeatureAttributes() { customText = Properties.Toolbar.PackageFeatureList_GetDefaultFeature_OnlineHelpCustomText, extLink = "http://help.vendor.example/", visible = true } };
                }
                else if (sFeatureKey.Equals("helpItem2", StringComparison.InvariantCultureIgnoreCase))
                {
                    feature = new Feature() { key = "helpItem2", type = "1", value = true, uiAttributes = new FeatureAttributes() { customText = Properties.Toolbar.PackageFeatureList_GetDefaultFeature_WhatsNewUpdatesCustomText, extLink = "http://help.vendor.example/?page_id=650", visible = true } };
                }
                else if (sFeatureKey.Equals("helpItem3", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Hidden placeholders carry no text or link.
                    feature = new Feature() { key = "helpItem3", type = "1", value = false, uiAttributes = new FeatureAttributes() { visible = false } };
                }
                else if (sFeatureKey.Equals("helpItem4", StringComparison.InvariantCultureIgnoreCase))
                {
                    feature = new Feature() { key = "helpItem4", type = "1", value = false, uiAttributes = new FeatureAttributes() { visible = false } };
                }
                else if (sFeatureKey.Equals("helpItem5", StringComparison.InvariantCultureIgnoreCase))
                {
                    feature = new Feature() { key = "helpItem5", type = "1", value = false, uiAttributes = new FeatureAttributes() { visible = false } };
                }
                else if (sFeatureKey.Equals("helpItem6ContactAdmin", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Uses extLink "internal", like the About entry, instead of an external
                    // address.
                    feature = new Feature() { key = "helpItem6ContactAdmin", type = "1", value = true, uiAttributes = new FeatureAttributes() { customText = Properties.Toolbar.PackageFeatureList_GetDefaultFeature_ContactPENAdminCustomText, visible = true, extLink = "internal" } };
                }
                else if (sFeatureKey.Equals("helpItem7Policies", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Has no extLink, unlike the other visible entries.
                    feature = new Feature() { key = "helpItem7Policies", type = "1", value = true, uiAttributes = new FeatureAttributes() { customText = Properties.Toolbar.PackageFeatureList_GetDefaultFeature_PoliciesCustomText, visible = true } };
                }
                else if (sFeatureKey.Equals("helpItem8About", StringComparison.InvariantCultureIgnoreCase))
                {
                    feature = new Feature() { key = "helpItem8About", type = "1", value = true, uiAttributes = new FeatureAttributes() { customText = Properties.Toolbar.PackageFeatureList_GetFeature_AboutCustomText, visible = true, extLink = "internal" } };
                }
                return (feature);
            }
        }

        [ComVisible(false)]
        [JsonIgnore()]
        public PackageFeatureList packageFeatures
        {
            get
            {
                // Parsed once and cached; empty JSON or a parse failure also caches an empty list,
                // whose named getters then fall back to GetDefaultFeature. Unlike package, a
                // failure is not retried until SetJsonPackageFeatures clears the cache.
                if (_packageFeatures == null)
                {
                    //use featureset to create features
                    if (string.IsNullOrEmpty(jsonFeatureSet))
                    {
                        logger.Info("packageFeatures.get :: Using default package features (jsonFeatureSet is empty)");
                        _packageFeatures = new PackageFeatureList(new Dictionary<string, Feature>());
                        return _packageFeatures;
                    }
                    try
                    {
                        // The feature set JSON is expected to be an object mapping feature keys to
                        // Feature objects.
                        var features = Serializer.Deserialize<Dictionary<string,Feature>>(jsonFeatureSet);
                        _packageFeatures = new PackageFeatureList(features);
                    }
                    catch(Exception exc)
                    {
                        logger.Info(exc, "packageFeatures.get", "Using default package features");
                        _packageFeatures = new PackageFeatureList(new Dictionary<string, Feature>());
                        return _packageFeatures;
                    }
                }
                return _packageFeatures;
            }
        }

        /// <summary>
        /// Matches the text exactly and case-sensitively against the enum member names; any other
        /// text leaves the level unchanged.
        /// </summary>
        internal void SetCertificationLevel(string sCertificationLevel)
        {
            if (sCertificationLevel == galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel.e2NotCertified.ToString())
            {
                _certificationLevel = galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel.e2NotCertified;
            }
            else if (sCertificationLevel == galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel.e2Unknown.ToString())
            {
                _certificationLevel = galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel.e2Unknown;
            }
            else if (sCertificationLevel == galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel.e2Certified.ToString())
            {
                _certificationLevel = galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel.e2Certified;
            }
        }

        /// <summary>
        /// isSSO is set first so that later sessionToken reads skip the expiry check and ssoToken
        /// assignments are kept.
        /// </summary>
        internal void SetSSOSession(string token, string authKey, string ssoIdpxUrl, string ssoPattern)
        {
            isSSO = true;
            IDPXUrl = ssoIdpxUrl;
            IDPXPattern = ssoPattern;
            SetSessionToken(token, authKey);
        }

        /// <summary>
        /// Seeded once with the current email; later changes to email do not update the list.
        /// Setting it to null makes the next read seed it again.
        /// </summary>
        public List<string> emailsList
        {
            get
            {
                if (_sEmailsList == null)
                {
                    _sEmailsList = new List<string>();
                    if (!string.IsNullOrEmpty(email)) _sEmailsList.Add(email);
                }
                return (_sEmailsList);
            }
            set { _sEmailsList = value; }
        }

        [JsonIgnore()]
        public CActivationMemberList sessionMembers
        {
            get { return _sessionMembers; }
            set { _sessionMembers = value; }
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Always returns true; the authentication key is left as is.
        /// </summary>
        internal bool ClearSessionToken()
        {
            _sSessionToken = null;
            return true;
        }
        internal void SetSessionToken(string token, string authKey = null)
        {
            this.sessionToken = token;
            // A null or empty authKey keeps the existing key, so a token refresh does not wipe it.
            if(!string.IsNullOrEmpty(authKey)) this.authenticationKey = authKey;
        }

        /// <summary>
        /// Maps the three known statuses to two-letter codes; any other status, including s2asNull,
        /// gives an empty string.
        /// </summary>
        public static string ActStatusToString(galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus e2ActStatus)
        {
            switch (e2ActStatus)
            {
                case galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asAllowed:
                    return ("SA");
                case galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asBlocked:
                    return ("SB");
                case galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asDisconnected:
                    return ("SD");
                default:
                    return ("");
            }
        }

        /// <summary>
        /// Inverse of the overload above: the match is case-sensitive, and unknown, lowercase or
        /// null codes give s2asNull. Example: e2asBlocked gives "SB", which maps back to
        /// e2asBlocked.
        /// </summary>
        public static galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus ActStatusToString(string sActStatus)
        {
            switch (sActStatus)
            {
                case "SA": return (galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asAllowed);
                case "SB": return (galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asBlocked);
                case "SD": return (galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asDisconnected);
                default: return (galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.s2asNull);
            }
        }

        /// <summary>
        /// Copies the properties from another activation to this activation.
        /// The "Guid" property is not copied by default.
        /// </summary>
        /// <param name="actFrom"></param>
        public void CopyFrom(CActivation actFrom)
        {
            // Leaves the guid of this activation unchanged.
            CopyFrom(actFrom, false);
        }

        /// <summary>
        /// Copies the properties from another activation to this activation.
        /// </summary>
        /// <param name="actFrom">The other activation.</param>
        /// <param name="bCopyGuid">Copy "Guid" property?</param>
        public void CopyFrom(CActivation actFrom, bool bCopyGuid)
        {
           // Copies identity, PEN and status only; session token, authentication key, SSO fields,
           // client settings and package JSON stay as they were. Reading actFrom.pen can call
           // actFrom's delegate or throw.
           firstName = actFrom.firstName;
            lastName = actFrom.lastName;
            certificationLevel = actFrom.certificationLevel;
            e2uk = actFrom.e2uk;
            email = actFrom.email;
            // The list reference is assigned, so both activations then share one list instance.
            emailsList = actFrom.emailsList;
            pen = actFrom.pen;
            preActivateInfo = actFrom.preActivateInfo;
            status = actFrom.status;
            // Goes through the guid setter, so the member list is rebound to the copied guid.
            if (bCopyGuid) guid = actFrom.guid;
        }

        public string caption
        {
            get {
                // Same text as GetCaption() with the email included.
                return (GetCaption(true));
            }
        }

        /// <summary>
        /// Returns the human-readable description of the activation
        /// </summary>
        /// <returns></returns>
        public string GetCaption()
        {
            return (GetCaption(true));
        }
        /// <summary>
        /// Picks the PEN label in order: no PEN, dummy PEN with its URL, penName unless it starts
        /// with "unknown" in any case, then the profile name. For example, penName "Sales" with
        /// bUseEmailAddress false and a blocked status gives "Sales (" plus the blocked text plus
        /// ")".
        /// </summary>
        public string GetCaption(bool bUseEmailAddress)
        {
            string sCaption = string.Empty;
            // PEN --------------------------------------------------------------------------------
            if (pen == null)
            {
                sCaption = Properties.Toolbar.CActivation_GetCaption_UnknownPENIdentificationText;
            }
            else if (pen.isDummy)
            {
                sCaption = string.Format(Properties.Toolbar.CActivation_GetCaption_UnknownPENNameText + " ({0})", penUrl);
            }
            else if (!string.IsNullOrEmpty(pen.penName) && !pen.penName.ToLower().StartsWith("unknown"))
            {
                sCaption = pen.penName;
            }
            else if (pen.penProfile != null && !string.IsNullOrEmpty(pen.penProfile.penName))
            {
                sCaption = pen.penProfile.penName;
            }
            else
            {
                // Returns early, so an unnamed PEN shows neither email nor status.
                return Properties.Toolbar.CActivation_GetCaption_UnknownPENNameText;
            }
            // User Info --------------------------------------------------------------------------
            string sUserInfo = sCaption;
            if (bUseEmailAddress)
            {
                sUserInfo = sUserInfo + " [" + this.email + "]";
            }
            
            // Status -----------------------------------------------------------------------------
            if (status == galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asBlocked)
            {
                sUserInfo = sUserInfo + " (" + Properties.Toolbar.CActivation_GetCaption_BlockedText + ")";
            }
            else if (status == galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asDisconnected)
            {
                // A disconnected status reuses the blocked text with a leading asterisk inside the
                // parentheses.
                sUserInfo = sUserInfo + " (*" + Properties.Toolbar.CActivation_GetCaption_BlockedText + ")";
            }
            return (sUserInfo);
        }

        /// <summary>
        /// Sets the PEN of the activation
        /// </summary>
        /// <param name="oPEN">The new PEN to set in the activation</param>
        public void SetPEN(CPEN oPEN)
        {
            // Bypasses the delegate; passing null makes the next pen read resolve through
            // getActivationPEN again.
            _oPEN = oPEN;
        }
        /// <summary>
        /// Adds unknown senders and recipients to the session list, keyed by email. For members
        /// already stored with real data, a dummy incoming entry is filled from the stored one: the
        /// sender is updated in place through UpdateInfo, and a recipient's memberInfo reference is
        /// replaced. Stored entries are never overwritten here.
        /// </summary>
        internal void UpdateSessionMembers(CMember msgFrom, Dictionary<string, CRecipientInfo> msgRecipients)
        {
            // Session members
            if (!_sessionMembers.Exists(msgFrom.email))
            {
                _sessionMembers.AddMemberInfo(msgFrom);
            }
            else
            {
                // Update referential with information from PenDir (if any)
                CMember previousMemberInfo = _sessionMembers.GetMemberInfo(msgFrom.email);
                if (!previousMemberInfo.isDummy && msgFrom.isDummy)
                {
                    msgFrom.UpdateInfo(previousMemberInfo);
                }
            }
            foreach (KeyValuePair<string, CRecipientInfo> entry in msgRecipients)
            {
                if (!_sessionMembers.Exists(entry.Value.email))
                {
                    _sessionMembers.AddMemberInfo(entry.Value.memberInfo);
                }
                else
                {
                    // Update referential with information from PenDir (if any)
                    CMember previousMemberInfo = _sessionMembers.GetMemberInfo(entry.Value.email);
                    if (!previousMemberInfo.isDummy && entry.Value.memberInfo.isDummy)
                    {
                        entry.Value.memberInfo = previousMemberInfo;
                    }
                }
            }
        }

        /// <summary>
        /// Returns before any work when the sender is null. Otherwise the sender is always updated
        /// from the stored entry, while recipients are replaced with the stored entry only when
        /// their own info is a dummy.
        /// </summary>
        internal void UpdateMembersFromSessionList(CMember msgFrom, Dictionary<string, CRecipientInfo> msgRecipients)
        {
            if (msgFrom == null)
            {
                logger.Warn("UpdateMembersFromSessionList called with null msgFrom argument. Exiting without doing anything.");
                return;
            }
            msgFrom.UpdateInfo(this._sessionMembers.GetMemberInfo(msgFrom.email));
            foreach (KeyValuePair<string, CRecipientInfo> entry in msgRecipients)
            {
                if (entry.Value.memberInfo.isDummy) entry.Value.memberInfo = this._sessionMembers.GetMemberInfo(entry.Value.email);
            }
        }

        /// <summary>
        /// Empty or unparsable text keeps the earlier version. Example: "2.3" parses, while "5"
        /// fails because Version needs at least major and minor parts.
        /// </summary>
        internal void SetPENServerVersion(string serverVersion)
        {
            if (string.IsNullOrEmpty(serverVersion)) return;
            if (Version.TryParse(serverVersion, out Version version))
            {
                this.serverVersion = version;
            }
        }

        private galvadex.Client.COMAddin.OL.Legacy.EMail2CertificationLevel _certificationLevel;
        private galvadex.Client.COMAddin.OL.Legacy.CEncoding _encPreActivateInfo;
        private string _sGUID;
        private Version _penServerVersion;

        public string EntryId { get; set; }
        #region SESSION

        private List<string> _sEmailsList;

        /// <summary>
        /// Single storage shared by sessionToken and ssoToken.
        /// </summary>
        private string _sSessionToken;
        private int _iSessionMsgId;
        private CActivationMemberList _sessionMembers;
        /// <summary>
        /// Time of the last PEN directory check; isPenDirValidationExpired measures its age.
        /// </summary>
        private DateTime? _penDirCheckTimestamp;

        /// <summary>
        /// Cached PEN filled by the pen getter, SetPEN or the pen setter.
        /// </summary>
        private CPEN _oPEN;

        /// <summary>
        /// Parse caches for jsonPackage and jsonFeatureSet, cleared by SetJsonPackageFeatures.
        /// </summary>
        PackageEx _package;
        private PackageFeatureList _packageFeatures;
        #endregion
        #endregion

    }
}
