using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;
using NLog;
using ZendaVo.Common.Serialization;
using OlBodyFormat = Microsoft.Office.Interop.Outlook.OlBodyFormat;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;

namespace galvadex.Client
{
    public class CE2mItem
    {
        public const string MESSAGE_KEY_START = "--------------- BEGIN GALVADEX SIGNATURE ---------------";
        public const string MESSAGE_KEY_END   = "--------------- END GALVADEX SIGNATURE ---------------";
        private const string STR_BODY_CLOSE_TAG = "</str-body>";
        private const string STR_BODY_OPEN_TAG = "<str-body>";

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private COMAddin.OL.Legacy.CEncoding _selretecExtraInfo;
        private COMAddin.OL.Legacy.CMailOptions _encOptions;
        private COMAddin.OL.Legacy.CEncoding _encDetails;
        private COMAddin.OL.Legacy.CEncoding _encExtProps;
        private COMAddin.OL.Legacy.CEncoding _encAttachs;
        private COMAddin.OL.Legacy.CEncoding _encVideo;
        private COMAddin.OL.Legacy.CEncoding _encTracking;
        private COMAddin.OL.Legacy.CEncoding _encMembersInfo;
        
        // Contains email addresses. They appear post E2K validation/key importing.
        // Not present when message is outside E2 (ie a normal email with SSI)
        private CMember                                  _fromMember;
        private Dictionary<string, CRecipientInfo>       _msgRecipientsList;
        private string                                   _sIMBody;
        private string                                   _msgFromEmail;
        private COMAddin.OL.CContactTag                _contactTagForm;
        private string                                   _sRecalledReason;

        private const double DBL_FYEOTimestampExpire = 120.0d; //seconds

        [Newtonsoft.Json.JsonIgnore]
        internal CE1mRecipients       e1mRecipients;

        public CE2mItem() 
        {
            notificationEmailAddress = "";
            _selretecExtraInfo    = null;
            _encOptions      = null;
            _encDetails      = null;
            _encExtProps     = null;
            _encAttachs      = null;
            _encVideo        = null;
            _encTracking     = null;
            _encMembersInfo  = null;
            e2K              = null;
            
            Ee2mRetrievalStatus notStartedStatus = Ee2mRetrievalStatus.rsUnknown;
            hiddenRetrievalStatus = notStartedStatus;
            retrievalStatus       = notStartedStatus;
            errorCode             = -1;
            msgBody               = string.Empty;
            imBody                = string.Empty;
            imBodyFormat          = EMail2Format.mfUnespecified;
            needUpdateMsgGuid     = false;
            // Will be parsed lazy on first reference
            _msgRecipientsList    = null;
            _fromMember           = null;
            isInbox               = true;
            _sRecalledReason      = "";
            isSharedSentItemsEnabled = false;
        }
        
        public CE2mItem(CMessageKey oE2k, string sNotificationEmail, Ee2mRetrievalStatus eStatus)
            : this()
        {
            if (oE2k == null || !oE2k.isValid) throw new MissingMemberException("Message Key is missing or invalid");
            e2K                  = oE2k;
            notificationEmailAddress = sNotificationEmail;
            retrievalStatus      = eStatus;
        }

        #region Serializable Properties
        [Newtonsoft.Json.JsonIgnore]
        public CMessageKey             e2K { get; set; }
        public string                  e2kStr 
        { 
            get 
            {
                if (e2K == null) return string.Empty;
                return CCryptoEngine.EncryptBase(e2K.GetE2K());
            }
            set 
            { 
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        string localE2K = CCryptoEngine.DecryptBase(value);
                        e2K = new CMessageKey(localE2K);
                    }
                    catch (Exception ex)
                    {
                        logger.Info(ex);
                    }
                }
            } 
        }
        public string                  selretecExtraInfoStr
        {
            get
            {
                if (_selretecExtraInfo == null) return string.Empty;
                return CCryptoEngine.EncryptBase(_selretecExtraInfo.Encode());
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        string localReg = CCryptoEngine.DecryptBase(value);
                        _selretecExtraInfo = new COMAddin.OL.Legacy.CEncoding(localReg);
                    }
                    catch (Exception ex)
                    {
                        logger.Info(ex);
                    }
                }
            }
        }
        #endregion

        #region Useful Lazy Loading Properties
        [Newtonsoft.Json.JsonIgnore]
        public bool hasExtraInfo
        {
            get { return _selretecExtraInfo != null; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string ownerEmail
        {
            get
            {
                if (isHTTP) 
                    return notificationEmailAddress;
                else if (isInbox) 
                    return notificationEmailAddress; //optimize for inbox messages
                
                if (e2K == null || string.IsNullOrEmpty(e2K.sender)) 
                    return notificationEmailAddress;

                return e2K.sender;
            }
        }

        public string notificationEmailAddress { get; set; }

        /// <summary>
        /// Represents one of the available retrieval status. The status is copied
        /// to hiddenRetrievalStatus when it switches from rsHidden to anything else.
        /// Usually set to rsVisible / rsHidden (default) 
        /// </summary>
        public Ee2mRetrievalStatus     retrievalStatus { get; set; }
        /// <summary>
        /// Shadow copy of the retrievalStatus does not really changes.
        /// Used when showing a notification for the first time
        /// whitout consider that value changed.
        /// This is used when a notification for a previously rsHidden
        /// message need to be shown without loosing the hiddenStatus flag.
        /// </summary>
        public Ee2mRetrievalStatus     hiddenRetrievalStatus { get; set; }
        public int                     errorCode { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string                         msgBody { get; set; }
        /// <summary>
        /// Contains the full message or just an attachment part of it.
        /// Not all retrieval cases will contain IM. Rather unusual.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string                  imBody { get { return _sIMBody; } set { _sIMBody = CfsHelper.RemoveSpecialChars(value); } }
        public EMail2Format            imBodyFormat { get; set; }
        /// <summary>
        /// Only IM currently uses this. Full message retrieval use the stock outlook mechanism (exchangeStoreEntryId)
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool              containsIMBody { get { return imBodyFormat != EMail2Format.mfUnespecified && !string.IsNullOrEmpty(imBody); } }
        public bool                              needUpdateMsgGuid { get; set; }
        public bool                              isSharedSentItemsEnabled { get; set; }

        // Access to COMAddin.OL.Legacy Data by Group Key:
        [Newtonsoft.Json.JsonIgnore]
        public COMAddin.OL.Legacy.CEncoding            msgDetails
        {
            get
            {
                if (_selretecExtraInfo == null) return null;
                if(_encDetails == null)
                    _encDetails   = _selretecExtraInfo.GetValueAsChild("enc-msgDetails");
                return _encDetails;
            }
        }
        
        [Newtonsoft.Json.JsonIgnore]
        public EMail2Status            msgStatus 
        {
            get
            {
                if (msgDetails == null) return EMail2Status.e2sUnknown;
                return CMail2Item.StringToStatus(msgDetails.GetValue("str-status"));
            }
            private set
            {
                if (msgDetails == null) return;
                msgDetails.SetValue("str-status", CMail2Item.StatusToString(value));
                _selretecExtraInfo.SetValue("enc-msgDetails", msgDetails);
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string                  msgStatusStr { get { return CMail2Item.StatusToString(msgStatus); } }
        [Newtonsoft.Json.JsonIgnore]
        public string                  msgSubject 
        { 
            get 
            {
                if (msgDetails == null) return string.Empty;
                return msgDetails.GetValue("str-subject");
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string                  msgStatusFriendlyStr
        {
            get
            {
                return COMAddin.OL.Legacy.Utils.CEnumHelper.Email2StatusToFriendlyString(CMail2Item.StatusToString(msgStatus));
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public EMail2Format            msgFormat 
        {
            get
            {
                if (msgDetails == null) return EMail2Format.mfUnespecified;
                string sFormat = msgDetails.GetValue("str-format");
                if (sFormat != null && sFormat.Length > 0)
                {
                    if (sFormat.StartsWith("mf"))
                    {
                        return (COMAddin.OL.Legacy.Messaging.EMail2Format)CEnumHelper.GetEnumValue(typeof(COMAddin.OL.Legacy.Messaging.EMail2Format), sFormat);
                    }
                    else
                        return CMail2Item.StringToFormat(sFormat); //What if user is not connected?
                }
                return EMail2Format.mfUnespecified;
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string                  msgFormatStr
        { 
            get 
            { 
                EMail2Format fmt = msgFormat;
                string sFormat = CEnumHelper.FormatToString(fmt); //we may append more details
                //hack: Improve the format by removing unecessary bits.
                if (sFormat.StartsWith("MF"))
                {
                    sFormat = sFormat.Substring(2);
                }
                if (fmt != EMail2Format.mfUnespecified)
                {
                    sFormat = sFormat + " Encrypted 128bit";
                }
                return sFormat;
            } 
        }
        [Newtonsoft.Json.JsonIgnore]
        public DateTime                msgSent 
        {
            get
            {
                if (msgDetails == null) return DateTime.MinValue;
                return CUtils.ConvertToDate(msgDetails.GetValue("dt-created"));
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string                  msgGUID 
        {
            get
            {
                if (msgDetails == null) return string.Empty;
                return msgDetails.GetValue("str-guid");
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string                  msgFromEmail 
        {
            get
            {
                if (msgDetails == null) return string.Empty;
                return msgDetails.GetValue("str-from");
            }
        }

        private string ProcessList(string sRawList)
        {
            if (sRawList == null || sRawList.Length == 0) return string.Empty;
            CUtils.StandardizeList(ref sRawList);
            return sRawList;
        }

        [Newtonsoft.Json.JsonIgnore]
        public string              msgToList
        {
            get
            {
                if (msgDetails == null) return string.Empty;
                return ProcessList(msgDetails.GetValue("str-to"));
            }
        }
        /// <summary>
        /// Perfect ';' separated list
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string              msgCcList
        {
            get
            {
                if (msgDetails == null) return string.Empty;
                return ProcessList(msgDetails.GetValue("str-cc"));
            }
        }
        /// <summary>
        /// Perfect ';' separated list
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string              msgBccList
        {
            get
            {
                if (msgDetails == null) return string.Empty;
                return ProcessList(msgDetails.GetValue("str-bcc"));
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public CMember             msgFromMember 
        { 
            get
            {
                if (_fromMember == null)
                {
                    string sEmailAddress = msgFromEmail;
                    if (string.IsNullOrEmpty(sEmailAddress))
                        return null;
                    _fromMember = new CMember(sEmailAddress); //members handle one email address only
                }
                return _fromMember; 
            }
        }

        public string GetRecipientFullName(string sEmailAddress)
        {
            sEmailAddress = sEmailAddress.ToLower();
            if (msgRecipientsList.ContainsKey(sEmailAddress))
            {
                return msgRecipientsList[sEmailAddress].fullName;
            }
            return sEmailAddress;
        }

        [Newtonsoft.Json.JsonIgnore]
        public Dictionary<string, CRecipientInfo> msgRecipientsList 
        { 
            get 
            {
                if (_msgRecipientsList == null || _msgRecipientsList.Count == 0)
                {
                    _msgRecipientsList = new Dictionary<string, CRecipientInfo>();
                    FindEmailAddressesInList("TO:", msgToList, _msgRecipientsList);
                    FindEmailAddressesInList("CC:", msgCcList, _msgRecipientsList);
                    FindEmailAddressesInList("BCC:", msgBccList, _msgRecipientsList);
                }
                return _msgRecipientsList;
            } 
        }
        
        private void FindEmailAddressesInList(string sType, string sCsvList, Dictionary<string, CRecipientInfo> resultList)
        {
            if (sCsvList == null || sCsvList.Length == 0) return;
            if (resultList == null) resultList = new Dictionary<string, CRecipientInfo>();

            var sRecipients = sCsvList.Split(';');
            foreach (var recipient in sRecipients)
            {
                if (recipient == null) continue;

                string rcp  = recipient.Trim().ToLower();

                if (rcp.Length == 0) continue;

                if (!resultList.ContainsKey(rcp))
                    resultList.Add(rcp, new CRecipientInfo(rcp, CMember.GetTempShortName(rcp), sType));
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public Dictionary<string, CRecipientTrackingInfo> trackingList
        {
            get
            {
                if (msgRecipientsList == null) return null;

                int iRecipientsCount = msgRecipientsList.Count;
                var trackingInfoList = new Dictionary<string, CRecipientTrackingInfo>();
                foreach (KeyValuePair<string, CRecipientInfo> recipient in msgRecipientsList)
                {
                    trackingInfoList.Add(recipient.Value.email, new CRecipientTrackingInfo(recipient.Value));
                }

                bool bShowTracking = options != null && options.allowTracking && tracking != null
                    && (options.shareTracking || !isInbox);
                if (bShowTracking)
                {
                    int iMaxRecips = tracking.GetValueAsInt("int-maxRecips");
                    if (iRecipientsCount != iMaxRecips)
                    {
                        logger.Info(string.Format("Warning. Tracking is reporting a number of participants that doesn't match the AM's recipients list. AM: {0} / Tracking: {1}", iRecipientsCount, iMaxRecips));
                    }

                    int iCount = tracking.GetValueAsInt("iCount");
                    for (int i = 1; i <= iCount; ++i)
                    {
                        COMAddin.OL.Legacy.CEncoding trackItem = tracking.GetValueAsChild("item" + i.ToString());
                        string sType  = trackItem.GetValue("str-type").ToUpper();
                        string sEmail = trackItem.GetValue("str-email");

                        if (trackingInfoList.ContainsKey(sEmail))
                        {
                            if (trackingInfoList[sEmail].ContainsAction(sType))
                            {
                                logger.Info("System error. Tracking contains duplicated information.");
                            }
                            else
                            {
                                trackingInfoList[sEmail].AddAction(sType, new CTrackingInfo(trackItem.GetValueAsDate("str-retievedDate"), trackItem.GetValue("str-subtype"), trackItem.GetValue("str-recipients")));
                            }
                        }
                        else if (msgRecipientsList.ContainsKey(sEmail))
                        {
                            trackingInfoList.Add(sEmail, new CRecipientTrackingInfo(msgRecipientsList[sEmail]));
                            trackingInfoList[sEmail].AddAction(sType, new CTrackingInfo(trackItem.GetValueAsDate("str-retievedDate"), trackItem.GetValue("str-subtype"), trackItem.GetValue("str-recipients")));
                        }
                    }
                }
                return trackingInfoList;
            }
        }
        public static string GetMemberName(string sEmailAddress)
        {
            //Cases (Name<user@example.com>) or (user@example.com) or (user)
            int iPos = sEmailAddress.IndexOf("@");
            if (iPos <= 0) return sEmailAddress;
            return sEmailAddress.Substring(0, iPos);
        }

        [Newtonsoft.Json.JsonIgnore]
        public COMAddin.OL.Legacy.CEncoding            msgMembersInfo
        {
            get
            {
                if (_selretecExtraInfo == null) return null;

                if (_encMembersInfo == null && _selretecExtraInfo.Exists("enc-msgMembersInfo"))
                    _encMembersInfo = _selretecExtraInfo.GetValueAsChild("enc-msgMembersInfo");

                return _encMembersInfo;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public COMAddin.OL.Legacy.CEncoding            attachments
        {
            get
            {
                if (_selretecExtraInfo == null) return null;

                if (_encAttachs == null && _selretecExtraInfo.Exists("enc-attachments"))
                    _encAttachs   = _selretecExtraInfo.GetValueAsChild("enc-attachments");

                return _encAttachs;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int               attachmentsCount 
        {
            get
            {
                if (attachments == null) return 0;
                return attachments.length;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public long              attachmentsTotalSize 
        { 
            get 
            {
                if (attachments == null) return 0;
                long iTotal = 0L;
                for (int i = 0; i < attachments.length; ++i)
                {
                    //size is set at "int-size" by webservice, and set at "intFilesize" by COMAddin.OL.Legacy.Outlook
                    COMAddin.OL.Legacy.CEncoding attach = attachments.GetChild(i);
                    if (attach == null) continue;

                    if (!attach.Exists("int-size") && !attach.Exists("int-fileSize")) continue;
                    //Linked attachments do not count towards the total size.
                    if (attach.GetValue("str-attachmentType").Equals("linked", StringComparison.InvariantCultureIgnoreCase)) continue;

                    long iSize;
                    if (attach.Exists("int-size"))
                        iSize = attach.GetValueAsLong("int-size");
                    else
                        iSize = attach.GetValueAsLong("int-fileSize");

                    iTotal += iSize;
                }
                return iTotal;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool              hasPendingAttachments
        {
            get
            {
                if (attachments == null || attachments.length == 0) return false;
                for (int i = 1; i <= attachments.length; ++i)
                {
                    COMAddin.OL.Legacy.CEncoding attachData = attachments.GetValueAsChild("attach" + i);
                    if (attachData == null) return false;
                    if (attachData.Exists("str-status") && !attachData.GetValue("str-status").Equals("ACTIVE", StringComparison.InvariantCultureIgnoreCase)) 
                        return true;
                }
                return false;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public COMAddin.OL.Legacy.CEncoding            extProps
        {
            get
            {
                if (_selretecExtraInfo == null) return null;
                if (_encExtProps == null && _selretecExtraInfo.Exists("enc-extendedProperties"))
                    _encExtProps = _selretecExtraInfo.GetValueAsChild("enc-extendedProperties");

                return _encExtProps;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public COMAddin.OL.CContactTag                 contactTagForm
        {
            get
            {
                if (_contactTagForm == null)
                {
                    if (extProps == null) return null;
                    if (extProps.Exists("json-contacttag"))
                    {
                        _contactTagForm = Serializer.Deserialize<COMAddin.OL.CContactTag>(extProps.GetValue("json-contacttag"));
                    }
                }
                return _contactTagForm;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public COMAddin.OL.Legacy.CEncoding            videoProps
        {
            get
            {
                if (_selretecExtraInfo == null) return null;
                if (_encVideo == null && _selretecExtraInfo.Exists("enc-video"))
                    _encVideo = _selretecExtraInfo.GetValueAsChild("enc-video");

                return _encVideo;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool              msgVideoHasVideo
        {
            get
            {
                return (videoProps != null && videoProps.GetValueAsBool("bool-hasVideo"));
            }
        }
	
        [Newtonsoft.Json.JsonIgnore]
        public COMAddin.OL.Legacy.CEncoding            tracking
        {
            get
            {
                if (_selretecExtraInfo == null) return null;
                if(_encTracking == null && _selretecExtraInfo.Exists("enc-tracking"))
                    _encTracking  = _selretecExtraInfo.GetValueAsChild("enc-tracking");
                return _encTracking;
            }
        }


        [Newtonsoft.Json.JsonIgnore]
        public bool              validatedSSI
        {
            get 
            {
                if (_selretecExtraInfo == null) return false;
                return _selretecExtraInfo.GetValueAsBool("bool-validatedSSI");
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool              validatedViaDomain
        {
            get
            {
                if (_selretecExtraInfo == null) return false;
                return _selretecExtraInfo.GetValueAsBool("bool-validatedViaDomain");
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public COMAddin.OL.Legacy.CMailOptions        options
        {
            get
            {
                if (_selretecExtraInfo == null) return null;
                if (_encOptions == null && _selretecExtraInfo.Exists("enc-options"))
                    _encOptions = new COMAddin.OL.Legacy.CMailOptions(_selretecExtraInfo.GetValueAsChild("enc-options"));

                return _encOptions;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public DateTime                created
        {
            get
            {
                if (_selretecExtraInfo != null)
                    return CUtils.ConvertToDate(_selretecExtraInfo.GetValue("dt-created"));
                return DateTime.MinValue;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public DateTime?               updated
        {
            get
            {
                if (_selretecExtraInfo == null) return null;
                if (!_selretecExtraInfo.Exists("dt-updated")) return null;
                return CUtils.ConvertToDate(_selretecExtraInfo.GetValue("dt-updated"));
            }
        }

        public bool isInbox { get; set; }
        internal COlAccount               olAccount { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string              olAccountType       
        {
            get
            {
                if (olAccount == null) return string.Empty;
                return olAccount.accType.ToString();
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string              olAccountName
        {
            get
            {
                if (olAccount == null) return string.Empty;
                return olAccount.name;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool                      isHTTP 
        {
            get
            {
                return (olAccount == null || olAccount.accType == EOlAccountType.HTTP);
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public bool                      isPOP
        {
            get
            {
                return (olAccount != null &&(olAccount.accType == EOlAccountType.POP));
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public bool                      isExchange
        {
            get
            {
                return (olAccount != null && olAccount.accType == EOlAccountType.EX);
            }
        }

        public string                    recalledReason
        {
            get
            {
                if (string.IsNullOrEmpty(_sRecalledReason) && extProps != null)
                {
                    _sRecalledReason = extProps.GetValue("freezeMessage");
                }
                return _sRecalledReason;
            }
            private set { _sRecalledReason = value; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool                      isRecalled
        {
            get
            {
                EMail2Status status = msgStatus;
                if (status == EMail2Status.e2sUnknown && errorCode != 0)
                {
                    return (errorCode == 915); //This will be the best guess between: Message Recalled and Message Decrypting error
                }
                return (status == EMail2Status.e2sMessageRecalled);
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        internal bool isFYEO
        {
            get
            {
                if (options == null) return false;
                return (options.forYourEyesOnlyType != COMAddin.OL.Legacy.ZendaVo.API.DTO.EForYourEyesOnlyType.disabled);
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        internal bool isFYEOUnlocked
        {
            get
            {
                if (!isFYEO) return false;
                if (!fyeoUnlockTimestamp.HasValue) return false;
                return (DateTime.Now - fyeoUnlockTimestamp.Value).TotalSeconds < DBL_FYEOTimestampExpire;
            }
        }

        private bool IsFyeoUnlockTimestampExpired()
        {
            if (!isFYEO) return true;
            if (!fyeoUnlockTimestamp.HasValue) return true;
            return (DateTime.Now - fyeoUnlockTimestamp.Value).TotalSeconds >= DBL_FYEOTimestampExpire;
        }

        private DateTime? fyeoUnlockTimestamp { get; set; }

        internal void UnlockFYEO()
        {
            if(!isFYEO)
            {
                fyeoUnlockTimestamp = null;
                return;
            }
            fyeoUnlockTimestamp = DateTime.Now;
            this.SaveMsgInfo();
        }

        /// <summary>
        /// Return true/false if message is validated in SSI/Domain.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        internal bool? IsSenderInRecipientsList
        {
            get
            {
                string fromAddr = this.msgFromEmail; //str-from
                string toAddr   = this.msgToList; //str-to
                string ccAddr   = this.msgCcList; //str-cc
                string bccAddr  = this.msgBccList;//this info is not store in cp for security

                if (string.IsNullOrEmpty(fromAddr) || (string.IsNullOrEmpty(toAddr) && string.IsNullOrEmpty(ccAddr) && string.IsNullOrEmpty(bccAddr)))
                {
                    return null;
                }
                else if (!string.IsNullOrEmpty(toAddr) && toAddr.ToLower().Contains(fromAddr.ToLower()))
                {
                    return true;
                }
                else if (!string.IsNullOrEmpty(ccAddr) && ccAddr.ToLower().Contains(fromAddr.ToLower()))
                {
                    return true;
                }
                else if (!string.IsNullOrEmpty(bccAddr) && bccAddr.ToLower().Contains(fromAddr.ToLower()))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<string> olAccEmailAddressesList
        {
            get
            {
                if (this.extProps == null || !this.extProps.Exists("accountList")) return null;

                string sAccountList = this.extProps.GetValue("accountList");

                if (string.IsNullOrEmpty(sAccountList)) return null;

                return new List<string>(sAccountList.ToLower().Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        public string ReceivedById { get; set; }

        public string SenderId { get; set; }

        public string CurrentUserId { get; set; }
        #endregion

        /// <summary>
        /// Only useful for Http. (Ensure we have a valid from, and to/cc/bcc address)
        /// </summary>
        internal bool IsSenderEmailAddressAllowed(string e1mFromEmailAddress, string messageNotificationAddressList, string messageOLAccountsList)
        {
            if (msgFromEmail.Equals(e1mFromEmailAddress, StringComparison.InvariantCultureIgnoreCase))
            {
                return true; //my email address
            }
            //Compare against notification addresses
            List<string> notificationAddressList = CUtils.ConvertCSVToList(messageNotificationAddressList);
            if (notificationAddressList != null && notificationAddressList.Count > 0)
            {
                List<string> lowerCaseNotificationAddresses = notificationAddressList.ConvertAll(e => e.ToLower());
                if (lowerCaseNotificationAddresses.Contains(e1mFromEmailAddress.ToLower()))
                {
                    return true;
                }
            }
            //Compare against secondary addresses (accounts)
            List<string> olAccountsList = CUtils.ConvertCSVToList(messageOLAccountsList);
            if (olAccountsList != null && olAccountsList.Count > 0)
            {
                List<string> lowerCaseOLAccounts = olAccountsList.ConvertAll(e => e.ToLower());
                return lowerCaseOLAccounts.Contains(e1mFromEmailAddress.ToLower());
            }
            return false;
        }

        public void MarkAsRecalled(COMAddin.OL.Legacy.CEncoding encDS, string sReason)
        {
            DateTime now = DateTime.Now;
            if (_selretecExtraInfo == null)
            {
                _selretecExtraInfo = new COMAddin.OL.Legacy.CEncoding();
                _selretecExtraInfo.SetValue("dt-created", now);
            }

            if (!string.IsNullOrEmpty(sReason))
            {
                recalledReason = sReason;
            }
            if (this.isInbox)
            {
                //Clear body.
                _selretecExtraInfo.SetValue("str-msgBody", "");
                this.msgBody = "";
            }
            if (encDS != null)
            {
                if(encDS.Exists("enc-msgDetails"))
                    _selretecExtraInfo.SetValue("enc-msgDetails", encDS.GetValueAsChild("enc-msgDetails"));

                if (encDS.Exists("enc-extendedProperties"))
                {
                    COMAddin.OL.Legacy.CEncoding extProps = encDS.GetValueAsChild("enc-extendedProperties");
                    _selretecExtraInfo.SetValue("enc-extendedProperties",  extProps); 
                    //Update cached reason (priority to the new reason, but may be null. Do not use stored extended props after this)
                    if (extProps.Exists("freezeMessage"))
                    {
                        this.recalledReason = extProps.GetValue("freezeMessage");
                    }
                }
            }
            else if (this.msgDetails != null)
            {
                this.msgDetails.SetValue("str-status", CMail2Item.StatusToString(EMail2Status.e2sMessageRecalled));
                this._selretecExtraInfo.SetValue("enc-msgDetails", this.msgDetails); //correct alive memory for futher info retrieval
            }
            SaveMsgInfo(COMAddin.OL.Legacy.Ee2mRetrievalStatus.rsError, 915);
        }

        #region consumeE2InformationFromGivenString
        internal static CE2mItem FindEmail2Item(string sSource, string sNotificationOwnerEmail, bool bIsInbox, COlAccount olAccount)
        {
            CMessageKey oKey;
            int         iPos;
            int         iLength;
            COMAddin.OL.Legacy.Ee2mRetrievalStatus rstatus;
            if (!FindE2K(sSource, out oKey, out iPos, out iLength, out rstatus))
                return null;

            var item = new CE2mItem(oKey, sNotificationOwnerEmail, rstatus)
            {
                isInbox  = bIsInbox,
                olAccount = olAccount
            };
            string sErr;
            if (!item.LoadMsgInfo(out sErr))
                logger.Info("LoadMsgInfo failed. Message: " + sErr);

            item.needUpdateMsgGuid = string.IsNullOrEmpty(oKey.mailGUID);
            return item;
        }

#region E2 Signature Reading
        public static bool FindE2Reg(string sSource, out int iStartPos, out int iLength)
        {
            string sRegKey;
            return FindE2Reg(sSource, out iStartPos, out iLength, out sRegKey);
        }

        public static bool FindE2Reg(string sSource, out int iStartPos, out int iLength, out string sRegKey)
        {
            iStartPos = -1;
            iLength   = 0;
            sRegKey   = string.Empty;
            try
            {
                Regex rgxRegList = new Regex(@"---------------\s*(\\r\\n)*\s*BEGIN\s*(\\r\\n)*\s*" +
                    "GALVADEX\\s*(\\\\r\\\\n)*\\s*REG\\s*(\\\\r\\\\n)*\\s*---------------",
                    RegexOptions.Multiline | RegexOptions.Compiled
                    | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

                MatchCollection regList = rgxRegList.Matches(sSource);
                if (regList == null || regList.Count == 0) return false;

                int iLastRegStart = regList[regList.Count - 1].Index;

                
                Regex rgxReg = new Regex(@"---------------\s*(\\r\\n)*\s*BEGIN\s*(\\r\\n)*\s*GALVADEX\s*(\\r\\n)*\s*REG\s*(\\r\\n)*\s*---------------([^.]*)---------------\s*(\\r\\n)*\s*END\s*(\\r\\n)*\s*GALVADEX\s*(\\r\\n)*\s*REG\s*(\\r\\n)*\s*---------------",
                    RegexOptions.Multiline | RegexOptions.Compiled
                    | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

                Match regMatch = rgxReg.Match(sSource, iLastRegStart);
                if (!regMatch.Success) return false;

                iStartPos = regMatch.Index;
                iLength   = regMatch.Length;
                string regCandidate = regMatch.Groups[5].Value;

                //In case embedded html is present, will try to cleanup.
                rgxReg = new Regex("<[^<>]*>");
                regMatch = rgxReg.Match(regCandidate);
                if (regMatch.Success)
                {
                    regCandidate = rgxReg.Replace(regCandidate, "");
                }

                //some characters may be interpreted as break lines or blank spaces because of htmlEncode
                string sRegBlob = regCandidate.Replace("\r", "").Replace("\n", "").Replace(" ", "");

                //Decoding may be needed when message is html encoded and we're doing a full body parsing (faster).
                //(But it can also be done later when we have a full body available.)
                sRegBlob = CHttpPostRequest.HtmlDecode(sRegBlob);

                if (sRegBlob.Length <= 2) return false;

                try
                {
                    sRegKey = COMAddin.OL.Legacy.Security.CCryptoEngine.DecryptBase(sRegBlob);
                }
                catch (Exception ex)
                {
                    logger.Info(ex, "FindE2Reg", new object[] { "candidate key: " + sRegBlob });
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return false;
            }
        }
        /// <summary>
        /// Try to find an selretec forwarded message and consume the AssistedAssociationKey
        /// </summary>
        public static bool FindE2AssistedActKey(string sSource, out int iStartPos, out int iLength, out string sAssistedKey)
        {
            iStartPos = -1;
            iLength = 0;
            sAssistedKey = string.Empty;
            try
            {
                Regex rgxAssistedList = new Regex(@"---------------\s*(\\r\\n)*\s*BEGIN\s*(\\r\\n)*\s*" +
                    "GALVADEX\\s*(\\\\r\\\\n)*\\s*ASSISTEDKEY\\s*(\\\\r\\\\n)*\\s*---------------",
                    RegexOptions.Multiline | RegexOptions.Compiled
                    | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

                MatchCollection regList = rgxAssistedList.Matches(sSource);
                if (regList == null || regList.Count == 0) return false;

                int iLastRegStart = regList[regList.Count - 1].Index;


                Regex rgxReg = new Regex(@"---------------\s*(\\r\\n)*\s*BEGIN\s*(\\r\\n)*\s*GALVADEX\s*(\\r\\n)*\s*ASSISTEDKEY\s*(\\r\\n)*\s*---------------([^.]*)---------------\s*(\\r\\n)*\s*END\s*(\\r\\n)*\s*GALVADEX\s*(\\r\\n)*\s*ASSISTEDKEY\s*(\\r\\n)*\s*---------------",
                    RegexOptions.Multiline | RegexOptions.Compiled
                    | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

                Match regMatch = rgxReg.Match(sSource, iLastRegStart);
                if (!regMatch.Success) return false;

                iStartPos = regMatch.Index;
                iLength = regMatch.Length;
                string regCandidate = regMatch.Groups[5].Value;

                //In case embedded html is present, will try to cleanup.
                rgxReg = new Regex("<[^<>]*>");
                regMatch = rgxReg.Match(regCandidate);
                if (regMatch.Success)
                {
                    regCandidate = rgxReg.Replace(regCandidate, "");
                }

                //some characters may be interpreted as break lines or blank spaces because of htmlEncode
                string sRegBlob = regCandidate.Replace("\r", "").Replace("\n", "").Replace(" ", "");

                //Decoding may be needed when message is html encoded and we're doing a full body parsing (faster).
                //(But it can also be done later when we have a full body available.)
                sRegBlob = CHttpPostRequest.HtmlDecode(sRegBlob);

                if (sRegBlob.Length <= 2) return false;

                try
                {
                    sAssistedKey = COMAddin.OL.Legacy.Security.CCryptoEngine.DecryptBase(sRegBlob);
                }
                catch (Exception ex)
                {
                    logger.Info(ex, "FindE2AssistedActKey", new object[] { "candidate key: " + sRegBlob });
                    return false;
                }
                //Do not validate, the pasted key may be slightly incorrect, a reason for us to not
                //delete the link, so the user can try again.
                return true;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return false;
            }
        }

        /// <summary>
        /// For plain text and embedded html, E2 links are already removed.
        /// This only deals with messages that were produced before this change of policy.
        /// </summary>
        public static string RemoveEmail2Links(string sSource)
        {
            //Clean up links
            try
            {
                Regex rgxE2Links = new Regex("<a\\s*href=\"https:\\/\\/secure.securemail.example\\/[^<]+</a>",
                    RegexOptions.IgnoreCase | RegexOptions.Compiled | 
                    RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

                return rgxE2Links.Replace(sSource, "** LINK REMOVED **");

            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return string.Empty;
            }
        }

        //Supports sg and rg
        public static bool FindE2K(string sSource, out int iStartPos, out int iLength)
        {
            CMessageKey oE2k;
            Ee2mRetrievalStatus eStatus;
            return FindE2K(sSource, out oE2k, out iStartPos, out iLength, out eStatus);
        }
        //Use data cache to avoid regex on databinding: 
        //This effect allows me to use this function to databind e2 properties in listviews without causing serialization workload,
        //but it is still very slow when it needs to do demanded FindE2K workload.
        private static bool                   fe2k_result = false;
        private static int                    fe2k_iStartPos = 0;
        private static int                    fe2k_iLength = 0;
        private static COMAddin.OL.Legacy.Ee2mRetrievalStatus               fe2k_retrievalStatus;
        private static string                 fe2k_Src = null;
        private static CMessageKey            fe2k_oE2k = null;

        private static readonly Regex rgxKeyList = new Regex(@"---------------\s*(\\r\\n)*\s*BEGIN\s*(\\r\\n)*\s*GALVADEX\s*(\\r\\n)*\s*SIGNATURE\s*(\\r\\n)*\s*---------------",
            RegexOptions.Multiline | RegexOptions.Compiled
            | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        private static readonly Regex rgxSignature = new Regex(@"---------------\s*(\\r\\n)*\s*BEGIN\s*(\\r\\n)*\s*GALVADEX\s*(\\r\\n)*\s*SIGNATURE\s*(\\r\\n)*\s*---------------([^.]*)---------------\s*(\\r\\n)*\s*END\s*(\\r\\n)*\s*GALVADEX\s*(\\r\\n)*\s*SIGNATURE\s*(\\r\\n)*\s*---------------",
            RegexOptions.Multiline | RegexOptions.Compiled
            | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        private static readonly Regex rgxHtml = new Regex("<[^<>]*>", RegexOptions.Compiled);

        public static bool FindE2K(string sSource, out CMessageKey oE2k, out int iStartPos, out int iLength, out COMAddin.OL.Legacy.Ee2mRetrievalStatus eRetrievalStatus)
        {
            if (sSource == fe2k_Src)
            {
                oE2k                       = fe2k_oE2k;
                iStartPos                  = fe2k_iStartPos;
                iLength                    = fe2k_iLength;
                eRetrievalStatus           = fe2k_retrievalStatus;
                return                     fe2k_result;
            }
            else
            {
                fe2k_Src = sSource;
            }

            bool bHasValidNewSource = false;
            string sKeyCandidate = "";
            string sLevelDebug = "valid source?";
            int iLastKey = -1;

            iStartPos = -1;
            try
            {
                oE2k      = null;
                iLength   = 0;
                eRetrievalStatus = Ee2mRetrievalStatus.rsUnknown;
                fe2k_iStartPos            = iStartPos;
                fe2k_iLength              = iLength;
                fe2k_retrievalStatus      = eRetrievalStatus;
                fe2k_oE2k                 = null;
                fe2k_result               = false;

                if (sSource == null || sSource.Length < 1) return false; //Cannot be used
                sLevelDebug = "first e2k header?";
                MatchCollection matchList = rgxKeyList.Matches(sSource);
                if (matchList == null || matchList.Count == 0) return false; //Cannot be used
                sLevelDebug = "e2k found?";
                bHasValidNewSource = true;
                iLastKey = matchList[matchList.Count-1].Index;

                Match match = rgxSignature.Match(sSource, iLastKey);
                if (!match.Success) return false; //Not a E2 message

                sLevelDebug = "extra html?";
                iStartPos = match.Index;
                iLength = match.Length;

                sKeyCandidate = match.Groups[5].Value;

                //In case embedded html is present, will try to cleanup.
                match = rgxHtml.Match(sKeyCandidate);
                if (match.Success)
                {
                    sKeyCandidate = rgxHtml.Replace(sKeyCandidate, "");
                }

                sLevelDebug = "extra breakLines";
                fe2k_iLength              = iLength;
                fe2k_iStartPos            = iStartPos;
                //some characters may be interpreted as break lines or blank spaces because of htmlEncode
                string sKeyBlob = sKeyCandidate.Replace("\r", "").Replace("\n", "").Replace(" ", "");

                //Decoding may be needed when message is html encoded and we're doing a full body parsing (faster).
                //(But it can also be done later when we have a full body available.)
                sKeyBlob = CHttpPostRequest.HtmlDecode(sKeyBlob);

                if (sKeyBlob.Length <= 2) return false; //Invalid Key parameters
                sLevelDebug = "candidate key?";

                string sKey;
                try
                {
                    sKey = COMAddin.OL.Legacy.Security.CCryptoEngine.Decrypt(sKeyBlob);
                }
                catch (Exception ex)
                {
                    logger.Info(ex, "FindE2K", new object[] { "candidate key: " + sKeyBlob });
                    return false;
                }

                sLevelDebug = "importing key?";
                try
                {
                    oE2k = new CMessageKey(sKey.Substring(2)); //Clean up 2 retrieval status chars
                }
                catch (Exception ex)
                {
                    //This error should be reported! It is related to an underlying issue with an app server
                    //that is sending improper data.
                    logger.Warn(ex, "Message contains invalid E2K.");
                    return false;
                }
                if (oE2k == null || !oE2k.isValid) return false;

                sLevelDebug = "checking status?";
                string sReceivedMsgRetrievalStatus = sKey.Substring(0, 2);
                eRetrievalStatus = CEnumHelper.StringToRetrievalStatus(sReceivedMsgRetrievalStatus);
                if(eRetrievalStatus == Ee2mRetrievalStatus.rsUnknown) return false;
                sLevelDebug = "";
                fe2k_iLength              = iLength;
                fe2k_iStartPos            = iStartPos;
                fe2k_oE2k                 = oE2k;
                fe2k_result = true;
                fe2k_retrievalStatus      = eRetrievalStatus;
                
                return                    fe2k_result;
            }
            finally
            {
                if (bHasValidNewSource && sLevelDebug.Length > 0)
                {
                    logger.Info(string.Format("FindE2K :: couldn't find e2K\n - level: {0} (source length: {1}, first header pos: {3}, last key pos: {4})\n - key candidate: {2}", sLevelDebug, sSource == null ? "0" : sSource.Length.ToString(), sKeyCandidate, iStartPos, iLastKey));
                }
            }
        }
        #endregion
#endregion

        public string UpdateContentSignature(string sContent, OlBodyFormat eFormat)
        {
            int iStartPos, iLength;

            if (FindE2K(sContent, out iStartPos, out iLength))
            {
                int iLastValid = iStartPos;
                sContent = sContent.Remove(iStartPos, iLength);

                while (FindE2K(sContent, out iStartPos, out iLength))
                {
                    sContent = sContent.Remove(iStartPos, iLength);
                    iLastValid = iStartPos;
                }
                sContent = sContent.Insert(iLastValid, GenerateSignature());
            }
            else
            { 
                //If html format is used, then we have an one more option to create the signature.
                if (eFormat == OlBodyFormat.olFormatHTML)
                {
                    iStartPos = sContent.LastIndexOf("</body");
                    if (iStartPos > 0)
                    {
                        sContent = sContent.Insert(iStartPos, "\r\n<!--\r\n" + GenerateSignature() + "\r\n-->");
                        return sContent;
                    }
                }
                if (eFormat == OlBodyFormat.olFormatHTML)
                {
                    sContent = sContent + "\r\n<!--\r\n" + GenerateSignature() + "\r\n-->" ;
                }
                else
                {
                    sContent = sContent + "\r\n\r\n" + GenerateSignature() ;
                }
            }
            return sContent;
        }

        private CPEN.PenProfile GetMessagePENProfile()
        {
            CPEN messagePEN = null;
            if (this.e2K != null && !string.IsNullOrEmpty(e2K.penGuid))
            {
                messagePEN = CConfig.pens.GetPEN(e2K.penGuid);
            }
            if (messagePEN == null || messagePEN.penProfile == null) return null;
            return messagePEN.penProfile;
        }

        public bool AllowEmbedInOutlook()
        {
            //FYEO messages always report as not allowed to store in OL
            if (this.isFYEO) return false;

            CPEN.PenProfile penProfile = this.GetMessagePENProfile();
            if (penProfile == null) return false;
            if (!penProfile.disableOutlookStore) return true;

            if (penProfile.disableOutlookStoreExceptForPOP)
            {
                if (this.olAccount == null) return false;
                return ((olAccount.accType == EOlAccountType.Unknown) || (olAccount.accType == EOlAccountType.HTTP) || (olAccount.accType == EOlAccountType.IMAP));
            }
            return false;
        }   

        public bool AllowAutoRetrieveAttachmentsInOutlook(long? localAttachmentsSize = null)
        {
            if (this.attachmentsCount == 0) return false;
            if (!this.AllowEmbedInOutlook()) return false;
            long totalSize = localAttachmentsSize??this.attachmentsTotalSize;

            CPEN.PenProfile profile = this.GetMessagePENProfile();
            if (totalSize > profile.autoRetrieveAttachMaxSize) return false;

            long outlookSizeLimit = COMAddin.OL.COlUtils.GetAttachmetSizeLimit();
            if (outlookSizeLimit <= 0) return true;

            return (totalSize <= outlookSizeLimit);
        }

        public bool IsOlStoreAllowed(CPEN pen)
        {
            if (pen == null || pen.penProfile == null) return false;
            
            bool isOlStoreDisabled = pen.penProfile.disableOutlookStore;
            if (!isOlStoreDisabled) return true;

            if (pen.penProfile.disableOutlookStoreExceptForPOP)
            {
                if (this.olAccount == null) return !isOlStoreDisabled;

                return ((olAccount.accType == EOlAccountType.Unknown) || (olAccount.accType == EOlAccountType.HTTP) || (olAccount.accType == EOlAccountType.IMAP));
            }
            return false;
        }

        public string GenerateSignature()
        {
            return MESSAGE_KEY_START + "\r\n" +
                CCryptoEngine.PrettyPrint64(CCryptoEngine.Encrypt(CEnumHelper.RetrievalStatusToString(retrievalStatus) + e2K.GetE2K())) 
                + "\r\n" + MESSAGE_KEY_END;
        }

        /// <summary>
        /// Verifies if storage already contains imInfo. If so, restore it into this structure
        /// </summary>
        /// <returns>True if previous stored information was found</returns>
        public bool LoadMsgInfo(out string sErr)
        {
            sErr = "";
            RemoveMemoryCaches();
            if (e2K == null || string.IsNullOrEmpty(e2K.msgRefId))
            {
                errorCode = 201;
                sErr = "refId missing";
                _selretecExtraInfo = null;
                return false;
            }
            string sRefId = e2K.msgRefId;
            string sPenGuid = e2K.penGuid;
            COMAddin.OL.Legacy.CEncoding pLegacySelretecInfo = null;
            string sRegFileName = CfsHelper.GetStorageFolder(CConfig.messageCacheFolder, sPenGuid, sRefId);
            logger.Info("LoadMsgInfo::refId: " + sRegFileName);
            if (!COMAddin.OL.Legacy.Utils.CfsHelper.LoadEncoding(sRegFileName, ref pLegacySelretecInfo))
            {
                errorCode = 202;
                sErr = "refId points to an invalid file";
                e2K.msgRefId = "";
                _selretecExtraInfo = null;
                return false;
            }

            if (pLegacySelretecInfo == null || !VerifyMessageInfo(pLegacySelretecInfo))
            { 
                errorCode = 203;
                sErr = "msgInfo file does not exist or it contains invalid information.";
                e2K.msgRefId = "";
                _selretecExtraInfo = null;
                if(File.Exists(sRegFileName))
                    File.Delete(sRegFileName); //Erasing 
                return false; 
            }

            //We're not using encData here, since we've already built a reliable parsed structure when extracting E2K.
            _sIMBody           = pLegacySelretecInfo.GetValue("str-imBody");
            string sIMBodyFmt  = pLegacySelretecInfo.GetValue("str-imBodyFormat");
            if (sIMBodyFmt != null && sIMBodyFmt.Length > 0)
            {
                if (sIMBodyFmt.StartsWith("mf"))
                {
                    imBodyFormat = (COMAddin.OL.Legacy.Messaging.EMail2Format)CEnumHelper.GetEnumValue(typeof(COMAddin.OL.Legacy.Messaging.EMail2Format), sIMBodyFmt);
                }
                else
                    imBodyFormat   = CMail2Item.StringToFormat(sIMBodyFmt);
            }
            errorCode          = pLegacySelretecInfo.GetValueAsInt("int-errorCode");
            if (errorCode <= 0) errorCode = 0;//Correct value
            string sStatus     = pLegacySelretecInfo.GetValue("str-hiddenRetrievalStatus");
            bool bHasPrevHiddenStatus = sStatus.Length > 0;
            if (bHasPrevHiddenStatus)
            {
                hiddenRetrievalStatus = CEnumHelper.StringToRetrievalStatus(sStatus);
            }
            else
            {
                hiddenRetrievalStatus = retrievalStatus;
            }
            //Fields to address recalled messages
            _sRecalledReason     = pLegacySelretecInfo.GetValue("str-recalledReason");

            if (pLegacySelretecInfo.Exists("dt-fyeoUnlockTimestamp"))
            {
                fyeoUnlockTimestamp = pLegacySelretecInfo.GetValueAsDate("dt-fyeoUnlockTimestamp");
            }
            else
            {
                fyeoUnlockTimestamp = null;
            }

            if (pLegacySelretecInfo.Exists("str-msgBody"))
            {
                string sActDataField = pLegacySelretecInfo.GetValue("str-msgBody");
                try
                {
                    if (sActDataField.Length > 1)
                    {
                        
                        msgBody = COMAddin.OL.Legacy.Security.CCryptoEngine.Decrypt(sActDataField);
                        if (!bHasPrevHiddenStatus)
                        {
                            msgBody = COMAddin.OL.Legacy.CHttpPostRequest.HtmlDecode(msgBody);
                            //Time to import new body to storage anyway
                            pLegacySelretecInfo.SetValue("str-msgBody", COMAddin.OL.Legacy.Security.CCryptoEngine.Encrypt(msgBody));
                            CfsHelper.SaveEncoding(CfsHelper.GetStorageFolder(CConfig.messageCacheFolder, sPenGuid, e2K.msgRefId), pLegacySelretecInfo);
                        }
                    }
                    else
                    {
                        msgBody = "";
                    }
                }
                catch
                {
                    //Encrypted Message Body
                    //NOTE: Sometimes the bodies to be "double encoded":
                    //Decoding an encoded message can lead to having body information retrieved. This bug has happened in production.
                    //In this case, we'll be always caching valid message bodies.
                    msgBody = sActDataField;
                    if (sActDataField.Length > 0)
                    {
                        pLegacySelretecInfo.SetValue("str-msgBody", COMAddin.OL.Legacy.Security.CCryptoEngine.Encrypt(sActDataField));
                        CfsHelper.SaveEncoding(CfsHelper.GetStorageFolder(CConfig.messageCacheFolder, sPenGuid, e2K.msgRefId), pLegacySelretecInfo);
                    }
                }
            }

            _selretecExtraInfo = pLegacySelretecInfo;
            return true;
        }

        public void SaveMsgInfo()
        {
            string sPenGuid = e2K.penGuid;
            string sRefId = e2K.msgRefId;
            if (sRefId.Length < 1)
            {
                sRefId = Path.Combine(CfsHelper.GetStorageSubFolder(CConfig.messageCacheFolder, sPenGuid, CConfig.settings.storageFolderMaxFiles), CUtils.GetRandomPassword(18) + ".selretec");
                e2K.msgRefId = sRefId;
            }

            DateTime now = DateTime.Now;
            _selretecExtraInfo.SetValue("dt-updated", now);
            _selretecExtraInfo.SetValue("int-errorCode", errorCode);
            _selretecExtraInfo.SetProtectedValue("str-imBody", _sIMBody);
            _selretecExtraInfo.SetValue("str-imBodyFormat", CEnumHelper.GetEnumDescription(imBodyFormat));
            if (!string.IsNullOrEmpty(_sRecalledReason))
            {
                _selretecExtraInfo.SetValue("str-recalledReason", _sRecalledReason);
            }

            if (fyeoUnlockTimestamp.HasValue)
            {
                _selretecExtraInfo.SetValue("dt-fyeoUnlockTimestamp", fyeoUnlockTimestamp.Value);
            }
            //Protect IM Info
            DateTime? unlockTimestamp = fyeoUnlockTimestamp;
            RemoveMemoryCaches();
            fyeoUnlockTimestamp = unlockTimestamp;
            CfsHelper.SaveEncoding(CfsHelper.GetStorageFolder(CConfig.messageCacheFolder, sPenGuid, sRefId), _selretecExtraInfo);
        }

        public void SaveMsgInfo(COMAddin.OL.Legacy.Ee2mRetrievalStatus eRetrievalStatus, int iErrCode)
        {
            SaveMsgInfo(eRetrievalStatus, iErrCode, null);
        }
        public void SaveMsgInfo(COMAddin.OL.Legacy.Ee2mRetrievalStatus eRetrievalStatus, int iErrCode, COMAddin.OL.Legacy.CEncoding oData)
        {
            SaveMsgInfo(eRetrievalStatus, iErrCode, oData, false);
        }
        public void SaveMsgInfo(COMAddin.OL.Legacy.Ee2mRetrievalStatus eRetrievalStatus, int iErrCode, COMAddin.OL.Legacy.CEncoding encData, bool bOverrideData)
        {
            DateTime now = DateTime.Now;
            if (_selretecExtraInfo == null || bOverrideData)
            {
                _selretecExtraInfo = new COMAddin.OL.Legacy.CEncoding();
                _selretecExtraInfo.SetValue("dt-created", now);
            }

            //Do not change my retrievalStatus here.
            //The problem occurs when a hidden message is finally retrieved:
            //When no message body is present on storage there is a trigger to properly show the message,
            //thus calling SaveMsgInfo to save the state in disk (it then calls LoadMsgInfo and uses its
            //internal state. The problem is that the internal state was lost after the last call to LoadMsgInfo
            if (eRetrievalStatus == Ee2mRetrievalStatus.rsHidden)
            {
                hiddenRetrievalStatus = retrievalStatus;
            }
            retrievalStatus = eRetrievalStatus;
            _selretecExtraInfo.SetValue("str-retrievalStatus", CEnumHelper.RetrievalStatusToString(retrievalStatus));
            _selretecExtraInfo.SetValue("str-hiddenRetrievalStatus", CEnumHelper.RetrievalStatusToString(hiddenRetrievalStatus));

            errorCode         = iErrCode; //For clients: file not found = 404, too many attempts = 905
            if (encData != null)
            {
                if (encData.Exists("enc-msgDetails"))
                {
                    _selretecExtraInfo.SetValue("enc-msgDetails", encData.GetValueAsChild("enc-msgDetails"));
                }
                if (encData.Exists("enc-attachments"))
                {
                    _selretecExtraInfo.SetValue("enc-attachments", encData.GetValueAsChild("enc-attachments"));
                }
                if (encData.Exists("enc-options"))
                {
                    _selretecExtraInfo.SetValue("enc-options", encData.GetValueAsChild("enc-options"));
                }
                else if (encData.Exists("enc-mailoptions"))
                {
                    _selretecExtraInfo.SetValue("enc-options", encData.GetValueAsChild("enc-mailoptions"));
                }

                if (encData.Exists("enc-extendedProperties"))
                {
                    COMAddin.OL.Legacy.CEncoding extProps = encData.GetValueAsChild("enc-extendedProperties");
                    if (extProps != null)
                    {
                        _sRecalledReason = extProps.GetValue("freezeMessage");
                        _selretecExtraInfo.SetValue("enc-extendedProperties", extProps);
                    }
                }

                if (encData.Exists("enc-tracking"))
                {
                    _selretecExtraInfo.SetValue("enc-tracking", encData.GetValueAsChild("enc-tracking"));
                }

                if (encData.Exists("enc-video"))
                {
                    _selretecExtraInfo.SetValue("enc-video", encData.GetValueAsChild("enc-video"));
                }

                if (encData.Exists("str-msgBody"))
                {
                    msgBody          = encData.GetValue("str-msgBody");
                    msgBody          = CHttpPostRequest.HtmlDecode(msgBody);
                    if (msgBody.Length > 0)
                    {
                        _selretecExtraInfo.SetValue("str-msgBody", COMAddin.OL.Legacy.Security.CCryptoEngine.Encrypt(msgBody));
                    }
                    else
                        _selretecExtraInfo.SetValue("str-msgBody", msgBody);
                }

                if (encData.Exists("str-imBody"))
                {
                    imBody           = encData.GetValue("str-imBody");
                }
            }

            SaveMsgInfo();
        }

        public void UpdateTrackingInfo(COMAddin.OL.Legacy.CEncoding encData)
        {
            if (encData == null) return;
            if (this.tracking != null && !encData.GetValueAsBool("bool-newTrack")) return;
            this._encTracking = encData;
            if (this._selretecExtraInfo == null)
                this._selretecExtraInfo = new COMAddin.OL.Legacy.CEncoding();
            this._selretecExtraInfo.SetValue("enc-tracking", encData);
            string sState = encData.GetValue("str-messageState");
            if (!string.IsNullOrEmpty(sState))
            {
                if (this.msgStatusStr != sState)
                    this.msgStatus = CMail2Item.StringToStatus(sState);
            }
            SaveMsgInfo();
        }
        public void UpdateAttachmentsInfo(COMAddin.OL.Legacy.CEncoding encData)
        {
            if (encData == null) return;
            
            this._encAttachs = encData;
            _selretecExtraInfo.SetValue("enc-attachments", encData);
            SaveMsgInfo();
        }

        private void RemoveMemoryCaches()
        {
            _encOptions   = null;
            _encDetails   = null;
            _encAttachs   = null;
            _encExtProps = null;
            _encTracking  = null;
            _encVideo     = null;
            fyeoUnlockTimestamp = null;
        }

        public bool VerifyMessageInfo(COMAddin.OL.Legacy.CEncoding selretecInfo)
        {
            if (selretecInfo == null || selretecInfo.length < 1) return false;
            if (!selretecInfo.Exists("str-retrievalStatus"))
            {
                logger.Info("VerifyMessageInfo.str-retrievalStatus does not exist");
                return false;
            }

            if (!selretecInfo.Exists("enc-msgDetails"))
            {
                logger.Info("VerifyMessageInfo.enc-msgDetails does not exist");
                return ((selretecInfo.Exists("str-retrievalstatus") && selretecInfo.Exists("int-errorcode"))); //message may not contain details. (hidden or failed)
            }

            if (!selretecInfo.Exists("enc-extendedProperties"))
            {
                logger.Info("VerifyMessageInfo.enc-extendedProperties does not exist");
                return false;
            }

            COMAddin.OL.Legacy.CEncoding msgDetails = selretecInfo.GetValueAsChild("enc-msgDetails");

            if (CMail2Item.StringToStatus(msgDetails.GetValue("str-status")) == EMail2Status.e2sMessageRecalled)
            {
                if (!msgDetails.Exists("str-from") || !msgDetails.Exists("str-subject") || !msgDetails.Exists("dt-created"))
                {
                    logger.Info("VerifyMessageInfo.enc-msgDetails does not contain minimum info for recalled message. Reload.");
                    return false;
                }
            }
            else if(!selretecInfo.Exists("enc-options"))
            {
                logger.Info("VerifyMessageInfo.enc-options does not exist");
                return false;
            }
            return true;
        }
    }
}
