/*
 * Defines a flat table of integer status codes, plus a few matching message strings, for reporting
 * how a request or a service operation ended. Zero means success. The negative values from -1 to
 * -10 cover trouble with the request or response exchange itself. The positive values are grouped
 * by area in separate ranges: general message and account results from 1 to 74, provisioning in
 * the 200s, user-service results in the 800s, member results in the 900s and
 * certification-authority results from 3000. The class has no behaviour, so its values carry
 * meaning only when callers compare codes against them.
 */
using System.ComponentModel;
using System;

namespace galvadex.Client.COMAddin.OL.Legacy
{
	/// <summary>
	/// The Obsolete attribute marks the class, so every reference to it is flagged at build time
	/// and points new code to the error-code type named in the attribute. The constants still work
	/// for existing callers. Because each member is a const, its value is copied into each caller
	/// when that caller is built, so changing a number here has no effect on callers that are
	/// already built until they are rebuilt.
	/// </summary>
	[Obsolete("Use MelraRia.Common.ErrorCodes.ErrorCodes instead.")]
	public class CSysMessage
	{
		/// <summary>
		/// no error occured
		/// </summary>
		public const int noError = 0;
		
		/// <summary>
		/// the error was already handled
		/// </summary>
		public const int errorHandled = -1;
		
		/// <summary>
		/// communication error while trying to contact server
		/// </summary>
		public const int commError = -2;

		/// <summary>
		/// The negative codes here are -1, -2, -3, -8, -9 and -10, so any new negative code needs a
		/// value that none of these already takes.
		/// </summary>
		public const int timeoutError = -3;

		/// <summary>
		/// request could not be read by the server
		/// </summary>
		public const int requestFormatError = -8;

		/// <summary>
		/// service returned bad response format
		/// </summary>
		public const int responseFormatError = -9;
		
		/// <summary>
		/// This is the lowest negative code, and no constant in the class is negative apart from -1
		/// through -10. A test of code &lt; 0 therefore separates exchange-level failures from
		/// operation results.
		/// </summary>
		public const int unhandledError = -10;

		/// <summary>
		/// This is the first positive code; from here the general results run without a gap from 1
		/// to 74, with each value used once.
		/// </summary>
		public const int invalidMessageOptions = 1;

		/// <summary>
		/// activation attempt has failed, activation already exists
		/// </summary>
		public const int activationExists = 2;

		/// <summary>
		/// activation attempt has failed, generic error
		/// </summary>
		public const int activationGeneral = 3;

		/// <summary>
		/// A code without a Description, like this one, has no DescriptionAttribute on its field,
		/// so a reflection lookup for it finds nothing and the caller needs its own fallback text.
		/// </summary>
		public const int failedE2IMSend = 4;

		/// <summary>
		/// Given recipient is not known
		/// </summary>
		[Description("Recipient does not match the message.")]
		public const int notValidRecipient = 5;

		public const int failedDSToken = 6;
		public const int failedActOptionsToken = 7;

		/// <summary>
		/// there is no activation stored for the given message id
		/// </summary>
		public const int noValidActivation = 8;

		public const int failedPreCreate = 9;


		/// <summary>
		/// action can not be performed on the given message
		/// </summary>
		public const int invalidMessage = 10;
		
		/// <summary>
		/// creation of message file failed
		/// </summary>
		public const int failedCreateMessage = 11;
		
		/// <summary>
		/// failed to get message's member list
		/// </summary>
		public const int failedGetMembers = 12;
		
		/// <summary>
		/// failed to block member
		/// </summary>
		public const int failedBlockMember = 13;
		
		/// <summary>
		/// failed to add member to the message
		/// </summary>
		public const int failedAddMember = 14;
		
		/// <summary>
		/// member is blocked so message can not be sent
		/// </summary>
		public const int memberBlocked = 15;
		
		/// <summary>
		/// members are blocked so message can not be sent
		/// </summary>
		public const int membersBlocked = 16;

		public const int bodyContainsBannedWords = 17;

		public const int failedAutoRetrieveCriteria = 18;

		public const int failedE1ME2MValidation = 19;

		public const int outdatedToolbarVersion = 20;

		public const int legacyToolbarVersion = 21;

		public const int failedArchiveMessage = 22;

		public const int failedDSTokenNotRegistered = 23;

		public const int malformattedEmailList = 24;

		public const int failedDSTokenNotRegisteredLite = 25;

		public const int cannotInviteMembers = 26;

		/// <summary>
		/// The Description text is attribute metadata only, so reading it takes reflection. For
		/// example, typeof(CSysMessage).GetField("inviteLimitReached") followed by reading its
		/// DescriptionAttribute yields the text shown for code 27.
		/// </summary>
		[Description("Invite limit reached. Cannot invite new Users.")]
		public const int inviteLimitReached = 27;

		[Description("Message limit reached. Cannot invite new Users.")]
		public const int messageLimitReached = 28;

		[Description("Attachment cannot be retrieved because it is either corrupt or still being uploaded by the sender.")]
		public const int attachmentUploading = 29;

		[Description("Sending this user will invite new users.")]
		public const int newInviteWarning = 30;

		[Description("Service is suspended")]
		public const int serviceSuspended = 31;

		[Description("Message not a reply.")]
		public const int msgNotReply = 32;

		[Description("This message failed the e1M / selreTec comparison-validation but you are selreTec sender.")]
		public const int failedE1ME2MValidationSender = 33;

		[Description("This message failed the e1M / selreTec comparison-validation but you are a recipient.")]
		public const int failedE1ME2MValidationRecip = 34;

		[Description("The message body contains default secure keywords for the PEN.")]
		public const int bodyContainsDefaultSecureWords = 35;

		[Description("Message set For Your Eyes Only.")]
		public const int messageForYourEyesOnlyAccountPassIncorrect = 36;

		[Description("Message set For Your Eyes Only with a unique pass.")]
		public const int messageForYourEyesOnlyUniquePassIncorrect = 37;

		[Description("Incorrect For Your Eyes Only password.")]
		public const int messageForYourEyesOnlyPassIncorrect = 38;

		[Description("Error resetting For Your Eyes Only password.")]
		public const int errorResettingFYEOPass = 39;

        [Description("Forgot password link expired")]
        public const int fpLinkExpired = 40;

		[Description("Invitation failed for some users.")]
		public const int invitePartialFail = 41;

		[Description("Promote to master failed.")]
		public const int promoteToMasterFailed = 42;

		[Description("Promote to master failed becuase it would result in the admin email being an alias.")]
		public const int promoteToMasterFailedAdmin = 43;

		[Description("CSA Input requried to send this message")]
		public const int craRequired = 44;

		[Description("CSA Input requried for too many recipients. Please send invitations individually.")]
		public const int craLimitedExceeded = 45;

		[Description("Cannot obtain a DS Token until CRA is completed.")]
		public const int craRequiredToPerform = 46;

		[Description("The CRA code entered is incorrect.")]
		public const int incorrectCRACode = 47;

		[Description("Your package does not allow you to send to non-premium members.")]
		public const int cannotSendToGuest = 48;

		[Description("Your package does not allow you to send to members in your contact list.")]
		public const int canOnlySendToContactList = 49;

		[Description("Pen is in maintenance mode.")]
		public const int penInMaintenanceMode = 50;

		[Description("Message is set to FYEO Unique but message password is empty")]
		public const int mustPassMsgPassword = 51;

		[Description("Attachment is invalid.")]
		public const int invalidAttachment = 52;

		[Description("Message has expired.")]
		public const int messageExpired = 53;

		[Description("Passwords do not match.")]
		public const int passwordNotStrong = 54;

		[Description("Max failed login attempts reached.")]
		public const int maxFailedLoginAttempts = 55;

		[Description("Password has expired.")]
		public const int passwordExpired = 56;

		[Description("MFT is nto enabled.")]
		public const int mftNotEnabled = 57;

		[Description("Failed to upload attachment.")]
		public const int attachmentUploadFailed = 58;

		[Description("Unsupported Attachment Extension.")]
		public const int unsupportedAttachmentExtension = 59;

		[Description("Failed To Update Password.")]
		public const int FailedToUpdatePassword = 60;

		[Description("User already exists.")]
		public const int userAlreadyExists = 61;

		[Description("Package is invalid.")]
		public const int invalidPackage = 62;

		[Description("Service not found.")]
		public const int serviceNotFound = 63;
		/// <summary>
		/// The _Msg strings give some codes a plain message that code can use directly, unlike
		/// Description text, which needs reflection. For code 63 the Description and the _Msg text
		/// differ in the case of one letter and in the final period, so an exact string comparison
		/// must not mix the two.
		/// </summary>
		public const string serviceNotFound_Msg = "Service not Found";

		[Description("ServiceUser type is invalid.")]
		public const int invalidServiceUserType = 64;
		public const string invalidServiceUserType_Msg = "ServiceUser type is invalid";

		[Description("Notification services disabled for this Portal.")]
		public const int notificationsDisabled = 65;
		/// <summary>
		/// Here the Description and the _Msg text are identical, so either one yields the same
		/// message for code 65.
		/// </summary>
		public const string notificationsDisabled_Msg = "Notification services disabled for this Portal.";

		[Description("Push Notification services disabled for this Portal.")]
		public const int pushNotificationsDisabled = 66;
		public const string pushNotificationsDisabled_Msg = "Push Notification services disabled for this Portal.";

		[Description("Quick registration key is invalid.")]
		public const int quickRegistrationKeyIsInvalid = 67;
        public const string quickRegistrationKeyIsInvalid_Msg = "Quick registration key is invalid.";

		[Description("User must accept Eula.")]
		public const int mustAcceptEula = 68;
		public const string mustAcceptEula_Msg = "User must accept Eula.";

		/// <summary>
		/// Codes 69 to 71 separate a shredded message from two kinds of expiry after reading,
		/// alongside plain messageExpired at 53. A check for every expired state therefore has to
		/// test 53, 70 and 71.
		/// </summary>
		[Description("Message has been shredded.")]
		public const int messageShredded = 69;

		[Description("Message has expired after it was read at least once.")]
		public const int messageExpiredOnReadAtLeastOnce = 70;

		[Description("Message has expired after it was read once.")]
		public const int messageExpiredOnReadOnceOnly = 71;

		[Description("Quick registration is disabled.")]
		public const int quickRegistrationDisabled = 72;
		public const string quickRegistrationDisabled_Msg = "Quick registration is disabled.";

		[Description("The extension of this file not valid for this attachment type.")]
		public const int invalidExtention = 73;
		public const string invalidExtention_Msg = "The extension of this file not valid for this attachment type.";

		/// <summary>
		/// This is the highest value in the general run that starts at 1.
		/// </summary>
		[Description("Message recipients limit reached.")]
		public const int messageRecipientsLimitReached = 74;


		// COMET PROVISIONING
		public const int cpMissingRefId = 201;
		/// <summary>
		/// Provisioning codes take 201 to 203, a range of their own, well above the general run
		/// that ends at 74.
		/// </summary>
		public const int cpInvalidCacheFile = 202;
		public const int cpInvalidMsgInfoContent = 203;


		// USER SERVICE SYSTEM MESSAGES
		public const int dsNoError = 0;

		/// <summary>
		/// User-service codes take 801 to 814. dsNoError above repeats 0, the value of noError, so
		/// the two can't both be case labels in one switch, because C# rejects a duplicate case
		/// value. Apart from that pair, no two int constants in the class share a value.
		/// </summary>
		public const int UnknownError = 801;
		public const int dsErrorCreatingUser = 802;
		public const int dsPasswordDontMatch = 803;
		public const int dsPendingReg = 804;
		public const int dsAlreadyRegistered = 805;
		public const int dsErrorCreatingReg = 806;
		public const int dsErrorRemovingReg = 807;
		public const int dsErrorSendingEmail = 808;
		public const int dsErrorCompletingReg = 809;
		public const int dsUserDoesNotExist = 810;
		/// <summary>
		/// This message string sits among the user-service codes, but unlike the other _Msg
		/// constants it has no int constant of the same base name to pair with.
		/// </summary>
		public const string serviceUserNotFound_Msg = "Service User not Found";
		public const int sessionExpired = 811;
		public const int dsEmailDoesNotExist = 812;
		public const int dsFPGeneralError = 813;
		public const int sessionExpiredIP = 814;


		// MEMBER SYSTEM MESSAGES
		public const int banned = 999;
		/// <summary>
		/// Member codes run from 900 to 925 and then 928 to 929, while banned stands apart at 999
		/// even though it is listed first, so the order in the file says nothing about value.
		/// </summary>
		public const int NoAccess = 900;
		public const int outdatedProfile = 901;
		public const int outdatedMediaFiles = 902;
		public const int outdatedCaptions = 903;
		public const int outdatedUserSettings = 904;
		public const int noDomainAccess = 905;

		/// <summary>
		/// This Description is a composite format string. Passing it to string.Format with "x, y"
		/// as the argument fills {0} and gives a sentence naming those domains; shown without
		/// formatting, it keeps the literal {0}.
		/// </summary>
		[Description("The following emails belong to a domain that is restricted: {0}.")]
		public const int noDomainAccessForRecipients = 906;

		[Description("This member does not have access to this action.")]
		public const int memberNoAccess = 907;
		public const int cannotReply = 908;
		public const int cannotForward = 909;
		public const int cannotTrack = 910;

		public const int invalidCredentials = 911;
		public const int messageTerminated = 912;
		public const int messageNotActive = 913;
		public const int notConvoOwner = 914;

		[Description( "The message has been recalled.")]
		public const int messageRecalled = 915;

		[Description("The user service in use has outdated information" )]
		public const int userServiceVersionOutdated = 916;

		[Description("The user service you are trying to access is linked to a ghost account")]
		public const int userServicesGhost = 917;

		[Description("This memeber is disabled")]
		public const int memberDisabled = 918;

		[Description("You do not have permission to add recipients to this reply.")]
		public const int cannotAddReplyRecips = 919;

		public const int memberNotRegistered = 920;

		[Description("You do not have permission to invite new Users.")]
		public const int cannotInvite = 921;

		[Description("This user doesn't have access to FYEO.")]
		public const int cannotFYEO = 922;

		[Description("This user doesn't have access to Recall.")]
		public const int cannotRecall = 923;

		[Description("This user must pass FYEO unique password.")]
		public const int mustPassFYEOUniquePass = 924;

		[Description("Your galvadex toolbar has outdated sent items.")]
		public const int outdatedSentItems = 925;

		/// <summary>
		/// validationError and messageNotFound take 928 and 929, and no constant here uses 926 or
		/// 927, so a lookup built from these fields has no entry for those two values.
		/// </summary>
		[Description("Request validation error.")]
		public const int validationError = 928;

		[Description("Message not found.")]
		public const int messageNotFound = 929;
		


		#region E2CAS (galvadex Certification Authority Service) System Messages

		/// <summary>
		/// Certification-authority codes start at 3000, far above every other range, so they can be
		/// told apart by value alone. All four of them carry a Description.
		/// </summary>
		[Description("Pen server code is already in use")]
		public const int e2casPenServerCodeInUse = 3000;

		[Description("Pen code is already in use")]
		public const int e2casPenCodeInUse = 3001;

		[Description("Customer Confirmation required before you can confirm a pen.")]
		public const int e2casCustConfirmationRequired = 3002;

		[Description("The e2S files version you have requested is not the current version.")]
		public const int e2casNotCurrentE2SVersion = 3003;


		#endregion E2CAS (galvadex Certification Authority Service) System Messages
	}
}
