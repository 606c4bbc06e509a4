/*
 * Defines the JSON shapes the API exchanges, all nested inside svcData: members, packages,
 * metrics, message options, recipients, attachments, videos, message lists and tracking. Enums
 * follow one repeated pattern. An xxxCode property holds the enum value but is hidden by
 * JsonIgnore, and a paired string property is the one written and read. That string converts
 * through EnumHelper's description lookup in both directions, so JSON carries description text, or
 * the member name when no description exists. The only logic beyond storage is key lookup in the
 * metric lists, recipient joining and MsgOptionsProfile's conversion to MsgOptions.
 */
using Newtonsoft.Json;
using ZendaVo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;


namespace ZendaVo.API.DTO
{
    /// <summary>
    /// Has no members of its own; it only groups the DTOs as nested types, so callers name them as
    /// svcData.Member, svcData.MsgAttach and so on.
    /// </summary>
    public class svcData
    {
        public class Member
        {
            public string emailAddress { get; set; }

            [JsonIgnore]
            public EUserState statusCode { get; set; }
            /// <summary>
            /// Serialized in place of statusCode. Reading returns the enum member's Description
            /// text. Writing matches the text against each member's description or name, ignoring
            /// case, and falls back to the enum's zero value when nothing matches. Null or empty
            /// text throws ArgumentNullException.
            /// </summary>
            public string status { get { return EnumHelper.GetEnumDescription(statusCode); } set { this.statusCode = EnumHelper.GetEnumValue<EUserState>(value); } }

            public DateTime created { get; set; }

            /// <summary>
            /// These nested objects are written as sub-objects of the member. extendedProfile is a
            /// JSON array of extensions, not a keyed map.
            /// </summary>
            public PackageUsage package { get; set; }
            public Registration registration { get; set; }
            public MemberProfile memberProfile { get; set; }
            public List<MemberProfileExtension> extendedProfile { get; set; }
            public MetricsUsageList metricsUsage { get; set; }
            
        }

        public class MemberProfile
        {
            public string firstName { get; set; }
            public string lastName { get; set; }
            public string jobTitle { get; set; }
        }

        public class MemberProfileExtension
        {
            public string group { get; set; }
            public string key { get; set; }
            [JsonIgnore]
            public EMemberProfileExtensionType typeCode { get; set; }
            /// <summary>
            /// Same description round trip as Member.status, applied to the extension's type tag.
            /// </summary>
            public string type { get { return EnumHelper.GetEnumDescription(typeCode); } set { this.typeCode = EnumHelper.GetEnumValue<EMemberProfileExtensionType>(value); } }
            /// <summary>
            /// Declared as object, so Newtonsoft fills it with whatever the JSON holds: a primitive
            /// for a scalar, or a JSON token for an object or array.
            /// </summary>
            public object value { get; set; }
        }

        public class Registration
        {
            [JsonIgnore]
            public ERegistrationActions statusCode { get; set; }
            /// <summary>
            /// Registration state goes out as description text and is parsed back into statusCode
            /// the same way as Member.status.
            /// </summary>
            public string status { get { return EnumHelper.GetEnumDescription(statusCode); } set { this.statusCode = EnumHelper.GetEnumValue<ERegistrationActions>(value); } }

            public DateTime timestamp { get; set; }
        }

        public class MsgAttachUpload
        {
            public AttachProfile info { get; set; }
        }
        public class MsgAttachParts
        {
            public int sequenceNum { get; set; }
            public string uri { get; set; }

            public MsgAttachParts() {} // required for serialiation process

            /// <summary>
            /// url is stored as uri and seq as sequenceNum, so callers give the location first and
            /// the part order second.
            /// </summary>
            public MsgAttachParts(string url, int seq) 
            {   
                this.uri = url;
                this.sequenceNum = seq;
            }
        }

        #region MFT

        public class MFTAttachmentInfo
        {

            public Guid mftAttachmentGuid { get; set; }

            /// <summary>
            /// fileName and size carry JsonIgnore, so they exist only on the object and never
            /// appear in or come from JSON; only the guid, mftId, uri and extendedProperties cross
            /// the wire.
            /// </summary>
            [JsonIgnore]
            public string fileName { get; set; }

            [JsonIgnore]
            public long size { get; set; }

            public string mftId { get; set; }
            public string uri { get; set; }

            public Dictionary<string, string> extendedProperties { get; set; }

        }

        #endregion

        public class MsgAttach
        {
            public string attachGuid { get; set; }
            public AttachProfile info { get; set; }
        }

        public class AttachProfile
        {
            public string fileName { get; set; }
            public long size { get; set; }
            [JsonIgnore]
            public AttachmentType typeCode { get; set; }
            /// <summary>
            /// Attachment type is exchanged as description text; a null or empty type in incoming
            /// JSON throws from EnumHelper.
            /// </summary>
            public string type { get { return EnumHelper.GetEnumDescription(typeCode); } set { this.typeCode = EnumHelper.GetEnumValue<AttachmentType>(value); } }
            public Dictionary<string, string> extensions { get; set; }
        }

        public class AttachUploadStatusProfile
        {
            public string guid { get; set; }
            /// <summary>
            /// Both counts are int, so they top out at int.MaxValue, whereas AttachProfile.size is
            /// a long.
            /// </summary>
            public int uploadedSize { get; set; }
            public int fileSize { get; set; }
            [JsonIgnore]
            public EAttachmentStatus attachStatusCode { get; set; }
            public string status { get { return EnumHelper.GetEnumDescription(attachStatusCode); } set { this.attachStatusCode = EnumHelper.GetEnumValue<EAttachmentStatus>(value); } }
        }

        public class MsgVideo
        {
            [JsonIgnore]
            public EMsgVideoType typeCode { get; set; }
            /// <summary>
            /// Video type follows the same description round trip, stored in typeCode.
            /// </summary>
            public string type { get { return EnumHelper.GetEnumDescription(typeCode); } set { this.typeCode = EnumHelper.GetEnumValue<EMsgVideoType>(value); } }
            public string guid { get; set; }
        }

        public class VideoProfile
        {
            public string videoGuid { get; set; }
            public int size { get; set; }
            public int length { get; set; }
            public Dictionary<string, string> extensions { get; set; }
        }

        public class Metric
        {
            public string key { get; set; }
            public double limit { get; set; }

            [JsonIgnore]
            public EMetricInterval intervalCode { get; set; }
            /// <summary>
            /// interval is the serialized form of intervalCode; unknown text leaves intervalCode at
            /// the enum's zero value.
            /// </summary>
            public string interval { get { return EnumHelper.GetEnumDescription(intervalCode); } set { this.intervalCode = EnumHelper.GetEnumValue<EMetricInterval>(value); } }
        }

        /// <summary>
        /// A list of Metric with named shortcuts. Each of the three properties searches the list by
        /// key every time it is read, so nothing is cached.
        /// </summary>
        public class MetricsList : List<Metric>
        {
            public Metric friendInvites { get { return GetMetric("friendInvites"); } }
            public Metric maxMessages { get { return GetMetric("maxMessages"); } }
            public Metric packagePromotions { get { return GetMetric("packagePromotions"); } }

            /// <summary>
            /// Returns the first metric whose key equals sKey ignoring case, or null when none
            /// does. For example, a metric keyed "MaxMessages" is found by GetMetric("maxmessages")
            /// and by the maxMessages property. ToLower uses the current culture.
            /// </summary>
            public Metric GetMetric(string sKey)
            {
                return this.Find(m => m.key.ToLower() == sKey.ToLower());
            }
        }

        public class MetricUsage : Metric
        {
            public double usage { get; set; }
        }

        /// <summary>
        /// Same key lookup as MetricsList, but over MetricUsage items.
        /// </summary>
        public class MetricsUsageList : List<MetricUsage>
        {
            public MetricUsage friendInvites { get { return GetMetric("friendInvites"); } }
            public MetricUsage maxMessages { get { return GetMetric("maxMessages"); } }
            public MetricUsage packagePromotions { get { return GetMetric("packagePromotions"); } }


            /// <summary>
            /// Protected here, unlike in MetricsList, so outside code reaches entries only through
            /// the three named properties or ordinary list access.
            /// </summary>
            protected MetricUsage GetMetric(string sKey)
            {
                return this.Find(m => m.key.ToLower() == sKey.ToLower());
            }
        }

        /// <summary>
        /// Holds metrics as named properties rather than a keyed list. The has-left flags and
        /// counts are plain settable values and are not computed from the metrics here.
        /// </summary>
        public class MetricSet
        {
            public Metric friendInvites { get; set; }
            public Metric maxMessages { get; set; }
            public Metric packagePromotions { get; set; }
            public Metric maxAttachStorage { get; set; }
            public Metric maxAttachBandwidth { get; set; }
            public Metric maxAttachSize { get; set; }

            public bool hasInvitesLeft { get; set; }
            public int invitesLeft { get; set; }

            public bool hasMessagesLeft { get; set; }
            public int messagesLeft { get; set; }

            public bool hasPackagePromotionsLeft { get; set; }
            public int packagePromotionsLeft { get; set; }
        }

        /// <summary>
        /// Serializes the Package fields plus the trial flag and an expiry that may be null.
        /// </summary>
        public class PackageUsage : Package
        {
            public bool isTrial { get; set; }
            public DateTime? expiry { get; set; }
        }

        public class Package
        {
            public string guid { get; set; }
            public string name { get; set; }
            /// <summary>
            /// A plain List&lt;Metric&gt;, not a MetricsList, so the named metric shortcuts are not
            /// available on a package.
            /// </summary>
            public List<Metric> metrics { get; set; }
        }

        public class PackageEx
        {
            public string guid { get; set; }
            public string name { get; set; }
            public string type { get; set; }
            public int nextGroup { get; set; }

            public int version { get; set; }
        }

        public class Feature
        {
            public string key { get; set; }
            public string type { get; set; }
            public string name { get; set; }
            public bool value { get; set; }
            public FeatureAttributes uiAttributes { get; set; }
        }

        public class FeatureAttributes
        {
            public bool visible { get; set; }
            public string customText { get; set; }
            public string customErrMsg { get; set; }
            public string extLink { get; set; }
            public string custom1 { get; set; }
            public string custom2 { get; set; }
            public string custom3 { get; set; }
            public string custom4 { get; set; }
            public string custom5 { get; set; }
            public string custom6 { get; set; }
            public string custom7 { get; set; }
            public string custom8 { get; set; }
            public string custom9 { get; set; }
            public string custom10 { get; set; }
        }

        public class MsgE2K
        {
            public string host { get; set; }
            public string penGuid { get; set; }
            public string mailGuid { get; set; }
            public int parentMailGuid { get; set; }
        }

        public class MsgOptions
        {
            public bool allowReply { get; set; }
            public bool allowForward { get; set; }
            public bool allowTracking { get; set; }
            public bool shareTracking { get; set; }

            [JsonIgnore]
            public EForYourEyesOnlyType fyeoTypeCode { get; set; }
            /// <summary>
            /// FYEO setting exchanged as description text, stored in fyeoTypeCode.
            /// </summary>
            public string fyeoType { get { return EnumHelper.GetEnumDescription(fyeoTypeCode); } set { this.fyeoTypeCode = EnumHelper.GetEnumValue<EForYourEyesOnlyType>(value); } }

            /// <summary>
            /// Reads and writes the same fyeoTypeCode as fyeoType. Both names therefore appear in
            /// output with the same text, and either one sets the option on input. If the JSON
            /// carries both, the one read last decides.
            /// </summary>
            [Obsolete("This is required for an old version of the mobile app (as of 2012/10/15). This should be removed when we are confident it is no longer used.")]
            public string forYourEyesOnlyType { get { return EnumHelper.GetEnumDescription(fyeoTypeCode); } set { this.fyeoTypeCode = EnumHelper.GetEnumValue<EForYourEyesOnlyType>(value); } }
        }

        /// <summary>
        /// Pairs a flag with a blocked marker; the empty constructor leaves both false.
        /// </summary>
        public class BoolProfileValue
        {
            public BoolProfileValue()
            {
            }

            public BoolProfileValue(bool bValue, bool bBlocked)
            {
                this.value = bValue;
                this.blocked = bBlocked;
            }

            public bool value { get; set; }
            public bool blocked { get; set; }
        }

        /// <summary>
        /// The empty constructor leaves value at DateTime.MinValue and blocked false.
        /// </summary>
        public class DateProfileValue
        {
            public DateProfileValue()
            {
            }

            public DateProfileValue(DateTime dValue, bool bBlocked)
            {
                this.value = dValue;
                this.blocked = bBlocked;
            }

            public DateTime value { get; set; }
            public bool blocked { get; set; }
        }

        /// <summary>
        /// value is the enum itself and has no JsonIgnore or string twin. Newtonsoft therefore
        /// writes it as its underlying number unless a converter is configured; the empty
        /// constructor leaves it at the zero value.
        /// </summary>
        public class FyeoProfileValue
        {
            public FyeoProfileValue()
            {
            }

            public FyeoProfileValue(EForYourEyesOnlyType eValue, bool bBlocked)
            {
                this.value = eValue;
                this.blocked = bBlocked;
            }

            public EForYourEyesOnlyType value { get; set; }
            public bool blocked { get; set; }
        }

        [Obsolete("This is required for an old version of the mobile app (as of 2012/10/15). This should be removed when we are confident it is no longer used.")]
        public class MsgOptionsProfile
        {
            public BoolProfileValue allowReply { get; set; }
            public BoolProfileValue allowForward { get; set; }
            public BoolProfileValue allowTracking { get; set; }
            public BoolProfileValue shareTracking { get; set; }
            public DateProfileValue freezeDate { get; set; }

            /// <summary>
            /// Builds a fresh MsgOptions from the four bool flags, and a null entry leaves that
            /// flag false. The blocked markers, freezeDate and the FYEO setting are not carried
            /// over, so fyeoTypeCode stays at its zero value.
            /// </summary>
            public MsgOptions GetValues()
            {
                MsgOptions sret = new MsgOptions();

                if (allowForward != null)
                    sret.allowForward = this.allowForward.value;
                if (allowReply != null)
                    sret.allowReply = this.allowReply.value;
                if (allowTracking != null)
                    sret.allowTracking = this.allowTracking.value;
                if (shareTracking != null)
                    sret.shareTracking = this.shareTracking.value;

                return sret;
            }
        }

        public class MsgExtensions
        {
            public string freezeMessage { get; set; }
            public bool hasVideo { get; set; }
            public bool isSystemMessage { get; set; }
        }

        /// <summary>
        /// to, cc and bcc travel as JSON arrays. The xxxList properties are JsonIgnore and give the
        /// same addresses joined by semicolons: to = ["a@x", "b@x"] yields "a@x;b@x", and a null or
        /// empty list yields an empty string.
        /// </summary>
        public class Recipients
        {
            public List<String> to { get; set; }
            [JsonIgnore]
            public string toList { get { return to == null ? string.Empty : GetList(to); } }

            public List<String> cc { get; set; }
            [JsonIgnore]
            public string ccList { get { return cc == null ? string.Empty : GetList(cc); } }

            public List<String> bcc { get; set; }
            [JsonIgnore]
            public string bccList { get { return bcc == null ? string.Empty : GetList(bcc); } }

            public Recipients()
            {
            }

            /// <summary>
            /// Fills only to, leaving cc and bcc null. A call with no arguments binds to the
            /// parameterless constructor instead, so to stays null as well.
            /// </summary>
            public Recipients(params string[] asToEmailAddresses)
            {
                this.to = new List<string>(asToEmailAddresses);
            }

            private string GetList(List<string> list)
            {
                if (list == null || list.Count == 0) return string.Empty;
                return String.Join(";", list.ToArray());
            }
        }

        public class MsgAttach2
        {
            public string guid { get; set; }

            [JsonIgnore]
            public EAttachmentStatus statusCode { get; set; }
            /// <summary>
            /// Attachment status shares EAttachmentStatus with AttachUploadStatusProfile and is
            /// exchanged as its description text.
            /// </summary>
            public string status { get { return EnumHelper.GetEnumDescription(statusCode); } set { this.statusCode = EnumHelper.GetEnumValue<EAttachmentStatus>(value); } }

            public string fileName { get; set; }
            /// <summary>
            /// fileSize, partCount and uploadDate are nullable, so they can be left unset instead
            /// of holding 0 or DateTime.MinValue.
            /// </summary>
            public long? fileSize { get; set; }

            public int? partCount { get; set; }

            public string uploadedBy { get; set; }
            public DateTime? uploadDate { get; set; }

            public Dictionary<string, string> extendedProperties { get; set; }

            public string downloadUrl { get; set; }
        }

        public class MsgListFilter
        {
            /// <summary>
            /// Defaults to the inbox group with empty search text. JSON that omits group never
            /// calls its setter, so the inbox default survives deserialization.
            /// </summary>
            public MsgListFilter()
            {
                this.groupCode = EMsgFilterGroup.inbox;
                this.searchCriteria = string.Empty;
            }

            [JsonIgnore]
            public EMsgFilterGroup groupCode { get; set; }
            public string group { get { return EnumHelper.GetEnumDescription(groupCode); } set { this.groupCode = EnumHelper.GetEnumValue<EMsgFilterGroup>(value); } }

            public string searchCriteria { get; set; }
        }

        public class MsgListSort
        {
            /// <summary>
            /// Defaults to sorting by date, descending. As with MsgListFilter, fields missing from
            /// the JSON keep these defaults.
            /// </summary>
            public MsgListSort()
            {
                this.typeCode = EMsgSortType.date;
                this.directionCode = EMsgSortOrder.desc;
            }

            [JsonIgnore]
            public EMsgSortType typeCode { get; set; }
            public string type { get { return EnumHelper.GetEnumDescription(typeCode); } set { this.typeCode = EnumHelper.GetEnumValue<EMsgSortType>(value); } }

            [JsonIgnore]
            public EMsgSortOrder directionCode { get; set; }
            public string direction { get { return EnumHelper.GetEnumDescription(directionCode); } set { this.directionCode = EnumHelper.GetEnumValue<EMsgSortOrder>(value); } }
        }

        public class MsgTrackingMember
        {
            /// <summary>
            /// Starts trackingItems as an empty list so items can be added straight after
            /// construction.
            /// </summary>
            public MsgTrackingMember(string email, string firstName, string lastName)
            {
                this.email = email;
                this.firstName = firstName;
                this.lastName = lastName;
                this.trackingItems = new List<MsgTrackingItem>();
            }

            public string email { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }

            public List<MsgTrackingItem> trackingItems { get; set; }
        }

        public class MsgTrackingItem
        {
            /// <summary>
            /// client is optional and defaults to null when omitted.
            /// </summary>
            public MsgTrackingItem(DateTime retrievedDate, EMsgTrackingType typeCode, string client = null)
            {
                this.retrievedDate = retrievedDate;
                this.typeCode = typeCode;
                this.client = client;
            }

            public DateTime retrievedDate { get; set; }

            [JsonIgnore]
            public EMsgTrackingType typeCode { get; set; }
            public string type { get { return EnumHelper.GetEnumDescription(typeCode); } set { this.typeCode = EnumHelper.GetEnumValue<EMsgTrackingType>(value); } }

            /// <summary>
            /// JsonIgnore keeps client on the object only, so it is never sent with the tracking
            /// item.
            /// </summary>
            [JsonIgnore]
            public string client { get; set; }
        }

        public class MsgListItem
        {
            public string guid { get; set; }
            public string subject { get; set; }

            public MsgMember sender { get; set; }

            public List<MsgMemberFull> recipients { get; set; }

            /// <summary>
            /// The date and the three flags are nullable, so a list item can leave them unset.
            /// </summary>
            public DateTime? date { get; set; }

            public bool? hasAttachments { get; set; }
            public bool? hasVideo { get; set; }
            public bool? isRetrieved { get; set; }

            [JsonIgnore]
            public EMessageStatus statusCode { get; set; }
            public string status { get { return EnumHelper.GetEnumDescription(statusCode); } set { this.statusCode = EnumHelper.GetEnumValue<EMessageStatus>(value); } }

            [JsonIgnore]
            public EMsgMethod methodCode { get; set; }
            public string method { get { return EnumHelper.GetEnumDescription(methodCode); } set { this.methodCode = EnumHelper.GetEnumValue<EMsgMethod>(value); } }

            [JsonIgnore]
            public EForYourEyesOnlyType fyeoTypeCode { get; set; }
            /// <summary>
            /// Unlike the other description setters, null or whitespace text maps to
            /// EForYourEyesOnlyType.disabled instead of throwing, so a null or blank fyeoType in
            /// JSON still deserializes. Other text goes through EnumHelper as usual.
            /// </summary>
            public string fyeoType { get { return EnumHelper.GetEnumDescription(fyeoTypeCode); } set { this.fyeoTypeCode = String.IsNullOrWhiteSpace(value) ? EForYourEyesOnlyType.disabled : EnumHelper.GetEnumValue<EForYourEyesOnlyType>(value); } }
        }

        public class MsgMember
        {
            public MsgMember()
            {
            }
            public MsgMember(string memberGuid, string sEmail, string sFirstName, string sLastName)
            {
                this.guid = memberGuid;
                this.email = sEmail;
                this.firstName = sFirstName;
                this.lastName = sLastName;
            }

            public string guid { get; set; }
            public string email { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }
        }

        public class MsgMemberFull : MsgMember
        {
            /// <summary>
            /// Passes the identity fields to MsgMember and adds fieldCode, which JSON sees through
            /// field.
            /// </summary>
            public MsgMemberFull(string memberGuid, string sEmail, EMsgField eField, string sFirstName, string sLastName)
                : base(memberGuid, sEmail, sFirstName, sLastName)
            {
                this.fieldCode = eField;
            }

            [JsonIgnore]
            public EMsgField fieldCode { get; set; }
            public string field { get { return EnumHelper.GetEnumDescription(fieldCode); } set { this.fieldCode = EnumHelper.GetEnumValue<EMsgField>(value); } }
        }

        public class MemberListProfile
        {
            /// <summary>
            /// eIsPremium is stored as packageTypeCode. The three enums go out as description text
            /// through state, packageType and aliasType.
            /// </summary>
            public MemberListProfile(string sGuid, string sEmail, string sFirstName, string sLastName, EUserState eState, EUserPackageType eIsPremium, EUserAliasType eAliasType)
            {
                this.guid = sGuid;
                this.email = sEmail;
                this.firstName = sFirstName;
                this.lastName = sLastName;
                this.stateCode = eState;
                this.packageTypeCode = eIsPremium;
                this.aliasTypeCode = eAliasType;
            }

            public string guid { get; set; }
            public string email { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }

            [JsonIgnore]
            public EUserState stateCode { get; set; }
            public string state { get { return EnumHelper.GetEnumDescription(stateCode); } set { this.stateCode = EnumHelper.GetEnumValue<EUserState>(value); } }

            [JsonIgnore]
            public EUserPackageType packageTypeCode { get; set; }
            public string packageType { get { return EnumHelper.GetEnumDescription(packageTypeCode); } set { this.packageTypeCode = EnumHelper.GetEnumValue<EUserPackageType>(value); } }

            [JsonIgnore]
            public EUserAliasType aliasTypeCode { get; set; }
            public string aliasType { get { return EnumHelper.GetEnumDescription(aliasTypeCode); } set { this.aliasTypeCode = EnumHelper.GetEnumValue<EUserAliasType>(value); } }
        }

        public class MemberListProfileCriteria
        {
            public MemberListProfileCriteria()
            {
            }

        }

        public class TrackingItem
        {
            public TrackingItem()
            {
            }

            /// <summary>
            /// Copies each argument into the like-named property, in parameter order; eTypeCode
            /// becomes typeCode.
            /// </summary>
            public TrackingItem(string sUserGuid, string sUserEmail, string sMemberGuid, string sMemberEmail,
                    DateTime dtTrackDate, string sSubject, string sAttachmentName, string sIp, string sClientName,
                    string sClientVersion, string sMsgGuid, ETrackingType eTypeCode)
            {
                this.userGuid = sUserGuid;
                this.userEmail = sUserEmail;
                this.memberGuid = sMemberGuid;
                this.memberEmail = sMemberEmail;
                this.trackDate = dtTrackDate;
                this.subject = sSubject;
                this.attachmentName = sAttachmentName;
                this.ip = sIp;
                this.clientName = sClientName;
                this.clientVersion = sClientVersion;
                this.msgGuid = sMsgGuid;
                this.typeCode = eTypeCode;
            }

            public string userGuid { get; set; }
            public string userEmail { get; set; }
            public string memberGuid { get; set; }
            public string memberEmail { get; set; }
            public DateTime trackDate { get; set; }
            public string subject { get; set; }
            public string attachmentName { get; set; }
            public string ip { get; set; }
            public string clientName { get; set; }
            public string clientVersion { get; set; }
            public string msgGuid { get; set; }

            [JsonIgnore]
            public ETrackingType typeCode { get; set; }
            /// <summary>
            /// The type is sent as text from typeCode, and incoming JSON sets typeCode from it.
            /// </summary>
            public string type { get { return EnumHelper.GetEnumDescription(typeCode); } set { this.typeCode = EnumHelper.GetEnumValue<ETrackingType>(value); } }
        }

    }
}
