/*
 * Defines an XML envelope for service messages: a sys-msg root holding a header element, followed
 * by the payload element kept by the CEncoding base. Encode builds the header by calling the
 * virtual AddHeaderInfo. Decode reads the header back through the virtual GetHeaderInfo, copies
 * the payload, then calls the virtual ValidateMessage. Each subclass adds its header fields by
 * overriding those hooks and calling the base first. CRequestServiceMessage carries client
 * identity, content versions and a session token, and rejects decoded messages that lack required
 * fields. CResponseServiceMessage carries error codes, a toolbar version string and a session
 * token, and CRequestAuthMessage adds one cp-guid element.
 */
using System;
using System.Xml;
using System.Reflection;
using EMail2Service = galvadex.Client.COMAddin.OL.Legacy.EMail2Service;

namespace galvadex.Utils
{
    /// <summary>
    /// The header written by AddHeaderInfo holds command, timestamp, priority and an optional
    /// lastSentItemID, in that order, followed by whatever a subclass appends after its base call.
    /// </summary>
    public class CServiceMessage : CEncoding
    {
        //*** Properties ***
        protected EMail2Service _eCommand;      // The command for this message
        protected int _iPriority;               // The priority of this command from the sender
        /// <summary>
        /// Set to UTC at construction and replaced by the decoded header value, so a received
        /// message keeps the sender's timestamp.
        /// </summary>
        protected DateTime _dTimeStamp;         // UTC time this message was sent

        /// <summary>
        /// Written to the header only when non-empty; a decoded header without that element leaves
        /// this null.
        /// </summary>
        protected string _sLastSentItemGUID;    // ID of the last item that was sent

        //*** Constructors ***
        protected CServiceMessage()
        {
            _eCommand = EMail2Service.e2sNull;
            _iPriority = 0;
            _dTimeStamp = DateTime.UtcNow;
        }

        /// <summary>
        /// Decode here parses a full envelope; because GetHeaderInfo is virtual, a subclass passing
        /// raw text through this constructor has its own header fields read before its constructor
        /// body runs.
        /// </summary>
        protected CServiceMessage(string sRawMessage) : this()
        {
            Decode(sRawMessage);
        }

        protected CServiceMessage(EMail2Service eCommand) : this()
        {
            _eCommand = eCommand;
        }

        /// <summary>
        /// Calls CEncoding's Decode directly rather than the envelope Decode, so sRawData is
        /// handled as payload only and priority and timestamp keep their defaults.
        /// </summary>
        protected CServiceMessage(EMail2Service eCommand, string sRawData) : this()
        {
            _eCommand = eCommand;
            base.Decode(sRawData);
        }

        /// <summary>
        /// Same as above, but the command arrives as text and is converted by StringToService.
        /// </summary>
        protected CServiceMessage(string sCommand, string sRawData) : this()
        {
            _eCommand = StringToService(sCommand);
            base.Decode(sRawData);
        }
     
        //*** Properties ***
        public EMail2Service command 
        { 
            get 
            { 
                return _eCommand; 
            }
            set
            {
                _eCommand = value;
            }
        }
        public int priority 
        {
            get
            {
                return _iPriority;
            }
            set
            {
                _iPriority = value;
            }
        }
        public DateTime timeStamp
        {
            get
            {
                return _dTimeStamp;
            }
            set
            {
                _dTimeStamp = value;
            }
        }

        public string lastSentItemGUID
        { 
            get 
            { 
                return _sLastSentItemGUID; 
            } 
            set 
            { 
                _sLastSentItemGUID = value; 
            } 
        }
        /// <summary>
        /// Holds only the payload as encoded by CEncoding, without any header.
        /// </summary>
        public CEncoding data
        {
            get
            {
                return new CEncoding(base.Encode());
            }
        }

        //*** Abstract Methods ****
        public override string Encode()
        {
            // Produces a declaration, then sys-msg with header as the first child and a deep copy
            // of the payload root as the second; Decode depends on exactly that child order.
            XmlDocument xmlMsgDoc = new XmlDocument();
            // Create a root element
            xmlMsgDoc.AppendChild(xmlMsgDoc.CreateNode(XmlNodeType.XmlDeclaration, "", ""));
            XmlElement xmlRootEl = xmlMsgDoc.CreateElement("sys-msg");

            // Create header element
            XmlElement xmlHeaderEl = xmlMsgDoc.CreateElement("header");
            AddHeaderInfo(xmlHeaderEl, xmlMsgDoc);
            xmlRootEl.AppendChild(xmlHeaderEl);

            // Create data element
            XmlNode xmlDataEl = xmlMsgDoc.ImportNode(_xmlData.DocumentElement, true);
            // append data
            xmlRootEl.AppendChild(xmlDataEl);

            xmlMsgDoc.AppendChild(xmlRootEl);

            // A document's InnerXml includes the declaration, so the returned string is a complete
            // XML document.
            return xmlMsgDoc.InnerXml;
        }

        /// <summary>
        /// Takes the first child of the root as the header and its next sibling as the payload,
        /// whatever their names. LoadXml throws on malformed text before any field changes.
        /// </summary>
        public override void Decode(string sRawMessage)
        {
            // Load server message
            XmlDocument xmlMsgDoc = new XmlDocument();
            xmlMsgDoc.LoadXml(sRawMessage);

            // Process the header
            XmlNode xmlheader = xmlMsgDoc.DocumentElement.FirstChild;
            // Header fields are set before the payload is cleared, so an exception from
            // GetHeaderInfo leaves the old payload in place.
            GetHeaderInfo(xmlheader);

            // Remove all children for this data object
            _xmlData.DocumentElement.RemoveAll();

            // Go to the data part
            XmlNode xmldData = xmlheader.NextSibling;
            // Loop thru all the children of the data element
            // Import each to our data object and append
            XmlNode xmlImportedEl;
            // RemoveAll cleared the attributes as well as the children of the existing payload
            // root. Only the incoming children are copied, so the root keeps its own name and the
            // incoming root's attributes are dropped.
            XmlElement rootEl = _xmlData.DocumentElement;
            foreach (XmlNode node in xmldData.ChildNodes)
            {
                // Nodes must be imported into _xmlData before appending, because XmlDocument will
                // not append a node owned by another document.
                xmlImportedEl = _xmlData.ImportNode(node, true);
                rootEl.AppendChild(xmlImportedEl);
            }

            // Validate the message structure
            ValidateMessage();
        }
        /// <summary>
        /// Subclasses call this first, so these base elements stay at the front of the header.
        /// </summary>
        protected virtual void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
        {
            // Add Command
            XmlElement xmlElement = xmlDoc.CreateElement("command");
            // GetHeaderInfo maps this text back with StringToService, so both conversions through
            // CEnumHelper must yield the same text for each value.
            XmlText xmlText = xmlDoc.CreateTextNode(ServiceToString(this._eCommand));
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            // Add TimeStamp = date and time when the message was sent
            xmlElement = xmlDoc.CreateElement("timestamp");
            // GetHeaderInfo reads this back with CUtils.ConvertToDate, so the two conversions must
            // stay paired.
            xmlText = xmlDoc.CreateTextNode(CUtils.ConvertFromDate(_dTimeStamp));
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            // Add Priority
            xmlElement = xmlDoc.CreateElement("priority");
            xmlText = xmlDoc.CreateTextNode(_iPriority.ToString());
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            // Omitted when null or empty, and GetHeaderInfo then sets null, so an empty string
            // that is sent becomes null on receipt.
            if (!String.IsNullOrEmpty(_sLastSentItemGUID))
            {
                xmlElement = xmlDoc.CreateElement("lastSentItemID");
                xmlText = xmlDoc.CreateTextNode(_sLastSentItemGUID);
                xmlElement.AppendChild(xmlText);
                xmlHeader.AppendChild(xmlElement);
            }
        }
        protected virtual void GetHeaderInfo(XmlNode oHeader)
        {
            // Collect command
            string cmdText = GetValue(oHeader, "command");
            // A missing or empty command falls back to e2sNull instead of being converted.
            if (!String.IsNullOrEmpty(cmdText))
            {
                _eCommand = StringToService(cmdText);
            }
            else
            {
                _eCommand = EMail2Service.e2sNull;
            }
            _iPriority = GetValueAsInt(oHeader, "priority");
            _dTimeStamp = CUtils.ConvertToDate(GetValue(oHeader, "timestamp"));

            // Checks for the node rather than its text, so a present but empty lastSentItemID
            // element yields whatever GetValue returns instead of null.
            if (GetNode(oHeader, "lastSentItemID") == null)
                _sLastSentItemGUID = null;
            else
                _sLastSentItemGUID = GetValue(oHeader, "lastSentItemID");
        }

        protected virtual void ValidateMessage()
        {
        }
        //**************************************
        //* Static and Protected Methods
        //**************************************
        public static string ServiceToString(EMail2Service eStatus)
        {
            return CEnumHelper.GetEnumDescription(eStatus);
        }
        public static EMail2Service StringToService(string sStatusCode)
        {
            return (EMail2Service)CEnumHelper.GetEnumValue(typeof(EMail2Service), sStatusCode);
        }
    }

    /// <summary>
    /// A client request identified by cp-guid, e2uk and serviceguid. It reports the client type and
    /// version, the profile, media files, captions and user service versions, and a session token
    /// whose last set time is kept in _dSessionTimestamp.
    /// </summary>
    public class CRequestServiceMessage : CServiceMessage
    {
        //*** Properties ***
        string _sCpGuid;
        string _sE2UK;
        string _sServiceGuid;

        int _iProfileVersion;
        int _iMediaFilesVersion;
        int _iCaptionsVersion;

        string _sClientVersion;
        string _sClientType;

        string _sSessionToken;
        int _iUserServiceVersion;
        /// <summary>
        /// Local time (DateTime.Now), unlike the UTC base timestamp; it is neither written to nor
        /// read from the header.
        /// </summary>
        DateTime _dSessionTimestamp;

        CRequestServiceMessage() : base()
        {
        }
        
        /// <summary>
        /// Takes the client type from the executing assembly's Name and the client version from its
        /// Version in four parts, for example 1.2.3.4. The session token starts empty and the
        /// session timestamp at DateTime.MinValue, so sessionUptime stays very large until
        /// sessionToken is set.
        /// </summary>
        public CRequestServiceMessage(EMail2Service eCommand, string sCpGuid, string sE2uk,
            string sServiceGuid, int iProfileVersion, int iMediaFilesVersion,
            int iCaptionsVersion, int iUserServiceVersion)
            : base(eCommand)
        {
            AssemblyName oExecAssemblyName = Assembly.GetExecutingAssembly().GetName();

            _sCpGuid = sCpGuid;
            _sE2UK = sE2uk;
            _sServiceGuid = sServiceGuid;
            _iProfileVersion = iProfileVersion;
            _iMediaFilesVersion = iMediaFilesVersion;
            _iCaptionsVersion = iCaptionsVersion;
            _sClientVersion = oExecAssemblyName.Version.ToString(4);
            _sClientType = oExecAssemblyName.Name;
            _sSessionToken = "";
            _dSessionTimestamp = DateTime.MinValue;
            _iUserServiceVersion = iUserServiceVersion;
        }
        /// <summary>
        /// A request with only the command and client GUID (no member, service or session).
        /// </summary>
        public CRequestServiceMessage(EMail2Service eCommand, string sCpGuid)
            : this(eCommand, sCpGuid, "", "", 0, 0, 0, 0)
        {
        }
        /// <summary>
        /// A request of a member before a session is known: no token, no versions.
        /// </summary>
        public CRequestServiceMessage(EMail2Service eCommand, string sCpGuid, string sE2uk,
            string sServiceGuid, string sClientType, string sClientVersion)
            : this(eCommand, sCpGuid, sE2uk, sServiceGuid, sClientType, sClientVersion, "", 0, 0, 0, 0, null)
        {
        }
        /// <summary>
        /// Client type and version come from the caller, and the session timestamp starts at the
        /// current local time. The version arguments come in the order profile, media files,
        /// captions, user service.
        /// </summary>
        public CRequestServiceMessage(EMail2Service eCommand, string sCpGuid, 
            string sE2uk, string sServiceGuid, string sClientType, string sClientVersion, string sSessionToken,
            int iProfileVersion, int iMediaFilesVersion, int iCaptionsVersion, int iUserServiceVersion, 
            string sLastSentItemID) : base(eCommand)
        {
            _sCpGuid = sCpGuid;
            _sE2UK = sE2uk;
            _sServiceGuid = sServiceGuid;
            _iProfileVersion = iProfileVersion;
            _iMediaFilesVersion = iMediaFilesVersion;
            _iCaptionsVersion = iCaptionsVersion;
            _sClientVersion = sClientVersion;
            _sClientType = sClientType;
            _sSessionToken = sSessionToken;
            _dSessionTimestamp = DateTime.Now;
            _iUserServiceVersion = iUserServiceVersion;
            _sLastSentItemGUID = sLastSentItemID;
        }

        /// <summary>
        /// Uses the parameterless base constructor, then the envelope Decode, which reads the
        /// header through this class's GetHeaderInfo and runs its ValidateMessage, so invalid input
        /// throws from here. _dSessionTimestamp is not decoded and stays DateTime.MinValue.
        /// </summary>
        public CRequestServiceMessage(string sRawMessage)
        {
            Decode(sRawMessage);
        }

        //*** Properties ***
        public string cpGuid
        {
            get
            {
                return _sCpGuid;
            }
        }
        public string e2UK
        {
            get
            {
                return _sE2UK;
            }
        }
        public string serviceGuid
        {
            get
            {
                return _sServiceGuid;
            }
        }
        public int profileVersion
        {
            get
            {
                return _iProfileVersion;
            }
            set
            {
                _iProfileVersion = value;
            }
        }
        public int mediaFilesVersion
        {
            get
            {
                return _iMediaFilesVersion;
            }
            set
            {
                _iMediaFilesVersion = value;
            }
        }
        public int captionsVersion
        {
            get
            {
                return _iCaptionsVersion;
            }
            set
            {
                _iCaptionsVersion = value;
            }
        }
        public int userServiceVersion
        {
            get
            {
                return _iUserServiceVersion;
            }
            set
            {
                _iUserServiceVersion = value;
            }
        }
        public string clientVersion
        {
            get
            {
                return _sClientVersion;
            }
        }
        public string clientType
        {
            get
            {
                return _sClientType;
            }
        }
        public string sessionToken
        {
            get
            {
                return _sSessionToken;
            }
            set
            {
                // Setting the token through this property restarts the session clock;
                // UpdateSessionToken changes the token without doing so.
                _sSessionToken = value;
                _dSessionTimestamp = DateTime.Now;
            }
        }
        public DateTime sessionTimestamp
        {
            get
            {
                return _dSessionTimestamp;
            }
        }

        public TimeSpan sessionUptime
        {
            get
            {
                // Local time elapsed since the timestamp was last set; for example, a timestamp of
                // 10:00 read at 10:15 gives 15 minutes.
                return DateTime.Now - _dSessionTimestamp;
            }
        }


        /// <summary>
        /// The parameter order is profile, captions, media files, which differs from the
        /// constructors' order of profile, media files, captions.
        /// </summary>
        public void UpdateServiceVersions(int iProfileVersion, int iCaptionsVersion, int iMediaFilesVersion)
        {
            this._iProfileVersion = iProfileVersion;
            this._iMediaFilesVersion = iMediaFilesVersion;
            this._iCaptionsVersion = iCaptionsVersion;

        }

        /// <summary>
        /// Appended after the base elements in this order; session-token is written even when the
        /// token is empty.
        /// </summary>
        protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
        {
            base.AddHeaderInfo(xmlHeader, xmlDoc);

            XmlElement xmlElement = xmlDoc.CreateElement("cp-guid");
            XmlText xmlText = xmlDoc.CreateTextNode(_sCpGuid);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("e2uk");
            xmlText = xmlDoc.CreateTextNode(_sE2UK);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("serviceguid");
            xmlText = xmlDoc.CreateTextNode(_sServiceGuid);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("profile-version");
            xmlText = xmlDoc.CreateTextNode(_iProfileVersion.ToString());
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("mediafiles-version");
            xmlText = xmlDoc.CreateTextNode(_iMediaFilesVersion.ToString());
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("captions-version");
            xmlText = xmlDoc.CreateTextNode(_iCaptionsVersion.ToString());
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("userservice-version");
            xmlText = xmlDoc.CreateTextNode(_iUserServiceVersion.ToString());
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);


            xmlElement = xmlDoc.CreateElement("client-type");
            xmlText = xmlDoc.CreateTextNode(_sClientType);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("client-version");
            xmlText = xmlDoc.CreateTextNode(_sClientVersion);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("session-token");
            xmlText = xmlDoc.CreateTextNode(_sSessionToken);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);
        }

        protected override void GetHeaderInfo(XmlNode oHeader)
        {
            base.GetHeaderInfo(oHeader);

            _sCpGuid = GetValue(oHeader, "cp-guid");
            _sE2UK = GetValue(oHeader, "e2uk");
            _sServiceGuid = GetValue(oHeader, "serviceGuid");
            _iProfileVersion = GetValueAsInt(oHeader, "profile-version");
            _iMediaFilesVersion = GetValueAsInt(oHeader, "mediafiles-version");
            _iCaptionsVersion = GetValueAsInt(oHeader, "captions-version");
            _sClientType = GetValue(oHeader, "client-type");
            _sClientVersion = GetValue(oHeader, "client-version");
            _sSessionToken = GetValue(oHeader, "session-token");
            _iUserServiceVersion = GetValueAsInt(oHeader, "userService-version");
            
            // A user service version below 1, for example 0 or -2, is raised to 1, so a decoded
            // request reports at least 1.
            if (_iUserServiceVersion < 1)
                _iUserServiceVersion = 1;
        }

        /// <summary>
        /// Called at the end of Decode, after the header and payload are in place. e2UK is required
        /// unless the command is e2sNull or one of the listed activate, register, confirm, resend
        /// or current-service commands. cpGuid, serviceGuid, clientType and clientVersion are
        /// required for every command.
        /// </summary>
        protected override void ValidateMessage()
        {
            string sError = "Message format not recognized.";

            // Check required fields if they are set
            if (this.command != EMail2Service.e2sSvcActivate &&
                this._eCommand != EMail2Service.e2sNull &&
                this._eCommand != EMail2Service.e2sSvcRegister &&
                this._eCommand != EMail2Service.e2sSvcConfirmRegistration &&
                this._eCommand != EMail2Service.e2sSvcResendRegConfirmation &&
                this._eCommand != EMail2Service.e2sSvcGetCurrentService)
            {
                if (_sE2UK == null || _sE2UK.Length == 0)
                {
                    // The log entry names the missing field, while the thrown Exception carries
                    // only the generic text.
                    CLog.Log(sError + " e2UK is missing");
                    throw new Exception(sError);
                }
            }
            if (_sCpGuid == null || _sCpGuid.Length == 0)
            {
                CLog.Log(sError + " cpGUID is missing");
                throw new Exception(sError);
            }
            if (_sServiceGuid == null || _sServiceGuid.Length == 0)
            {
                CLog.Log(sError + " serviceGUID is missing");
                throw new Exception(sError);
            }
            if (_sClientType == null || _sClientType.Length == 0)
            {
                CLog.Log(sError + " clientType is missing");
                throw new Exception(sError);
            }
            if (_sClientVersion == null || _sClientVersion.Length == 0)
            {
                CLog.Log(sError + " clientVersion is missing");
                throw new Exception(sError);
            }
        }

        /// <summary>
        /// Replaces the token without touching _dSessionTimestamp, so sessionUptime keeps counting
        /// from the earlier time.
        /// </summary>
        public void UpdateSessionToken(string sessionToken)
        {
            _sSessionToken = sessionToken;
        }
    }


    /// <summary>
    /// A service response carrying an error code and description, the code that held before its
    /// last change, a toolbar version string and a session token.
    /// </summary>
    public class CResponseServiceMessage : CServiceMessage
    {
        //*** Properties ***
        private int _iErrCode;
        private string _sErrDesc;

        private string _sCurToolbarVer;
        private string _sSessionToken;

        /// <summary>
        /// Holds the constructor's code until errCode is first set, then the value that each set
        /// replaces.
        /// </summary>
        private int _iOriginalErrCode;
        private Version _currToolbarVersion;
        //*** Constructors ***
        // Used to send response to app instances
        public CResponseServiceMessage(EMail2Service eCommand, string sCurToolVer) : base(eCommand)
        {
            _iErrCode = 0;
            _sErrDesc = "";
            _sCurToolbarVer = sCurToolVer;
            _sSessionToken = "";
            _iOriginalErrCode = 0;
            _currToolbarVersion = null;
        }

        /// <summary>
        /// Of the constructors that build a response for sending, this is the only one that sets a
        /// session token or lastSentItemGUID.
        /// </summary>
        public CResponseServiceMessage(EMail2Service eCommand, string sCurToolVer, string sSessionToken, string sLastMsgGuid)
            : base(eCommand)
        {
            _iErrCode = 0;
            _sErrDesc = "";
            _sCurToolbarVer = sCurToolVer;
            _sSessionToken = sSessionToken;
            _iOriginalErrCode = 0;
            _currToolbarVersion = null;

            _sLastSentItemGUID = sLastMsgGuid;
        }

        public CResponseServiceMessage(EMail2Service eCommand, int iErrCode, string sErrDesc, string sCurToolVer) : base(eCommand)
        {
            _iErrCode = iErrCode;
            _sErrDesc = sErrDesc;
            _sCurToolbarVer = sCurToolVer;
            _sSessionToken = "";
            _iOriginalErrCode = iErrCode;
            _currToolbarVersion = null;
        }

        /// <summary>
        /// The body runs after the base constructor has decoded the header through this class's
        /// GetHeaderInfo, so it must reset only the cached Version and leave the decoded fields
        /// alone.
        /// </summary>
        public CResponseServiceMessage(string sRawMessage) : base(sRawMessage)
        {
            _currToolbarVersion = null;
        }

        public CResponseServiceMessage(EMail2Service eCommand, string sRawData, int iErrCode, string sErrDesc, string sCurToolVer) : base(eCommand, sRawData)
        {
            _iErrCode = iErrCode;
            _sErrDesc = sErrDesc;
            _sCurToolbarVer = sCurToolVer;
            _sSessionToken = "";
            _iOriginalErrCode = iErrCode;
            _currToolbarVersion = null;
        }

        public int errCode
        {
            get
            {
                return _iErrCode;
            }
            set
            {
                // Keeps the value being replaced. For example, a response built with code 5 and
                // then set to 0 reports errCode 0 and originalErrCode 5, and a further set to 7
                // makes originalErrCode 0.
                _iOriginalErrCode = _iErrCode;
                _iErrCode = value;
            }
        }
        public string errDesc
        {
            get
            {
                return _sErrDesc;
            }
        }
        
        public int originalErrCode
        {
            get
            {
                return _iOriginalErrCode;
            }
        }
        public string sessionToken
        {
            get
            {
                return _sSessionToken;
            }
        }
        public string currentToolbarVersionStr
        {
            get
            {
                return _sCurToolbarVer;
            }
        }
        public Version currentToolbarVersion
        {
            get
            {
                // Parsed on first use and cached. A parse failure is logged and null returned, and
                // because the cache stays null the parse is retried on the next read.
                // System.Version accepts two to four numeric parts, such as 2.1 or 2.1.0.5.
                if (_currToolbarVersion == null && !String.IsNullOrEmpty(_sCurToolbarVer))
                {
                    try
                    {
                        _currToolbarVersion = new Version(_sCurToolbarVer);
                    }
                    catch(Exception ex)
                    {
                        CLog.Log(ex);
                    }
                }

                return _currToolbarVersion;
            }
        }

        protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
        {
            base.AddHeaderInfo(xmlHeader, xmlDoc);

            // Add elements common for all response messages
            XmlElement xmlElement = xmlDoc.CreateElement("err-code");
            XmlText xmlText = xmlDoc.CreateTextNode(_iErrCode.ToString());
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("err-desc");
            xmlText = xmlDoc.CreateTextNode(_sErrDesc);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("current-toolbar-version");
            xmlText = xmlDoc.CreateTextNode(_sCurToolbarVer);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("original-err-code");
            xmlText = xmlDoc.CreateTextNode(_iOriginalErrCode.ToString());
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            xmlElement = xmlDoc.CreateElement("session-token");
            xmlText = xmlDoc.CreateTextNode(_sSessionToken);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);
        }

        protected override void GetHeaderInfo(XmlNode oHeader)
        {
            base.GetHeaderInfo(oHeader);

            string sErrCode = GetValue(oHeader, "err-code");
            
            // An empty err-code gives 0, while non-numeric text makes Convert.ToInt32 throw, which
            // aborts Decode.
            if (sErrCode.Length > 0)
                _iErrCode = Convert.ToInt32(sErrCode);
            else
                _iErrCode = 0;

            sErrCode = GetValue(oHeader, "original-err-code");

            if (sErrCode.Length > 0)
                _iOriginalErrCode = Convert.ToInt32(sErrCode);
            else
                _iOriginalErrCode = 0;


            _sCurToolbarVer = GetValue(oHeader, "current-toolbar-version");
            _sErrDesc = GetValue(oHeader, "err-desc");
            _sSessionToken = GetValue(oHeader, "session-token");
        }
    }

    /// <summary>
    /// A request that adds only a cp-guid header element to the base fields.
    /// </summary>
    public class CRequestAuthMessage : CServiceMessage
    {
        //*** Properties ***
        private string _sCpGuid;

        public CRequestAuthMessage(EMail2Service eCommand, string sCpGuid) : base(eCommand)
        {
            _sCpGuid = sCpGuid;
        }

        public CRequestAuthMessage(string sRawMessage)
        {
            Decode(sRawMessage);
        }
        
        public CRequestAuthMessage(EMail2Service eCommand, string sRawData, string sCpGuid) : base(eCommand, sRawData)
        {
            _sCpGuid = sCpGuid;
        }

        //*** Properties ***
        public string cpGuid
        {
            get
            {
                return _sCpGuid;
            }
        }


        protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
        {
            base.AddHeaderInfo(xmlHeader, xmlDoc);

            // Add CP GUID
            XmlElement xmlElement = xmlDoc.CreateElement("cp-guid");
            XmlText xmlText = xmlDoc.CreateTextNode(_sCpGuid);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);
        }
        protected override void GetHeaderInfo(XmlNode oHeader)
        {
            base.GetHeaderInfo(oHeader);
            _sCpGuid = GetValue(oHeader, "cp-guid");
        }
        /// <summary>
        /// Left empty, so decoding accepts a message without cp-guid.
        /// </summary>
        protected override void ValidateMessage()
        {
        }

    }
}
