/*
 * Holds the data-contract classes that Json.NET serializes for the service API. Most enum-valued
 * members follow one pattern: the enum property is marked JsonIgnore, and a string property
 * converts to and from it through CEnumHelper, so JSON holds text while code uses the enum. A few
 * types add behavior: both metric lists find entries by key ignoring case, MsgOptionsProfile
 * collapses per-option value and blocked pairs into a MsgOptions, and Recipients renders its
 * address lists as semicolon-joined strings. The rest are property bags combined into larger
 * objects such as Member.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using galvadex.Utils.Helpers;

using galvadex.Client.API;


namespace galvadex.API
{
    public class svcData
    {
        /// <summary>
        /// Top-level member record that combines the package in use, registration state, profile,
        /// extended profile entries and metric usage; nested objects stay null unless set.
        /// </summary>
        public class Member
        {
            public string emailAddress { get; set; }

            [JsonIgnoreAttribute]
            public EMail2UserState statusCode { get; set; }
            /// <summary>
            /// Reading or writing status goes through CEnumHelper, so JSON carries the text form
            /// and statusCode holds the matching EMail2UserState.
            /// </summary>
            public string status { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(statusCode); } set { statusCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<EMail2UserState>(value); } }
            public DateTime created { get; set; }
            public PackageUsage package { get; set; }
            public Registration registration { get; set; }
            public MemberProfile memberProfile { get; set; }
            /// <summary>
            /// Free-form entries of group, key, type and value, added on top of the fixed
            /// MemberProfile fields.
            /// </summary>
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
            [JsonIgnoreAttribute]
            public Email2MemberProfileExtensionType typeCode { get; set; }
            public string type { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(typeCode); } set { typeCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<Email2MemberProfileExtensionType>(value); } }
            /// <summary>
            /// Typed as object, so after deserialization Json.NET leaves a primitive for a simple
            /// JSON value and a JObject or JArray for a composite one.
            /// </summary>
            public object value { get; set; }
        }

        public class Registration
        {
            [JsonIgnoreAttribute]
            public EMail2RegActions statusCode { get; set; }
            /// <summary>
            /// Registration state as text paired with statusCode; timestamp is stored as given.
            /// </summary>
            public string status { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(statusCode); } set { statusCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<EMail2RegActions>(value); } }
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
        }

        public class MsgAttach
        {
            public string attachGuid { get; set; }
            public AttachProfile info { get; set; }
        }

        /// <summary>
        /// File metadata shared by uploads and stored attachments. size is an int, so it cannot
        /// exceed Int32.MaxValue, unlike the long? fileSize in MsgAttach2.
        /// </summary>
        public class AttachProfile
        {
            public string fileName { get; set; }
            public int size { get; set; }
            /// <summary>
            /// Open-ended string pairs; the property is null unless set.
            /// </summary>
            public Dictionary<string, string> extensions { get; set; }

            [JsonIgnoreAttribute]
            public EAttachmentType typeCode { get; set; }
            /// <summary>
            /// Text form of typeCode, converted through CEnumHelper like the other enum pairs.
            /// </summary>
            public string type { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(typeCode); } set { typeCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<EAttachmentType>(value); } }
            public bool screenFreeze { get; set; }
        }

        public class MsgVideo
        {
            [JsonIgnoreAttribute]
            public Email2MsgVideoType typeCode { get; set; }
            /// <summary>
            /// Text form of typeCode for the video kind.
            /// </summary>
            public string type { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(typeCode); } set { typeCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<Email2MsgVideoType>(value); } }
            public string videoGuid { get; set; }
        }

        /// <summary>
        /// Size and length are ints stored as given; extensions is null unless set.
        /// </summary>
        public class VideoProfile
        {
            public string videoGuid { get; set; }
            public int size { get; set; }
            public int length { get; set; }
            public Dictionary<string, string> extensions { get; set; }
        }

        /// <summary>
        /// One limit entry: key names it, limit holds a double cap, and interval is the text form
        /// of intervalCode.
        /// </summary>
        public class Metric
        {
            public string key { get; set; }
            public double limit { get; set; }

            [JsonIgnoreAttribute]
            public EMetricInterval intervalCode { get; set; }
            public string interval { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(intervalCode); } set { intervalCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<EMetricInterval>(value); } }
        }

        /// <summary>
        /// Class for metrics collection
        /// </summary>
        public class MetricsList
            : List<Metric>
        {
            //
            // Early binding to metric keys for fast access
            public Metric friendInvites { get { return GetMetric(@"friendInvites"); } }
            /// <summary>
            /// Each of these properties runs GetMetric again on every read, so it reflects the
            /// current list contents and returns null when the key is absent.
            /// </summary>
            public Metric maxMessages { get { return GetMetric(@"maxMessages"); } }
            public Metric packagePromotions { get { return GetMetric(@"packagePromotions"); } }

            /// <summary>
            /// Linear search with List.Find that lowercases both sides, so "MaxMessages" finds an
            /// entry keyed "maxMessages". The first match wins when keys repeat, and null comes
            /// back when none match. sKey and every key examined must be non-null, or ToLower
            /// throws.
            /// </summary>
            public Metric GetMetric(string sKey)
            {
                return this.Find(delegate(Metric m)
                  { return (m.key.ToLower() == sKey.ToLower()) ? true : false; }
                );
            }
        }

        /// <summary>
        /// Adds the amount used so far alongside the inherited key, limit and interval.
        /// </summary>
        public class MetricUsage : Metric
        {
            public double usage { get; set; }
        }

        /// <summary>
        /// Class for metrics usage collection
        /// </summary>
        public class MetricsUsageList
            : List<MetricUsage>
        {
            //
            // Early binding to metric keys for fast access
            public MetricUsage friendInvites { get { return GetMetric(@"friendInvites"); } }
            public MetricUsage maxMessages { get { return GetMetric(@"maxMessages"); } }
            /// <summary>
            /// Follows the same per-read lookup as MetricsList, returning MetricUsage entries.
            /// </summary>
            public MetricUsage packagePromotions { get { return GetMetric(@"packagePromotions"); } }

            /// <summary>
            /// Protected, so outside code reaches entries only through the three named properties
            /// or the inherited List members; matching is the same case-insensitive first-match
            /// search.
            /// </summary>
            protected MetricUsage GetMetric(string sKey)
            {
                return this.Find(delegate(MetricUsage m)
                  { return (m.key.ToLower() == sKey.ToLower()) ? true : false; }
                );
            }
        }

        public class Package
        {
            public string guid { get; set; }
            public string name { get; set; }

            /// <summary>
            /// Limits bundled with the package; the list is null unless set.
            /// </summary>
            public List<Metric> metrics { get; set; }
        }

        public class PackageUsage : Package
        {
            public bool isTrial { get; set; }
            /// <summary>
            /// Nullable, so JSON may carry no expiry at all.
            /// </summary>
            public DateTime? expiry { get; set; }
        }

        /// <summary>
        /// Not derived from Package; it shares only the guid and name fields and carries pricing
        /// and grouping values instead of metrics.
        /// </summary>
        public class PackageEx
        {
            public string guid { get; set; }
            public string name { get; set; }

            public string shortName { get; set; }
            public string type { get; set; }
            public float price { get; set; }
            public int nextGroup { get; set; }
            public int version { get; set; }
        }

        public class Feature
        {
            public string key { get; set; }
            /// <summary>
            /// Unlike most coded values in this file, type here is a plain int with no enum
            /// pairing.
            /// </summary>
            public int type { get; set; }
            public int id { get; set; }
            public int groupId { get; set; }
            public string name { get; set; }
            public string desc { get; set; }
            public bool value { get; set; }
            public FeatureAttributes uiAttributes { get; set; }
        }

        /// <summary>
        /// Display settings for a feature; the ten custom slots are plain strings with no fixed
        /// meaning in this code.
        /// </summary>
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
            /// <summary>
            /// Unlike the string guids beside it, parentMailGuid is an int.
            /// </summary>
            public int parentMailGuid { get; set; }
        }

        public class MsgOptions
        {
            public bool allowReply { get; set; }
            public bool allowForward { get; set; }
            public bool allowTracking { get; set; }
            public bool shareTracking { get; set; }
            /// <summary>
            /// Non-nullable, so an absent freeze date leaves DateTime.MinValue after
            /// deserialization.
            /// </summary>
            public DateTime freezeDate { get; set; }
            public bool fileFreeze { get; set; }
            [JsonIgnoreAttribute]
            public EForYourEyesOnlyType forYourEyesOnlyTypeCode { get; set; }
            /// <summary>
            /// Text form of forYourEyesOnlyTypeCode, converted through CEnumHelper.
            /// </summary>
            public string forYourEyesOnlyType { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(forYourEyesOnlyTypeCode); } set { forYourEyesOnlyTypeCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<EForYourEyesOnlyType>(value); } }
        }

        public class BoolProfileValue
        {
            /// <summary>
            /// Leaves value false and blocked false.
            /// </summary>
            public BoolProfileValue() : base() { blocked = false; }
            public BoolProfileValue(bool bValue, bool bBlocked) : base() { value = bValue; blocked = bBlocked; }
            public bool value { get; set; }
            public bool blocked { get; set; }
        }

        public class DateProfileValue
        {
            public DateProfileValue() : base() { blocked = false; }
            /// <summary>
            /// Pairs a date with a blocked flag, the same way BoolProfileValue pairs a bool.
            /// </summary>
            public DateProfileValue(DateTime dValue, bool bBlocked) : base() { value = dValue; blocked = bBlocked; }
            public DateTime value { get; set; }
            public bool blocked { get; set; }
        }

        public class MsgOptionsProfile
        {
            public BoolProfileValue allowReply { get; set; }
            public BoolProfileValue allowForward { get; set; }
            public BoolProfileValue allowTracking { get; set; }
            public BoolProfileValue shareTracking { get; set; }
            public DateProfileValue freezeDate { get; set; }

            public MsgOptions GetValues()
            {
                // All five profile properties must be set, because reading .value on a null one
                // throws NullReferenceException. fileFreeze and forYourEyesOnlyType are not
                // copied, so the result keeps false and the enum's default for them, and each
                // blocked flag is dropped.
                return new MsgOptions()
                {
                    allowForward = allowForward.value,
                    allowReply = allowReply.value,
                    allowTracking = allowTracking.value,
                    freezeDate = freezeDate.value,
                    shareTracking = shareTracking.value
                };
            }
        }

        public class MsgExtensions
        {
            public string freezeMessage { get; set; }
            public bool hasVideo { get; set; }
            public bool isSystemMessage { get; set; }
        }

        public class Recipients
        {
            /// <summary>
            /// The to, cc and bcc lists are serialized; the matching *List strings are computed
            /// from them and marked JsonIgnore.
            /// </summary>
            public List<string> to { get; set; }
            [JsonIgnoreAttribute]
            public string toList { get { return GetList(to); } }

            public List<string> cc { get; set; }
            [JsonIgnoreAttribute]
            public string ccList { get { return GetList(cc); } }

            public List<string> bcc { get; set; }
            [JsonIgnoreAttribute]
            public string bccList { get { return GetList(bcc); } }


            /// <summary>
            /// Leaves all three lists null; the *List properties then return empty strings.
            /// </summary>
            public Recipients()
            {
            }
            
            public Recipients(params string[] asToEmailAddresses)
            {
                // Copies the arguments into to and leaves cc and bcc null; Recipients("a", "b")
                // gives to = ["a", "b"].
                to = new List<string>(asToEmailAddresses);
            }

            private string GetList(List<string> list)
            {
                // A null or empty list yields an empty string rather than null.
                if (list == null || list.Count == 0)
                {
                    return string.Empty;
                }

                // Entries are joined with semicolons and no spaces, so ["a", "b"] becomes "a;b",
                // and a null entry becomes an empty segment.
                return string.Join(";", list.ToArray());
            }
        }

        public class MsgAttachments
        {
            /// <summary>
            /// A public field rather than a property; Json.NET serializes public fields as well.
            /// </summary>
            public List<MsgAttach2> attach;

        }

        public class MsgAttach2
        {
            public string guid { get; set; }
            /// <summary>
            /// Unlike most enums here, status has no string twin, so Json.NET writes it as its
            /// numeric value unless the serializer settings add a string enum converter.
            /// </summary>
            public EAttachmentStatus status { get; set; }
            public string fileName { get; set; }
            /// <summary>
            /// Nullable size and part count, so an attachment record can omit them.
            /// </summary>
            public long? fileSize { get; set; }
            public int? partCount { get; set; }
            public string uploadedBy { get; set; }
            public DateTime? uploadDate { get; set; }
            public Dictionary<string, string> extendedProperties { get; set; }
        }

        public class MsgListFilter
        {
            [JsonIgnoreAttribute]
            public Email2MsgFilterGroup groupCode { get; set; }
            /// <summary>
            /// Text form of groupCode; searchCriteria is stored as given.
            /// </summary>
            public string group { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(groupCode); } set { groupCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<Email2MsgFilterGroup>(value); } }
            public string searchCriteria { get; set; }
        }

        public class MsgListSort
        {
            [JsonIgnoreAttribute]
            public Email2MsgSortType typeCode { get; set; }
            /// <summary>
            /// Both type and direction are text forms of enum codes, converted through CEnumHelper.
            /// </summary>
            public string type { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(typeCode); } set { typeCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<Email2MsgSortType>(value); } }
            [JsonIgnoreAttribute]
            public Email2MsgSortOrder directionCode { get; set; }
            public string direction { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(directionCode); } set { directionCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<Email2MsgSortOrder>(value); } }
        }

        public class MsgTrackingMember
        {
            public string email { get; set; }
            /// <summary>
            /// Private; JsonProperty lets Json.NET serialize it.
            /// </summary>
            [JsonProperty]
            private List<MsgTrackingItem> trackingItem { get; set; }
        }

        public class MsgTrackingItem
        {
            /// <summary>
            /// A plain enum with no string twin, so by default it is serialized as a number.
            /// </summary>
            public Email2MsgTrackingType type { get; set; }
            public string client { get; set; }
            public DateTime retrievedDate { get; set; }
        }

        public class MsgListItem
        {
            public string guid { get; set; }
            public string subject { get; set; }
            public string sender { get; set; }
            public List<MsgMember> recipients { get; set; }
            /// <summary>
            /// Nullable date and flags, so a list item can omit them.
            /// </summary>
            public DateTime? date { get; set; }
            public bool? hasAttachments { get; set; }
            public bool? hasVideo { get; set; }
            public bool? isRetrieved { get; set; }
            [JsonIgnoreAttribute]
            public EMail2Status2 statusCode { get; set; }
            /// <summary>
            /// status, method and fyeoType are each text forms of the enum codes beside them.
            /// </summary>
            public string status { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(statusCode); } set { statusCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<EMail2Status2>(value); } }
            [JsonIgnoreAttribute]
            public Email2MsgMethod methodCode { get; set; }
            public string method { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(methodCode); } set { methodCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<Email2MsgMethod>(value); } }
            [JsonIgnoreAttribute]
            public EForYourEyesOnlyType fyeoTypeCode { get; set; }
            public string fyeoType { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(fyeoTypeCode); } set { fyeoTypeCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<EForYourEyesOnlyType>(value); } }
        }

        public class MsgMember
        {
            public MsgMember()
            {
            }

            /// <summary>
            /// Sets the address and which message field it appears in; the field text then follows
            /// fieldCode.
            /// </summary>
            public MsgMember(string sEmail, Email2MsgField eField)
            {
                email = sEmail;
                fieldCode = eField;
            }
            public string email { get; set; }
            [JsonIgnoreAttribute]
            public Email2MsgField fieldCode { get; set; }
            public string field { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(fieldCode); } set { fieldCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<Email2MsgField>(value); } }
        }

        public class MsgMemberFull : MsgMember
        {
            /// <summary>
            /// There is no parameterless constructor, so every instance created in code must supply
            /// all four values.
            /// </summary>
            public MsgMemberFull(string sEmail, Email2MsgField eField, string sFirstName, string sLastName)
                : base(sEmail, eField)
            {
                firstName = sFirstName;
                lastName = sLastName;
            }

            public string firstName { get; set; }
            public string lastName { get; set; }
        }
    }
}
