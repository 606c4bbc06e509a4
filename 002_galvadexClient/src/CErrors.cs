/*
 * Names the numeric result codes the client compares against, so code can check a reply's result
 * by member name instead of a bare number.
 */
namespace galvadex.Client
{
    /// <summary>
    /// Error codes of the legacy PEN service ("Sabrina") replies, and the client's own negative codes.
    /// The server codes are those of Legacy.CSysMessage and of MessagingServiceClient's checks.
    /// </summary>
    public static class CErrors
    {
        /// <summary>
        /// Every client code is below zero and every server code above it, so the sign alone tells
        /// where an error arose. Zero is success.
        /// </summary>
        public enum eError
        {
            errorNone = 0,
            newError = -1,                          // already reported to the user
            errorCommuncationError = -2,
            errorPortalNotAccessible = -3,          // no answer in time
            errCommAttach = -4,
            errorRequestFormat = -8,
            /// <summary>
            /// Values -5 to -7 are not assigned, so a code in that gap has no member here.
            /// </summary>
            errorResponseFormat = -9,
            errorException = -10,

            /// <summary>
            /// 805 sits ahead of the smaller server codes. Member order has no effect here, because
            /// every member has an explicit value.
            /// </summary>
            MemberAlreadyExists = 805,
            errorDupAccessDenied = 2,
            errorLoginIncorrect = 5,
            errorNoValidSession = 8,
            errorNoComputer = 15,
            errorNoComputers = 16,
            errorSlipCapPageBannedWordFound = 17,
            errorDeliveryMethodNotAllowed = 18,
            errorAccessDeniedEncError = 19,
            outdatedClient = 20,
            clientVersionNotValid = 21,
            errorRegistrationRequired = 23,
            errorQuickRegistrationRequired = 25,
            errorAttachmentNotYetAvailable = 29,
            errMemberHasFullSecureInbox = 36,
            errMemberInvitesLeftExceeded = 37,
            onMaintenanceMode = 50,
            errorPasswordProtected = 51,
            errorRequestFormatNotRecognized = 501,
            errorUnknownMemberIdentities = 810,
            errorSessionExpired = 811,
            errorIpNotAllowed = 814,
            errorETagMismatch = 901,
            errorMediaFilesMismatch = 902,
            errorNoDomainAccess = 905,
            memberNotPartOfBlackList = 906,
            memberDoesNotAllowMessages = 907,
            noReply = 908,
            noForward = 909,
            errorInvalidCredential = 911,
            errorActivationExpired = 912,
            errorEmbedded = 915,
            outdatedUserServiceVersion = 916,
            errorActivationRemotelyRemoved = 917,
            memberPenNoLongerRegistered = 920,
            /// <summary>
            /// 999 is the highest code defined in this enum.
            /// </summary>
            silentLoginRequired = 999
        }
    }
}
