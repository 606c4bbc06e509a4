/*
 * Declares the enumerations that the API data types use for states, kinds, filters, sorting and
 * tracking events. Every member carries a Description attribute whose text is its string form, and
 * that text often differs from the member name: asWaitingForUpload carries "waiting" and
 * e2sPreCreate carries "pending", so matching by name would miss them. Numeric values are set
 * explicitly, and in several enums they neither start at zero nor follow declaration order, so
 * casts to and from int must use the listed numbers.
 */
using System.ComponentModel;
namespace galvadex.Client.COMAddin.OL.Legacy.ZendaVo.API.DTO
{
    public enum EUserState
    {
        [Description("active")]
        e2msActive = 0,
        [Description("inactive")]
        e2msInactive = 1,
    }

    public enum EUserPackageType
    {
        [Description("professional")]
        professional = 0,
        [Description("guest")]
        guest = 1,
    }

    public enum EUserPackageAltType
    {
        [Description("active")]
        active = 0,
        [Description("passive")]
        passive = 1,
    }

    public enum EAttachmentStatus
    {
        [Description("waiting")]
        asWaitingForUpload = 0,
        [Description("uploading")]
        asUploading = 1,
        [Description("active")]
        asActive = 2,
        [Description("deleted")]
        asDeleted = 3,
    }

    public enum EMessageStatus
    {
        /// <summary>
        /// Zero is also the default for a new EMessageStatus, so an unset status reads as
        /// e2sPreCreate with the text "pending".
        /// </summary>
        [Description("pending")]
        e2sPreCreate = 0,
        [Description("active")]
        e2sActive = 1,
        [Description("recalled")]
        e2sRecalled = 2,
        [Description("uploadingAttachments")]
        e2sUploadingAttachs = 3,
        [Description("draft")]
        e2sDraft = 4
    }

    public enum EMsgMethod
    {
        [Description("received")]
        received = 0,
        [Description("sent")]
        sent = 1,
    }

    public enum EMsgField
    {
        [Description("sender")]
        sender = 0,
        [Description("to")]
        to = 1,
        [Description("cc")]
        cc = 2,
        [Description("bcc")]
        bcc = 3,
    }

    /// <summary>
    /// Values skip 0 and 5 and are declared out of order, with system 6 after trash 7;
    /// default(EMsgFilterGroup) is 0, which names no member.
    /// </summary>
    public enum EMsgFilterGroup
    {
        [Description("inbox")]
        inbox = 1,
        [Description("sent")]
        sent = 2,
        [Description("draft")]
        draft = 3,
        [Description("archive")]
        archive = 4,
        [Description("trash")]
        trash = 7,
        [Description("system")]
        system = 6,
    }

    /// <summary>
    /// Declared in the order name, subject, date, status but numbered 3, 2, 1, 4, so date is the
    /// lowest value and numeric ordering puts date first.
    /// </summary>
    public enum EMsgSortType
    {
        [Description("name")]
        name = 3,
        [Description("subject")]
        subject = 2,
        [Description("date")]
        date = 1,
        [Description("status")]
        status = 4,
    }

    /// <summary>
    /// desc is 1 and asc is 2; an unset field holds 0, which is neither.
    /// </summary>
    public enum EMsgSortOrder
    {
        [Description("asc")]
        asc = 2,
        [Description("desc")]
        desc = 1,
    }

    public enum ENewMsgAction
    {
        [Description("newMessage")]
        New = 0,
        [Description("reply")]
        Reply = 1,
        [Description("replyAll")]
        ReplyAll = 2,
        [Description("forward")]
        Forward = 3,
        [Description("invitation")]
        Invitation = 4
    }

    public enum EMsgVideoType
    {
        [Description("linked")]
        Linked = 0,
        [Description("created")]
        Created = 1
    }

    public enum EMetricInterval
    {
        [Description("D")]
        miDaily = 0,
        [Description("M")]
        miMonthly = 1,
        [Description("I")]
        miNoInterval = 2,
    }

    public enum ERegistrationActions
    {
        /// <summary>
        /// The zero member, so an unset value is e2aNull with the text "unknown" rather than any
        /// registration stage.
        /// </summary>
        [Description("unknown")]
        e2aNull = 0,
        [Description("pendingExpired")]
        e2aPendingExpired = 1,
        [Description("started")]
        e2aStarted = 2,
        [Description("pending")]
        e2aPending = 3,
        [Description("completed")]
        e2aCompleted = 4
    }

    public enum EMsgDetailsResponseType
    {
        [Description("metadata")]
        metadata = 0,
        [Description("full")]
        full = 1,
        [Description("fullWithAttachmentDownloadUrls")]
        fullWithAttachmentDownloadUrls = 2,
    }

    /// <summary>
    /// Differs from EMsgDetailsResponseType by one letter in the name and has its own members,
    /// idsOnly and basic; the two are not interchangeable.
    /// </summary>
    public enum EMsgDetailsReponseType
    {
        [Description("idsOnly")]
        idsOnly = 0,
        [Description("basic")]
        basic = 1
    }

    /// <summary>
    /// No member is numbered above 6; all is 0 and is also the default value.
    /// </summary>
    public enum EMsgTrackingType
    {
        [Description("all")]
        all = 0,
        [Description("pelleMex")]
        pelleMex = 1,
        [Description("message")]
        message = 2,
        [Description("reply")]
        reply = 3,
        [Description("forward")]
        forward = 4,
        [Description("print")]
        print = 5,
        [Description("delete")]
        delete = 6,
    }

    public enum EMsgTrackingResponseType
    {
        [Description("basic")]
        basic = 0,
        [Description("full")]
        full = 1,
    }

    public enum EUserAliasType
    {
        [Description("master")]
        master = 0,
        [Description("alias")]
        alias = 1,
    }

    public enum EForYourEyesOnlyType
    {
        [Description("disabled")]
        disabled = 0,
        [Description("penPass")]
        penPass = 1,
        [Description("uniquePass")]
        uniquePass = 2
    }

    public enum EMemberProfileExtensionType
    {
        [Description("numeric")]
        Numeric = 0,
        [Description("shortText")]
        ShortText = 1,
        [Description("longText")]
        LongText = 2
    }

    /// <summary>
    /// Values run without gaps from 0 to 16, so a cast from int names a member only for 0 through
    /// 16.
    /// </summary>
    public enum ETrackingType
    {
        [Description("messageSent")]
        messageSent = 0,
        [Description("myMessageSent")]
        myMessageSent = 1,
        [Description("messageReviewed")]
        messageReviewed = 2,
        [Description("messageReceived")]
        messageReceived = 3,
        [Description("messageReplied")]
        messageReplied = 4,
        [Description("messageForwarded")]
        messageForwarded = 5,
        [Description("messagePrinted")]
        messagePrinted = 6,
        [Description("messageDeleted")]
        messageDeleted = 7,
        [Description("messageRecalled")]
        messageRecalled = 8,
        [Description("messageArchived")]
        messageArchived = 9,
        [Description("attachmentDownloaded")]
        attachmentDownloaded = 10,
        [Description("attachmentPrinted")]
        attachmentPrinted = 11,
        [Description("attachmentEsignSent")]
        attachmentEsignSent = 12,
        [Description("attachmentReviewed")]
        attachmentReviewed = 13,
        [Description("attachmentPreviewed")]
        attachmentPreviewed = 14,
        [Description("attachmentEsigned")]
        attachmentEsigned = 15,
        [Description("reminderSent")]
        reminderSent = 16
    }

    public enum AttachmentType
    {
        [Description("")]
        DefaultType = 0,
        [Description("normal")]
        Normal = 1,
    }

    /// <summary>
    /// Numbered opposite to EMail2Format, where mfHtml is 0: casting text (0) here to EMail2Format
    /// gives mfHtml, so convert by member, not by number.
    /// </summary>
    public enum EMessageBodyFormat
    {
        [Description("TEXT")]
        text = 0,
        [Description("HTML")]
        html = 1
    }

    /// <summary>
    /// Starts at 1, so the default 0 is neither iOS nor Android.
    /// </summary>
    public enum AlertDeviceType
    {
        [Description("ios")]
        iOS = 1,
        [Description("android")]
        Android = 2,
    }
}
