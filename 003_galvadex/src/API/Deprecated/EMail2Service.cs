/*
 * Lists service names, each with a fixed integer from 0 to 47 and a lower-case Description label;
 * the using System directive is there for the Obsolete attribute. Labels follow no single pattern:
 * some start with "e2ssvc", "e2asvc" or "e2spsvc" and others with only "svc", and some drop words
 * from the member name. A label therefore has to be read from its attribute rather than built from
 * the name.
 */
using System;
using System.ComponentModel;


namespace galvadex.API.Deprecated
{
    /// <summary>
    /// The null member e2sNull is 30, not 0, so default(EMail2Service) and any unset field equal
    /// e2sSvcPreActivate, not the null service.
    /// </summary>
    public enum EMail2Service
    {
        [Description("e2ssvcpreactivate")]
        e2sSvcPreActivate = 0,
        [Description("svcactivate")]
        e2sSvcActivate = 1,
        [Description("svcregister")]
        e2sSvcRegister = 2,
        [Description("e2ssvcconfirmregistration")]
        e2sSvcConfirmRegistration = 3,
        [Description("e2ssvcresendregconfirmation")]
        e2sSvcResendRegConfirmation = 4,
        /// <summary>
        /// Obsolete without the error flag makes any reference to this member a compiler warning,
        /// not an error; the message points to e2spSvcRetrieveMessageDetails, value 33.
        /// </summary>
        [Obsolete("This service will be discontinued. Please use e2spSvcRetrieveMessageDetails instead")]
        [Description("svcretrieveam")]
        e2sSvcRetrieveAM = 5,
        /// <summary>
        /// Same treatment as e2sSvcRetrieveAM, pointing to e2spSvcRetrieveMessageBody, value 34.
        /// </summary>
        [Obsolete("This service will be discontinued. Please use e2spSvcRetrieveMessageBody instead")]
        [Description("svcretrievemessage")]
        e2sSvcRetrieveMessage = 6,
        [Description("svccreatemessage")]
        e2sSvcCreateMessage = 7,
        /// <summary>
        /// The label "svccreateinvitation" leaves out "message" from the member name, which shows
        /// why labels cannot be derived from names.
        /// </summary>
        [Description("svccreateinvitation")]
        e2sSvcCreateMessageInvitation = 8,
        [Description("svcprecreatemessage")]
        e2sSvcPreCreateMessage = 9,
        [Description("svcgetcurrentservice")]
        e2sSvcGetCurrentService = 10,
        [Description("svcgetdstracking")]
        e2sSvcGetDSTracking = 11,
        [Description("svcsende2im")]
        e2sSvcSendE2IM = 12,
        [Description("svclogin")]
        e2sSvcLogin = 13,
        [Description("svcgetdstoken")]
        e2sSvcGetDSToken = 14,
        [Description("svcgetsettingstoken")]
        e2sSvcGetSettingsToken = 15,
        [Description("svcgetactivationprofile")]
        e2sSvcGetActivationProfile = 16,
        /// <summary>
        /// Members 17 to 20 use the e2a prefix instead of e2s while staying in the same numbering
        /// sequence.
        /// </summary>
        [Description("svcgetspinfo")]
        e2aSvcGetSPInfo = 17,
        [Description("e2asvccertsp")]
        e2aSvcCertSP = 18,
        [Description("svcpingauthority")]
        e2aSvcPingAuthority = 19,
        [Description("e2asvcsso")]
        e2aSvcSSO = 20,
        [Description("e2ssvcuploadattachmentpart")]
        e2sSvcUploadAttachmentPart = 21,
        [Description("e2ssvcgetattachmentsmanifest")]
        e2sSvcGetAttachmentsManifest = 22,
        [Description("e2ssvcgetattachment")]
        e2sSvcGetAttachment = 23,
        [Description("e2ssvcdownloadattachmentpart")]
        e2sSvcDownloadAttachmentPart = 24,
        [Description("e2ssvcgetcurrentmediafiles")]
        e2sSvcGetCurrentMediaFiles = 25,
        [Description("e2ssvcgetmessagevideoname")]
        e2sSvcGetMessageVideoName = 26,
        [Description("e2ssvcsetmessagevideo")]
        e2sSvcSetMessageVideo = 27,
        [Description("e2ssvcgetmembers")]
        e2sSvcGetMembers = 28,
        [Description("e2ssvcblockmember")]
        e2sSvcBlockMember = 29,
        [Description("e2snull")]
        e2sNull = 30,
        [Description("e2ssvcgetbasicinfo")]
        e2sSvcGetBasicInfo = 31,
        /// <summary>
        /// From 32 to 35 the prefix is e2sp, and it returns to e2s at 36.
        /// </summary>
        [Description("e2spsvclogcpdata")]
        e2spSvcLogCPData = 32,
        [Description("svcretrievemessagedetails")]
        e2spSvcRetrieveMessageDetails = 33,
        [Description("svcretrievemessagebody")]
        e2spSvcRetrieveMessageBody = 34,
        [Description("e2spsvcarchivemessage")]
        e2spSvcArchiveMessage = 35,
        [Description("e2ssvclinkvideomessage")]
        e2sSvcLinkVideoMessage = 36,
        [Description("e2ssvcprecreatevideomessage")]
        e2sSvcPrecreateVideoMessage = 37,
        [Description("e2ssvcgetuserservicealiases")]
        e2sSvcGetUserServiceAliases = 38,
        [Description("e2ssvcsetuserservicealias")]
        e2sSvcSetUserServiceAlias = 39,
        [Description("e2ssvcfreezeconversation")]
        e2sSvcFreezeConversation = 40,
        [Description("e2ssvcfreezemessage")]
        e2sSvcFreezeMessage = 41,
        [Description("e2ssvcrecallmessage")]
        e2sSvcRecallMessage = 42,
        [Description("e2ssvcdeletemessage")]
        e2sSvcDeleteMessage = 43,
        [Description("e2ssvcpurgemessage")]
        e2sSvcPurgeMessage = 44,
        [Description("e2ssvcgetsessionupdates")]
        e2sSvcGetSessionUpdates = 45,
        [Description("e2ssvcauthenticatefyeo")]
        e2sSvcAuthenticateFYEO = 46,
        [Description("e2ssvcresetmessagepass")]
        e2sSvcResetMessagePass = 47
    }
}
