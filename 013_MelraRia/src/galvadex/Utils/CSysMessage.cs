using System;
using System.ComponentModel;
using System.Linq;
using System.Web;

namespace galvadex.Utils
{
    /// <summary>
    /// ErrorCodes derives from this class. Any code that uses these constants through ErrorCodes
    /// still depends on this class, and direct references raise the obsolete warning.
    /// </summary>
    [Obsolete("Use MelraRia.Common.ErrorCodes.ErrorCodes instead.")]
    public class CSysMessage
    {
        /// <summary>
        /// Zero means success. dsNoError, further down, is also 0, so a lookup by the number 0
        /// returns whichever of the two fields reflection lists first.
        /// </summary>
        public const int noError = 0;
        /// <summary>
        /// The negative codes from -1 to -10 form their own band, separate from the service codes
        /// from 1 upward. The numbers -4 to -7 are not assigned here.
        /// </summary>
        public const int errorHandled = -1;
        public const int commError = -2;
        public const int timeoutError = -3;
        public const int requestFormatError = -8;
        public const int responseFormatError = -9;
        /// <summary>
        /// This is the most negative code defined here.
        /// </summary>
        public const int unhandledError = -10;

        //FNE service error codes
        //1 - 10
        /// <summary>
        /// message content does not match the sender's options
        /// </summary>
        public const int invalidMessageOptions = 1;

        /// <summary>
        /// member account's service is already activated
        /// </summary>
        public const int activationExists = 2;

        /// <summary>
        /// service activation failed, check error message for cause
        /// </summary>
        public const int activationGeneral = 3;

        /// <summary>
        /// FNE's call to the DS web service for shipping the galvadex from outlook failed
        /// </summary>
        public const int failedE2IMSend = 4;

        /// <summary>
        /// To member intended to receive this message or reply
        /// doesn't exist anymore.
        /// </summary>
        [Description("Recipient does not match the message.")]
        public const int notValidRecipient = 5;

        /// <summary>
        /// FNE's failure to obtain a token for the logged in member
        /// </summary>
        public const int failedDSToken = 6;

        /// <summary>
        /// FNE's failure to evaluate the criteria for posting a message
        /// </summary>
        public const int failedActOptionsToken = 7;

        /// <summary>
        /// No record of member can be found that shows that the member used
        /// to authoize the transaction is activated to use the service.
        /// </summary>
        public const int noValidActivation = 8;

        /// <summary>
        /// Anothe message/reply is using the reference id provided
        /// please supply a new id
        /// </summary>
        public const int failedPreCreate = 9;

        /// <summary>
        ///  there is a message validation error avigailable in the
        /// return message
        /// </summary>
        public const int invalidMessage = 10;

        /// <summary>
        ///  failure to upload supplied cache
        /// </summary>
        public const int failedCreateMessage = 11;

        //DS Member access authorization error codes

        /// <summary>
        /// failed to retireve the sender's email list
        /// </summary>
        public const int failedGetMembers = 12;

        /// <summary>
        /// failed to add a sender's member to his/her blocked list
        /// </summary>
        public const int failedBlockMember = 13;

        /// <summary>
        /// failed to convert to master
        /// </summary>
        public const int failedAddMember = 14;

        /// <summary>
        /// recipient email address is marked as blocked by sender's member email list
        /// </summary>
        public const int memberBlocked = 15;

        /// <summary>
        /// more than one recipient are marked as blocked by sender's member email list
        /// </summary>
        public const int membersBlocked = 16;

        //DS Message validation error codes

        /// <summary>
        /// Message body contains senter banned words
        /// </summary>
        public const int bodyContainsBannedWords = 17;

        /// <summary>
        /// failed retrieval of criteria due to sender service schedule
        /// </summary>
        public const int failedAutoRetrieveCriteria = 18;

        /// <summary>
        /// failed e1M and selreTec comparative validation
        /// </summary>
        public const int failedE1ME2MValidation = 19;

        //galvadex toolbar version
        public const int outdatedToolbarVersion = 20;
        /// <summary>
        /// This number must stay unique, because lookup by number stops at the first field that
        /// matches.
        /// </summary>
        public const int legacyToolbarVersion = 21;

        /// <summary>
        /// failed to archive message
        /// </summary>
        public const int failedArchiveMessage = 22;

        /// <summary>
        /// failed ds tokenized call due to invalid member email address
        /// not registered
        /// </summary>
        public const int failedDSTokenNotRegistered = 23;

        /// <summary>
        /// failed to parse e-mail string
        /// </summary>
        public const int malformattedEmailList = 24;

        /// <summary>
        /// failed ds tokenized call due to invalid member email address
        /// not registered in the DS Lite database
        /// </summary>
        public const int failedDSTokenNotRegisteredLite = 25;

        /// <summary>
        /// you need an active package to invite non-registered users
        /// </summary>
        public const int cannotInviteMembers = 26;
        /// <summary>
        /// Your invite limit has been reached. You cannot invite new Users.
        /// </summary>
        [Description("Invite limit reached. Cannot invite new Users.")]
        public const int inviteLimitReached = 27;
        /// <summary>
        /// Your message limit has been reached. You cannot invite new Users.
        /// </summary>
        [Description("Message limit reached. Cannot invite new Users.")]
        public const int messageLimitReached = 28;
        /// <summary>
        /// attachment cannot be retrieved because it is either corrupt or still being uploaded by the sender.
        /// </summary>
        [Description("Attachment cannot be retrieved because it is either corrupt or still being uploaded by the sender.")]
        public const int attachmentUploading = 29;
        /// <summary>
        /// Recipient belongs to free user group which will be increased if sender sends.
        /// </summary>
        [Description("Sending this user will invite new users.")]
        public const int newInviteWarning = 30;

        /// <summary>
        /// Service is suspended
        /// </summary>
        [Description("Service is suspended")]
        public const int serviceSuspended = 31;
        /// <summary>
        /// Message not a reply
        /// </summary>
        [Description("Message not a reply.")]
        public const int msgNotReply = 32;

        /// <summary>
        /// Email validation failed for sender.
        /// </summary>
        [Description("This message failed the e1M / selreTec comparison-validation but you are selreTec sender.")]
        public const int failedE1ME2MValidationSender = 33;
        /// <summary>
        /// Email validation failed for recepient.
        /// </summary>
        [Description("This message failed the e1M / selreTec comparison-validation but you are a recipient.")]
        public const int failedE1ME2MValidationRecip = 34;
        /// <summary>
        /// Message body contains the default banned words on this PEN
        /// </summary>
        [Description("The message body contains default secure keywords for the PEN.")]
        public const int bodyContainsDefaultSecureWords = 35;
        /// <summary>
        /// This message is secured for your eyes only.
        /// </summary>
        [Description("Message set For Your Eyes Only.")]
        public const int messageForYourEyesOnlyAccountPassIncorrect = 36;
        /// <summary>
        /// This message is secured for your eyes only with a unique password.
        /// </summary>
        [Description("Message set For Your Eyes Only with a unique pass.")]
        public const int messageForYourEyesOnlyUniquePassIncorrect = 37;
        /// <summary>
        /// The message password is incorrect
        /// </summary>
        [Description("Incorrect For Your Eyes Only password.")]
        public const int messageForYourEyesOnlyPassIncorrect = 38;
        /// <summary>
        /// Fail to reset the message password
        /// </summary>
        [Description("Error resetting For Your Eyes Only password.")]
        public const int errorResettingFYEOPass = 39;
        /// <summary>
        /// Forgot password link expired
        /// </summary>
        [Description("Forgot password link expired")]
        public const int fpLinkExpired = 40;
        /// <summary>
        /// Some users in the recipient list could not be invited.
        /// </summary>

        [Description("Invitation failed for some users.")]
        public const int invitePartialFail = 41;
        /// <summary>
        /// Promote to master failed.
        /// </summary>
        [Description("Promote to master failed.")]
        public const int promoteToMasterFailed = 42;
        /// <summary>
        /// Promote to master failed because the admin email would become an alias.
        /// </summary>
        [Description("Promote to master failed becuase it would result in the admin email being an alias.")]
        public const int promoteToMasterFailedAdmin = 43;
        /// <summary>
        /// This package requires CSA for member features. Input CSA to proceed.
        /// </summary>
        [Description("CSA Input requried to send this message")]
        public const int craRequired = 44;
        /// <summary>
        /// Max CSA invite threshhold reached.
        /// </summary>
        [Description("CSA Input requried for too many recipients. Please send invitations individually.")]
        public const int craLimitedExceeded = 45;
        /// <summary>
        /// You cannot perform this action until you complete CSA.
        /// </summary>
        [Description("Cannot obtain a DS Token until CRA is completed.")]
        public const int craRequiredToPerform = 46;
        /// <summary>
        /// You entered an incorrec CSA code.
        /// </summary>
        [Description("The CRA code entered is incorrect.")]
        public const int incorrectCRACode = 47;
        /// <summary>
        /// Your package does not allow sending to non-premium members.
        /// </summary>
        [Description("Your package does not allow you to send to non-premium members.")]
        public const int cannotSendToGuest = 48;
        /// <summary>
        /// You are trying to send to people outside of your contact list.
        /// </summary>
        [Description("Your package does not allow you to send to members in your contact list.")]
        public const int canOnlySendToContactList = 49;
        /// <summary>
        /// Pen is in maintenace mode.
        /// </summary>
        [Description("Pen is in maintenance mode.")]
        public const int penInMaintenanceMode = 50;
        /// <summary>
        /// Message is set to FYEO Unique but the message password is empty.
        /// </summary>
        [Description("Message is set to FYEO Unique but message password is empty")]
        public const int mustPassMsgPassword = 51;
        /// <summary>
        /// Attachment is invalid.
        /// </summary>
        [Description("Attachment is invalid.")]
        public const int invalidAttachment = 52;
        /// <summary>
        /// Message has expired.
        /// </summary>
        [Description("Message has expired.")]
        public const int messageExpired = 53;
        /// <summary>
        /// Password is not strong.
        /// </summary>
        [Description("Passwords do not match.")]
        public const int passwordNotStrong = 54;
        /// <summary>
        /// Max failed login attempts reached.
        /// </summary>
        [Description("Max failed login attempts reached.")]
        public const int maxFailedLoginAttempts = 55;
        /// <summary>
        /// Password has expired
        /// </summary>
        [Description("Password has expired.")]
        public const int passwordExpired = 56;
        /// <summary>
        /// MFT is not enabled
        /// </summary>
        [Description("MFT is nto enabled.")]
        public const int mftNotEnabled = 57;
        /// <summary>
        /// Failed to upload attachment.
        /// </summary>
        [Description("Failed to upload attachment.")]
        public const int attachmentUploadFailed = 58;

        /// <summary>
        /// Invalid Extension.
        /// </summary>
        [Description("Unsupported Attachment Extension.")]
        public const int unsupportedAttachmentExtension = 59;
        /// <summary>
        /// Password update error.
        /// </summary>
        [Description("Failed To Update Password.")]
        public const int FailedToUpdatePassword  = 60;         
        /// <summary>
        /// User already exists.
        /// </summary>
        [Description("User already exists.")]
        public const int userAlreadyExists = 61;
        /// <summary>
        /// Package invalid error.
        /// </summary>
        [Description("Package is invalid.")]
        public const int invalidPackage = 62;



        /// <summary>
        /// Service not found error
        /// </summary>
        [Description("Service not found.")]
        public const int serviceNotFound = 63;
        /// <summary>
        /// This _Msg string repeats the Description text of the int code above it, without the
        /// final period. Changing one does not update the other.
        /// </summary>
        public const string serviceNotFound_Msg = "Service not Found";

        /// <summary>
        /// Service user type is invalid error
        /// </summary>
        [Description("ServiceUser type is invalid.")]
        public const int invalidServiceUserType = 64;
        /// <summary>
        /// This text is kept next to code 64. A lookup by number uses the Description attribute,
        /// not this string.
        /// </summary>
        public const string invalidServiceUserType_Msg = "ServiceUser type is invalid";


        /// <summary>
        /// Notification service disabled
        /// </summary>
        [Description("Notification services disabled for this Portal.")]
        public const int notificationsDisabled = 65;
        /// <summary>
        /// This text is the same as the Description of notificationsDisabled (65). Both need
        /// editing together if the text changes.
        /// </summary>
        public const string notificationsDisabled_Msg = "Notification services disabled for this Portal.";

        /// <summary>
        /// Push Notification service disabled
        /// </summary>
        [Description("Push Notification services disabled for this Portal.")]
        public const int pushNotificationsDisabled = 66;
        /// <summary>
        /// This text matches the Description of pushNotificationsDisabled (66).
        /// </summary>
        public const string pushNotificationsDisabled_Msg = "Push Notification services disabled for this Portal.";

        /// <summary>
        /// Quick registration key is invalid
        /// </summary>
        [Description("Quick registration key is invalid.")]
        public const int quickRegistrationKeyIsInvalid = 67;
        /// <summary>
        /// This text matches the Description of quickRegistrationKeyIsInvalid (67).
        /// </summary>
        public const string quickRegistrationKeyIsInvalid_Msg = "Quick registration key is invalid.";

        /// <summary>
        /// Must accept Eula Policy
        /// </summary>
        [Description("User must accept Eula.")]
        public const int mustAcceptEula = 68;
        /// <summary>
        /// This text matches the Description of mustAcceptEula (68).
        /// </summary>
        public const string mustAcceptEula_Msg = "User must accept Eula.";

        /// <summary>
        /// message shredded
        /// </summary>
        [Description("Message has been shredded.")]
        public const int messageShredded = 69;

        /// <summary>
        /// message explicity expired by DMP after it was read once
        /// </summary>
        [Description("Message has expired after it was read at least once.")]
        public const int messageExpiredOnReadAtLeastOnce = 70;

        /// <summary>
        /// message explicity expired by DMP after it was read once
        /// </summary>
        [Description("Message has expired after it was read once.")]
        public const int messageExpiredOnReadOnceOnly = 71;

        /// <summary>
        /// Quick registration is disabled.
        /// </summary>
        [Description("Quick registration is disabled.")]
        public const int quickRegistrationDisabled = 72;
        /// <summary>
        /// This text matches the Description of quickRegistrationDisabled (72).
        /// </summary>
        public const string quickRegistrationDisabled_Msg = "Quick registration is disabled.";

        /// <summary>
        /// file extension not valid for the attachment type
        /// </summary>
        [Description("The extension of this file not valid for this attachment type.")]
        public const int invalidExtention = 73;

        /// <summary>
        /// message recipients limit reached
        /// </summary>
        [Description("Message recipients limit reached.")]
        public const int messageRecipientsLimitReached = 74;

        /// <summary>
        /// This text belongs to invalidExtention (73), even though it is declared after code 74.
        /// </summary>
        public const string invalidExtention_Msg = "The extension of this file not valid for this attachment type.";



        //CP galvadex errors
        public const int cpMissingRefId = 201;
        /// <summary>
        /// CP codes occupy 201 to 203, well clear of the 1–74 service band.
        /// </summary>
        public const int cpInvalidCacheFile = 202;

        /// <summary>
        /// This is the last of the CP codes.
        /// </summary>
        public const int cpInvalidMsgInfoContent = 203;

        //DS Domain error codes
        public const int dsNoError = 0;
        /// <summary>
        /// DS domain codes run from 801 upward. ErrorCodes.Unspecified takes 800, just below this
        /// band.
        /// </summary>
        public const int UnknownError = 801;
        /// <summary>
        /// These DS codes have no Description. A lookup by number returns the code as text, for
        /// example "802".
        /// </summary>
        public const int dsErrorCreatingUser = 802;
        public const int dsPasswordDontMatch = 803;
        public const int dsPendingReg = 804;
        public const int dsAlreadyRegistered = 805;
        public const int dsErrorCreatingReg = 806;
        public const int dsErrorRemovingReg = 807;
        public const int dsErrorSendingEmail = 808;
        public const int dsErrorCompletingReg = 809;
        /// <summary>
        /// In ErrorCodes, dsPackageDoesNotExist = 820 continues this band, so new DS codes must not
        /// collide with it.
        /// </summary>
        public const int dsUserDoesNotExist = 810;
        /// <summary>
        /// This text sits next to dsUserDoesNotExist (810) but is not linked to it by any
        /// attribute.
        /// </summary>
        public const string serviceUserNotFound_Msg = "Service User not Found";
        /// <summary>
        /// 811 and 814 both mean an expired session. 814 is kept as its own number so callers can
        /// tell the two cases apart.
        /// </summary>
        public const int sessionExpired = 811;
        /// <summary>
        /// This code has no Description, so the number lookup returns "812".
        /// </summary>
        public const int dsEmailDoesNotExist = 812;
        /// <summary>
        /// This code has no Description, so the number lookup returns "813".
        /// </summary>
        public const int dsFPGeneralError = 813;
        /// <summary>
        /// This is the last DS domain code. Numbers 815 to 819 are unused here.
        /// </summary>
        public const int sessionExpiredIP = 814;



        //DS Service error codes
        public const int banned = 999;
        /// <summary>
        /// DS service codes run from 900 to 929, continuing in ErrorCodes with 926 and 927. Code
        /// 999 is kept apart at the top of the band.
        /// </summary>
        public const int NoAccess = 900;
        /// <summary>
        /// The outdated codes 901 to 904 have no Description, so lookups return the number as text.
        /// </summary>
        public const int outdatedProfile = 901;
        /// <summary>
        /// This code has no Description, so the number lookup returns "902".
        /// </summary>
        public const int outdatedMediaFiles = 902;
        /// <summary>
        /// This code has no Description, so the number lookup returns "903".
        /// </summary>
        public const int outdatedCaptions = 903;
        /// <summary>
        /// This code has no Description, so the number lookup returns "904".
        /// </summary>
        public const int outdatedUserSettings = 904;
        /// <summary>
        /// This code has no Description, unlike its per-recipient counterpart 906.
        /// </summary>
        public const int noDomainAccess = 905;

        /// <summary>
        /// The "{0}" placeholder must be filled, for example with string.Format and a list of the
        /// restricted emails, before the text is shown.
        /// </summary>
        [Description("The following emails belong to a domain that is restricted: {0}.")]
        public const int noDomainAccessForRecipients = 906;
        /// <summary>
        /// This member does not have access to this action.
        /// </summary>
        [Description("This member does not have access to this action.")]
        public const int memberNoAccess = 907;

        /// <summary>
        /// Message cannot be replied to.
        /// </summary>
        public const int cannotReply = 908;
        /// <summary>
        /// Message cannot be forwarded.
        /// </summary>
        public const int cannotForward = 909;
        /// <summary>
        /// Message cannot be track.
        /// </summary>
        public const int cannotTrack = 910;

        /// <summary>
        /// Member log in credentials are invalid.
        /// </summary>
        public const int invalidCredentials = 911;

        /// <summary>
        /// Message has been explicitly terminated by admin DMP.
        /// </summary>
        public const int messageTerminated = 912;


        /// <summary>
        /// Message is not active.
        /// </summary>
        public const int messageNotActive = 913;


        /// <summary>
        /// You must be conversation owner to perform this action.
        /// </summary>
        public const int notConvoOwner = 914;
        /// <summary>
        /// Message has been recalled
        /// </summary>
        [Description("The message has been recalled.")]
        public const int messageRecalled = 915;
        /// <summary>
        /// The user service in use has outdated information
        /// </summary>
        [Description("The user service in use has outdated information")]
        public const int userServiceVersionOutdated = 916;
        /// <summary>
        /// The service user's services have been ghosted
        /// </summary>
        [Description("The user service you are trying to access is linked to a ghost account")]
        public const int userServicesGhost = 917;
        /// <summary>
        /// This text is returned exactly as written when 918 is looked up.
        /// </summary>
        [Description("This memeber is disabled")]
        public const int memberDisabled = 918;
        /// <summary>
        /// You cannot add recipients to reply
        /// </summary>
        [Description("You do not have permission to add recipients to this reply.")]
        public const int cannotAddReplyRecips = 919;
        /// <summary>
        /// This code has no Description, so the number lookup returns "920".
        /// </summary>
        public const int memberNotRegistered = 920;
        /// <summary>
        /// You cannot invite new users
        /// </summary>
        [Description("You do not have permission to invite new Users.")]
        public const int cannotInvite = 921;

        /// <summary>
        /// This code has no summary, only the Description text, which lookups return.
        /// </summary>
        [Description("This user doesn't have access to FYEO.")]
        public const int cannotFYEO = 922;
        /// <summary>
        /// As with 922, the Description is the only text attached to this code.
        /// </summary>
        [Description("This user doesn't have access to Recall.")]
        public const int cannotRecall = 923;


        /// <summary>
        /// User must pass the FYEO unique password
        /// </summary>
        [Description("This user must pass FYEO unique password.")]
        public const int mustPassFYEOUniquePass = 924;

        /// <summary>
        /// CP has refreshed the data and caused the user to be out-of-sync with already downloaded sent items
        /// </summary>
        [Description("Your galvadex toolbar has outdated sent items.")]
        public const int outdatedSentItems = 925;
        /// <summary>
        /// ErrorCodes uses 926 and 927, which sit between 925 and this code. Code 928 comes next.
        /// </summary>
        [Description("Request validation error.")]
        public const int validationError = 928;

        /// <summary>
        /// This is the highest DS service code in this class apart from 999.
        /// </summary>
        [Description("Message not found.")]
        public const int messageNotFound = 929;

        //CAS error codes
        [Description("Pen server code is already in use")]
        public const int e2casPenServerCodeInUse = 3000;
        /// <summary>
        /// CAS codes start at 3000, above every other band in both classes.
        /// </summary>
        [Description("Pen code is already in use")]
        public const int e2casPenCodeInUse = 3001;
        /// <summary>
        /// Only 3000 to 3003 are defined in the CAS band.
        /// </summary>
        [Description("Customer Confirmation required before you can confirm a pen.")]
        public const int e2casCustConfirmationRequired = 3002;
        /// <summary>
        /// This is the last CAS code. The next free number in this band is 3004.
        /// </summary>
        [Description("The e2S files version you have requested is not the current version.")]
        public const int e2casNotCurrentE2SVersion = 3003;
    }
}
