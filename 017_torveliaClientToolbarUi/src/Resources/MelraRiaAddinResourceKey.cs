/*
 * Holds the lookup keys for localized text as dotted strings, grouped in nested classes whose
 * names mirror the key path, so Sending.Errors.UnresolvedError carries
 * "Sending.Errors.UnresolvedError". MelraRiaResources flattens the embedded JSON files into
 * lowercase dotted keys and lowercases each requested key, so these strings match nested JSON
 * objects whatever their letter case. A value resolves through the MelraRiaResources indexer or
 * GetString. Through ResXCustomProvider.Get it can also carry a leading "*", "^" or "^^" to get
 * HTML, capitalized or upper-case text. The file holds only strings; renaming a member changes
 * nothing at run time, but changing a string breaks the match with its JSON entry unless both
 * change together.
 */
namespace torvelia.Client.ToolbarUi.Resources
{
    /// <summary>
    /// Pure container: it declares no members of its own, only nested groups whose class names form
    /// the first segment of each key.
    /// </summary>
    public class MelraRiaAddinResourceKey
    {
         /// <summary>
         /// Unlike the other groups, these members are static string fields rather than const, so
         /// their values are read at run time and they cannot serve where a compile-time constant
         /// is required, such as a switch label or an attribute argument.
         /// </summary>
         public class Ribbon
        {
            /// <summary>
            /// Each value is "Ribbon." followed by the member name. The lookup goes by this string,
            /// never by the C# identifier.
            /// </summary>
            public static string ExplorerTab = "Ribbon.ExplorerTab";

            public static string NewSecure = "Ribbon.NewSecure";

            public static string Preferences = "Ribbon.Preferences";

            public static string OnlineHelp = "Ribbon.OnlineHelp";

            public static string Accounts = "Ribbon.Accounts";

            public static string ReportAnError = "Ribbon.ReportAnError";

            public static string WhatsNew = "Ribbon.WhatsNew";

            public static string PrivacyPolicy = "Ribbon.PrivacyPolicy";

            public static string Advanced = "Ribbon.Advanced";

            public static string About = "Ribbon.About";

            public static string SecureWebmail = "Ribbon.SecureWebmail";

            public static string Help = "Ribbon.Help";

            public static string OptionsAndTools = "Ribbon.OptionsAndTools";

            public static string ProcessPendingQueuedActions = "Ribbon.ProcessPendingQueuedActions";

            public static string ShareSecureFiles = "Ribbon.ShareSecureFiles";

            public static string AttachDocumentsForApproval = "Ribbon.AttachDocumentsForApproval";

            public static string AttachSecureFiles = "Ribbon.AttachSecureFiles";

            public static string SendDocumentsForApproval = "Ribbon.SendDocumentsForApproval";

            /// <summary>
            /// The title and body are separate lookups, here and in the other pairs below. If one
            /// is missing from the JSON, GetString returns null for that one only, and the other
            /// still resolves.
            /// </summary>
            public static string DisabledRibbonButtonTitle = "Ribbon.DisabledRibbonButtonTitle";

            public static string DisabledRibbonButtonBody = "Ribbon.DisabledRibbonButtonBody";
        }

        /// <summary>
        /// Keys for the sending flow. The path grows one segment per nesting level:
        /// RtfAttachments.Title becomes "Sending.RtfAttachments.Title", which GetString finds as
        /// "sending.rtfattachments.title".
        /// </summary>
        public class Sending
        {
            public class RtfAttachments {
                public const string Title = "Sending.RtfAttachments.Title";
                public const string Body = "Sending.RtfAttachments.Body";
            }
            /// <summary>
            /// The full path "Sending.Errors." keeps these entries apart from PelleMex.Errors in
            /// the flattened dictionary, even though both classes are named Errors.
            /// </summary>
            public class Errors
            {
                public const string UnresolvedSmtpOneOrMoreAddressesError = "Sending.Errors.UnresolvedSmtpOneOrMoreAddressesError";

                public const string UnresolvedError = "Sending.Errors.UnresolvedError";

                public const string UnresolvedSmtpAddressError = "Sending.Errors.UnresolvedSmtpAddressError";

                public const string ErrorResolvingRecipientListTitle = "Sending.Errors.ErrorResolvingRecipientListTitle";
            }

            /// <summary>
            /// Message, Ok and Title are three independent entries under one JSON object
            /// "NoMessagesRemaining" inside "Sending".
            /// </summary>
            public class NoMessagesRemaining {
                public const string Message = "Sending.NoMessagesRemaining.Message";
                public const string Ok = "Sending.NoMessagesRemaining.Ok";
                public const string Title = "Sending.NoMessagesRemaining.Title";
            }

            /// <summary>
            /// Every key in this group sits one level below "Sending", so the JSON needs a
            /// "ProgressMessages" object inside the "Sending" object. A member added here without a
            /// matching entry looks up as null.
            /// </summary>
            public class ProgressMessages {
                public const string PreparingEsigDocuments = "Sending.ProgressMessages.PreparingEsigDocuments";
                public const string SendingChunk = "Sending.ProgressMessages.SendingChunk";
                public const string SendingNormalAttachments = "Sending.ProgressMessages.SendingNormalAttachments";
                public const string FindingActivation = "Sending.ProgressMessages.FindingActivation";
                public const string SendingSecureMessageUppercase = "Sending.ProgressMessages.SendingSecureMessageUppercase";
                public const string SendingSecureMessageLowercase = "Sending.ProgressMessages.SendingSecureMessageLowercase";
                public const string RemovingOutlookAttachmentsMessage = "Sending.ProgressMessages.RemovingOutlookAttachmentsMessage";
                public const string DoneText = "Sending.ProgressMessages.DoneText";
                public const string PreparingLocalAttachmentsMessage = "Sending.ProgressMessages.PreparingLocalAttachmentsMessage";
                public const string SendingEsigDocuments = "Sending.ProgressMessages.SendingEsigDocuments";
                public const string EstablishingSecureConnectionMessage = "Sending.ProgressMessages.EstablishingSecureConnectionMessage";
                public const string PreparingNewAttachmentsMessage = "Sending.ProgressMessages.PreparingNewAttachmentsMessage";
                public const string PreparingForwardedAttachmentsMessage = "Sending.ProgressMessages.PreparingForwardedAttachmentsMessage";
            }

            /// <summary>
            /// Five entries share the "Sending.OutOfInvitations." prefix, and each resolves on its
            /// own.
            /// </summary>
            public class OutOfInvitations {
                public const string Message = "Sending.OutOfInvitations.Message";
                public const string Ok = "Sending.OutOfInvitations.Ok";
                public const string InvitesRemaining = "Sending.OutOfInvitations.InvitesRemaining";
                public const string InvitesRequested = "Sending.OutOfInvitations.InvitesRequested";
                public const string Title = "Sending.OutOfInvitations.Title";
            }

            /// <summary>
            /// And is a single-word entry kept under this group's prefix. It is a separate
            /// dictionary entry from any other "And" key elsewhere.
            /// </summary>
            public class InviteNewUsers {
                public const string Body = "Sending.InviteNewUsers.Body";
                public const string And = "Sending.InviteNewUsers.And";
                public const string Title = "Sending.InviteNewUsers.Title";
            }

            /// <summary>
            /// Direct members sit at the "Sending." level, so the JSON object for Sending mixes
            /// plain string entries with nested objects. LoadDictionary recurses only into object
            /// values and stores everything else as text.
            /// </summary>
            public const string DefaultNotificationDialogTitle = "Sending.DefaultNotificationDialogTitle";

            public const string PlaceholderText = "Sending.PlaceholderText";

            /// <summary>
            /// Two entries nested one level under "Sending"; the path is "Sending.DefaultSecure."
            /// plus the member name.
            /// </summary>
            public class DefaultSecure {
                public const string DomainRecipientKeywordsTitle = "Sending.DefaultSecure.DomainRecipientKeywordsTitle";
                public const string DomainRecipientKeywordsMessage = "Sending.DefaultSecure.DomainRecipientKeywordsMessage";
            }
        }

        /// <summary>
        /// If a key here is absent from both the current-language JSON and the English file loaded
        /// first, GetString and the indexer return null. Only the "*" route in ResXCustomProvider
        /// substitutes a visible placeholder.
        /// </summary>
        public class Dialogs
        {
            /// <summary>
            /// Cancel stands alone, with no title or body partner. Its path is just
            /// "Dialogs.Cancel".
            /// </summary>
            public const string Cancel = "Dialogs.Cancel";

            /// <summary>
            /// Shares its short name with PelleMex.Errors.GeneralErrorTitle, but the differing
            /// prefix makes them two dictionary entries that can hold different text.
            /// </summary>
            public const string GeneralErrorTitle = "Dialogs.GeneralErrorTitle";

            public const string GeneralErrorMessage = "Dialogs.GeneralErrorMessage";

            public const string NoDefaultAccountTitle = "Dialogs.NoDefaultAccountTitle";

            public const string NoDefaultAccountMessage = "Dialogs.NoDefaultAccountMessage";

            public const string NoAccountForMessageTitle = "Dialogs.NoAccountForMessageTitle";

            public const string NoAccountForMessageBody = "Dialogs.NoAccountForMessageBody";
        }

        /// <summary>
        /// Mixes direct entries with two nested groups. PelleMexWidth lives under "Preferences."
        /// and is unrelated in lookup to the PelleMex group.
        /// </summary>
        public class Preferences
        {
            public const string LoggingLevel = "Preferences.LoggingLevel";

            public const string PelleMexWidth = "Preferences.PelleMexWidth";

            public const string DefaultSecureEmailPortal = "Preferences.DefaultSecureEmailPortal";

            public const string ConfirmBlockMessage = "Preferences.ConfirmBlockMessage";

            public const string ConfirmBlockTitle = "Preferences.ConfirmBlockTitle";

            /// <summary>
            /// "Preferences.Accounts" is a JSON object here, while "Ribbon.Accounts" is a plain
            /// string. The same segment name can be an object in one place and a string in another
            /// without conflict, because the full dotted paths differ.
            /// </summary>
            public class Accounts {
                public const string BlockedCaption = "Preferences.Accounts.BlockedCaption";
                public const string Default = "Preferences.Accounts.Default";
            }

            /// <summary>
            /// Four keys only: Trace, Debug, Info and Error. The group has no key for any other
            /// level name.
            /// </summary>
            public class LoggingLevels {
                public const string Trace = "Preferences.LoggingLevels.Trace";
                public const string Debug = "Preferences.LoggingLevels.Debug";
                public const string Info = "Preferences.LoggingLevels.Info";
                public const string Error = "Preferences.LoggingLevels.Error";
            }
        }

        /// <summary>
        /// Pellemex texts. The three scanner groups below share identical member names so the
        /// slip can pick a group and read the same fields from each.
        /// </summary>
        public class PelleMex
        {
            /// <summary>
            /// Direct PelleMex entries sit beside the nested groups below, so the PelleMex JSON
            /// object mixes strings and objects in the same way as Sending.
            /// </summary>
            public const string StoreInOutlook = "PelleMex.StoreInOutlook";

            public const string Retry = "PelleMex.Retry";

            public const string OpenLocation = "PelleMex.OpenLocation";

            public const string NotifySenderMessageBody = "PelleMex.NotifySenderMessageBody";

            public const string ShowPenInfo = "PelleMex.ShowPenInfo";

            public const string Uploading = "PelleMex.Uploading";

            public const string ReportAnError = "PelleMex.ReportAnError";

            public const string NotifySender = "PelleMex.NotifySender";

            public const string NotifySenderMessageSubject = "PelleMex.NotifySenderMessageSubject";

            public const string NotifySenderButton = "PelleMex.NotifySenderButton";

            public const string ShowInWebApp = "PelleMex.ShowInWebApp";

            public const string RecalledTooltip = "PelleMex.RecalledTooltip";

            public const string Open = "PelleMex.Open";

            public const string UnblockActivation = "PelleMex.UnblockActivation";

            /// <summary>
            /// All three scanner groups carry the same nine member names. Each JSON object, under
            /// MsForefront, CiscoDlp and SecureTide, must hold all nine entries, or the missing
            /// ones look up as null.
            /// </summary>
            public class MsForefront {
                public const string SpamFree = "PelleMex.MsForefront.SpamFree";
                public const string SpamDetected = "PelleMex.MsForefront.SpamDetected";
                public const string MalwareDetected = "PelleMex.MsForefront.MalwareDetected";
                public const string ModuleTitle = "PelleMex.MsForefront.ModuleTitle";
                public const string SenderKnown = "PelleMex.MsForefront.SenderKnown";
                public const string MalwareFree = "PelleMex.MsForefront.MalwareFree";
                public const string SpamQuestion = "PelleMex.MsForefront.SpamQuestion";
                public const string Report = "PelleMex.MsForefront.Report";
                public const string SenderUnknown = "PelleMex.MsForefront.SenderUnknown";
            }

            /// <summary>
            /// Members are declared in the same order as in MsForefront and SecureTide, which keeps
            /// a side-by-side comparison of the three groups direct.
            /// </summary>
            public class CiscoDlp
            {
                public const string SpamFree = "PelleMex.CiscoDlp.SpamFree";
                public const string SpamDetected = "PelleMex.CiscoDlp.SpamDetected";
                public const string MalwareDetected = "PelleMex.CiscoDlp.MalwareDetected";
                public const string ModuleTitle = "PelleMex.CiscoDlp.ModuleTitle";
                public const string SenderKnown = "PelleMex.CiscoDlp.SenderKnown";
                public const string MalwareFree = "PelleMex.CiscoDlp.MalwareFree";
                public const string SpamQuestion = "PelleMex.CiscoDlp.SpamQuestion";
                public const string Report = "PelleMex.CiscoDlp.Report";
                public const string SenderUnknown = "PelleMex.CiscoDlp.SenderUnknown";
            }

            /// <summary>
            /// Nine Title and Body pairs plus a single shared Ok key, nineteen entries in all, each
            /// resolved independently under "PelleMex.Errors.".
            /// </summary>
            public class Errors
            {
                public const string InvalidMessageBody = "PelleMex.Errors.InvalidMessageBody";

                /// <summary>
                /// Err33 is part of the key as it stands; the lookup treats it as ordinary text
                /// lowercased to "err33notificationreplybody".
                /// </summary>
                public const string Err33NotificationReplyBody = "PelleMex.Errors.Err33NotificationReplyBody";

                public const string RegistrationPendingTitle = "PelleMex.Errors.RegistrationPendingTitle";

                public const string RegistrationPendingBody = "PelleMex.Errors.RegistrationPendingBody";

                public const string ServiceOutdatedBody = "PelleMex.Errors.ServiceOutdatedBody";

                public const string UnableToRetrieveBody = "PelleMex.Errors.UnableToRetrieveBody";

                public const string PreActivationTitle = "PelleMex.Errors.PreActivationTitle";

                public const string ServiceOutdatedTitle = "PelleMex.Errors.ServiceOutdatedTitle";

                public const string PreActivationBody = "PelleMex.Errors.PreActivationBody";

                public const string StoreInOutlookFileTooBigBody = "PelleMex.Errors.StoreInOutlookFileTooBigBody";

                public const string UnableToRetrieveTitle = "PelleMex.Errors.UnableToRetrieveTitle";

                public const string InvalidMessageTitle = "PelleMex.Errors.InvalidMessageTitle";

                public const string StoreInOutlookFileTooBigTitle = "PelleMex.Errors.StoreInOutlookFileTooBigTitle";

                public const string Err33NotificationReplyTitle = "PelleMex.Errors.Err33NotificationReplyTitle";

                /// <summary>
                /// Same short name as Dialogs.GeneralErrorTitle, but the "PelleMex.Errors." prefix
                /// makes it a distinct entry.
                /// </summary>
                public const string GeneralErrorTitle = "PelleMex.Errors.GeneralErrorTitle";

                public const string GeneralErrorBody = "PelleMex.Errors.GeneralErrorBody";

                public const string ActivationDeletedTitle = "PelleMex.Errors.ActivationDeletedTitle";

                public const string ActivationDeletedBody = "PelleMex.Errors.ActivationDeletedBody";

                /// <summary>
                /// Ok under this group is a different entry from Sending.NoMessagesRemaining.Ok,
                /// Sending.OutOfInvitations.Ok and Composing.ForwardNotAllowed.Ok.
                /// </summary>
                public const string Ok = "PelleMex.Errors.Ok";
            }

            /// <summary>
            /// Third group with the same nine names as MsForefront and CiscoDlp; only the middle
            /// path segment differs.
            /// </summary>
            public class SecureTide
            {
                public const string SpamFree = "PelleMex.SecureTide.SpamFree";
                public const string SpamDetected = "PelleMex.SecureTide.SpamDetected";
                public const string MalwareDetected = "PelleMex.SecureTide.MalwareDetected";
                public const string ModuleTitle = "PelleMex.SecureTide.ModuleTitle";
                public const string SenderKnown = "PelleMex.SecureTide.SenderKnown";
                public const string MalwareFree = "PelleMex.SecureTide.MalwareFree";
                public const string SpamQuestion = "PelleMex.SecureTide.SpamQuestion";
                public const string Report = "PelleMex.SecureTide.Report";
                public const string SenderUnknown = "PelleMex.SecureTide.SenderUnknown";
            }
        }

        /// <summary>
        /// Four flat entries with no nested groups, all under "QueueMonitor.".
        /// </summary>
        public class QueueMonitor
        {
            public const string NotificationIconTooltip = "QueueMonitor.NotificationIconTooltip";

            public const string WaitingForFiles = "QueueMonitor.WaitingForFiles";

            public const string CompletedUploading = "QueueMonitor.CompletedUploading";

            public const string FirstMessage = "QueueMonitor.FirstMessage";
        }

        /// <summary>
        /// One direct entry plus four nested groups. ForwardNotAllowed is the only one of them with
        /// an Ok key besides Body and Title.
        /// </summary>
        public class Composing
        {
            public const string SendSecureSuperTip = "Composing.SendSecureSuperTip";

            public class AlreadySent {
                public const string Body = "Composing.AlreadySent.Body";
                public const string Title = "Composing.AlreadySent.Title";
            }

            public class ProhibitedAction {
                public const string Body = "Composing.ProhibitedAction.Body";
                public const string Title = "Composing.ProhibitedAction.Title";
            }

            public class NotRetrieved {
                public const string Body = "Composing.NotRetrieved.Body";
                public const string Title = "Composing.NotRetrieved.Title";
            }

            public class ForwardNotAllowed {
                public const string Body = "Composing.ForwardNotAllowed.Body";
                public const string Title = "Composing.ForwardNotAllowed.Title";
                public const string Ok = "Composing.ForwardNotAllowed.Ok";
            }
        }

        /// <summary>
        /// A flat group of nine entries. The three Status keys are separate lookups and share
        /// nothing at run time beyond the "ChallengeResponseAuth." prefix.
        /// </summary>
        public class ChallengeResponseAuth
        {
            public const string EnterMemberId = "ChallengeResponseAuth.EnterMemberId";

            public const string InviteButton = "ChallengeResponseAuth.InviteButton";

            public const string WindowTitle = "ChallengeResponseAuth.WindowTitle";

            public const string StatusDoesNotMatch = "ChallengeResponseAuth.StatusDoesNotMatch";

            public const string StatusConfirmationEmpty = "ChallengeResponseAuth.StatusConfirmationEmpty";

            public const string EnterMemberIdConfirm = "ChallengeResponseAuth.EnterMemberIdConfirm";

            public const string NewUserDetectedBlock = "ChallengeResponseAuth.NewUserDetectedBlock";

            public const string StatusCannotBeBlank = "ChallengeResponseAuth.StatusCannotBeBlank";

            public const string NewUserInviteInstructions = "ChallengeResponseAuth.NewUserInviteInstructions";
        }

        /// <summary>
        /// The largest flat group. Members are in no particular order; the dotted string, not the
        /// position, ties each one to its JSON entry.
        /// </summary>
        public class Registration
        {
            public const string MaxAttemptsMade = "Registration.MaxAttemptsMade";

            /// <summary>
            /// GetString applies String.Format to the key, not to the looked-up value. Placeholders
            /// stored in this text therefore come back unchanged, and the caller has to fill them
            /// after the lookup. No key in this file contains braces, so formatting the key leaves
            /// it as it is.
            /// </summary>
            public const string ErrorMessageHtmlTemplate = "Registration.ErrorMessageHtmlTemplate";

            public const string PendingInfoMessage = "Registration.PendingInfoMessage";

            public const string LastName = "Registration.LastName";

            public const string EmailAliases = "Registration.EmailAliases";

            public const string PasswordExpired = "Registration.PasswordExpired";

            public const string NameMissing = "Registration.NameMissing";

            public const string Failed = "Registration.Failed";

            public const string UserDoesNotExist = "Registration.UserDoesNotExist";

            public const string ActivateWithEmailPasswordInfoMessage = "Registration.ActivateWithEmailPasswordInfoMessage";

            /// <summary>
            /// Differs from the key above only by the Text suffix. The two are separate dictionary
            /// entries, "registration.activatewithemailpasswordinfomessage" and
            /// "registration.activatewithemailpasswordinfomessagetext".
            /// </summary>
            public const string ActivateWithEmailPasswordInfoMessageText = "Registration.ActivateWithEmailPasswordInfoMessageText";

            public const string FirstName = "Registration.FirstName";

            public const string InvalidCredentials = "Registration.InvalidCredentials";

            public const string ActivateWithPasswordInfoMessage = "Registration.ActivateWithPasswordInfoMessage";

            public const string ResendConfirmation = "Registration.ResendConfirmation";

            public const string Register = "Registration.Register";

            public const string SecureEmail = "Registration.SecureEmail";

            public const string RegistrationInfoMessage = "Registration.RegistrationInfoMessage";

            public const string PendingFooterMessage = "Registration.PendingFooterMessage";

            public const string Activate = "Registration.Activate";

            public const string Skip = "Registration.Skip";

            public const string GeneralActivationError = "Registration.GeneralActivationError";

            public const string InfoMessageHtmlTemplate = "Registration.InfoMessageHtmlTemplate";

            public const string EmailAddress = "Registration.EmailAddress";

            public const string WrongPassword = "Registration.WrongPassword";

            public const string PasswordMismatch = "Registration.PasswordMismatch";

            public const string RegistrationComplete = "Registration.RegistrationComplete";

            public const string NeedToRegister = "Registration.NeedToRegister";

            public const string RegistrationPending = "Registration.RegistrationPending";

            public class PromptForActivation {
                public const string Title = "Registration.PromptForActivation.Title";
                public const string Body = "Registration.PromptForActivation.Body";
                public const string ButtonText = "Registration.PromptForActivation.ButtonText";
            }

            /// <summary>
            /// Body and Body2 are separate entries; nothing in the lookup joins them.
            /// </summary>
            public class ConfirmationExpired {
                public const string Title = "Registration.ConfirmationExpired.Title";
                public const string Body = "Registration.ConfirmationExpired.Body";
                public const string Body2 = "Registration.ConfirmationExpired.Body2";
                public const string ButtonText = "Registration.ConfirmationExpired.ButtonText";
            }
        }

        public class Message
        {
            public const string PlaceholderContent = "Message.PlaceholderContent";

            public const string Retrieve = "Message.Retrieve";

            /// <summary>
            /// Like the other template keys, its stored placeholders are not filled by GetString,
            /// because the formatting there applies only to the key.
            /// </summary>
            public const string StandardInfoTemplate = "Message.StandardInfoTemplate";

            public class Permission {
                public const string GuestsCantForwardTitle = "Message.Permission.GuestsCantForwardTitle";
                public const string GuestsCantForward = "Message.Permission.GuestsCantForward";
            }

            public class Recalled {
                public const string MessageRecalledContent = "Message.Recalled.MessageRecalledContent";
            }

            public class Expired {
                /// <summary>
                /// Formatting arguments passed with this key go to the key string, which has no
                /// placeholders, so they are ignored. The template text comes back as stored.
                /// </summary>
                public const string MessageExpiredBodyTemplate = "Message.Expired.MessageExpiredBodyTemplate";
                public const string MessageExpiredContent = "Message.Expired.MessageExpiredContent";
            }

            public class Blocked {
                public const string Body = "Message.Blocked.Body";
                public const string Title = "Message.Blocked.Title";
            }
        }

        /// <summary>
        /// Deepest nesting in the file. AddDocument.Types.PDF resolves to
        /// "ESignature.AddDocument.Types.PDF", which LoadDictionary reaches by recursing through
        /// three nested JSON objects and GetString finds as "esignature.adddocument.types.pdf".
        /// </summary>
        public class ESignature
        {
            public class AddDocument {

                public class Types {
                    public const string AllTypes = "ESignature.AddDocument.Types.AllTypes";

                    public const string Images = "ESignature.AddDocument.Types.Images";

                    public const string PDF = "ESignature.AddDocument.Types.PDF";

                    public const string OfficeDocs = "ESignature.AddDocument.Types.OfficeDocs";
                }

                public const string DeactivatedTitle = "ESignature.AddDocument.DeactivatedTitle";
                public const string DeactivatedBody = "ESignature.AddDocument.DeactivatedBody";
                public const string Title = "ESignature.AddDocument.Title";
            }

            public class PreviewForm {
                public const string NotSigned = "ESignature.PreviewForm.NotSigned";
                public const string Signed = "ESignature.PreviewForm.Signed";
            }
        }

        /// <summary>
        /// The spelling case of Loggedout does not matter for matching, because both the JSON keys
        /// and requested keys are lowercased.
        /// </summary>
        public class LogIn
        {
         
            public const string Loggedout = "LogIn.Loggedout";

            public class Error
            {
                public const string Title = "LogIn.Error.Title";

                public const string Body = "LogIn.Error.Body";

                public const string AcceptCaption = "LogIn.Error.AcceptCaption";
            }
        }

        /// <summary>
        /// Only SuggestedUpdate has a Deny key. RequiredUpdate and UpdateDenied have Confirm, while
        /// MandatoryUpdateDenied and RequiredUpdateMsi have just Title and Body.
        /// </summary>
        public class CheckForUpdates
        {
            public class SuggestedUpdate
            {
                public const string Title = "CheckForUpdates.SuggestedUpdate.Title";

                public const string Body = "CheckForUpdates.SuggestedUpdate.Body";

                public const string Confirm = "CheckForUpdates.SuggestedUpdate.Confirm";

                public const string Deny = "CheckForUpdates.SuggestedUpdate.Deny";
            }

            public class RequiredUpdate
            {
                public const string Title = "CheckForUpdates.RequiredUpdate.Title";

                public const string Body = "CheckForUpdates.RequiredUpdate.Body";

                public const string Confirm = "CheckForUpdates.RequiredUpdate.Confirm";
            }

            public class UpdateDenied
            {
                public const string Title = "CheckForUpdates.UpdateDenied.Title";

                public const string Body = "CheckForUpdates.UpdateDenied.Body";

                public const string Confirm = "CheckForUpdates.UpdateDenied.Confirm";
            }
            public class MandatoryUpdateDenied
            {
                public const string Title = "CheckForUpdates.MandatoryUpdateDenied.Title";

                public const string Body = "CheckForUpdates.MandatoryUpdateDenied.Body";

            }

            public class RequiredUpdateMsi
            {
                public const string Title = "CheckForUpdates.RequiredUpdateMsi.Title";

                public const string Body = "CheckForUpdates.RequiredUpdateMsi.Body";
            }
        }

        /// <summary>
        /// Two flat entries, "ClearAllData.Title" and "ClearAllData.Body".
        /// </summary>
        public class ClearAllData
        {
            public const string Title = "ClearAllData.Title";

            public const string Body = "ClearAllData.Body";
        }
    }
}
