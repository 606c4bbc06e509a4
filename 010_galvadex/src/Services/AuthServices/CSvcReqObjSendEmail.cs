/*
 * Defines the sendemail request, whose payload describes one outgoing message: sender, recipient
 * lists, subject, text and HTML bodies, SMTP server, attachment names, and flags and identifiers
 * for SSI, PEN and secure-message handling. Two values are stored in one form and exposed in
 * another. The email format enum is mirrored by a string property converted through CEnumHelper,
 * and the basic send mode is an int with a read-only enum view. The request object passes the
 * sendemail command string, token and timestamp to the CSvcReqObj base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;
using galvadex.Utils;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataSendEmail : CSvcReqData
    {
        private string _sFrom;
        private string _sFromName;
        /// <summary>
        /// The to, cc and bcc recipients are each held as a single string rather than a list, so
        /// any separator convention is set by the code that fills and reads them.
        /// </summary>
        private string _sToList;
        private string _sCCList;
        private string _sBCCList;
        private string _sBodyText;
        private string _sBodyHTML;
        private string _sSubject;
        private string _sSMTPServer;
        [JsonIgnore]
        private EMail2Format _e2Format;
        /// <summary>
        /// Starts null because the constructor creates no list, so a list must be assigned before
        /// any names are added.
        /// </summary>
        private List<string> _oAttachmentNames;
        private bool _bOnBehalf;
        private string _sSSIVersion;
        private string _sSSIClientID;
        private string _sSSIBroadcastID;
        private bool _bUseSSI;
        private string _sSenderEmail;
        private string _sDNREmail;
        private string _sPENurl;
        private bool _bHasVideo;
        private string _sPenGuid;
        /// <summary>
        /// The raw int behind both sendBasicMode and the cast view sendBasicModeObj.
        /// </summary>
        private int _iSendBasicMode;
        private string _sSecureMsgGuid;

        public CSvcReqDataSendEmail()
            : base()
        {
            // Explicit, although an int field already defaults to 0; a new payload's
            // sendBasicModeObj is therefore the basicMode value numbered 0.
            _iSendBasicMode = 0;
        }
        public string from
        {
            get { return _sFrom; }
            set { _sFrom = value; }
        }
        public string fromName
        {
            get { return _sFromName; }
            set { _sFromName = value; }
        }
        public string toList
        {
            get { return _sToList; }
            set { _sToList = value; }
        }
        public string ccList
        {
            get { return _sCCList; }
            set { _sCCList = value; }
        }
        public string bccList
        {
            get { return _sBCCList; }
            set { _sBCCList = value; }
        }
        public string bodyText
        {
            get { return _sBodyText; }
            set { _sBodyText = value; }
        }
        public string bodyHTML
        {
            get { return _sBodyHTML; }
            set { _sBodyHTML = value; }
        }
        public string subject
        {
            get { return _sSubject; }
            set { _sSubject = value; }
        }
        public string smtpServer
        {
            get { return _sSMTPServer; }
            set { _sSMTPServer = value; }
        }

        public EMail2Format e2Format
        {
            get { return _e2Format; }
            set { _e2Format = value; }
        }
        /// <summary>
        /// A string view of _e2Format. Reading converts the enum with CEnumHelper.FormatToString,
        /// and writing parses the text back with CEnumHelper.StringToFormat, so this property and
        /// e2Format always read and write the one stored field.
        /// </summary>
        public string _e2FormatStr
        {
            get { return CEnumHelper.FormatToString(_e2Format); }
            set { _e2Format = CEnumHelper.StringToFormat(value); }
        }
        public List<string> attachmentNames
        {
            get { return _oAttachmentNames; }
            set { _oAttachmentNames = value; }
        }
        public bool onBehalf
        {
            get { return _bOnBehalf; }
            set { _bOnBehalf = value; }
        }
        public string ssiVersion
        {
            get { return _sSSIVersion; }
            set { _sSSIVersion = value; }
        }
        public string ssiClientID
        {
            get { return _sSSIClientID; }
            set { _sSSIClientID = value; }
        }
        public string ssiBroadcastID
        {
            get { return _sSSIBroadcastID; }
            set { _sSSIBroadcastID = value; }
        }
        public bool useSSI
        {
            get { return _bUseSSI; }
            set { _bUseSSI = value; }
        }
        public string senderEmail
        {
            get { return _sSenderEmail; }
            set { _sSenderEmail = value; }
        }
        public string dnrEmail
        {
            get { return _sDNREmail; }
            set { _sDNREmail = value; }
        }
        public string penUrl
        {
            get { return _sPENurl; }
            set { _sPENurl = value; }
        }
        public bool hasVideo
        {
            get { return _bHasVideo; }
            set { _bHasVideo = value; }
        }
        public string penGuid
        {
            get { return _sPenGuid; }
            set { _sPenGuid = value; }
        }
        public int sendBasicMode
        {
            get { return _iSendBasicMode; }
            set { _iSendBasicMode = value; }
        }
        /// <summary>
        /// Excluded from JSON by the attribute. The cast does not check range, so a sendBasicMode
        /// such as 7 with no matching basicMode member still yields a basicMode value of 7.
        /// </summary>
        [JsonIgnore]
        public basicMode sendBasicModeObj
        {
            get { return (basicMode)_iSendBasicMode; }
        }
        public string secureMsgGuid
        {
            get { return _sSecureMsgGuid; }
            set { _sSecureMsgGuid = value; }
        }
    }

    /// <summary>
    /// A request to send an email
    /// </summary>
    public class CSvcReqObjSendEmail : CSvcReqObj
    {
        /// <summary>
        /// Null after the parameterless constructor. The two-argument constructor creates a payload
        /// with sendBasicMode 0, both bools false, and the strings and attachment list null.
        /// </summary>
        protected CSvcReqDataSendEmail _oData;

        public static string commandStr
        {
            get { return "sendemail"; }
        }

        public CSvcReqObjSendEmail()
            : base()
        {
        }

        public CSvcReqObjSendEmail(string sToken, DateTime dtTimeStamp)
            : base(commandStr, sToken, dtTimeStamp)
        {
            _oData = new CSvcReqDataSendEmail();
        }

        public CSvcReqDataSendEmail data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}
