/*
 * Declares the named constants this API layer uses for registration progress, message status, user
 * state, metric intervals, message listing and tracking options, and the command names for pen and
 * pen-directory requests. Most members carry a System.ComponentModel Description attribute, whose
 * string can be read back through reflection, so each constant has both a fixed integer and a text
 * label. EMail2Status2 is the only enum here with no labels. Every integer is written out, so
 * reordering members never changes a value, and renaming a member leaves its label unchanged.
 */
using System.ComponentModel;

namespace galvadex.API
{
    /// <summary>
    /// Value 0 is the "unknown" member, so an unset field or default(EMail2RegActions) reads as
    /// unknown rather than as a real registration step.
    /// </summary>
    public enum EMail2RegActions
    {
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

    /// <summary>
    /// Carries no Description labels, only integers. The leading zeros are plain decimal in C#, so
    /// e2sDraft is 6. Here 0 is e2sPreCreate and the unknown state is 4, so a default value means
    /// pre-create.
    /// </summary>
    public enum EMail2Status2
    {
        e2sPreCreate = 00,
        e2sActive = 01,
        e2sFrozen = 02,
        e2sRecalled = 03,
        e2sUnknown = 04,
        e2sUploadingAttachs = 05,
        e2sDraft = 06
    }

    public enum EMail2UserState
    {
        [Description("unknown")]
        e2msNull = 0,
        [Description("active")]
        e2msActive = 1,
        [Description("inactive")]
        e2msInactive = 2
    }
    
    /// <summary>
    /// Labels here are short codes rather than words: daily is "D", monthly "M", no interval "I"
    /// and the last member "UK". Unlike most enums in this file, 0 is a real interval, miDaily, so
    /// an unset value means daily.
    /// </summary>
    public enum EMetricInterval
    {
        [Description("D")]
        miDaily = 0,
        [Description("M")]
        miMonthly = 1,
        [Description("I")]
        miNoInterval = 2,
        [Description("UK")]
        rsUnknown = 3
    }

    public enum Email2FYEOType
    {
        [Description("disabled")]
        disabled = 0,
        [Description("penPass")]
        penPass = 1,
        [Description("uniquePass")]
        uniquePass = 2

    }
    
    public enum Email2MemberProfileExtensionType
    {
        [Description("numeric")]
        Numeric = 0,           
        [Description("shortText")]
        ShortText = 1,
        [Description("longText")]
        LongText = 2
        
    }

    public enum Email2MsgDetailsReponseType
    {
        [Description("idsOnly")]
        idsOnly = 0,           
        [Description("basic")]
        basic = 1
    }
    
    public enum Email2MsgField
    {
        [Description("sender")]
        sender = 0,           
        [Description("to")]
        to = 1,           
        [Description("cc")]
        cc = 2,
        [Description("bcc")]
        bcc = 3
    }

    /// <summary>
    /// Values are not in declaration order and skip 0 and 4; archive is 3 though it is declared
    /// fourth. Because no member is 0, default(Email2MsgFilterGroup) matches no name and
    /// Enum.IsDefined returns false for it, as it does for a cast of 4.
    /// </summary>
    public enum Email2MsgFilterGroup
    {
        [Description("inbox")]
        inbox = 1,           
        [Description("sent")]
        sent = 2,
        [Description("draft")]
        draft = 6,
        [Description("archive")]
        archive = 3,           
        [Description("trash")]
        trash = 5
    }

    public enum Email2MsgMethod
    {
        [Description("received")]
        received = 0,
        [Description("sent")]
        sent = 1
    }

    public enum Email2MsgSortOrder
    {
        [Description("asc")]
        asc = 0,
        [Description("desc")]
        desc = 1
    }

    public enum Email2MsgSortType
    {
        [Description("name")]
        name = 0,
        [Description("subject")]
        subject = 1,
        [Description("date")]
        date = 2
    }
    
    public enum Email2MsgTrackingResponseType
    {
        [Description("basic")]
        basic = 0,           
        [Description("full")]
        full = 1
    }

    public enum Email2MsgTrackingType
    { 
        [Description("all")]
        all = 0,           
        [Description("deleverySlip")]
        deleverySlip = 1,           
        [Description("message")]
        message = 2,           
        [Description("reply")]
        reply = 3,           
        [Description("forward")]
        forward = 4,           
        [Description("print")]
        print = 5,           
        [Description("delete")]
        delete = 6
    }
    
    public enum Email2MsgVideoType
    {
        [Description("linked")]
        Linked = 0,           
        [Description("created")]
        Created = 1
        
    }

    public enum Email2NewMsgAction
    {
        /// <summary>
        /// The label "newMessage" differs from the member name New, so the text must be read from
        /// the attribute, not taken from the name.
        /// </summary>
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

    /// <summary>
    /// Members run without gaps from 0 to 28 across the groups marked by the inline comments, and
    /// Missing = 0 covers an unset command. Because each value is explicit, a new command belongs
    /// at the end as 29; reusing an existing number would make two names share one value.
    /// </summary>
    public enum Email2PenCommand
    {
        [Description("missing")]
        Missing = 0,
        [Description("authenticate")]
        Authenticate = 1,
        [Description("login")]
        Login = 2,
        [Description("register")]
        Register = 3,
        [Description("forgotPassword")]
        ForgotPassword = 4,
        [Description("confirmRegistration")]
        ConfirmRegistration = 5,
        [Description("authorize")]
        Authorize = 6,
        //Bulk Mailing
        [Description("bulkMailing")]
        BulkMailing = 7,
        [Description("addMember")]
        AddMember = 8,
        [Description("getMember")]
        GetMember = 9,
        [Description("updateMember")]
        UpdateMember = 10,
        [Description("getMembersList")]
        GetMembersList = 11,
        //Get Info
        [Description("getPackages")]
        GetPackages = 12,
        [Description("getPenDetails")]
        GetPenDetails = 13,
        [Description("getContacts")]
        GetContacts = 14,
        [Description("getUnreadCount")]
        GetUnreadCount = 15,
        //Messages
        [Description("getMessageList")]
        GetMessageList = 16,
        [Description("getMessageDetails")]
        GetMessageDetails = 17,
        [Description("recallMessage")]
        RecallMessage = 18,
        [Description("deleteMessage")]
        DeleteMessage = 19,
        [Description("archiveMessage")]
        ArchiveMessage = 20,
        [Description("getMessageTracking")]
        GetMessageTracking = 21,
        //New Message
        [Description("preCreateMessage")]
        PreCreateMessage = 22,
        [Description("saveMessage")]
        SaveMessage = 23,
        [Description("addAttachments")]
        AddAttachments = 24,
        [Description("linkAttach")]
        LinkAttach = 25,
        [Description("sendMessage")]
        SendMessage = 26,
        //Tracking
        [Description("getTracking")]
        GetTracking = 27,
        [Description("getAttachUploadStatus")]
        GetAttachUploadStatus = 28
    }
 
    /// <summary>
    /// Same layout as Email2PenCommand: Missing is 0, and each label is the member name in lower
    /// camel case.
    /// </summary>
    public enum Email2PenDicrectoryCommand
    {
        [Description("missing")]
        Missing = 0,
        [Description("singleSignOn")]
        SingleSignOn = 1,
        [Description("getPenInfo")]
        GetPenInfo = 2,
        [Description("getPingInfo")]
        GetPingInfo = 3,
        [Description("getMessageInfo")]
        GetMessageInfo = 4
    }

    public enum Email2ResponseType
    {
        [Description("metadata")]
        metadata = 0,
        [Description("full")]
        full = 1
    }
}
