/*
 * Declares the enumerations used for messages, attachments, activations, options, tutorials and
 * retrieval states, with no logic of their own. Many members carry a
 * System.ComponentModel.Description attribute that attaches a short string to the member, apart
 * from its name. Several enums declare alias members that reuse an earlier member's value, so two
 * names compare equal and a value turned into text may come back under either name. A member
 * without an explicit value takes the previous member's value plus one, so where a new member is
 * placed decides its number.
 */
namespace galvadex.Utils
{
    using System;
    using System.ComponentModel;

    #region Enums
    /// <summary>
    /// Failures are negative codes and success is zero, so a less-than-zero test catches every
    /// error. No member has the values -4 to -6, and casting one of them gives an unnamed value.
    /// </summary>
    public enum Email2Err { NoError = 0, CommError = -1, RequestFormatError = -2, ResponseFormatError = -3, UnknownError = -7 }

    public enum basicMode{ normalMode, penNotificationMode, penNoticationWithReplyMode, penNotificationOnlyMode, onBehalfMode}

    public enum FeatureList
    {
        [Description("sep")]
        smp = 0,
        [Description("slp")]
        dlp = 1,
        [Description("slf")]
        slf = 2,
        [Description("sef")]
        sef = 3,
        [Description("ses")]
        ses = 4,
        [Description("sad")]
        sad = 5,
        [Description("see")]
        see = 6
    }

    /// <summary>
    /// regTypeNormal is an alias of e2rtRegFull, so both hold 2 and compare equal. e2rtNull is 0,
    /// which is also the value of an unset field.
    /// </summary>
    public enum Email2RegType { e2rtNull, e2rtRegLite, e2rtRegFull, regTypeNormal = e2rtRegFull }

    public enum EMail2UserState
    {
        [Description("unknown")]
        e2msNull,
        [Description("active")]
        e2msActive,
        [Description("inactive")]
        e2msInactive
    }

    public enum EMail2MemberMsgState
    {
        e2mmsNull,
        e2mmsActive,
        e2mmsArchived,
        e2mmsBlocked,
        e2mmsDeleted,
        e2mmsPurged,
        e2mmsExpired
    }

    public enum EMail2RegActions
    {
        [Description("unknown")]
        e2aNull,
        [Description("pendingExpired")]
        e2aPendingExpired,
        [Description("started")]
        e2aStarted,
        [Description("pending")]
        e2aPending,
        [Description("completed")]
        e2aCompleted,
    }

    /// <summary>
    /// asWaitingForUpload (1) and asPlaceholder (9) carry the same Description text "wait", so a
    /// member cannot be recovered from that text alone.
    /// </summary>
    public enum EAttachmentStatus
    {
        [Description("unknown")]
        asUnknown,
        [Description("wait")]
        asWaitingForUpload,
        [Description("upload")]
        asUploading,
        [Description("active")]
        asActive,
        [Description("cancel")]
        asCanceled,
        [Description("deleted")]
        asDeleted,
        [Description("shredded")]
        asShredded,
        [Description("recalled")]
        asRecalled,
        [Description("frozen")]
        asFrozen,
        [Description("wait")]
        asPlaceholder
    }

    public enum EAttachmentType
    {
        [Description("normal")]
        Normal,
        [Description("preview")]
        Preview,
        [Description("fileFreeze")]
        FileFreeze,
        [Description("fileFreezeOriginal")]
        FileFreezeOriginal,
        [Description("eSignature")]
        ESignature,
        [Description("eSignatureOriginal")]
        ESignatureOriginal,
        [Description("eSignatureChild")]
        ESignatureChild
    }

    /// <summary>
    /// Values are explicit and not in declaration order. The default value 0 of an unset field is
    /// e2NotCertified, not e2Unknown, which is 99. The values 2-4 and 7-9 have no member.
    /// </summary>
    public enum EMail2CertificationLevel
    {
        [Description("unknown")]
        e2Unknown = 99,
        [Description("notCertified")]
        e2NotCertified = 0,
        [Description("disabled")]
        e2Disabled = 1,
        [Description("trial")]
        e2Trial = 5,
        [Description("demo")]
        e2Demo = 6,
        [Description("certified")]
        e2Certified = 10,
    }

    public enum EMail2MsgType
    {
        unknown, compose, reply, replyAll, forward, invite
    }

    /// <summary>
    /// mfHtml, mfText and mfUnespecified take 0, 1 and 2. html and notDefined are aliases of 0 and
    /// 2 with the same Description strings.
    /// </summary>
    public enum EMail2Format
    {
        [Description("html")]
        mfHtml,
        [Description("text")]
        mfText,
        [Description("")]
        mfUnespecified,
        // the names of the top-level client
        [Description("html")]
        html = mfHtml,
        [Description("")]
        notDefined = mfUnespecified
    }

    public enum EMail2Actions
    {
        e2aNull,
        e2aAllowTrackingOverride,
        e2aAllowForwardOverride,
        e2aAllowReplyOverride,
        e2aCreateMessage,
        e2aReplyMessage,
        e2aForwardMessage
    }

    public enum EServiceButtonIcon
    {
        sbiIcon,
        sbiDetails,
        sbiTracking,
        sbiRatings,
        sbiOptions
    }

    /// <summary>
    /// The seven e2as/s2as members run from 0 to 6, and active is 0. create and login are both 3,
    /// so the value 3 cannot tell which of the two was meant. A member added after login would take
    /// 4 and collide with e2asPendingRegistration.
    /// </summary>
    public enum EMail2ActStatus
    {
        e2asAllowed,
        e2asBlocked,
        e2asDisconnected,
        e2asPreActivated,
        e2asPendingRegistration,
        e2asSessionDummy,
        s2asNull,
        // the names of the top-level client: a working activation, and one that is pre-activated
        // and still has to create its member (create) or log in (login)
        active = e2asAllowed,
        create = e2asPreActivated,
        login = e2asPreActivated
    }

    public enum ESystemButtonIcon
    {
        biBlank,
        biGalvadex,
        biCheckboxUp,
        biCheckboxDn,
        biSelected,
        biEncryption,
        biCertified
    }

    public enum EMail2Status
    {
        e2sPreCreate,
        e2sIntroMessage,
        e2sAccessMessage,
        e2sMessageActive,
        e2sMessageRejected,
        e2sMessageBlocked,
        e2sUploadingAttachments,
        e2sMessageFrozen,
        e2sMessageRecalled,
        e2sMessageShredded,
        e2sUnknown
    }

    /// <summary>
    /// The member names echo EMail2Status, but the numbers differ: e2sFrozen is 2 here and 7 there,
    /// and e2sUnknown is 8 here and 10 there. Converting between the two enums must therefore go
    /// member by member, not by casting the number.
    /// </summary>
    public enum EMail2Status2
    {
        [Description("pending")]
        e2sPreCreate,
        [Description("active")]
        e2sActive,
        [Description("frozen")]
        e2sFrozen,
        [Description("recalled")]
        e2sRecalled,
        [Description("uploadingAttachments")]
        e2sUploadingAttachs,
        [Description("draft")]
        e2sDraft,
        [Description("expired")]
        e2sExpired,
        [Description("shredded")]
        e2sShredded,
        [Description("unknown")]
        e2sUnknown,
    }

    public enum ERemovalMode
    {
        rmDisable,
        rmRemove
    }

    public enum EOptionType
    {
        [Description("enabled")]
        Enabled,

        [Description("prompt")]
        Prompt,

        [Description("default")]
        Default,

        [Description("mandatory")]
        Mandatory,

        [Description("disabled")]
        Disabled
    }

    public enum EDefaultSecure
    {
        Never = 0,
        BasedOnKeywords = 1,
        Always = 2
    }

    public enum EBlacklistMode
    {
        Never = 0,
        SecureOnly = 1,
        SecureAndBasic = 2
    }

    /// <summary>
    /// None is an alias of disabled, so both are 0 and both carry "disabled".
    /// </summary>
    public enum EForYourEyesOnlyType
    {
        [Description("disabled")]
        disabled = 0,
        [Description("penPass")]
        penPass = 1,
        [Description("uniquePass")]
        uniquePass = 2,
        [Description("disabled")]
        None = disabled
    }

    public enum EInitPlayerMode
    {
        ipmPlaybackMovie,
        ipmCaptureVideo
    }

    public enum EInspectorState
    {
        isUnknown = 0,
        isActive = 1,
        isInactive = 2,
        NONE = isUnknown
    }

    /// <summary>
    /// Implicit values run from iaUnknown 0 to iaEditIM 8, then RESOLVE 9, WCI_EXECUTE_FORWARD 10
    /// and inspactionUpload 11. The aliases give NONE 0, NEW_COMPOSE 2, OPEN 3, NEW_REPLY 4 and
    /// NEW_FORWARD 6. A member added after NEW_FORWARD would take 7, the value of iaOutbox.
    /// </summary>
    public enum EInspectorAction
    {
        iaUnknown,
        iaNewMail,
        iaNewSELRETEC,
        iaReadMail,
        iaReplayMail,
        iaReplyAllMail,
        iaForwardMail,
        iaOutbox,
        iaEditIM,
        // the names of the top-level client; RESOLVE, WCI_EXECUTE_FORWARD and inspactionUpload
        // have no earlier name
        RESOLVE,
        WCI_EXECUTE_FORWARD,
        inspactionUpload,
        NONE = iaUnknown,
        OPEN = iaReadMail,
        NEW_COMPOSE = iaNewSELRETEC,
        NEW_REPLY = iaReplayMail,
        NEW_FORWARD = iaForwardMail
    }

    public enum EPelleMexContainer
    {
        dscExplorer,
        dscInspector
    }

    /// <summary>
    /// Each member is a single bit, so one value can hold several, e.g. fatFirstRun | fatWelcome =
    /// 0x40 | 0x400 = 0x440, and a bit is tested with a bitwise AND. A new member needs the next
    /// unused bit, 0x1000.
    /// </summary>
    [Flags()]
    public enum EFirstActionTutorial
    {
        fatNone = 0x0,
        fatSelSelretec = 0x1,
        fatOpenSelretec = 0x2,
        fatOpenE1m = 0x4,
        fatReplySelretec = 0x8,
        fatReplyE1m = 0x10,
        fatNewSelretec = 0x20,
        fatFirstRun = 0x40,
        fatFirstVideoView = 0x80,
        fatFirstVideoCreate = 0x100,
        fatRecallMessage = 0x200,
        fatWelcome = 0x400,
        fatNewE1m = 0x800,
        None = fatNone
    }

    /// <summary>
    /// Values start at 1, so an unset field holds 0, which has no member and no Description.
    /// </summary>
    public enum Email2NotificationType
    {
        [Description("sendnotification")]
        SendNotification = 1,
        [Description("dontsendnotification")]
        DontSendNotification = 2
    }

    /// <summary>
    /// YesNo and MB_OK are aliases of selretecYesNo (2) and selretecOK (0). The other members run
    /// from 0 to 8.
    /// </summary>
    public enum EMail2MsgBoxType
    {
        selretecOK,
        selretecOKCancel,
        selretecYesNo,
        selretecSendCancel,
        selretecContactSupportCancel,
        selretecContactPenAdminCancel,
        selretecAllowIMAPCancel,
        selretecDefaultSelretecConfirmation,
        selretecDefaultSelretecAlways,
        YesNo = selretecYesNo,
        MB_OK = selretecOK,
    }

    public enum EAttachmentPartStatus
    {
        created,
        uploading,
        completed
    }
    public enum EServiceStatus
    {
        active, suspended, cancelled
    }

    public enum EAttachmentQuarantinedQueueStatus
    {
        queued = 1,
        failed = 2
    }

    public enum EAttachmentQuarantinedQueueType
    {
        attachment = 1,
        attachmentPart = 2
    }

    public enum Ee2mRetrievalStatus
    {
        [Description("IM")]
        rsIntroMessage = 0,
        [Description("AM")]
        rsPelleMex = 1,
        [Description("MA")]
        rsRetrieved = 2,
        [Description("HD")]
        rsHidden = 3,
        [Description("ER")]
        rsError = 4,
        [Description("UK")]
        rsUnknown = 5
    }

    #endregion
}
