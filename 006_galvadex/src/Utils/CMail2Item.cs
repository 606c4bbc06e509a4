/*
 * Represents one E-Message and converts it to and from the encrypted signature block that is
 * embedded in message text. CreateSignature encrypts a two-letter status code followed by the raw
 * message-key text and wraps the result between the start and end markers. FindEmail2Item and
 * RemoveSignature reverse this: they find the last such block, strip line breaks and spaces,
 * decrypt it and split the code from the key, which CMessageKey then parses lazily through e2K.
 * Full instances built from stored fields convert status and format strings into enums, and expose
 * recipients, body and password checks derived from those fields. The static helpers keep the
 * two-letter codes consistent in both directions.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using galvadex.Security;

namespace galvadex.Utils
{
    public class CMail2Item
    {
        #region CONSTS

        /// <summary>
        /// Markers that delimit the signature block; every search uses the last start marker and
        /// the first end marker after it, with case-sensitive matching.
        /// </summary>
        public const string MESSAGE_KEY_START = "--------------- BEGIN GALVADEX SIGNATURE ---------------";
        public const string MESSAGE_KEY_END = "--------------- END GALVADEX SIGNATURE ---------------";

        const string STR_BODY_CLOSE_TAG = "</str-body>";
        const string STR_BODY_OPEN_TAG = "<str-body>";

        #endregion

        #region PRIVATE_DATA

        private string _sMessageGuid;

        /// <summary>
        /// Raw message-key text without the status prefix; it is parsed on demand into _mkE2K and
        /// re-encrypted by the signature property.
        /// </summary>
        private string _sE2K;
        private string _sSubject;
        private string _sSummary;
        private string _sAttachments;
        private string _sData;
        private string _sEmailTo;

        private string _sTo;
        private string _sCC;
        private string _sBCC;
        private string _sFrom;

        /// <summary>
        /// A value of -1 means no stored ID was given, and msgID then falls back to the ID inside
        /// the message key.
        /// </summary>
        private int _iMsgID;
        private int _iBodyLength;

        private int _iParentMsgId;
        private int _iForwardFromId;
        private int _iUserServiceId;

        /// <summary>
        /// Cache for the parsed form of _sE2K, filled on first access through e2K; _sE2K is only
        /// assigned in constructors, so the cache cannot go stale.
        /// </summary>
        private CMessageKey _mkE2K;
        private EMail2Status _eStatus;
        private EMail2Status2 _eStatus2;
        private EMail2Format _eFormat;

        private DateTime _dSentDate;
        private DateTime? _dRecalledDate;
        private DateTime? _dExpiryDate;
        /// <summary>
        /// Stays null unless the constructor that takes options is used.
        /// </summary>
        private CMailOptions _oMailOptions = null;

        /// <summary>
        /// Holds a password hash, which CheckPassword compares against a fresh hash of the
        /// candidate.
        /// </summary>
        private string _sPassword;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Used when a signature has been decoded: only the key, status and recipient are known, so
        /// msgID must come from the key, and from returns empty because there is no encoded data.
        /// </summary>
        public CMail2Item(string sE2K, EMail2Status eStatus, string sEmailTo)
        {
            _iMsgID = -1;

            _sE2K = sE2K;
            _eStatus = eStatus;
            _sEmailTo = sEmailTo;

            _sFrom = string.Empty;
        }

        /// <summary>
        /// Builds an item from stored fields; status, secondary status and format arrive as codes
        /// and are converted here, so an unrecognized status code becomes Unknown and an
        /// unrecognized secondary code becomes Unread. Mail options are left null.
        /// </summary>
        public CMail2Item(int iMsgID, string sMessageGuid, DateTime dSentDate, string sSubject, string sSummary, int iBodyLength, string sAttachments,
                            string sStatus, string sStatus2, string sFormat, string sE2K, string sEmailTo, string sFrom, int iParentMsgId, int iForwardFromId,
                                int iUserServiceId, string sTo, string sCC, string sBCC, string sData, string sMsgPass, DateTime? dRecalledDate, DateTime? dExpiryDate)
        {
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

        /// <summary>
        /// Same as the previous constructor, but keeps the supplied mail options.
        /// </summary>
        public CMail2Item(int iMsgID, string sMessageGuid, DateTime dSentDate, string sSubject, string sSummary, int iBodyLength, string sAttachments,
                            string sStatus, string sStatus2, string sFormat, string sE2K, string sEmailTo, string sFrom, int iParentMsgId, int iForwardFromId,
                                int iUserServiceId, string sTo, string sCC, string sBCC, string sData, string sMsgPass, CMailOptions oMailOptions,
                                    DateTime? dRecalledDate, DateTime? dExpiryDate)
        {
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

        #endregion

        #region PROPERTIES

        public EMail2Status status
        {
            get { return _eStatus; }
            set { _eStatus = value; }
        }

        public EMail2Status2 status2
        {
            get { return _eStatus2; }
            set { _eStatus2 = value; }
        }

        /// <summary>
        /// Converts back to the two-letter code; Unread gives an empty string.
        /// </summary>
        public string status2Str
        {
            get { return Status2ToString(status2); }
        }

        public EMail2Format format
        {
            get { return _eFormat; }
            set { _eFormat = value; }
        }

        public string formatStr
        {
            get { return FormatToString(format); }
        }

        public string e2kStr
        {
            get { return _sE2K; }
        }
        /// <summary>
        /// Rebuilds the full encrypted block from the current key text and status, so changing
        /// status changes the signature.
        /// </summary>
        public string signature
        {
            get { return CreateSignature(_sE2K, _eStatus); }
        }

        /// <summary>
        /// Parses the key text on the first call and reuses the result on later calls.
        /// </summary>
        public CMessageKey e2K
        {
            get
            {
                if (_mkE2K == null)
                    _mkE2K = new CMessageKey(_sE2K);
                return _mkE2K;
            }
        }

        /// <summary>
        /// For a decoded signature the stored ID is -1, so the ID comes from the key; e.g. a key
        /// with mailID 42 gives 42.
        /// </summary>
        public int msgID
        {
            get
            {
                if (_iMsgID != -1)
                    return _iMsgID;
                else
                    return e2K.mailID;
            }
        }

        public string msgGuid
        {
            get
            {
                return _sMessageGuid;
            }
        }
        /// <summary>
        /// Prefers the sender passed at construction; otherwise it reads str-from from the encoded
        /// data, and returns empty when there is no data or decoding throws.
        /// </summary>
        public string from
        {

            get
            {
                if (_sFrom != null && _sFrom.Length > 0)
                    return _sFrom;

                try
                {
                    if (_sData == null || _sData.Length < 1)
                        return string.Empty;

                    CEncoding encData = new CEncoding(_sData);
                    if (encData == null)
                        return string.Empty;

                    return encData.GetValue("str-from");
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        public string subject
        {
            get { return _sSubject; }
        }

        public DateTime sentDate
        {
            get { return _dSentDate; }
        }

        public DateTime? recalledDate
        {
            get { return _dRecalledDate; }
        }

        public DateTime? expiryDate
        {
            get { return _dExpiryDate; }
        }

        public string summary
        {
            get { return _sSummary; }
        }

        public int bodyLength
        {
            get { return _iBodyLength; }
        }

        public string attachments
        {
            get { return _sAttachments; }
        }

        [Obsolete("Don't use this. We need to remove it.")]
        public string emailTo
        {
            get { return _sEmailTo; }
        }

        /// <summary>
        /// The original E-Message if this is a reply or forward, otherwise -1.
        /// </summary>
        public int originalMsgId
        {
            // A reply takes precedence over a forward: parent 7 and forward 12 give 7, parent 0
            // and forward 12 give 12, and when neither is positive the result is -1.
            get
            {
                if (_iParentMsgId > 0)
                    return _iParentMsgId;
                if (_iForwardFromId > 0)
                    return _iForwardFromId;

                return -1;
            }
        }

        /// <summary>
        /// The E-message replied to, when this is a reply to another E-Message.
        /// </summary>
        public int parentMsgId
        {
            get { return _iParentMsgId; }
        }

        /// <summary>
        /// The E-Message forwarded, when this is and forward of another E-Message.
        /// </summary>
        public int forwardedMsgId
        {
            get { return _iForwardFromId; }
        }

        public int userServiceId
        {
            get { return _iUserServiceId; }
        }


        /// <summary>
        /// Normalizes a local copy through CUtils.StandardizeList and drops trailing semicolons, so
        /// the raw field itself is left unchanged.
        /// </summary>
        public string to
        {
            get
            {
                string sTo = _sTo;
                CUtils.StandardizeList(ref sTo);
                return sTo.TrimEnd(';');
            }
        }

        /// <summary>
        /// Deduplicated addresses from the normalized To string; ccList and bccList do the same for
        /// their own fields.
        /// </summary>
        public List<string> toList
        {
            get { return CUtils.GetUniqueEmails(to); }
        }

        public string cc
        {
            get
            {
                string sCc = _sCC;
                CUtils.StandardizeList(ref sCc);
                return sCc.TrimEnd(';');
            }
        }

        public List<string> ccList
        {
            get { return CUtils.GetUniqueEmails(cc); }
        }

        public string bcc
        {
            get
            {
                string sBcc = _sBCC;
                CUtils.StandardizeList(ref sBcc);
                return sBcc.TrimEnd(';');
            }
        }

        public List<string> bccList
        {
            get { return CUtils.GetUniqueEmails(bcc); }
        }

        /// <summary>
        /// The stored password hash for this message.
        /// </summary>
        public string password
        {
            get { return _sPassword; }
            set { _sPassword = value; }
        }

        public string allRecipients
        {
            get
            {
                // The ';' separators become ", " and empty entries are dropped: to "a" and bcc
                // "b", with cc empty, give "a, b".
                string allRec = string.Join(",", (to + ";" + cc + ";" + bcc).Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries));

                allRec = allRec.Replace(",", ", ");

                return allRec;
            }
        }

        public int recipientCount
        {
            get
            {
                // Split never returns an empty array, so the count is at least 1, even when there
                // are no recipients.
                string[] recipients = allRecipients.Split(',');

                if (recipients == null || recipients.Length < 1)
                    return -1;

                return recipients.Length;
            }
        }

        public List<string> uniqueRecipientList
        {
            get { return CUtils.GetUniqueEmails(toList, ccList, bccList); }
        }

        public CMailOptions mailOptions
        {
            get { return _oMailOptions; }
        }

        /// <summary>
        /// The encoded data for this message.
        /// </summary>
        public string data
        {
            get { return _sData; }
        }

        /// <summary>
        /// returns the configured body as written by the sender. This could be HTML or Plain Text formats.
        /// </summary>
        public string body
        {
            // Decodes the stored data on every read and returns the str-body value; nothing is
            // cached, so each access parses the data again.
            get
            {
                if (_sData == string.Empty)
                    return string.Empty;

                string sValue = string.Empty;
                CEncoding encData = new CEncoding(_sData);

                sValue = encData.GetValue("str-body");

                return sValue;
            }
        }

        /// <summary>
        /// Gets the HTML message, parsed for publishing, with links opening in a new window.
        /// </summary>
        public string bodyHTMLSafe
        {
            // The body is sanitized first and the anchor rewrite runs on the result; a parse error
            // is only logged with the message ID, and whatever the parser returned is still used.
            get
            {
                if (_sData == string.Empty)
                    return string.Empty;

                string message = body;

                bool bHadError = false;
                message = CUtils.ParseHTMLMessage(message, out bHadError);
                if (bHadError == true)
                    CLog.Log("Error parsing HTML Message (MsgId: " + msgID + ")");

                if (message != null && message != string.Empty)
                {
                    // Both the escaped and the literal forms of an anchor start are rewritten, so
                    // links open in a new window whether or not the parser left them encoded.
                    message = message.Replace("&lt;a href=", "&lt;a target=&quot;_new&quot; href=");
                    message = message.Replace("<a href=", "<a target='_new' href=");
                }

                return message;
            }
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Compares each comma-separated entry after trimming, exactly and case-sensitively; e.g.
        /// "a, b" splits into "a" and " b", and trimming lets "b" match, but the argument itself is
        /// not trimmed.
        /// </summary>
        public bool ContainsRecipient(string sRecipient)
        {
            var recipients = allRecipients.Split(',');

            if (recipients == null || recipients.Length < 1)
                return false;

            foreach (var recipient in recipients)
            {
                if (recipient.Trim() == sRecipient)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces the last signature block in sSource with one built from the current key and
        /// status, and returns an empty string when no complete block is found.
        /// </summary>
        public string UpdateSignature(string sSource)
        {
            int iMsgKeyStartIndex = sSource.LastIndexOf(MESSAGE_KEY_START);
            if (iMsgKeyStartIndex < 0)
                return string.Empty;

            // The search for the end marker starts four characters past the end of the start
            // marker, so an end marker closer than that is not found.
            int iMsgKeyEndIndex = sSource.IndexOf(MESSAGE_KEY_END, iMsgKeyStartIndex + MESSAGE_KEY_START.Length + 4);
            if (iMsgKeyEndIndex < 0)
                return string.Empty;

            // Removes everything from the start marker through the end of the end marker; e.g. a
            // start at 100 and an end at 300 remove 300 - 100 + end-marker length characters.
            sSource = sSource.Remove(iMsgKeyStartIndex, iMsgKeyEndIndex - iMsgKeyStartIndex + MESSAGE_KEY_END.Length);

            string sNewSignature = null;
            // When the text contains an HTML comment opener, the new block goes right after the
            // last <!--; otherwise it is appended at the end.
            if (sSource.LastIndexOf("<!--") > -1)
                sNewSignature = sSource.Insert(sSource.LastIndexOf("<!--") + 4, CreateSignature(e2K.GetE2K(), _eStatus));
            else
                sNewSignature = sSource + CreateSignature(e2K.GetE2K(), _eStatus);

            return sNewSignature;
        }

        /// <summary>
        /// Hashes the candidate with msgID as the second input, so the result depends on the ID
        /// that msgID resolves, including the key's ID for decoded items.
        /// </summary>
        public bool CheckPassword(string sMsgPass)
        {
            return _sPassword == CCryptoEngine.GeneratePasswordHash(sMsgPass, msgID.ToString());
        }
        #endregion

        #region STATIC_METHODS

        /// <summary>
        /// Returns null when the text is empty, has no complete block, or holds a key that is too
        /// short, cannot be decrypted, has an unknown status code or lacks required key fields;
        /// otherwise it returns an item with ID -1 built from the key.
        /// </summary>
        public static CMail2Item FindEmail2Item(string sSource, string sEmailTo)
        {
            if (sSource == null || sSource == string.Empty || sSource.Length <= 0)
                return null;

            //case sensitive - most langauges preserve case of these keywords
            int iMsgKeyStartIndex = sSource.LastIndexOf(MESSAGE_KEY_START);
            if (iMsgKeyStartIndex < 0)
                return null;

            // Moves past the start marker so that only the text between the markers is extracted.
            iMsgKeyStartIndex += MESSAGE_KEY_START.Length;

            int iMsgKeyEndIndex = sSource.IndexOf(MESSAGE_KEY_END, iMsgKeyStartIndex);
            if (iMsgKeyEndIndex < 0)
                return null;

            //End case sensitive

            string sE2KEnc = sSource.Substring(iMsgKeyStartIndex, iMsgKeyEndIndex - iMsgKeyStartIndex);

            //Remove HTML Tags inside key
            if (sE2KEnc.IndexOf("<BR>", StringComparison.OrdinalIgnoreCase) > -1)
            {
                // Strips any markup that a mail client inserted inside the block. This runs only
                // when a <BR> is present, in any letter case.
                Regex oRegEx = new Regex("<[^<>]*>");
                if (oRegEx.Match(sE2KEnc).Success == true)
                    sE2KEnc = oRegEx.Replace(sE2KEnc, string.Empty);
            }

            //Remove new lines, return carriages and whitespace.
            sE2KEnc = sE2KEnc.Replace("\r", "").Replace("\n", "").Replace(" ", "");

            //If the key does not make known key length sizes, abandon search
            if (sE2KEnc.Length <= 2)
                return null;

            string sE2KClear = null;
            try
            {
                // DecryptBase reverses the EncryptBase call in CreateSignature; any exception is
                // logged and treated as no signature.
                sE2KClear = CCryptoEngine.DecryptBase(sE2KEnc);
            }
            catch (Exception e)
            {
                CLog.Log(e);
                return null;
            }

            // The first two decrypted characters are the status code written by CreateSignature
            // and the rest is the key text; e.g. "IM" followed by key text yields Intercepted.
            EMail2Status eStatus = CMail2Item.StringToStatus(sE2KClear.Substring(0, 2));
            if (eStatus == EMail2Status.Unknown)
                return null;

            // The remainder becomes the key text, so the checks that follow read its fields lazily
            // through e2K.
            CMail2Item mailItem = new CMail2Item(sE2KClear.Substring(2), eStatus, sEmailTo);

            // Host, mail ID, parent mail ID and pen GUID are all required; if one is missing, the
            // block is rejected.
            if (IsEmpty(mailItem.e2K.hostUrl) == true ||
                    mailItem.e2K == null ||
                        IsEmpty(mailItem.e2K.mailID.ToString()) == true ||
                            IsEmpty(mailItem.e2K.parentMailID.ToString()) == true ||
                                IsEmpty(mailItem.e2K.penGuid) == true)
                return null;

            return mailItem;
        }

        /// <summary>
        /// True for null or zero-length text.
        /// </summary>
        protected internal static bool IsEmpty(string sValue)
        {
            return sValue == null || sValue.Length == 0;
        }

        /// <summary>
        /// Same as the two-argument overload in Remove mode.
        /// </summary>
        public static string RemoveSignature(string sSource)
        {
            return RemoveSignature(sSource, eRemovalMode.Remove);
        }

        /// <summary>
        /// Returns the input unchanged when it is empty, has no complete block, carries an unknown
        /// status or has a key without a host; Disable mode corrupts the start marker instead of
        /// cutting the block.
        /// </summary>
        public static string RemoveSignature(string sSource, eRemovalMode eRemoveMode)
        {
            if (sSource == null || sSource == string.Empty || sSource.Length <= 0)
                return sSource;

            int iMsgKeyStartIndex = sSource.LastIndexOf(MESSAGE_KEY_START);
            if (iMsgKeyStartIndex < 0)
                return sSource;

            int iMsgKeyEndIndex = sSource.IndexOf(MESSAGE_KEY_END, iMsgKeyStartIndex + MESSAGE_KEY_START.Length);
            if (iMsgKeyEndIndex < 0)
                return sSource;

            string sE2KEnc = sSource.Substring(iMsgKeyStartIndex + MESSAGE_KEY_START.Length, iMsgKeyEndIndex - (iMsgKeyStartIndex + MESSAGE_KEY_START.Length));
            // Only the lower- and upper-case <br> spellings are removed here, unlike the general
            // tag strip in FindEmail2Item.
            sE2KEnc = sE2KEnc.Replace("<br>", "").Replace("<BR>", "");
            sE2KEnc = sE2KEnc.Replace("\r", "").Replace("\n", "").Replace(" ", "");
            if (sE2KEnc.Length <= 2)
                return null;

            string sE2KClear = null;
            try
            {
                sE2KClear = CCryptoEngine.DecryptBase(sE2KEnc);
            }
            catch (Exception e)
            {
                CLog.Log(e);
                return null;
            }

            EMail2Status eStatus = CMail2Item.StringToStatus(sE2KClear.Substring(0, 2));
            // An unknown status leaves the text unchanged instead of removing the block.
            if (eStatus == EMail2Status.Unknown)
                return sSource;

            CMail2Item mailItem = new CMail2Item(sE2KClear.Substring(2), eStatus, "");
            if (mailItem == null || mailItem.e2K == null || IsEmpty(mailItem.e2K.hostUrl) == true)
                return sSource;

            // Removing the character at start + 10 deletes one dash of the 15-dash start marker,
            // so the block stays in the text but the marker no longer matches and later searches
            // skip it.
            if (eRemoveMode == eRemovalMode.Disable)
                return sSource.Remove(iMsgKeyStartIndex + 10, 1);
            else
                return sSource.Remove(iMsgKeyStartIndex, iMsgKeyEndIndex + MESSAGE_KEY_END.Length - iMsgKeyStartIndex);
        }

        /// <summary>
        /// The output layout is the start marker, CRLF, the pretty-printed encryption of status
        /// code plus key text, CRLF, then the end marker; FindEmail2Item strips line breaks and
        /// spaces before decrypting.
        /// </summary>
        public static string CreateSignature(string sE2K, EMail2Status eStatus)
        {
            return MESSAGE_KEY_START +
                    "\r\n" +
                    CCryptoEngine.PrettyPrint64(CCryptoEngine.EncryptBase(StatusToString(eStatus) + sE2K)) +
                    "\r\n" +
                    MESSAGE_KEY_END;
        }
        #endregion

        #region Registration Methods

        /// <summary>
        /// Builds a registration block the same way as a signature, but with its own markers and no
        /// status prefix; the clear text is the pen GUID, confirmation code and email joined by
        /// commas.
        /// </summary>
        public static string CreateRegKey(string sPenGuid, string sConfirmCode, string sEmail)
        {
            string sRegKeyStart = "--------------- BEGIN GALVADEX REG ---------------";
            string sRegKeyEnd = "--------------- END GALVADEX REG ---------------";

            string sRegKeyClear = sPenGuid + "," + sConfirmCode + "," + sEmail;
            string sEmail2SignatureBlock = sRegKeyStart + "\r\n" +
                                                CCryptoEngine.PrettyPrint64(CCryptoEngine.EncryptBase(sRegKeyClear)) +
                                                    "\r\n" + sRegKeyEnd;

            return sEmail2SignatureBlock;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Each status maps to a two-letter code that StringToStatus maps back; an enum value
        /// outside these cases gives an empty string.
        /// </summary>
        public static string StatusToString(EMail2Status eStatus)
        {
            switch (eStatus)
            {
                case EMail2Status.Intercepted:
                    return "IM";

                case EMail2Status.Authenticated:
                    return "AM";

                case EMail2Status.Approved:
                    return "MA";

                case EMail2Status.Blocked:
                    return "MB";

                case EMail2Status.Rejected:
                    return "MJ";

                case EMail2Status.PendingConfirmation:
                    return "PC";

                case EMail2Status.PendingAddition:
                    return "UP";

                case EMail2Status.SecurelyTransferred:
                    return "MT";

                case EMail2Status.SecurelyReceived:
                    return "MR";

                case EMail2Status.Unknown:
                    return "UK";
            }

            return string.Empty;
        }

        /// <summary>
        /// Uppercases and trims before matching, so " im" reads as Intercepted; any unmatched code,
        /// including an empty one, returns Unknown, which the signature readers treat as invalid.
        /// </summary>
        public static EMail2Status StringToStatus(string sStatusCode)
        {
            sStatusCode = sStatusCode.ToUpper().Trim();
            if (sStatusCode == "UP")
                return EMail2Status.PendingAddition;
            if (sStatusCode == "PC")
                return EMail2Status.PendingConfirmation;
            if (sStatusCode == "IM")
                return EMail2Status.Intercepted;
            if (sStatusCode == "AM")
                return EMail2Status.Authenticated;
            if (sStatusCode == "MA")
                return EMail2Status.Approved;
            if (sStatusCode == "MJ")
                return EMail2Status.Rejected;
            if (sStatusCode == "MB")
                return EMail2Status.Blocked;
            if (sStatusCode == "MR")
                return EMail2Status.SecurelyReceived;
            if (sStatusCode == "MT")
                return EMail2Status.SecurelyTransferred;
            if (sStatusCode == "UK")
                return EMail2Status.Unknown;

            return EMail2Status.Unknown;
        }

        /// <summary>
        /// Unread is written as an empty string, and StringToStatus2 maps empty and any unmatched
        /// code back to Unread, so the round trip holds.
        /// </summary>
        public static string Status2ToString(EMail2Status2 eStatus2)
        {
            switch (eStatus2)
            {
                case EMail2Status2.PostageCash:
                    return "PC";

                case EMail2Status2.MailAccepted:
                    return "MA";

                case EMail2Status2.MailTransferred:
                    return "MT";

                case EMail2Status2.MailReceived:
                    return "MR";

                case EMail2Status2.Unread:
                    return "";

                case EMail2Status2.PendingAddition:
                    return "UP";

                case EMail2Status2.Decrypt:
                    return "DR";

                case EMail2Status2.BlockedMultiple:
                    return "ME";
            }

            return string.Empty;
        }

        /// <summary>
        /// These codes overlap with the primary status codes but map to a separate enum; e.g. "MA"
        /// here is MailAccepted, while StringToStatus reads it as Approved.
        /// </summary>
        public static EMail2Status2 StringToStatus2(string sStatusCode)
        {
            sStatusCode = sStatusCode.ToUpper().Trim();
            if (sStatusCode == "PC")
                return EMail2Status2.PostageCash;
            if (sStatusCode == "MA")
                return EMail2Status2.MailAccepted;
            if (sStatusCode == "MT")
                return EMail2Status2.MailTransferred;
            if (sStatusCode == "MR")
                return EMail2Status2.MailReceived;
            if (sStatusCode == "UP")
                return EMail2Status2.PendingAddition;
            if (sStatusCode == "DR")
                return EMail2Status2.Decrypt;
            if (sStatusCode == "ME")
                return EMail2Status2.BlockedMultiple;

            return EMail2Status2.Unread;
        }

        /// <summary>
        /// Format conversion is delegated to CEnumHelper in both directions.
        /// </summary>
        public static string FormatToString(EMail2Format eFormat)
        {
            return CEnumHelper.FormatToString(eFormat);
        }

        public static EMail2Format StringToFormat(string sFormatCode)
        {
            return CEnumHelper.StringToFormat(sFormatCode);
        }

        #endregion

        #region Email Address

        public static string NOREPLY_EMAILADDRESS
        {
            get { return "notification-do-not-reply@mailer.example"; }
        }

        /// <summary>
        /// Each entry is wrapped in leading and trailing commas, so a search for "," + address +
        /// "," only matches a whole entry and never part of one.
        /// </summary>
        public static string NOTIFICATION_EMAILADDRESSES
        {
            get { return ",notification@mailer.example,notification@pen-mailer.example,notification@n.relay-one.example,notificationsecuremessage@relay-two.example,"; }
        }

        /// <summary>
        /// Lowercases the input before the lookup, so matching ignores the input's case; null or
        /// empty input returns false.
        /// </summary>
        public static bool IsNotificationEmailAddress(string sEmail)
        {
            if (string.IsNullOrEmpty(sEmail))
                return false;

            return NOTIFICATION_EMAILADDRESSES.Contains("," + sEmail.ToLower() + ",");
        }
        #endregion

        #region NESTED_ENUMS
        /// <summary>
        /// Selects whether RemoveSignature disables the start marker or cuts out the whole block.
        /// </summary>
        public enum eRemovalMode : int
        {
            Disable = 0,
            Remove = 1
        }
        #endregion
    }
}
