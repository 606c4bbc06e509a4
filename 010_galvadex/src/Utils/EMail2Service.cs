using System;
using System.ComponentModel;

namespace galvadex.Utils
{
    /// <summary>
    /// The sys-msg commands. The Description is the text sent as the header command
    /// (CServiceMessage.ServiceToString/StringToService), so it must stay exactly as written.
    /// The e2s* members are those of the 003 and Legacy copies; the names the top-level client
    /// calls use (sm*, LogCPGuid, ...) are the same commands under another name, so they share the
    /// value and the text. smGetENS and RequestEmail have no counterpart there.
    /// </summary>
    public enum EMail2Service
    {
        [Description("e2ssvcpreactivate")]
        e2sSvcPreActivate,
        [Description("svcactivate")]
        e2sSvcActivate,
        [Description("svcregister")]
        e2sSvcRegister,
        [Description("e2ssvcconfirmregistration")]
        e2sSvcConfirmRegistration,
        [Description("e2ssvcresendregconfirmation")]
        e2sSvcResendRegConfirmation,
        [Description("svcretrieveam")]
        e2sSvcRetrieveAM,
        [Description("svcretrievemessage")]
        e2sSvcRetrieveMessage,
        [Description("svccreatemessage")]
        e2sSvcCreateMessage,
        [Description("svccreateinvitation")]
        e2sSvcCreateMessageInvitation,
        [Description("svcprecreatemessage")]
        e2sSvcPreCreateMessage,
        [Description("svcgetcurrentservice")]
        e2sSvcGetCurrentService,
        [Description("svcgetdstracking")]
        e2sSvcGetDSTracking,
        [Description("svcsende2im")]
        e2sSvcSendE2IM,
        [Description("svclogin")]
        e2sSvcLogin,
        [Description("svcgetdstoken")]
        e2sSvcGetDSToken,
        [Description("svcgetsettingstoken")]
        e2sSvcGetSettingsToken,
        [Description("svcgetactivationprofile")]
        e2sSvcGetActivationProfile,
        [Description("svcgetspinfo")]
        e2aSvcGetSPInfo,
        [Description("e2asvccertsp")]
        e2aSvcCertSP,
        [Description("svcpingauthority")]
        e2aSvcPingAuthority,
        [Description("e2asvcsso")]
        e2aSvcSSO,
        [Description("e2ssvcuploadattachmentpart")]
        e2sSvcUploadAttachmentPart,
        [Description("e2ssvcgetattachmentsmanifest")]
        e2sSvcGetAttachmentsManifest,
        [Description("e2ssvcgetattachment")]
        e2sSvcGetAttachment,
        [Description("e2ssvcdownloadattachmentpart")]
        e2sSvcDownloadAttachmentPart,
        [Description("e2ssvcgetcurrentmediafiles")]
        e2sSvcGetCurrentMediaFiles,
        [Description("e2ssvcgetmessagevideoname")]
        e2sSvcGetMessageVideoName,
        [Description("e2ssvcsetmessagevideo")]
        e2sSvcSetMessageVideo,
        [Description("e2ssvcgetmembers")]
        e2sSvcGetMembers,
        [Description("e2ssvcblockmember")]
        e2sSvcBlockMember,
        [Description("e2snull")]
        e2sNull,
        [Description("e2ssvcgetbasicinfo")]
        e2sSvcGetBasicInfo,
        [Description("e2spsvclogcpdata")]
        e2spSvcLogCPData,
        [Description("svcretrievemessagedetails")]
        e2spSvcRetrieveMessageDetails,
        [Description("svcretrievemessagebody")]
        e2spSvcRetrieveMessageBody,
        [Description("e2spsvcarchivemessage")]
        e2spSvcArchiveMessage,
        [Description("e2ssvclinkvideomessage")]
        e2sSvcLinkVideoMessage,
        [Description("e2ssvcprecreatevideomessage")]
        e2sSvcPrecreateVideoMessage,
        [Description("e2ssvcgetuserservicealiases")]
        e2sSvcGetUserServiceAliases,
        [Description("e2ssvcsetuserservicealias")]
        e2sSvcSetUserServiceAlias,
        [Description("e2ssvcfreezeconversation")]
        e2sSvcFreezeConversation,
        [Description("e2ssvcfreezemessage")]
        e2sSvcFreezeMessage,
        [Description("e2ssvcrecallmessage")]
        e2sSvcRecallMessage,
        [Description("e2ssvcdeletemessage")]
        e2sSvcDeleteMessage,
        [Description("e2ssvcpurgemessage")]
        e2sSvcPurgeMessage,
        [Description("e2ssvcgetsessionupdates")]
        e2sSvcGetSessionUpdates,
        [Description("e2ssvcauthenticatefyeo")]
        e2sSvcAuthenticateFYEO,
        [Description("e2ssvcresetmessagepass")]
        e2sSvcResetMessagePass,
        [Description("e2ssvcgetlatestsentitems")]
        e2sSvcGetLatestSentItems,
        [Description("e2ssvcgetens")]
        smGetENS,
        [Description("e2ssvcrequestemail")]
        RequestEmail,

        // the same commands under the names of the top-level client
        [Description("e2ssvcpreactivate")]
        smPreActivate = e2sSvcPreActivate,
        [Description("svcactivate")]
        smActivate = e2sSvcActivate,
        [Description("svcregister")]
        smRegister = e2sSvcRegister,
        [Description("svcregister")]
        CreateRequestMembership = e2sSvcRegister,
        [Description("e2ssvcconfirmregistration")]
        smConfirmReg = e2sSvcConfirmRegistration,
        [Description("e2ssvcresendregconfirmation")]
        resendRegConfirmation = e2sSvcResendRegConfirmation,
        [Description("svclogin")]
        smLogin = e2sSvcLogin,
        [Description("svclogin")]
        UserLogin = e2sSvcLogin,
        [Description("svcgetcurrentservice")]
        smGetPenInfo = e2sSvcGetCurrentService,
        [Description("svcgetcurrentservice")]
        ConfigPEN = e2sSvcGetCurrentService,
        [Description("e2ssvcgetcurrentmediafiles")]
        smGetServiceImages = e2sSvcGetCurrentMediaFiles,
        [Description("e2ssvcsetuserservicealias")]
        smSetUserServiceAlias = e2sSvcSetUserServiceAlias,
        [Description("e2ssvcgetmembers")]
        smGetMembersInfo = e2sSvcGetMembers,
        [Description("svcretrieveam")]
        smSlipProcess = e2sSvcRetrieveAM,
        [Description("svcretrievemessage")]
        smReadMessage = e2sSvcRetrieveMessage,
        [Description("e2ssvcauthenticatefyeo")]
        smAuthenticateMessage = e2sSvcAuthenticateFYEO,
        [Description("e2ssvcrecallmessage")]
        smRecallMessage = e2sSvcRecallMessage,
        [Description("svcprecreatemessage")]
        smPrecreateMessage = e2sSvcPreCreateMessage,
        [Description("svccreatemessage")]
        smCreateMessage = e2sSvcCreateMessage,
        [Description("svccreatemessage")]
        SendMessage = e2sSvcCreateMessage,
        [Description("svcgetdstoken")]
        smGetSecTokenWeb = e2sSvcGetDSToken,
        [Description("svcgetsettingstoken")]
        smGetSettingsToken = e2sSvcGetSettingsToken,
        [Description("svcgetdstracking")]
        smGetSecTrackingToken = e2sSvcGetDSTracking,
        [Description("e2ssvcuploadattachmentpart")]
        smUploadAttachment = e2sSvcUploadAttachmentPart,
        [Description("e2ssvcuploadattachmentpart")]
        SendFile = e2sSvcUploadAttachmentPart,
        [Description("e2ssvcgetattachmentsmanifest")]
        smGetAttachments = e2sSvcGetAttachmentsManifest,
        [Description("e2ssvcgetattachmentsmanifest")]
        SERVICE_SELRETEC_RETRIEVE_ATTACHS = e2sSvcGetAttachmentsManifest,
        [Description("e2ssvcgetlatestsentitems")]
        smRecoverSentItems = e2sSvcGetLatestSentItems,
        [Description("e2spsvclogcpdata")]
        LogCPGuid = e2spSvcLogCPData
    }
}
