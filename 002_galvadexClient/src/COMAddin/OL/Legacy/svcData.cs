using System;
using System.Collections.Generic;
using galvadex.Client.COMAddin.OL.Legacy.ZendaVo.API.DTO;
using Newtonsoft.Json;
using galvadex.Client.COMAddin.OL.Legacy.Utils;

namespace galvadex.Client.COMAddin.OL.Legacy
{
    /// <summary>
    /// Data Classes for Email-2 Service calls.
    /// </summary>
    public class svcData
    {
        #region constructor

        /// <summary>
        /// This is a container for nested data classes and holds no state of its own.
        /// </summary>
        public svcData()
        {}

        #endregion

        #region Classes

        #region Member

        /// <summary>
        /// Contains the member profile details.
        /// </summary>
        public class Member
        {
            /// <summary>
            /// Gets or sets the email address.
            /// </summary>
            public string emailAddress { get; set; }

            /// <summary>
            /// Gets or sets the status code.
            /// </summary>
            [JsonIgnore]
            public EUserState statusCode { get; set; }

            /// <summary>
            /// Gets or sets the status.
            /// </summary>
            public string status
            {
                // The JSON carries this text form; statusCode itself is ignored by the serialiser.
                // Reading the status field back sets statusCode through the enum helper.
                get { return CEnumHelper.GetEnumDescription(statusCode); }
                set { statusCode = CEnumHelper.GetEnumValue<EUserState>(value); }
            }

            /// <summary>
            /// Gets or sets the created.
            /// </summary>
            public DateTime created { get; set; }

            /// <summary>
            /// Gets or sets the package.
            /// </summary>
            public PackageUsage package { get; set; }

            /// <summary>
            /// Gets or sets the registration.
            /// </summary>
            public Registration registration { get; set; }

            /// <summary>
            /// Gets or sets the member profile.
            /// </summary>
            public MemberProfile memberProfile { get; set; }

            /// <summary>
            /// Gets or sets the extended profile.
            /// </summary>
            public List<MemberProfileExtension> extendedProfile { get; set; }

            /// <summary>
            /// Gets or sets the metrics usage.
            /// </summary>
            public MetricsUsageList metricsUsage { get; set; }
        }

        #endregion

        #region MemberProfile

        /// <summary>
        /// Contains the member profile details.
        /// </summary>
        public class MemberProfile
        {
            /// <summary>
            /// Gets or sets the first name.
            /// </summary>
            public string firstName { get; set; }

            /// <summary>
            /// Gets or sets the last name.
            /// </summary>
            public string lastName { get; set; }

            /// <summary>
            /// Gets or sets the job title.
            /// </summary>
            public string jobTitle { get; set; }
        }

        #endregion

        #region MemberProfileExtension

        /// <summary>
        /// Contains the user profile extended details.
        /// </summary>
        public class MemberProfileExtension
        {
            /// <summary>
            /// Gets or sets the group.
            /// </summary>
            public string group { get; set; }

            /// <summary>
            /// Gets or sets the key.
            /// </summary>
            public string key { get; set; }

            /// <summary>
            /// Gets or sets the type code.
            /// </summary>
            [JsonIgnore]
            public EMemberProfileExtensionType typeCode { get; set; }

            /// <summary>
            /// Gets or sets the tyoe.
            /// </summary>
            public string type
            {
                // The serialised type text is derived from typeCode, which is ignored by JSON.
                get { return CEnumHelper.GetEnumDescription(typeCode); }
                set { typeCode = CEnumHelper.GetEnumValue<EMemberProfileExtensionType>(value); }
            }

            /// <summary>
            /// Gets or sets the value.
            /// </summary>
            public object value { get; set; }
        }

        #endregion

        #region Registration

        /// <summary>
        /// Contains the member information status information.
        /// </summary>
        public class Registration
        {
            /// <summary>
            /// Gets or sets the status code.
            /// </summary>
            [JsonIgnore]
            public ERegistrationActions statusCode { get; set; }

            /// <summary>
            /// Gets the status.
            /// </summary>
            /// <value>The status.</value>
            public string status
            {
                // The serialised status text is derived from statusCode, which is ignored by JSON.
                get { return CEnumHelper.GetEnumDescription(statusCode); }
                set { statusCode = CEnumHelper.GetEnumValue<ERegistrationActions>(value); }
            }


            /// <summary>
            /// Gets or sets the timestamp.
            /// </summary>
            public DateTime timestamp { get; set; }
        }

        #endregion

        #region MsgAttachUpload

        /// <summary>
        /// Contains the attachment information to upload it to the server.
        /// </summary>
        public class MsgAttachUpload
        {
            /// <summary>
            /// Gets or sets the info.
            /// </summary>
            public AttachProfile info { get; set; }
        }

        #endregion

        #region MsgAttachParts

        /// <summary>
        /// Represents the location and sequence of a message attachment part.
        /// </summary>
        public class MsgAttachParts
        {
            // constructor

            #region MsgAttachParts()

            /// <summary>
            /// Initializes an instance of the <see cref="T:galvadex.Client.COMAddin.OL.Legacy.svcData.MsgAttachParts" /> class.
            /// </summary>
            public MsgAttachParts()
            {}

            #endregion

            #region MsgAttachParts(string url, int seq)

            /// <summary>
            /// Initializes an instance of the <see cref="T:galvadex.Client.COMAddin.OL.Legacy.svcData.MsgAttachParts" /> class.
            /// </summary>
            /// <param name="url">The URL.</param>
            /// <param name="seq">The sequence.</param>
            public MsgAttachParts(string url, int seq)
            {
                // The URL and sequence number are stored as given, with no check of order or
                // uniqueness.
                uri = url;
                sequenceNum = seq;
            }

            #endregion

            // properties

            #region sequenceNum

            /// <summary>
            /// Gets or sets the sequence of an attachment message.
            /// </summary>
            public int sequenceNum { get; set; }

            #endregion

            #region uri

            /// <summary>
            /// Gets or sets the uri of an attachment message.
            /// </summary>
            public string uri { get; set; }

            #endregion
        }

        #endregion

        #region MFTAttachmentInfo

        /// <summary>
        /// Contains contains information related to a specific mosaic mft attachment.
        /// </summary>
        public class MFTAttachmentInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="MFTAttachmentInfo"/> class.
            /// </summary>
            public MFTAttachmentInfo()
            {}

            /// <summary>
            /// Gets or sets the unique mft attachment identifier.
            /// </summary>
            public Guid mftAttachmentGuid { get; set; }

            /// <summary>
            /// Gets or sets the mft identifier.
            /// </summary>
            public string mftId { get; set; }

            /// <summary>
            /// Gets or sets the uri of an attachment message.
            /// </summary>
            public string uri { get; set; }

            /// <summary>
            /// Gets or sets the extended properties.
            /// </summary>
            public Dictionary<string, string> extendedProperties { get; set; }

            /// <summary>
            /// Gets or sets the attachment file name.
            /// </summary>
            [JsonIgnore]
            public string fileName { get; set; }

            /// <summary>
            /// Gets or sets the attachment file size.
            /// </summary>
            [JsonIgnore]
            public long size { get; set; }
        }

        #endregion

        #region MsgAttach

        /// <summary>
        /// Represents the unique message attachment identifier and information.
        /// </summary>
        public class MsgAttach
        {
            /// <summary>
            /// Gets or sets the attach guid.
            /// </summary>
            public string attachGuid { get; set; }

            /// <summary>
            /// Gets or sets the attach profile.
            /// </summary>
            public AttachProfile info { get; set; }
        }

        #endregion

        #region AttachProfile

        /// <summary>
        /// Represents information related to a specific message attachment.
        /// </summary>
        public class AttachProfile
        {
            // properties

            #region fileName

            /// <summary>
            /// Gets or sets the attachment file name.
            /// </summary>
            public string fileName { get; set; }

            #endregion

            #region size

            /// <summary>
            /// Gets or sets the attachment file size.
            /// </summary>
            public long size { get; set; }

            #endregion

            #region typeCode

            /// <summary>
            /// Gets or sets the attachment file type.
            /// </summary>
            [JsonIgnore]
            public AttachmentType typeCode { get; set; }

            #endregion

            #region type

            /// <summary>
            /// Gets or sets the attachment file type.
            /// </summary>
            public string type
            {
                // The attachment type goes over the wire only as this text. typeCode is ignored by
                // JSON.
                get { return CEnumHelper.GetEnumDescription(typeCode); }
                set { typeCode = CEnumHelper.GetEnumValue<AttachmentType>(value); }
            }

            #endregion

            /// <summary>
            /// Gets or sets the extension profile.
            /// </summary>
            public Dictionary<string, string> extensions { get; set; }
        }

        #endregion

        #region AttachUploadStatusProfile

        /// <summary>
        /// Represents the attachment upload status files.
        /// </summary>
        public class AttachUploadStatusProfile
        {
            /// <summary>
            /// Gets or sets the guid value. 
            /// </summary>
            public string guid { get; set; }

            /// <summary>
            /// Gets or sets the uploaded size. 
            /// </summary>
            public int uploadedSize { get; set; }

            /// <summary>
            /// Gets or sets the file size. 
            /// </summary>
            public int fileSize { get; set; }

            /// <summary>
            /// Gets or sets the attachment status code. 
            /// </summary>
            [JsonIgnore]
            public EAttachmentStatus attachStatusCode { get; set; }

            /// <summary>
            /// Gets or sets the attachment status. 
            /// </summary>
            public string status
            {
                // The serialised status text is derived from attachStatusCode, which is ignored by
                // JSON.
                get { return CEnumHelper.GetEnumDescription(attachStatusCode); }
                set { attachStatusCode = CEnumHelper.GetEnumValue<EAttachmentStatus>(value); }
            }
        }

        #endregion

        #region MsgVideo

        /// <summary>
        /// Contains the unique message video identifier and information.
        /// </summary>
        public class MsgVideo
        {
            /// <summary>
            /// Gets or sets the type code.
            /// </summary>
            [JsonIgnore]
            public EMsgVideoType typeCode { get; set; }


            /// <summary>
            /// Gets or sets the type.
            /// </summary>
            public string type
            {
                // The serialised video type text is derived from typeCode, which is ignored by
                // JSON.
                get { return CEnumHelper.GetEnumDescription(typeCode); }
                set { typeCode = CEnumHelper.GetEnumValue<EMsgVideoType>(value); }
            }

            /// <summary>
            /// Gets or sets the guid.
            /// </summary>
            public string guid { get; set; }
        }

        #endregion

        #region VideoProfile

        /// <summary>
        /// Contains the video information.
        /// </summary>
        public class VideoProfile
        {
            /// <summary>
            /// Gets or sets the video guid.
            /// </summary>
            public string videoGuid { get; set; }


            /// <summary>
            /// Gets or sets the size.
            /// </summary>
            public int size { get; set; }

            /// <summary>
            /// Gets or sets the length.
            /// </summary>
            public int length { get; set; }

            /// <summary>
            /// Gets or sets the extension profile.
            /// </summary>
            public Dictionary<string, string> extensions { get; set; }
        }

        #endregion

        #region PackageMetrics

        #region Metric

        /// <summary>
        /// Contains the information about a package metric.
        /// </summary>
        public class Metric
        {
            /// <summary>
            /// Gets or sets the key.
            /// </summary>
            public string key { get; set; }

            /// <summary>
            /// Gets or sets the limit.
            /// </summary>
            public double limit { get; set; }

            /// <summary>
            /// Gets or sets the interval code.
            /// </summary>
            [JsonIgnore]
            public EMetricInterval intervalCode { get; set; }

            /// <summary>
            /// Gets or sets the interval.
            /// </summary>
            public string interval
            {
                // The interval is sent as text. intervalCode is ignored by JSON.
                get { return CEnumHelper.GetEnumDescription(intervalCode); }
                set { intervalCode = CEnumHelper.GetEnumValue<EMetricInterval>(value); }
            }
        }

        #endregion

        #region MetricsList

        /// <summary>
        /// Contains the list of metrics.
        /// </summary>
        public class MetricsList : List<Metric>
        {
            /// <summary>
            /// Gets the friend invites.
            /// </summary>
            /// <value>The friend invites.</value>
            public Metric friendInvites { get { return GetMetric("friendInvites"); } }

            /// <summary>
            /// Gets the max messages.
            /// </summary>
            /// <value>The max messages.</value>
            public Metric maxMessages { get { return GetMetric("maxMessages"); } }

            /// <summary>
            /// Gets the package promotions.
            /// </summary>
            /// <value>The package promotions.</value>
            public Metric packagePromotions { get { return GetMetric("packagePromotions"); } }

            /// <summary>
            /// Gets the package metric.
            /// </summary>
            /// <param name="sKey">The key.</param>
            /// <returns>Metric.</returns>
            public Metric GetMetric(string sKey) { return Find(m => m.key.ToLower() == sKey.ToLower()); }
        }

        #endregion

        #region MetricUsage

        /// <summary>
        /// Contains the member metrics usage details.
        /// </summary>
        public class MetricUsage : Metric
        {
            /// <summary>
            /// Gets or sets the usage.
            /// </summary>
            public double usage { get; set; }
        }

        #endregion

        #region MetricsUsageList

        /// <summary>
        /// Contains the list of MetricsUsage.
        /// </summary>
        public class MetricsUsageList : List<MetricUsage>
        {
            /// <summary>
            /// Gets the friend invites.
            /// </summary>
            /// <value>The friend invites.</value>
            public MetricUsage friendInvites { get { return GetMetric("friendInvites"); } }

            /// <summary>
            /// Gets the max messages.
            /// </summary>
            /// <value>The max messages.</value>
            public MetricUsage maxMessages { get { return GetMetric("maxMessages"); } }

            /// <summary>
            /// Gets the package promotions.
            /// </summary>
            /// <value>The package promotions.</value>
            public MetricUsage packagePromotions { get { return GetMetric("packagePromotions"); } }

            /// <summary>
            /// Gets the specific metric.
            /// </summary>
            /// <param name="sKey">The key.</param>
            /// <returns>MetricUsage.</returns>
            protected MetricUsage GetMetric(string sKey) { return Find(m => m.key.ToLower() == sKey.ToLower()); }
        }

        #endregion

        #region MetricSet

        /// <summary>
        /// Set of metrics for Terms and Conditions.
        /// </summary>
        public class MetricSet
        {
            /// <summary>
            /// Gets or sets the friend invites.
            /// </summary>
            /// <value>The friend invites.</value>
            public Metric friendInvites { get; set; }

            /// <summary>
            /// Gets or sets the max messages.
            /// </summary>
            /// <value>The max messages.</value>
            public Metric maxMessages { get; set; }

            /// <summary>
            /// Gets or sets the package promotions.
            /// </summary>
            /// <value>The package promotions.</value>
            public Metric packagePromotions { get; set; }

            /// <summary>
            /// Gets or sets the max attachment size.
            /// </summary>
            /// <value>The maximum attachment storage.</value>
            public Metric maxAttachStorage { get; set; }

            /// <summary>
            /// Gets or sets the max attachment bandwidth.
            /// </summary>
            /// <value>The maximum attachment bandwidth.</value>
            public Metric maxAttachBandwidth { get; set; }

            /// <summary>
            /// Gets or sets the max attach size.
            /// </summary>
            /// <value>The maximum attachment size.</value>
            public Metric maxAttachSize { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance has invites left.
            /// </summary>
            /// <value><c>true</c> if this instance has invites left; otherwise, <c>false</c>.</value>
            public bool hasInvitesLeft { get; set; }

            /// <summary>
            /// Gets or sets the invites left.
            /// </summary>
            /// <value>The invites left.</value>
            public int invitesLeft { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance has messages left.
            /// </summary>
            /// <value><c>true</c> if this instance has messages left; otherwise, <c>false</c>.</value>
            public bool hasMessagesLeft { get; set; }

            /// <summary>
            /// Gets or sets the messages left.
            /// </summary>
            /// <value>The messages left.</value>
            public int messagesLeft { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance has package promotions left.
            /// </summary>
            /// <value><c>true</c> if this instance has package promotions left; otherwise, <c>false</c>.</value>
            public bool hasPackagePromotionsLeft { get; set; }

            /// <summary>
            /// Gets or sets the package promotions left.
            /// </summary>
            /// <value>The package promotions left.</value>
            public int packagePromotionsLeft { get; set; }
        }

        #endregion

        #region Package

        /// <summary>
        /// Contains the package information.
        /// </summary>
        public class Package
        {
            /// <summary>
            /// Gets or sets the unique package identifier.
            /// </summary>
            public string guid { get; set; }

            /// <summary>
            /// Gets or sets the package name.
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// Gets or sets the list of package metrics.
            /// </summary>
            public List<Metric> metrics { get; set; }
        }

        #endregion

        #region PackageUsage

        /// <summary>
        /// Contains the package usage information.
        /// </summary>
        public class PackageUsage : Package
        {
            /// <summary>
            /// Gets or sets a value indicating whether this instance is trial.
            /// </summary>
            /// <value><c>true</c> if this instance is trial; otherwise, <c>false</c>.</value>
            public bool isTrial { get; set; }

            /// <summary>
            /// Gets or sets the expiry.
            /// </summary>
            /// <value>The expiry.</value>
            public DateTime? expiry { get; set; }
        }

        #endregion

        #region PackageEx

        /// <summary>
        /// Contains the extended package information.
        /// </summary>
        public class PackageEx
        {
            /// <summary>
            /// Gets or sets the unique package identifier.
            /// </summary>
            public string guid { get; set; }

            /// <summary>
            /// Gets or sets the package name.
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// Gets or sets the package type.
            /// </summary>
            public string type { get; set; }

            /// <summary>
            /// Gets or sets the next group.
            /// </summary>
            public int nextGroup { get; set; }

            /// <summary>
            /// Gets or sets the version.
            /// </summary>
            public int version { get; set; }
        }

        #endregion

        #endregion

        #region PackageFeatures

        #region Feature

        /// <summary>
        /// Contains the feature package information.
        /// </summary>
        public class Feature
        {
            /// <summary>
            /// Gets or sets the key.
            /// </summary>
            public string key { get; set; }

            /// <summary>
            /// Gets or sets the type.
            /// </summary>
            public string type { get; set; }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is enabled.
            /// </summary>
            public bool value { get; set; }

            /// <summary>
            /// Gets or sets the attributes.
            /// </summary>
            public FeatureAttributes uiAttributes { get; set; }
        }

        #endregion

        #region FeatureAttributes

        /// <summary>
        /// Contains the package feature information.
        /// </summary>
        public class FeatureAttributes
        {
            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="FeatureAttributes" /> is visible.
            /// </summary>
            public bool visible { get; set; }

            /// <summary>
            /// Gets or sets the custom text.
            /// </summary>
            public string customText { get; set; }

            /// <summary>
            /// Gets or sets the custom error msg.
            /// </summary>
            public string customErrMsg { get; set; }

            /// <summary>
            /// Gets or sets the external link.
            /// </summary>
            public string extLink { get; set; }

            /// <summary>
            /// Gets or sets the custom1.
            /// </summary>
            public string custom1 { get; set; }

            /// <summary>
            /// Gets or sets the custom2.
            /// </summary>
            public string custom2 { get; set; }

            /// <summary>
            /// Gets or sets the custom3.
            /// </summary>
            public string custom3 { get; set; }

            /// <summary>
            /// Gets or sets the custom4.
            /// </summary>
            public string custom4 { get; set; }

            /// <summary>
            /// Gets or sets the custom5.
            /// </summary>
            public string custom5 { get; set; }

            /// <summary>
            /// Gets or sets the custom6.
            /// </summary>
            public string custom6 { get; set; }

            /// <summary>
            /// Gets or sets the custom7.
            /// </summary>
            public string custom7 { get; set; }

            /// <summary>
            /// Gets or sets the custom8.
            /// </summary>
            public string custom8 { get; set; }

            /// <summary>
            /// Gets or sets the custom9.
            /// </summary>
            public string custom9 { get; set; }

            /// <summary>
            /// Gets or sets the custom10.
            /// </summary>
            public string custom10 { get; set; }
        }

        #endregion

        #endregion

        #region MsgE2K

        /// <summary>
        /// Represents the ELD envelop data.
        /// </summary>
        public class MsgE2K
        {
            /// <summary>
            /// Gets or sets the host.
            /// </summary>
            public string host { get; set; }

            /// <summary>
            /// Gets or sets the pen GUID.
            /// </summary>
            public string penGuid { get; set; }

            /// <summary>
            /// Gets or sets the mail GUID.
            /// </summary>
            public string mailGuid { get; set; }

            /// <summary>
            /// Gets or sets the parent mail GUID.
            /// </summary>
            public int parentMailGuid { get; set; }
        }

        #endregion

        #region MsgOptions

        /// <summary>
        /// Represents member mail options.
        /// </summary>
        public class MsgOptions
        {
            /// <summary>
            /// Gets or sets a value indicating whether this instance is allow reply.
            /// </summary>
            public bool allowReply { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is allow forward.
            /// </summary>
            public bool allowForward { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is allow tracking.
            /// </summary>
            public bool allowTracking { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is share tracking.
            /// </summary>
            public bool shareTracking { get; set; }

            /// <summary>
            /// Gets or sets the type of for your eyes only.
            /// </summary>
            [JsonIgnore]
            public EForYourEyesOnlyType fyeoTypeCode { get; set; }

            /// <summary>
            /// Gets or sets the type of for your eyes only.
            /// </summary>
            public string fyeoType
            {
                // The serialised policy text is derived from fyeoTypeCode. The obsolete
                // forYourEyesOnlyType below writes the same value.
                get { return CEnumHelper.GetEnumDescription(fyeoTypeCode); }
                set { fyeoTypeCode = CEnumHelper.GetEnumValue<EForYourEyesOnlyType>(value); }
            }

            /// <summary>
            /// Returns the type of for your eyes only.
            /// </summary>
            /// <value>The type of for your eyes only.</value>
            [Obsolete("This is required for an old version of the mobile app (as of 2012/10/15). This should be removed when we are confident it is no longer used.")]
            public string forYourEyesOnlyType
            {
                // This alias reads and writes the same fyeoTypeCode as fyeoType, so both names are
                // serialised with the same text. When both are read back, whichever the
                // deserialiser sets last decides fyeoTypeCode.
                get { return CEnumHelper.GetEnumDescription(fyeoTypeCode); }
                set { fyeoTypeCode = CEnumHelper.GetEnumValue<EForYourEyesOnlyType>(value); }
            }
        }

        /// <summary>
        /// A boolean option paired with a flag saying whether the member may change it. The
        /// parameterless constructor lets Newtonsoft.Json create it before filling the properties.
        /// </summary>
        public class BoolProfileValue
        {
            public BoolProfileValue()
            {}

            public BoolProfileValue(bool bValue, bool bBlocked)
            {
                value = bValue;
                blocked = bBlocked;
            }

            public bool value { get; set; }

            public bool blocked { get; set; }
        }

        /// <summary>
        /// A date option paired with a blocked flag, in the same shape as BoolProfileValue.
        /// </summary>
        public class DateProfileValue
        {
            public DateProfileValue()
            {}

            public DateProfileValue(DateTime dValue, bool bBlocked)
            {
                value = dValue;
                blocked = bBlocked;
            }

            public DateTime value { get; set; }

            public bool blocked { get; set; }
        }

        /// <summary>
        /// A For Your Eyes Only option paired with a blocked flag. The value is the enum itself, so
        /// Newtonsoft.Json writes it as a number unless a converter is applied elsewhere.
        /// </summary>
        public class FyeoProfileValue
        {
            public FyeoProfileValue()
            {}

            public FyeoProfileValue(EForYourEyesOnlyType eValue, bool bBlocked)
            {
                value = eValue;
                blocked = bBlocked;
            }

            public EForYourEyesOnlyType value { get; set; }

            public bool blocked { get; set; }
        }

        /// <summary>
        /// Represents member mail options with blocked values.
        /// </summary>
        [Obsolete("This is required for an old version of the mobile app (as of 2012/10/15). This should be removed when we are confident it is no longer used.")]
        public class MsgOptionsProfile
        {
            /// <summary>
            /// Copies only the four flags' value parts into a new MsgOptions. The blocked flags and
            /// freezeDate are dropped, and fyeoTypeCode stays at its default. A null profile value
            /// leaves the matching option false.
            /// </summary>
            public MsgOptions GetValues()
            {
                var oResult = new MsgOptions();

                // Each flag is checked separately because the profile may send any subset of them.
                if (allowForward != null) oResult.allowForward = allowForward.value;
                if (allowReply != null) oResult.allowReply = allowReply.value;
                if (allowTracking != null) oResult.allowTracking = allowTracking.value;
                if (shareTracking != null) oResult.shareTracking = shareTracking.value;

                return oResult;
            }

            /// <summary>
            /// Gets or sets a value indicating whether to allow replies.
            /// </summary>
            public BoolProfileValue allowReply { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether to allow forwards.
            /// </summary>
            public BoolProfileValue allowForward { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether to allow tracking.
            /// </summary>
            public BoolProfileValue allowTracking { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether to share tracking.
            /// </summary>
            public BoolProfileValue shareTracking { get; set; }

            /// <summary>
            /// Gets or sets the freeze dates.
            /// </summary>
            public DateProfileValue freezeDate { get; set; }
        }

        #endregion

        #region MsgExtensions

        /// <summary>
        /// Represents a group of tentative messages extensions.
        /// </summary>
        public class MsgExtensions
        {
            /// <summary>
            /// Gets or sets the freeze message.
            /// </summary>
            public string freezeMessage { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance has video.
            /// </summary>
            public bool hasVideo { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is system message.
            /// </summary>
            public bool isSystemMessage { get; set; }
        }

        #endregion

        #region Recipients

        /// <summary>
        /// Represents the members the message is addressed to. If use mailbox is selected, no email addresses should be included. 
        /// This object will be ignored for ELD messages since the addresses are in the message itself.
        /// </summary>
        public class Recipients
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Recipients"/> class.
            /// </summary>
            public Recipients()
            {}

            /// <summary>
            /// Initializes a new instance of the <see cref="Recipients"/> class.
            /// </summary>
            /// <param name="asToEmailAddresses">As to email addresses.</param>
            public Recipients(params string[] asToEmailAddresses)
            {
                // The array is copied into a new list, so later changes to the caller's array do
                // not show here. An explicit null array throws ArgumentNullException from the List
                // constructor. Calling with no arguments binds to the parameterless constructor
                // and leaves to null.
                to = new List<string>(asToEmailAddresses);
            }

            /// <summary>
            /// Gets or sets the to recipients.
            /// </summary>
            public List<string> to { get; set; }

            /// <summary>
            /// Gets the to list.
            /// </summary>
            [JsonIgnore]
            public string toList
            {
                get
                {
                    // A null list yields an empty string rather than null. This property is
                    // ignored by JSON, so it only serves local display or joining.
                    if (to != null) return GetList(to);
                    return string.Empty; //no use checking for null
                }
            }

            /// <summary>
            /// Gets or sets the cc recipients.
            /// </summary>
            public List<string> cc { get; set; }

            /// <summary>
            /// Gets the cc list.
            /// </summary>
            [JsonIgnore]
            public string ccList
            {
                get
                {
                    // Same rule as toList: a null cc list gives an empty string.
                    if (cc != null) return GetList(cc);
                    return string.Empty; //no use checking for null
                }
            }

            /// <summary>
            /// Gets or sets the bc recipients.
            /// </summary>
            public List<string> bcc { get; set; }


            /// <summary>
            /// Gets the bcc list.
            /// </summary>
            [JsonIgnore]
            public string bccList
            {
                get
                {
                    // Same rule as toList: a null bcc list gives an empty string.
                    if (bcc != null) return GetList(bcc);
                    return string.Empty; //no use checking for null
                }
            }

            /// <summary>
            /// Gets the list.
            /// </summary>
            /// <param name="list">The list.</param>
            /// <returns>System.String.</returns>
            private string GetList(List<string> list)
            {
                if (list == null || list.Count == 0) return string.Empty;
                return string.Join(";", list.ToArray());
            }
        }

        #endregion

        #region MsgAttach2

        /// <summary>
        /// Represents an attachment.
        /// </summary>
        public class MsgAttach2
        {
            /// <summary>
            /// Gets or sets the GUID.
            /// </summary>
            public string guid { get; set; }

            /// <summary>
            /// Gets or sets the status code.
            /// </summary>
            [JsonIgnore]
            public EAttachmentStatus statusCode { get; set; }

            /// <summary>
            /// Gets or sets the status.
            /// </summary>
            public string status
            {
                // The serialised status text is derived from statusCode, which is ignored by JSON.
                get { return CEnumHelper.GetEnumDescription(statusCode); }
                set { statusCode = CEnumHelper.GetEnumValue<EAttachmentStatus>(value); }
            }

            /// <summary>
            /// Gets or sets the name of the file.
            /// </summary>
            public string fileName { get; set; }

            /// <summary>
            /// Gets or sets the size of the file.
            /// </summary>
            public long? fileSize { get; set; }

            /// <summary>
            /// Gets or sets the part count.
            /// </summary>
            public int? partCount { get; set; }

            /// <summary>
            /// Gets or sets who the file was uploaded by.
            /// </summary>
            public string uploadedBy { get; set; }

            /// <summary>
            /// Gets or sets the upload date.
            /// </summary>
            public DateTime? uploadDate { get; set; }

            /// <summary>
            /// Gets the extended properties.
            /// </summary>
            public Dictionary<string, string> extendedProperties { get; set; }

            /// <summary>
            /// Gets or sets the url of the attachment.
            /// </summary>
            public string downloadUrl { get; set; }
        }

        #endregion

        #region MsgListFilter

        /// <summary>
        /// Represents a list filter.
        /// </summary>
        public class MsgListFilter
        {
            /// <summary>
            /// Initializes an instance of the <see cref="MsgListFilter"/> class
            /// </summary>
            public MsgListFilter()
            {
                // Defaults to the inbox group with empty search criteria, which per this class's
                // contract searches all fields. A filter sent without changes therefore lists the
                // whole inbox.
                groupCode = EMsgFilterGroup.inbox;
                searchCriteria = string.Empty;
            }

            /// <summary>
            /// Gets or sets a group filter instructs the list to filter by a folder or a particular state of the archive folder.
            /// </summary>
            [JsonIgnore]
            public EMsgFilterGroup groupCode { get; set; }

            /// <summary>
            /// Gets or sets a group filter instructs the list to filter by a folder or a particular state of the archive folder.
            /// </summary>
            public string group
            {
                // The group is sent as text. groupCode holds the default set in the constructor.
                get { return CEnumHelper.GetEnumDescription(groupCode); }
                set { groupCode = CEnumHelper.GetEnumValue<EMsgFilterGroup>(value); }
            }

            /// <summary>
            /// Gets or sets search criteria. Default value is an empty to search all fields.
            /// </summary>
            public string searchCriteria { get; set; }
        }

        #endregion

        #region MsgListSort

        /// <summary>
        /// Represents a list sort.
        /// </summary>
        public class MsgListSort
        {
            /// <summary>
            /// Initializes an instance of the <see cref="MsgListSort"/> class
            /// </summary>
            public MsgListSort()
            {
                // Defaults to date order, descending. An unchanged sort object therefore asks for
                // newest first.
                typeCode = EMsgSortType.date;
                directionCode = EMsgSortOrder.desc;
            }

            /// <summary>
            /// Gets or sets the type code for specifying what column to sort by.
            /// </summary>
            [JsonIgnore]
            public EMsgSortType typeCode { get; set; }

            /// <summary>
            /// Gets or sets the sort type.
            /// </summary>
            public string type
            {
                // The sort column is sent as text from typeCode.
                get { return CEnumHelper.GetEnumDescription(typeCode); }
                set { typeCode = CEnumHelper.GetEnumValue<EMsgSortType>(value); }
            }

            /// <summary>
            /// Gets or sets the direction code for specifying what direction to sort by.
            /// </summary>
            [JsonIgnore]
            public EMsgSortOrder directionCode { get; set; }

            /// <summary>
            /// Gets or sets the direction code for specifying what direction to sort by.
            /// </summary>
            // ReSharper disable UnusedMember.Global
            public string direction
            // ReSharper restore UnusedMember.Global
            {
                // The sort direction is sent as text from directionCode.
                get { return CEnumHelper.GetEnumDescription(directionCode); }
                set { directionCode = CEnumHelper.GetEnumValue<EMsgSortOrder>(value); }
            }
        }

        #endregion

        #region MsgTrackingMember

        /// <summary>
        /// Represents a recipient for the message tracking list.
        /// </summary>
        public class MsgTrackingMember
        {
            /// <summary>
            /// Initializes an instance of the message tracking member class.
            /// </summary>
            public MsgTrackingMember(string email, string firstName, string lastName)
            {
                this.email = email;
                this.firstName = firstName;
                this.lastName = lastName;
                // The list starts empty rather than null, so callers can add tracking items
                // straight after construction. With only this parameterised constructor,
                // Newtonsoft.Json builds instances by matching the email, firstName and lastName
                // parameters to JSON names.
                this.trackingItems = new List<MsgTrackingItem>();
            }

            /// <summary>
            /// Gets or sets the email address.
            /// </summary>
            /// <value>The email address.</value>
            public string email { get; set; }

            /// <summary>
            /// Gets or sets the first name.
            /// </summary>
            /// <value>The first name.</value>
            public string firstName { get; set; }

            /// <summary>
            /// Gets or sets the last name.
            /// </summary>
            /// <value>The last name.</value>
            public string lastName { get; set; }

            /// <summary>
            /// Gets or sets the tracking items for the members message.
            /// </summary>
            /// <value>The tracking items.</value>
            public List<MsgTrackingItem> trackingItems { get; set; }
        }

        #endregion

        #region MsgTrackingItem

        /// <summary>
        /// Represents a tracking item for message tracking.
        /// </summary>
        public class MsgTrackingItem
        {
            /// <summary>
            /// Initializes an instance of the message tracking item class.
            /// </summary>
            /// <param name="retrievedDate">The retrieved date.</param>
            /// <param name="typeCode">The type code.</param>
            /// <param name="client">The client.</param>
            public MsgTrackingItem(DateTime retrievedDate, EMsgTrackingType typeCode, string client = null)
            {
                // client is optional and marked JsonIgnore, so it is kept locally and never
                // written to or read from JSON.
                this.retrievedDate = retrievedDate;
                this.typeCode = typeCode;
                this.client = client;
            }

            /// <summary>
            /// Gets or sets the retrieved date.
            /// </summary>
            /// <value>The retrieved date.</value>
            public DateTime retrievedDate { get; set; }

            /// <summary>
            /// Gets or sets the type code.
            /// </summary>
            /// <value>The type code.</value>
            [JsonIgnore]
            public EMsgTrackingType typeCode { get; set; }


            /// <summary>
            /// Gets or sets the type.
            /// </summary>
            /// <value>The type.</value>
            public string type
            {
                // The tracking type is sent as text from typeCode.
                get { return CEnumHelper.GetEnumDescription(typeCode); }
                set { typeCode = CEnumHelper.GetEnumValue<EMsgTrackingType>(value); }
            }

            /// <summary>
            /// Gets or sets the client of the recipient.
            /// </summary>
            /// <value>The client.</value>
            [JsonIgnore]
            public string client { get; set; }
        }

        #endregion

        #region MsgListItem

        /// <summary>
        /// Represents a message list item for item type messages.
        /// </summary>
        public class MsgListItem
        {
            /// <summary>
            /// Gets or sets the message guid.
            /// </summary>
            public string guid { get; set; }

            /// <summary>
            /// Gets or sets the message subject.
            /// </summary>
            public string subject { get; set; }

            /// <summary>
            /// Gets or sets the message sender.
            /// </summary>
            public MsgMember sender { get; set; }

            /// <summary>
            /// Gets or sets the message recipients.
            /// </summary>
            public List<MsgMemberFull> recipients { get; set; }

            /// <summary>
            /// Gets or sets the message date.
            /// </summary>
            public DateTime? date { get; set; }

            /// <summary>
            /// Gets or sets the message has attachments.
            /// </summary>
            public bool? hasAttachments { get; set; }

            /// <summary>
            /// Gets or sets the message has video.
            /// </summary>
            public bool? hasVideo { get; set; }

            /// <summary>
            /// Gets or sets the message is retrieved.
            /// </summary>
            public bool? isRetrieved { get; set; }

            /// <summary>
            /// Gets or sets the message status code.
            /// </summary>
            [JsonIgnore]
            public EMessageStatus statusCode { get; set; }

            /// <summary>
            /// Gets or sets the message status type.
            /// </summary>
            public string status
            {
                // The status is sent as text. statusCode is ignored by JSON.
                get { return CEnumHelper.GetEnumDescription(statusCode); }
                set { statusCode = CEnumHelper.GetEnumValue<EMessageStatus>(value); }
            }

            /// <summary>
            /// Gets or sets the method with which the message will be delivered.
            /// </summary>
            [JsonIgnore]
            public EMsgMethod methodCode { get; set; }

            /// <summary>
            /// Gets or sets the method with which the message will be delivered.
            /// </summary>
            public string method
            {
                // The delivery method is sent as text from methodCode.
                get { return CEnumHelper.GetEnumDescription(methodCode); }
                set { methodCode = CEnumHelper.GetEnumValue<EMsgMethod>(value); }
            }

            /// <summary>
            /// Gets or sets per-message For Your Eyes Only policy.
            /// </summary>
            [JsonIgnore]
            public EForYourEyesOnlyType fyeoTypeCode { get; set; }

            /// <summary>
            /// Gets or sets per-message For Your Eyes Only policy.
            /// </summary>
            public string fyeoType
            {
                get { return CEnumHelper.GetEnumDescription(fyeoTypeCode); }
                // Unlike the other text setters, a null, empty or whitespace value is not passed
                // to the enum helper. It maps straight to EForYourEyesOnlyType.disabled, so a
                // missing policy in a list item reads as disabled.
                set { fyeoTypeCode = string.IsNullOrWhiteSpace(value) ? EForYourEyesOnlyType.disabled : CEnumHelper.GetEnumValue<EForYourEyesOnlyType>(value); }
            }
        }

        #endregion

        #region MsgMember

        /// <summary>
        /// Represents a message member for a list of message members.
        /// </summary>
        public class MsgMember
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="MsgMember" /> class.
            /// </summary>
            public MsgMember()
            {}

            /// <summary>
            /// Initializes a new instance of the <see cref="MsgMember" /> class.
            /// </summary>
            public MsgMember(string memberGuid, string sEmail, string sFirstName, string sLastName)
            {
                guid = memberGuid;
                email = sEmail;
                firstName = sFirstName;
                lastName = sLastName;
            }

            /// <summary>
            /// Gets or sets the message member guid.
            /// </summary>
            public string guid { get; set; }

            /// <summary>
            /// Gets or sets the message member email.
            /// </summary>
            public string email { get; set; }

            /// <summary>
            /// Gets or sets the message member first name.
            /// </summary>
            public string firstName { get; set; }

            /// <summary>
            /// Gets or sets the message list last name.
            /// </summary>
            public string lastName { get; set; }
        }

        #endregion

        #region MsgMemberFull

        /// <summary>
        /// Represents a user to be used in the recipient list.
        /// </summary>
        public class MsgMemberFull : MsgMember
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="MsgMemberFull" /> class.
            /// </summary>
            public MsgMemberFull(string memberGuid, string sEmail, EMsgField eField, string sFirstName, string sLastName)
            : base(memberGuid, sEmail, sFirstName, sLastName)
            {
                // The base constructor has already set the guid, email and names by this point.
                // Only the recipient field code is added here.
                fieldCode = eField;
            }

            /// <summary>
            /// Gets or sets the recipients message mode code.
            /// </summary>
            [JsonIgnore]
            public EMsgField fieldCode { get; set; }

            /// <summary>
            /// Gets or sets the recipients message mode type.
            /// </summary>
            public string field
            {
                // The recipient field is sent as text from fieldCode.
                get { return CEnumHelper.GetEnumDescription(fieldCode); }
                set { fieldCode = CEnumHelper.GetEnumValue<EMsgField>(value); }
            }
        }

        #endregion

        #region MsgListProfile

        /// <summary>
        /// Wrapper for member list information.
        /// </summary>
        public class MemberListProfile
        {
            /// <summary>
            /// Initializes a member list profile entry.
            /// </summary>
            public MemberListProfile(string sGuid, string sEmail, string sFirstName, string sLastName, EUserState eState, EUserPackageType eIsPremium, EUserAliasType eAliasType)
            {
                guid = sGuid;
                email = sEmail;
                firstName = sFirstName;
                lastName = sLastName;
                stateCode = eState;
                // The eIsPremium argument is stored as the package type code, and its text form is
                // what gets serialised as packageType.
                packageTypeCode = eIsPremium;
                aliasTypeCode = eAliasType;
            }

            /// <summary>
            /// Gets or sets the member guid.
            /// </summary>
            public string guid { get; set; }

            /// <summary>
            /// Gets or sets the the member email.
            /// </summary>
            public string email { get; set; }

            /// <summary>
            /// Gets or sets the member first name.
            /// </summary>
            public string firstName { get; set; }

            /// <summary>
            /// Gets or sets the member last name.
            /// </summary>
            public string lastName { get; set; }

            /// <summary>
            /// Gets or sets the member state code.
            /// </summary>
            [JsonIgnore]
            public EUserState stateCode { get; set; }

            /// <summary>
            /// Gets or sets the member state.
            /// </summary>
            public string state
            {
                // The state is sent as text from stateCode.
                get { return CEnumHelper.GetEnumDescription(stateCode); }
                set { stateCode = CEnumHelper.GetEnumValue<EUserState>(value); }
            }

            /// <summary>
            /// Gets or sets the member package type code.
            /// </summary>
            [JsonIgnore]
            public EUserPackageType packageTypeCode { get; set; }

            /// <summary>
            /// Gets or sets the member package type.
            /// </summary>
            public string packageType
            {
                // The package type is sent as text from packageTypeCode.
                get { return CEnumHelper.GetEnumDescription(packageTypeCode); }
                set { packageTypeCode = CEnumHelper.GetEnumValue<EUserPackageType>(value); }
            }

            /// <summary>
            /// Gets or sets the member alias type code.
            /// </summary>
            [JsonIgnore]
            public EUserAliasType aliasTypeCode { get; set; }

            /// <summary>
            /// Gets or sets the member alias type.
            /// </summary>
            public string aliasType
            {
                // The alias type is sent as text from aliasTypeCode.
                get { return CEnumHelper.GetEnumDescription(aliasTypeCode); }
                set { aliasTypeCode = CEnumHelper.GetEnumValue<EUserAliasType>(value); }
            }
        }

        #endregion

        #region MsgListCriteria

        /// <summary>
        /// Wrapper for MemberListProfileCriteria
        /// </summary>
        public class MemberListProfileCriteria
        {
            #region constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="MemberListProfileCriteria" /> class.
            /// </summary>
            public MemberListProfileCriteria()
            {}

            #endregion
        }

        #endregion

        #region TrackingItem

        /// <summary>
        /// Wrapper for message tracking list information.
        /// </summary>
        public class TrackingItem
        {
            public TrackingItem()
            {}

            /// <summary>
            /// Each argument maps one-to-one onto the property of the same name. typeCode is sent
            /// only as its text form through type.
            /// </summary>
            public TrackingItem(
            string sUserGuid,
            string sUserEmail,
            string sMemberGuid,
            string sMemberEmail,
            DateTime dtTrackDate,
            string sSubject,
            string sAttachmentName,
            string sIp,
            string sClientName,
            string sClientVersion,
            string sMsgGuid,
            ETrackingType eTypeCode
            )
            {
                userGuid = sUserGuid;
                userEmail = sUserEmail;
                memberGuid = sMemberGuid;
                // memberGuid and memberEmail are stored separately from userGuid and userEmail, so
                // both parties of the tracked event are kept.
                memberEmail = sMemberEmail;
                trackDate = dtTrackDate;
                subject = sSubject;
                attachmentName = sAttachmentName;
                ip = sIp;
                clientName = sClientName;
                clientVersion = sClientVersion;
                msgGuid = sMsgGuid;
                typeCode = eTypeCode;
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
            /// Gets the tracking event type.
            /// </summary>
            /// <value>The tracking event type.</value>
            public string type
            {
                // The tracking event type is sent as text from typeCode, and reading it back sets
                // typeCode from the server's text.
                get { return CEnumHelper.GetEnumDescription(typeCode); }
                set { typeCode = CEnumHelper.GetEnumValue<ETrackingType>(value); }
            }
        }

        #endregion

        #endregion
    }
}
