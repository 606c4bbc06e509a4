/*
 * Represents one secure message and handles its signature block: the text between a begin marker
 * and an end marker that carries an encrypted status code plus an encoded message key.
 * CreateSignature builds that block, FindEmail2Item decodes the last one in a body into a new
 * item, RemoveSignature strips or disables it, and UpdateSignature swaps it for a freshly built
 * one. Items made from stored data carry recipients, dates and options, with status codes turned
 * into enums by StringToStatus, StringToStatus2 and StringToFormat. The key text is parsed into a
 * CMessageKey only on first use of e2K and then cached.
 */
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using NLog;
using System;
using System.Collections.Generic;

namespace galvadex.Client.COMAddin.OL.Legacy.Messaging {

	public class CMail2Item {
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
		public const string MESSAGE_KEY_START = "--------------- BEGIN GALVADEX SIGNATURE ---------------";
		public const string MESSAGE_KEY_END = "--------------- END GALVADEX SIGNATURE ---------------";
		private const string STR_BODY_CLOSE_TAG = "</str-body>";
		private const string STR_BODY_OPEN_TAG = "<str-body>";
		//========== PRIVATE MEMBERS ================== 
		private string _sMessageGuid;
		/// <summary>
		/// Encoded message key text; e2K parses it into _mkE2K on first access.
		/// </summary>
		private string _sE2K;
		private string _sSubject;
		private System.DateTime _dSentDate;
		private string _sSummary;
		private int _iBodyLength;
		private string _sAttachments;
		private EMail2Status _eStatus;
		private EMail2Status2 _eStatus2;
		private EMail2Format _eFormat;
		private string _sData;
		private string _sEmailTo;
		/// <summary>
		/// -1 means no stored id, so msgID falls back to the id inside the decoded key.
		/// </summary>
		private int _iMsgID;
		private string _sTo;
		private string _sCC;
		private string _sBCC;
        private string _sFrom;
        private System.Nullable<System.DateTime> _dRecalledDate;
        private System.Nullable<System.DateTime> _dExpiryDate;
		private CMailOptions _oMailOptions;
		private CMessageKey _mkE2K;
		private int _iParentMsgId;
		private int _iForwardFromId;
		private int _iUserServiceId;
		private string _sPassword;
		//========== CONSTRUCTORS ================== 
        public CMail2Item(string sE2K, EMail2Status eStatus, string sEmailTo) {
			_iMsgID = -1;
			_sE2K = sE2K;
			_eStatus = eStatus;
			_sEmailTo = sEmailTo;
            _sFrom = "";
		}
        //----------------------------------------------------------------------
        public CMail2Item(int iMsgID, string sMessageGuid, System.DateTime dSentDate, string sSubject, string sSummary, int iBodyLength, string sAttachments, string sStatus, string sStatus2, string sFormat, string sE2K, string sEmailTo, string sFrom, int iParentMsgId, int iForwardFromId, int iUserServiceId, string sTo, string sCC, string sBCC, string sData, string sMsgPass, System.Nullable<System.DateTime> dRecalledDate, System.Nullable<System.DateTime> dExpiryDate) {
			// Builds an item from stored fields; sStatus and sStatus2 must not be null because the
			// code converters call ToUpper on them, and mail options stay null in this overload.
			_iMsgID = iMsgID;
			_sMessageGuid = sMessageGuid;
			_dSentDate = dSentDate;
            _dRecalledDate = dRecalledDate;
			_sSubject = sSubject;
			_sSummary = sSummary;
			_iBodyLength = iBodyLength;
			_sAttachments = sAttachments;
			_eStatus = StringToStatus(sStatus);
            _eStatus2 = StringToStatus2(sStatus2);
			_eFormat = StringToFormat(sFormat);
			_sData = sData;
			_sE2K = sE2K;
			_sEmailTo = sEmailTo;
			_iParentMsgId = iParentMsgId;
			_iForwardFromId = iForwardFromId;
			_iUserServiceId = iUserServiceId;
			_sTo = sTo;
			_sCC = sCC;
			_sBCC = sBCC;
			_oMailOptions = null;
			_sFrom = sFrom;
			_sPassword = sMsgPass;
            _dExpiryDate = dExpiryDate;
		}
        //----------------------------------------------------------------------
        public CMail2Item(int iMsgID, string sMessageGuid, System.DateTime dSentDate, string sSubject, string sSummary, int iBodyLength, string sAttachments, string sStatus, string sStatus2, string sFormat, string sE2K, string sEmailTo, string sFrom, int iParentMsgId, int iForwardFromId, int iUserServiceId, string sTo, string sCC, string sBCC, string sData, string sMsgPass, CMailOptions oMailOptions, System.Nullable<System.DateTime> dRecalledDate, System.Nullable<System.DateTime> dExpiryDate) {
			// Same as the overload above, but it also keeps the given mail options.
			_iMsgID = iMsgID;
			_sMessageGuid = sMessageGuid;
			_dSentDate = dSentDate;
            _dRecalledDate = dRecalledDate;
			_sSubject = sSubject;
			_sSummary = sSummary;
			_iBodyLength = iBodyLength;
			_sAttachments = sAttachments;
			_eStatus = StringToStatus(sStatus);
            _eStatus2 = StringToStatus2(sStatus2);
			_eFormat = StringToFormat(sFormat);
			_sData = sData;
			_sE2K = sE2K;
			_sEmailTo = sEmailTo;
			_iParentMsgId = iParentMsgId;
			_iForwardFromId = iForwardFromId;
			_iUserServiceId = iUserServiceId;
			_sTo = sTo;
			_sCC = sCC;
			_sBCC = sBCC;
			_oMailOptions = oMailOptions;
			_sFrom = sFrom;
			_sPassword = sMsgPass;
            _dExpiryDate = dExpiryDate;
		}
		//========== PUBLIC PROPERTIES ==================
        public EMail2Status status {
            get { return _eStatus;}
			set { _eStatus = value; }
		}
        public EMail2Status2 status2 {
            get { return _eStatus2;}
			set { _eStatus2 = value; }
		}
        public string status2Str {
			// Converts the current status2 on each read, so setting status2 changes this text too.
			get { return Status2ToString(status2); }
		}
		public EMail2Format format {
            get { return _eFormat;}
			set { _eFormat = value; }
		}
		public string formatStr {
			get { return FormatToString(format); }
		}
		public string e2kStr {
			get { return _sE2K; }
		}
		public string signature {
			// Built from the raw key text as passed in, while UpdateSignature re-encodes the
			// parsed key through GetE2K.
			get { return CreateSignature(_sE2K, _eStatus); }
		}
		public CMessageKey e2K {
			get {
				// Parsed once and cached; _sE2K is only assigned in constructors, so the cached
				// key always matches it.
				if ((_mkE2K == null)) {
					_mkE2K = new CMessageKey(_sE2K);
				}
				return _mkE2K;
			}
		}
		public int msgID {
			get {
				// A stored id wins; for items built by the three-argument constructor the id comes
				// from the key, so parsing happens here if e2K was not yet used.
				if (_iMsgID != -1) {
					return _iMsgID;
				}
				else {
					return e2K.mailID;
				}
			}
		}
		public string msgGuid {
			get { return _sMessageGuid; }
		}
		public string from {
            get
            {
                // A non-empty stored sender wins; otherwise the sender is read from the str-from
                // key of the encoded data.
                if (_sFrom != null && _sFrom.Length > 0)
                {
                    return _sFrom;
                }
                else
                {
                    // Null or empty data, and any failure while parsing it, give an empty string
                    // rather than an exception.
                    try
                    {
                        if (_sData == null || _sData.Length < 1)
                            return string.Empty;
                        CEncoding oData = new CEncoding(_sData);
                        if (oData == null)
                        {
                            return string.Empty;
                        }
                        else
                        {
                            return oData.GetValue("str-from");
                        }
                    }
                    catch (Exception)
                    {
                        return string.Empty;
                    }
                }
            }	
		}
		public string subject {
			get { return _sSubject; }
		}
        public System.DateTime sentDate {
            get { return _dSentDate;}
		}
        public System.Nullable<System.DateTime> recalledDate {
            get { return _dRecalledDate; }
        }
        public System.Nullable<System.DateTime> expiryDate {
            get { return _dExpiryDate; }
        }
        public string summary {
            get { return _sSummary;}
		}
		public int bodyLength {
			get { return _iBodyLength; }
		}
		public string attachments {
			get { return _sAttachments; }
		}
        [Obsolete("Don't use this. We need to remove it.")]
        public string emailTo {
            get { return _sEmailTo;}
		}
		public int originalMsgId {
			get {
				// Parent id first, then the forwarded-from id, with -1 when neither is positive;
				// for example parent 0 and forward 12 give 12.
				if (_iParentMsgId > 0) {
					return _iParentMsgId;
				}
				else if (_iForwardFromId > 0) {
					return _iForwardFromId;
				}
				return -1;
			}
		}
		public int parentMsgId {
			get { return _iParentMsgId; }
		}
		public int forwardedMsgId {
			get { return _iForwardFromId; }
		}
		public int userServiceId {
			get { return _iUserServiceId; }
		}
		public string to {
			get {
				// Normalizes a local copy with StandardizeList, leaving the field untouched, then
				// trims trailing ';' characters from the result.
				string sList = _sTo;
				CUtils.StandardizeList(ref sList);
				return sList.TrimEnd(';');
			}
		}
        public List<string> toList {
			get { return CUtils.GetUniqueEmails(to); }
		}
		public string cc {
			get {
				string sList = _sCC;
				CUtils.StandardizeList(ref sList);
                return sList.TrimEnd(';');
			}
		}
		public List<string> ccList {
			get { return CUtils.GetUniqueEmails(cc); }
		}
		public string bcc {
			get {
				string sList = _sBCC;
				CUtils.StandardizeList(ref sList);
                return sList.TrimEnd(';');
			}
		}
        public List<string> bccList {
			get { return CUtils.GetUniqueEmails(bcc); }
		}
		public string password {
			get { return _sPassword; }
			set { _sPassword = value; }
		}
		public string allRecipients {
			// Joins to, cc and bcc, turns every ';' into ", " and drops empty entries. For
			// example, to "a@x" and cc "b@x" with an empty bcc give "a@x, b@x".
			get { return string.Join(", ", (to + ';' + cc + ';' + bcc).Replace(';', ',').Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)); }
		}
		public int recipientCount {
			get {
				// Counts comma-separated entries in allRecipients; with three addresses that
				// string holds two commas and the count is 3.
				string[] arrRecipients = allRecipients.Split(',');
				if (arrRecipients == null || arrRecipients.Length < 1) {
					return -1;
				}
				else {
					return arrRecipients.Length;
				}
			}
		}
        public List<string> uniqueRecipientList
        {
            // Merges the three per-field lists into one list through GetUniqueEmails.
            get { return CUtils.GetUniqueEmails(toList, ccList, bccList); }
		}
		public CMailOptions mailOptions {
			get { return _oMailOptions; }
		}
		public string data {
			get { return _sData; }
		}
		public string body {
			get {
				// The data is parsed again on every read; empty data returns empty without
				// parsing.
				if (_sData == string.Empty) {
					return string.Empty;
				}
				CEncoding oData = new CEncoding(_sData);
				return oData.GetValue("str-body");
			}
		}
		public string bodyHTMLSafe {
			get {
				if (_sData == string.Empty) {
					return string.Empty;
				}
				string sHTML = body;
				if (sHTML != null && sHTML != string.Empty) {
					// Adds a target attribute to each link, once for HTML-escaped anchor text and
					// once for raw anchors, so both stored forms are covered.
					sHTML = sHTML.Replace("&lt;a href=", "&lt;a target=&quot;_new&quot; href=");
					sHTML = sHTML.Replace("<a href=", "<a target='_new' href=");
				}
				return sHTML;
			}
		}
		//========== PUBLIC METHODS ==================
		public bool ContainsRecipient(string sRecipient) {
			// Each entry is trimmed, because allRecipients joins with ", ", and is then compared
			// exactly, so matching is case-sensitive.
			string[] arrRecipients = allRecipients.Split(',');
			if (arrRecipients == null || arrRecipients.Length < 1) {
				return false;
			}
			foreach (string sValue in arrRecipients) {
				if (sValue.Trim() == sRecipient) {
					return true;
				}
			}
			return false;
		}
		//----------------------------------------------------------------------
		public string UpdateSignature(string sSource)
		{
			// Works on the last start marker; the result is empty when there is no start marker or
			// no end marker after it.
			int iStartIndex = sSource.LastIndexOf(MESSAGE_KEY_START);
			if (iStartIndex < 0)
			{
				return string.Empty;
			}
			// The end marker is searched for from four characters past the end of the start
			// marker.
			int iEndIndex = sSource.IndexOf(MESSAGE_KEY_END, iStartIndex + MESSAGE_KEY_START.Length + 4);
			if (iEndIndex < 0)
			{
				return string.Empty;
			}
			// Cuts out the whole old block, both markers included, before building the new one
			// from the current key and status.
			sSource = sSource.Remove(iStartIndex, (iEndIndex - iStartIndex + MESSAGE_KEY_END.Length));

			string str = null;
			// When the remaining text has an opening "<!--", the new signature goes right after
			// its last occurrence (4 is that token's length); otherwise it is appended.
			if (sSource.LastIndexOf("<!--") > -1)
			{
				str = sSource.Insert(sSource.LastIndexOf("<!--") + 4, CreateSignature(e2K.GetE2K(), _eStatus));
			}
			else
			{
				str = sSource + CreateSignature(e2K.GetE2K(), _eStatus);
			}

			return str;  
		}
		//----------------------------------------------------------------------		
		public bool CheckPassword(string sMsgPass) {
            // Compares the stored password hash with a hash of the given password computed with
            // the msgID text, so msgID must resolve to the same id used when the hash was stored.
            return (_sPassword == CCryptoEngine.GeneratePasswordHash(sMsgPass, msgID.ToString()));
		}
		//----------------------------------------------------------------------
		public static CMail2Item FindEmail2Item(string sSource, string sEmailTo) {
			//attempt to decode a secure message signature
			if (!(sSource != null)) return null;
			// Returns null for null or empty input, a missing start or end marker, a payload under
			// three characters, text that fails to decrypt, an unknown status code, or a key
			// missing required values.
			if (sSource == string.Empty) return null;
			if (sSource.Length <= 0) return null;
			// Takes the last start marker and the first end marker after it; the payload is the
			// text between them.
			int iStartIndex = sSource.LastIndexOf(MESSAGE_KEY_START);
			if (iStartIndex < 0) return null;
			iStartIndex = iStartIndex + MESSAGE_KEY_START.Length;
			int iEndIndex = sSource.IndexOf(MESSAGE_KEY_END, iStartIndex);
			if (iEndIndex < 0) return null;
            string sDecrypt;
            string sE2K;
            string sRawData;
			string sTemp = sSource.Substring(iStartIndex, (iEndIndex - iStartIndex));

			// Markup is stripped only when a <BR> tag appears in the payload, in any letter case;
			// payloads without one keep their characters.
			if (sTemp.IndexOf("<BR>", StringComparison.OrdinalIgnoreCase) > -1) {
				System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex("<[^<>]*>");
				if (oRegex.Match(sTemp).Success) {
					sTemp = oRegex.Replace(sTemp, string.Empty);
				}
			}

			// Carriage returns, line feeds and spaces are removed before decryption.
			sRawData = sTemp.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace(" ", string.Empty);
            if (sRawData.Length <= 2) { return null; } // Decoding this string will fail if it doesn't have 3 characters.  Of course its not valid in anycase, so return null

            try {
                sDecrypt = CCryptoEngine.DecryptBase(sRawData);
            } catch (Exception ex) {
                logger.Info(ex);
                return null;
            }
			// The decrypted text starts with the two-letter status code written by
			// CreateSignature; for example, a value starting with MA gives e2sMessageActive, and
			// everything after those two characters is the key text.
			EMail2Status eStatus = CMail2Item.StringToStatus(sDecrypt.Substring(0, 2));
			if (eStatus == EMail2Status.e2sUnknown) return null;
			sE2K = sDecrypt.Substring(2);
			CMail2Item oMail = new CMail2Item(sE2K, eStatus, sEmailTo);
			// Rejects the item when the parsed key's host, its pen guid or the text of either id
			// is empty.
			if (IsEmpty(oMail.e2K.hostUrl) || oMail.e2K == null || 
				IsEmpty(oMail.e2K.mailID.ToString()) || 
				IsEmpty(oMail.e2K.parentMailID.ToString()) ||
				IsEmpty(oMail.e2K.serviceGuid)) {
				return null;
			}

			return oMail;
		}
		//----------------------------------------------------------------------
		protected internal static bool IsEmpty(string sValue) {
			return (sValue == null || sValue.Length == 0);
		}
		public static string RemoveSignature(string sSource) {
			// Full removal is the default mode.
			return CMail2Item.RemoveSignature(sSource, CMail2Item.eRemovalMode.Remove);
		}
		//----------------------------------------------------------------------
		public enum eRemovalMode {
			/// <summary>
			/// Disable keeps the block but breaks its start marker; Remove deletes the whole block.
			/// </summary>
			Disable,
			Remove
		}
		//----------------------------------------------------------------------
		public static string RemoveSignature(string sSource, CMail2Item.eRemovalMode eRemoveMode) {
			// Returns the input unchanged when no usable signature is found or its status or host
			// is missing, but returns null when the payload is under three characters or fails to
			// decrypt.
			if (!(sSource != null)) return sSource;
			if (sSource == string.Empty) return sSource;
			if (sSource.Length <= 0) return sSource;
			int iStartIndex = sSource.LastIndexOf(MESSAGE_KEY_START);
			if (iStartIndex < 0) return sSource;
			int iEndIndex = sSource.IndexOf(MESSAGE_KEY_END, iStartIndex + MESSAGE_KEY_START.Length);
			if (iEndIndex < 0) return sSource;
            string sDecrypt;
            string sE2K;
            string sRawData;

			// Only <br> and <BR> are removed here, unlike the full tag strip in FindEmail2Item,
			// before line breaks and spaces are dropped.
			sRawData = sSource
                .Substring(
                    iStartIndex + MESSAGE_KEY_START.Length, 
                    (iEndIndex - (iStartIndex + MESSAGE_KEY_START.Length)))
                .Replace ("<br>", string.Empty)
                .Replace("<BR>", string.Empty)
				.Replace("\r", string.Empty)
				.Replace("\n", string.Empty)
				.Replace(" ", string.Empty);

            if (sRawData.Length <= 2){
                return null; // Decoding this string will fail if it doesn't have 3 characters.  Of course its not valid in anycase, so return null
            }

            try {
                sDecrypt = CCryptoEngine.DecryptBase(sRawData);
            } catch (Exception ex) {
                logger.Info(ex);
                return null;
            }
			EMail2Status eStatus = CMail2Item.StringToStatus(sDecrypt.Substring(0, 2));
			if (eStatus == EMail2Status.e2sUnknown) return sSource;

			sE2K = sDecrypt.Substring(2);
			CMail2Item oMail = new CMail2Item(sE2K, eStatus, "");
			// A signature is only touched when its key carries a host.
			if (oMail == null || oMail.e2K == null || IsEmpty(oMail.e2K.hostUrl)) {
				return sSource;
			}

			if (eRemoveMode == eRemovalMode.Disable) {
				// Offset 10 falls inside the leading dash run of the start marker; deleting that
				// one dash means the marker text no longer matches, so later searches skip this
				// block.
				return sSource.Remove(iStartIndex + 10, 1);
			}
			// Deletes from the start marker through the last character of the end marker.
			return sSource.Remove(iStartIndex, (iEndIndex + MESSAGE_KEY_END.Length) - iStartIndex);
		}
		//----------------------------------------------------------------------
		public static string CreateSignature(string sE2K, EMail2Status eStatus) {
            // Status code and key are joined, encrypted, formatted by PrettyPrint64 and framed by
            // the markers on their own lines; FindEmail2Item and RemoveSignature read this layout
            // back.
            return 
                MESSAGE_KEY_START + "\r\n" + 
                    CCryptoEngine.PrettyPrint64(CCryptoEngine.EncryptBase(StatusToString(eStatus) + sE2K)) 
                    + "\r\n" + 
                MESSAGE_KEY_END;
		}
		//----------------------------------------------------------------------
		public static string CreateRegKey(string sPenGuid, string sConfirmCode, string sEmail) {
			const string REG_KEY_START = "--------------- BEGIN GALVADEX REG ---------------";
			const string REG_KEY_END = "--------------- END GALVADEX REG ---------------";
			// Joins the three values with commas, then encrypts them and frames them with
			// registration markers in the same layout as a message signature.
			string sRawData = sPenGuid + "," + sConfirmCode + "," + sEmail;
			return REG_KEY_START + "\r\n" + CCryptoEngine.PrettyPrint64(CCryptoEngine.EncryptBase(sRawData)) + "\r\n" + REG_KEY_END;
		}
		//----------------------------------------------------------------------
		public static string StatusToString(EMail2Status eStatus) {
			// These two-letter codes must stay in step with StringToStatus; values outside the
			// listed cases give an empty string.
			switch (eStatus) {
				case EMail2Status.e2sIntroMessage:
					return "IM";
				case EMail2Status.e2sAccessMessage:
					return "AM";
				case EMail2Status.e2sMessageActive:
					return "MA";
				case EMail2Status.e2sMessageBlocked:
					return "MB";
				case EMail2Status.e2sMessageRejected:
					return "MJ";
                case EMail2Status.e2sPreCreate:
                    return "PC";
                case EMail2Status.e2sUploadingAttachments:
                    return "UP";
                case EMail2Status.e2sMessageFrozen:
                    return "MT";
                case EMail2Status.e2sMessageRecalled:
                    return "MR";
                case EMail2Status.e2sUnknown:
					return "UK";
				default:
					return "";
			}
		}
		//----------------------------------------------------------------------
		public static EMail2Status StringToStatus(string sStatusCode) {
			// Case and surrounding spaces are ignored, so " ma" gives e2sMessageActive; unknown
			// codes, including the empty string, give e2sUnknown, and null throws.
			string _sStatusCode = sStatusCode.ToUpper().Trim();
			if (_sStatusCode == "UP") {
				return EMail2Status.e2sUploadingAttachments;
			}
            else if (_sStatusCode == "PC")
            {
                return EMail2Status.e2sPreCreate;
            }
			else if (_sStatusCode == "IM") {
				return EMail2Status.e2sIntroMessage;
			}
			else if (_sStatusCode == "AM") {
				return EMail2Status.e2sAccessMessage;
			}
			else if (_sStatusCode == "MA") {
				return EMail2Status.e2sMessageActive;
			}
			else if (_sStatusCode == "MJ") {
				return EMail2Status.e2sMessageRejected;
			}
			else if (_sStatusCode == "MB") {
				return EMail2Status.e2sMessageBlocked;
			}
            else if (_sStatusCode == "MR")
            {
                return EMail2Status.e2sMessageRecalled;
            }       
			else if (_sStatusCode == "MT") {
				return EMail2Status.e2sMessageFrozen;
			}
			else if (_sStatusCode == "UK") {
				return EMail2Status.e2sUnknown;
			}
			return EMail2Status.e2sUnknown;
		}
		//--------- STATUS2 Methods ---------
		public static string Status2ToString(EMail2Status2 eStatus2)
		{
			switch (eStatus2)
			{
                case EMail2Status2.e2sPreCreate:
                    return "PC";      
                case EMail2Status2.e2sActive:
					return "MA";       
				case EMail2Status2.e2sFrozen:
					return "MT";
                case EMail2Status2.e2sRecalled:
                    return "MR";
                case EMail2Status2.e2sUnknown:
					// e2sUnknown maps to an empty string, which StringToStatus2 turns back into
					// e2sUnknown.
					return "";
				case EMail2Status2.e2sUploadingAttachs:
					return "UP";
				case EMail2Status2.e2sDraft:
					return "DR";
                case EMail2Status2.e2sExpired:
                    return "ME";
                default:
					return "";
			}
		}
		//----------------------------------------------------------------------
		public static EMail2Status2 StringToStatus2(string sStatusCode)
		{
			// Same rules as StringToStatus: case-insensitive and trimmed, unknown codes give
			// e2sUnknown, and null throws.
			string _sStatusCode = sStatusCode.ToUpper().Trim();
            if (_sStatusCode == "PC")
            {
                return EMail2Status2.e2sPreCreate;
            }
			else if (_sStatusCode == "MA")
			{
                return EMail2Status2.e2sActive;	
			}
			else if (_sStatusCode == "MT")
			{
				return EMail2Status2.e2sFrozen;
			}
			else if (_sStatusCode == "MR")
			{
                return EMail2Status2.e2sRecalled;
            }
            else if (_sStatusCode == "UP")
			{
				return EMail2Status2.e2sUploadingAttachs;
			}
			else if (_sStatusCode == "DR")
			{
				return EMail2Status2.e2sDraft;
            }
            else if (_sStatusCode == "ME")
            {
                return EMail2Status2.e2sExpired;
            }
            return EMail2Status2.e2sUnknown;
		}
		//----------------------------------------------------------------------
		public static string FormatToString(EMail2Format eFormat) {
			return CEnumHelper.FormatToString(eFormat);
		}
		//----------------------------------------------------------------------
		public static EMail2Format StringToFormat(string sFormatCode) {
			return CEnumHelper.StringToFormat(sFormatCode);
		}
		//----------------------------------------------------------------------
		public static string NOREPLY_EMAILADDRESS {
			get { return "notification-do-not-reply@securemail.example"; }
		}
		//----------------------------------------------------------------------
		public static string NOTIFICATION_EMAILADDRESSES {
			// Every entry is wrapped by commas, the first and last included, so a lookup can
			// search for a comma-framed value.
			get { return ",notification@securemail.example,notification@pen-securemail.example,notification@n.zendavo.example,notificationsecuremessage@reseller.example,"; }
		}
		//----------------------------------------------------------------------
		public static bool IsNotificationEmailAddress(string sEmail) {
			// Lower-cases the input and searches for it framed by commas, so only a whole entry
			// matches and part of an entry does not; null or empty input returns false.
			if (string.IsNullOrEmpty(sEmail))
				return false;
			else
				return NOTIFICATION_EMAILADDRESSES.Contains("," + sEmail.ToLower() + ",");
		}
	}
}
