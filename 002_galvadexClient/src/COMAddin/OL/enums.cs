/*
 * Gathers the enumerations and interop types shared across the add-in, split over three
 * namespaces. Unless a value is written out, members number from 0 in declaration order, so
 * inserting a member renumbers every one after it. Many enums attach a short code or word to each
 * member through DescriptionAttribute, so one member has an integer value, a name and a string
 * that seldom agree, and several enums reuse a member name with a different value. The tail
 * declares sequential-layout structs and a COM interface that mirror MAPI's C declarations, where
 * field order, field widths and method order are what make native calls line up.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace galvadex.Client.COMAddin.OL
{
	/// <summary>
	/// Tells a pellemex pane which kind of Outlook window hosts it; exposed as
	/// IPelleMexFormImpl.ParentType.
	/// </summary>
	public enum PelleMexParentType
	{
		Explorer,
		Inspector
	};
}
namespace galvadex.Client.COMAddin.OL.Legacy
{
	/// <summary>
	/// Members take the values 0 through 8; selretecOK is 0 and so is what an unset field holds.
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
		selretecDefaultSelretecAlways
	};


	/// <summary>
	/// unknown is 0, so a zero-initialised field or default(EMail2MsgType) reads as unknown.
	/// </summary>
	public enum EMail2MsgType
	{
        unknown,
        compose,
        reply,
        replyAll,
        forward,
        invite,
    };

	/// <summary>
	/// This enum and EMail2Status2 share names but not values: e2sPreCreate is 0 in both, yet
	/// frozen is 7 here (e2sMessageFrozen) and 2 there (e2sFrozen), and this enum has no
	/// Description strings, so converting between them by integer mislabels most states.
	/// </summary>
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
	};

	/// <summary>
	/// Each member carries a two-letter code that differs from its name. For example,
	/// rsPelleMex carries "AM", the same code as ETrackingAction.taNotification.
	/// </summary>
	public enum Ee2mRetrievalStatus
	{
		/// <summary>
		/// Values run 0 to 5 and all six codes are distinct within this enum, so mapping a code
		/// back to a member gives a single answer.
		/// </summary>
		[Description("IM")] rsIntroMessage,
		[Description("AM")] rsPelleMex,
		[Description("MA")] rsRetrieved,
		[Description("HD")] rsHidden,
		[Description("ER")] rsError,
        [Description("UK")] rsUnknown
	};

	/// <summary>
	/// Three members at 0, 1 and 2; etUrlEncoded is the default.
	/// </summary>
	public enum EFormEncType { etUrlEncoded, etMultiPart, etSingle };

	/// <summary>
	/// Each period carries one distinct letter, so a letter maps back to one member; Hour is 0 and
	/// Year is 4.
	/// </summary>
	public enum PeriodType
	{
		[Description("H")]
		Hour,
		[Description("D")] 
		Day,
		[Description("W")] 
		Week,
		[Description("M")] 
		Month,
		[Description("Y")]
		Year
	};

	/// <summary>
	/// e2aNull is 0 here and also 0 in EMail2RegActions, so the bare name is ambiguous and must be
	/// qualified by its enum type.
	/// </summary>
	public enum EMail2Actions
	{
		e2aNull,
		e2aAllowTrackingOverride,
		e2aAllowForwardOverride,
		e2aAllowReplyOverride,
		e2aCreateMessage,
		e2aReplyMessage,
		e2aForwardMessage
	};

	/// <summary>
	/// e2mmsNull is 0, so default(EMail2MemberMsgState) is the null state; e2mmsExpired is 6.
	/// </summary>
	public enum EMail2MemberMsgState
	{
		e2mmsNull,
		e2mmsActive,
		e2mmsArchived,	// a legacy message from v1 web portal
		e2mmsBlocked,
		e2mmsDeleted,
		e2mmsPurged,
		e2mmsExpired,
	};

	/// <summary>
	/// Never is 0, so an unset mode reads as Never; SecureAndBasic is 2.
	/// </summary>
	public enum EBlacklistMode
	{
        Never,
        SecureOnly,
        SecureAndBasic,
    };
	
	/// <summary>
	/// Never is 0 and the default, BasedOnKeywords 1, Always 2.
	/// </summary>
	public enum EDefaultSecure {  Never, BasedOnKeywords, Always };

	/// <summary>
	/// e2rtNull is 0; e2rtRegLite and e2rtRegFull follow at 1 and 2.
	/// </summary>
	public enum Email2RegType { e2rtNull, e2rtRegLite, e2rtRegFull };

	/// <summary>
	/// The zero member's string is "unknown" rather than a null-style word, so text taken from
	/// e2aNull reads "unknown"; e2aCompleted is 4.
	/// </summary>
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
		e2aCompleted
	};

	/// <summary>
	/// Nine members, 0 to 8; e2sUploadingAttachs is the one whose Description,
	/// "uploadingAttachments", is camel case rather than a single lower-case word.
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
	};

	/// <summary>
	/// Values are explicit and out of declaration order: e2Unknown is written first but is 99,
	/// while 0 belongs to e2NotCertified, so default(EMail2CertificationLevel) is e2NotCertified,
	/// not e2Unknown. The gaps 2 to 4 and 7 to 9 have no member, and a cast from such a number
	/// yields an unnamed value.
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
		e2Certified = 10
	};

	/// <summary>
	/// This enum and EUserState give "active" and "inactive" the same strings but different
	/// integers: e2msActive is 1 here, after the null member, and 0 in EUserState, so a cast by
	/// number between the two shifts the state.
	/// </summary>
	public enum EMail2UserState
	{
		[Description("unknown")]
		e2msNull,
		[Description("active")]
		e2msActive,
		[Description("inactive")]
		e2msInactive
	};	
	
	/// <summary>
	/// Without a null member, an unset EUserState reads as e2msActive.
	/// </summary>
	public enum EUserState
	{
		[Description("active")]
		e2msActive,
		[Description("inactive")]
		e2msInactive
	};
	
	/// <summary>
	/// Enabled is 0 and Disabled is 4, so an unset option reads as Enabled; each Description is the
	/// member name in lower case.
	/// </summary>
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
	};

	/// <summary>
	/// The main region numbers 0 to 45 by position, and default(EMail2Service) is e2sSvcPreActivate
	/// at 0. Description strings differ from the names in form, some starting "svc" and others
	/// "e2s" or "e2a", such as e2sSvcActivate carrying "svcactivate", so the text cannot be rebuilt
	/// from a member name.
	/// </summary>
	public enum EMail2Service
	{
        #region Main API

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
        /// <summary>
        /// e2sSvcRetrieveAM keeps value 5 and e2sSvcRetrieveMessage value 6 while obsolete;
        /// smSlipProcess and smReadMessage further down are assigned from them and share those
        /// values.
        /// </summary>
        [Description("svcretrieveam")]
        [Obsolete("This service will be discontinued. Please use e2spSvcRetrieveMessageDetails instead")]
        e2sSvcRetrieveAM,
        [Description("svcretrievemessage")]
        [Obsolete("This service will be discontinued. Please use e2spSvcRetrieveMessageBody instead")]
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
        /// <summary>
        /// e2sNull sits at 28 in the middle of the list, not at 0, so a zeroed field holds
        /// e2sSvcPreActivate rather than e2sNull.
        /// </summary>
        [Description("e2snull")]
        e2sNull,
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
        #endregion
        /// <summary>
        /// smGetENS and RequestEmail lie outside the region at 46 and 47 and have no second name.
        /// </summary>
        [Description("e2ssvcgetens")]
        smGetENS,
        [Description("e2ssvcrequestemail")]
        RequestEmail,

        // the same commands under the names the top-level client calls use
        [Description("e2ssvcpreactivate")]
        smPreActivate = e2sSvcPreActivate,
        [Description("svcactivate")]
        smActivate = e2sSvcActivate,
        [Description("svcregister")]
        smRegister = e2sSvcRegister,
        /// <summary>
        /// With smRegister and CreateRequestMembership, three names share e2sSvcRegister's value 2.
        /// </summary>
        [Description("svcregister")]
        CreateRequestMembership = e2sSvcRegister,
        [Description("e2ssvcconfirmregistration")]
        smConfirmReg = e2sSvcConfirmRegistration,
        [Description("e2ssvcresendregconfirmation")]
        resendRegConfirmation = e2sSvcResendRegConfirmation,
        [Description("svclogin")]
        smLogin = e2sSvcLogin,
        /// <summary>
        /// With smLogin and UserLogin, three names share e2sSvcLogin's value 12.
        /// </summary>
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
    };
	
	//Activation status
	public enum EMail2ActStatus
	{
		/// <summary>
		/// e2asAllowed is 0, so an unset status reads as allowed; the null member s2asNull comes
		/// last at 6.
		/// </summary>
		e2asAllowed,
		e2asBlocked,
		e2asDisconnected,
		e2asPreActivated,
		e2asPendingRegistration,
		e2asSessionDummy,
		s2asNull
	}
	
    public enum EOlAccountStatus
    {
        /// <summary>
        /// Pending is 0 and PendingExchange is a separate member at 4, so a test for Pending alone
        /// does not match it.
        /// </summary>
        Pending,
        AutoConfirmed,
        Authorized,
        Unknown,
        PendingExchange
    }
	
	/// <summary>
	/// The integers differ from Redemption's rdoAccountType: IMAP is 1 in both, but EX is 2 against
	/// atExchange 3, HTTP 3 against atHTTP 2, and EAS 5 against atEAS 8, so converting between the
	/// two needs an explicit mapping, not a cast.
	/// </summary>
	public enum EOlAccountType
	{
		POP,
		IMAP,
		EX,
	    HTTP,
	    GSYNC,
	    EAS,
        Unknown, // agg for counting
	}

    public enum EInspectorAction
    {
        /// <summary>
        /// iaUnknown is 0 and the default; iaEditIM is 8.
        /// </summary>
        iaUnknown,
        iaNewMail,
        iaNewSELRETEC,
        iaReadMail,
        iaReplayMail,
        iaReplyAllMail,
        iaForwardMail,
        iaOutbox,
        iaEditIM
    }

    public enum basicMode
    {
        /// <summary>
        /// normalMode is 0; the three pen notification modes take 1 to 3 and onBehalfMode is 4.
        /// </summary>
        normalMode,
        penNotificationMode,
        penNoticationWithReplyMode,
        penNotificationOnlyMode,
        onBehalfMode
    }
}
namespace galvadex.Client
{
    /// <summary>
    /// Declared in galvadex.Client rather than beside EOlAccountType in the Legacy namespace;
    /// IRegistryAccountLoader reaches this type through its enclosing namespace and EOlAccountType
    /// through its using of Legacy.
    /// </summary>
    public enum EOlAccountSubType
    {
        NONE,
        KERIO,
        ZIMBRA
    }

    public enum EActivationAction
    {
        /// <summary>
        /// aaDeleted is 0, so an unset action reads as deleted.
        /// </summary>
        aaDeleted,
        aaAdded,
        aaBlocked,
        aaUnBlocked,
        aaReactivated,
        aaUpdated
    }

    public enum EPenIconId
    {
        /// <summary>
        /// pinPenIcon24x is 0 and comes before pinPenIcon16x at 1.
        /// </summary>
        pinPenIcon24x,
        pinPenIcon16x,
        pinPelleMexBackground,
        pinUpdateMsg,
        pinWebAccess
    }

    public enum ETrackingAction
    {
        /// <summary>
        /// Codes are two letters except taRetrieve's three-letter "MSG", so any fixed two-character
        /// handling of these strings would cut it short.
        /// </summary>
        [Description("AM")]
        taNotification,
        [Description("MSG")]
        taRetrieve,
        [Description("MR")]
        taReply,
        [Description("MF")]
        taForward,
        [Description("PR")]
        taPrint,
        [Description("DE")]
        taDelete
    }
	
	/// <summary>
	/// Mirrors MAPI's MAPINAMEID with default sequential layout: ulKind says whether the name is a
	/// numeric ID or a string, and the single pointer-sized lpwstrName field stands for MAPI's
	/// union of the two, holding the ID in its low bits or the address of a wide string.
	/// </summary>
	public struct MAPINAMEID
	{
	    public IntPtr lpguid;
	    public uint ulKind;
        public IntPtr lpwstrName;
  	};
	
	/// <summary>
	/// Sequential layout gives 4 + 4 + 8 = 16 bytes on 64-bit and 12 on 32-bit; rgPropVals points
	/// to cValues SPropValue entries.
	/// </summary>
	public struct ADRENTRY
	{
  		public uint ulReserved1;
  		public uint cValues;
  		public IntPtr rgPropVals;
  	}
  	
  	/// <summary>
  	/// Only the first entry is a field; the rest follow it in unmanaged memory, so entry i is read
  	/// by offset from the list's address. On 64-bit, cEntries is padded to 8 bytes and entry i
  	/// starts at 8 + 16 × i, so entry 2 is at 40; on 32-bit the start is 4 + 12 × i.
  	/// </summary>
  	public struct ADRLIST
  	{
  		public uint cEntries;
  		public ADRENTRY aEntries; /* actual size may exceed 1 */
  	}
  	
  	/// <summary>
  	/// dwAlignPad keeps Value at offset 8 on both 32-bit and 64-bit, giving 16 bytes per property.
  	/// The 8-byte long stands for MAPI's value union, so it holds an integer, a boolean or a
  	/// pointer according to the property type in the low 16 bits of ulPropTag.
  	/// </summary>
  	public struct SPropValue
  	{
  	    public uint ulPropTag;
        public uint dwAlignPad;
        public long Value;
    };

    /// <summary>
    /// Casting a COM object to this interface makes the runtime query it for the Guid above and
    /// throw InvalidCastException if unsupported. Being IUnknown-based, calls go by vtable slot
    /// right after the three IUnknown methods, so the methods below must stay in this order and
    /// none may be inserted between them.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00020303-0000-0000-C000-000000000046")]
    public interface IMAPIProp
    {
        int GetLastError(int hResult, uint ulFlags, out IntPtr lppMAPIError);
        int SaveChanges(uint ulFlags);
        int GetProps(IntPtr lpPropTagArray, uint ulFlags, out uint lpcValues, out IntPtr lppPropArray);
        int GetPropList(uint ulFlags, out IntPtr lppPropTagArray);
        int OpenProperty(uint ulPropTag, ref Guid lpiid, uint ulInterfaceOptions, uint ulFlags, out IntPtr lppUnk);
        int SetProps(uint cValues, IntPtr lpPropArray, out IntPtr lppProblems);
        int DeleteProps(IntPtr lpPropTagArray, out IntPtr lppProblems);
        int CopyTo(uint ciidExclude, ref Guid rgiidExclude, IntPtr lpExcludeProps, uint ulUIParam, IntPtr lpProgress, ref Guid lpInterface, IntPtr lpDestObj, uint ulFlags, out IntPtr lppProblems);
        int CopyProps(IntPtr lpIncludeProps, uint ulUIParam, IntPtr lpProgress, ref Guid lpInterface, IntPtr lpDestObj, uint ulFlags, out IntPtr lppProblems);
        int GetNamesFromIDs(out IntPtr lppPropTags, ref Guid lpPropSetGuid, uint ulFlags, out uint lpcPropNames, out IntPtr lpppPropNames);
        int GetIDsFromNames(uint cPropNames, ref IntPtr lppPropNames, uint ulFlags, out IntPtr lppPropTags);
    }
}
