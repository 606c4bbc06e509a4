/*
 * Defines localization keys as a tree of nested static classes, where each key is a static
 * readonly string whose value is the dotted path of the class names below MelraRiaResourceKey,
 * followed by the field name. For example,
 * MelraRiaResourceKey.Attachment.FYEO.SHARE_FEATURE_UNABLE_TITLE holds
 * "Attachment.FYEO.SHARE_FEATURE_UNABLE_TITLE", and the outermost class name is not part of the
 * text. No code here reads, checks or looks up a key; the classes only hold strings. Because the
 * string and not the identifier is the key, renaming a class or field leaves the value unchanged.
 * Editing a literal changes which entry it names.
 */
namespace torvelia.Client.ToolbarUi.Resources
{
    /*This class contains Resource keys to use for localization. To make localization more maintainable,
    try to replicate the following directory with same resource keys.*/
    public partial class MelraRiaResourceKey
    {
        public partial class Attachment
        {
            public partial class FYEO
            {
                // Share file
                public static readonly string SHARE_FEATURE_UNABLE_TITLE = $"Attachment.FYEO.SHARE_FEATURE_UNABLE_TITLE";
                /// <summary>
                /// Pairs with the title key above. The two differ only in the last segment, so a
                /// title and its text are looked up as separate entries.
                /// </summary>
                public static readonly string SHARE_FEATURE_UNABLE_TEXT = $"Attachment.FYEO.SHARE_FEATURE_UNABLE_TEXT";
                /// <summary>
                /// These keys lack the SHARE_ prefix, so they are distinct entries from the
                /// share-specific pair even though the wording of the names is close.
                /// </summary>
                public static readonly string FEATURE_UNABLE_TITLE = $"Attachment.FYEO.FEATURE_UNABLE_TITLE";
                public static readonly string FEATURE_UNABLE_TEXT = $"Attachment.FYEO.FEATURE_UNABLE_TEXT";
                /// <summary>
                /// This text key has no title key with the FILE_SHARE_ prefix in this class; only
                /// the text segment exists for it.
                /// </summary>
                public static readonly string FILE_SHARE_FEATURE_UNABLE_TEXT = $"Attachment.FYEO.FILE_SHARE_FEATURE_UNABLE_TEXT";
            }
            /// <summary>
            /// This nested class is not partial, unlike its parents, so all of its keys are
            /// declared in this one block. Every value starts with
            /// "Attachment.UPLOAD_CHUNK_ERROR.", matching the two enclosing class names.
            /// </summary>
            public class UPLOAD_CHUNK_ERROR
            {
                /// <summary>
                /// The content is split into a prefix key and a postfix key, so it is two
                /// separately stored entries rather than one. The value of each follows the same
                /// path rule, giving "Attachment.UPLOAD_CHUNK_ERROR.CONTENT_PREFIX".
                /// </summary>
                public static readonly string CONTENT_PREFIX = $"Attachment.UPLOAD_CHUNK_ERROR.CONTENT_PREFIX";
                public static readonly string CONTENT_POSTFIX = $"Attachment.UPLOAD_CHUNK_ERROR.CONTENT_POSTFIX";
                public static readonly string TITLE = $"Attachment.UPLOAD_CHUNK_ERROR.TITLE";
            }
            /// <summary>
            /// The CONTENT and TITLE pair here uses the same field names as
            /// PREVIEW_SECURE_EMAIL_DISABLE further down. The keys stay distinct because the class
            /// segment differs.
            /// </summary>
            public class PREVIEW_DISABLE
            {
                public static readonly string CONTENT = $"Attachment.PREVIEW_DISABLE.CONTENT";
                public static readonly string TITLE = $"Attachment.PREVIEW_DISABLE.TITLE";
            }
            /// <summary>
            /// This group names its body key TEXT where sibling groups use CONTENT. The key string
            /// copies whichever field name is used, so the two spellings are different keys.
            /// </summary>
            public class ERROR_LINK_FORWARD
            {
                public static readonly string TEXT = $"Attachment.ERROR_LINK_FORWARD.TEXT";
                public static readonly string TITLE = $"Attachment.ERROR_LINK_FORWARD.TITLE";
            }
            /// <summary>
            /// This group has three keys and none is a TITLE. Two of them are named for button-like
            /// labels alongside the CONTENT body.
            /// </summary>
            public class DOWNLOAD_BEFORE_SIGN
            {
                public static readonly string CONTENT = $"Attachment.DOWNLOAD_BEFORE_SIGN.CONTENT";
                public static readonly string REVIEW_TEXT = $"Attachment.DOWNLOAD_BEFORE_SIGN.REVIEW_TEXT";
                public static readonly string DOWNLOAD_TEXT = $"Attachment.DOWNLOAD_BEFORE_SIGN.DOWNLOAD_TEXT";
            }
            /// <summary>
            /// Same two field names as PREVIEW_DISABLE. The value
            /// "Attachment.PREVIEW_SECURE_EMAIL_DISABLE.TITLE" differs from
            /// "Attachment.PREVIEW_DISABLE.TITLE" only in the class segment.
            /// </summary>
            public class PREVIEW_SECURE_EMAIL_DISABLE
            {
                public static readonly string CONTENT = $"Attachment.PREVIEW_SECURE_EMAIL_DISABLE.CONTENT";
                public static readonly string TITLE = $"Attachment.PREVIEW_SECURE_EMAIL_DISABLE.TITLE";
            }
        }
        
        
        /// <summary>
        /// Holds keys two levels deep, under the LIST class, so values start with
        /// "IdProvider.LIST.".
        /// </summary>
        public class IdProvider
        {
            public class LIST
            {
                /// <summary>
                /// The field names here are lowercase, and the key strings keep that case exactly,
                /// for example "IdProvider.LIST.office365".
                /// </summary>
                public static readonly string office365 = $"IdProvider.LIST.office365";
                public static readonly string google = $"IdProvider.LIST.google";
            }
        }

        /// <summary>
        /// A class with a single key one level below the root, so its value has just two segments,
        /// "ViewSetting.TITLE".
        /// </summary>
        public class ViewSetting
        {
            public static readonly string TITLE = $"ViewSetting.TITLE";
        }

        /// <summary>
        /// Four flat keys directly on this class, each with the prefix "Primetime.".
        /// </summary>
        public class Primetime
        {
            public static readonly string WE_HAVE_SOME_PLUGINS = $"Primetime.WE_HAVE_SOME_PLUGINS";
            public static readonly string GREETING = $"Primetime.GREETING";
            public static readonly string QUICKBOOKS_NEWS = $"Primetime.QUICKBOOKS_NEWS";
            public static readonly string WHATS_NEW = $"Primetime.WHATS_NEW";
        }
        /// <summary>
        /// Groups keys into three kinds: per-slide keys under Slides, per-tip keys under
        /// NewButtonTips, and numbered View classes. Each adds its own segment after "WhatsNew.".
        /// </summary>
        public class WhatsNew
        {
            /// <summary>
            /// Each slide class repeats the headerText, buttonText and desc field names, and a few
            /// add one extra key. Since the slide class name is a path segment, identical field
            /// names still give distinct keys such as "WhatsNew.Slides.Recall.desc".
            /// </summary>
            public class Slides
            {
                public class ESignatures
                {
                    public static readonly string headerText = $"WhatsNew.Slides.ESignatures.headerText";
                    public static readonly string buttonText = $"WhatsNew.Slides.ESignatures.buttonText";
                    public static readonly string desc = $"WhatsNew.Slides.ESignatures.desc";
                }
                public class Invite
                {
                    public static readonly string headerText = $"WhatsNew.Slides.Invite.headerText";
                    public static readonly string buttonText = $"WhatsNew.Slides.Invite.buttonText";
                    public static readonly string desc = $"WhatsNew.Slides.Invite.desc";
                }
                /// <summary>
                /// Besides the three keys every slide has, this slide adds andMore. Code that walks
                /// slides by the common shape gets no andMore key from the other slides.
                /// </summary>
                public class Mobile_Ready
                {
                    public static readonly string headerText = $"WhatsNew.Slides.Mobile_Ready.headerText";
                    public static readonly string buttonText = $"WhatsNew.Slides.Mobile_Ready.buttonText";
                    public static readonly string andMore = $"WhatsNew.Slides.Mobile_Ready.andMore";
                    public static readonly string desc = $"WhatsNew.Slides.Mobile_Ready.desc";
                }
                public class Share_Large_Files
                {
                    public static readonly string headerText = $"WhatsNew.Slides.Share_Large_Files.headerText";
                    public static readonly string buttonText = $"WhatsNew.Slides.Share_Large_Files.buttonText";
                    public static readonly string desc = $"WhatsNew.Slides.Share_Large_Files.desc";
                }
                public class Recall
                {
                    public static readonly string headerText = $"WhatsNew.Slides.Recall.headerText";
                    public static readonly string buttonText = $"WhatsNew.Slides.Recall.buttonText";
                    public static readonly string desc = $"WhatsNew.Slides.Recall.desc";
                }
                public class Verified_Inbox
                {
                    public static readonly string headerText = $"WhatsNew.Slides.Verified_Inbox.headerText";
                    public static readonly string buttonText = $"WhatsNew.Slides.Verified_Inbox.buttonText";
                    public static readonly string desc = $"WhatsNew.Slides.Verified_Inbox.desc";
                }
                public class Campaigns
                {
                    public static readonly string headerText = $"WhatsNew.Slides.Campaigns.headerText";
                    public static readonly string buttonText = $"WhatsNew.Slides.Campaigns.buttonText";
                    public static readonly string desc = $"WhatsNew.Slides.Campaigns.desc";
                }
                public class Get_Branded_Portal
                {
                    public static readonly string headerText = $"WhatsNew.Slides.Get_Branded_Portal.headerText";
                    public static readonly string buttonText = $"WhatsNew.Slides.Get_Branded_Portal.buttonText";
                    public static readonly string desc = $"WhatsNew.Slides.Get_Branded_Portal.desc";
                }
                /// <summary>
                /// Only this slide and Outlook_AddIn below declare footerText. Other slides have no
                /// key with that segment.
                /// </summary>
                public class Chrome_Extension
                {
                    public static readonly string headerText = $"WhatsNew.Slides.Chrome_Extension.headerText";
                    public static readonly string buttonText = $"WhatsNew.Slides.Chrome_Extension.buttonText";
                    public static readonly string footerText = $"WhatsNew.Slides.Chrome_Extension.footerText";
                    public static readonly string desc = $"WhatsNew.Slides.Chrome_Extension.desc";
                }
                public class Outlook_AddIn
                {
                    public static readonly string headerText = $"WhatsNew.Slides.Outlook_AddIn.headerText";
                    public static readonly string buttonText = $"WhatsNew.Slides.Outlook_AddIn.buttonText";
                    public static readonly string footerText = $"WhatsNew.Slides.Outlook_AddIn.footerText";
                    public static readonly string desc = $"WhatsNew.Slides.Outlook_AddIn.desc";
                }

            }
            /// <summary>
            /// Tip classes here vary in shape. Some have a single headerText and desc, some split
            /// keys into _pro and _guest variants, and shared button labels sit in the common
            /// class.
            /// </summary>
            public class NewButtonTips
            {
                public class Document_For_Approval
                {
                    /// <summary>
                    /// Both header and description come in _pro and _guest forms, four keys in all.
                    /// Choosing a variant means picking the suffix, since there is no plain
                    /// headerText or desc in this class.
                    /// </summary>
                    public static readonly string headerText_pro = $"WhatsNew.NewButtonTips.Document_For_Approval.headerText_pro";
                    public static readonly string desc_guest = $"WhatsNew.NewButtonTips.Document_For_Approval.desc_guest";
                    public static readonly string desc_pro = $"WhatsNew.NewButtonTips.Document_For_Approval.desc_pro";
                    public static readonly string headerText_guest = $"WhatsNew.NewButtonTips.Document_For_Approval.headerText_guest";
                }
                public class Scan_Qr_Code
                {
                    public static readonly string headerText = $"WhatsNew.NewButtonTips.Scan_Qr_Code.headerText";
                    public static readonly string desc = $"WhatsNew.NewButtonTips.Scan_Qr_Code.desc";
                }
                /// <summary>
                /// Unlike Document_For_Approval, this tip has one headerText shared by both
                /// audiences, and only the description is split into _guest and _pro keys.
                /// </summary>
                public class Bulk_Campaign
                {
                    public static readonly string headerText = $"WhatsNew.NewButtonTips.Bulk_Campaign.headerText";
                    public static readonly string desc_guest = $"WhatsNew.NewButtonTips.Bulk_Campaign.desc_guest";
                    public static readonly string desc_pro = $"WhatsNew.NewButtonTips.Bulk_Campaign.desc_pro";
                }
                public class Audit_Document
                {
                    public static readonly string headerText = $"WhatsNew.NewButtonTips.Audit_Document.headerText";
                    public static readonly string desc = $"WhatsNew.NewButtonTips.Audit_Document.desc";
                }
                /// <summary>
                /// Uses the same four-key _pro/_guest shape as Document_For_Approval, so the two
                /// classes can be handled alike by field name.
                /// </summary>
                public class Invite_New_User
                {
                    public static readonly string headerText_pro = $"WhatsNew.NewButtonTips.Invite_New_User.headerText_pro";
                    public static readonly string desc_guest = $"WhatsNew.NewButtonTips.Invite_New_User.desc_guest";
                    public static readonly string desc_pro = $"WhatsNew.NewButtonTips.Invite_New_User.desc_pro";
                    public static readonly string headerText_guest = $"WhatsNew.NewButtonTips.Invite_New_User.headerText_guest";
                }
                public class Secure_Message
                {
                    public static readonly string headerText = $"WhatsNew.NewButtonTips.Secure_Message.headerText";
                    public static readonly string desc = $"WhatsNew.NewButtonTips.Secure_Message.desc";
                }
                public class Share_Secure_Files
                {
                    public static readonly string headerText = $"WhatsNew.NewButtonTips.Share_Secure_Files.headerText";
                    public static readonly string desc = $"WhatsNew.NewButtonTips.Share_Secure_Files.desc";
                }
                /// <summary>
                /// Holds the two button label keys that no tip class declares itself. The class
                /// name is lowercase, so the values read
                /// "WhatsNew.NewButtonTips.common.buttonText1" and "...buttonText2".
                /// </summary>
                public class common
                {
                    public static readonly string buttonText1 = $"WhatsNew.NewButtonTips.common.buttonText1";
                    public static readonly string buttonText2 = $"WhatsNew.NewButtonTips.common.buttonText2";
                }
                public class Install_Apps
                {
                    public static readonly string headerText = $"WhatsNew.NewButtonTips.Install_Apps.headerText";
                    public static readonly string desc = $"WhatsNew.NewButtonTips.Install_Apps.desc";
                }
            }
                /// <summary>
                /// View1 is the only numbered view with a FOOTER_NOTE key. View2 and View3 have
                /// BODY, BUTTON_TEXT, STRINGS and TITLE only.
                /// </summary>
                public class View1
            {
                public static readonly string BODY = $"WhatsNew.View1.BODY";
                public static readonly string FOOTER_NOTE = $"WhatsNew.View1.FOOTER_NOTE";
                public static readonly string BUTTON_TEXT = $"WhatsNew.View1.BUTTON_TEXT";
                /// <summary>
                /// STRINGS is an ordinary key like the others here. Its value is
                /// "WhatsNew.View1.STRINGS", with no different form or structure.
                /// </summary>
                public static readonly string STRINGS = $"WhatsNew.View1.STRINGS";    
                public static readonly string TITLE = $"WhatsNew.View1.TITLE";
            }
            /// <summary>
            /// Same four keys as View3, differing only in the number in the class segment, for
            /// example "WhatsNew.View2.BODY".
            /// </summary>
            public class View2
            {
                public static readonly string BODY = $"WhatsNew.View2.BODY";
                public static readonly string BUTTON_TEXT = $"WhatsNew.View2.BUTTON_TEXT";
                public static readonly string STRINGS = $"WhatsNew.View2.STRINGS";   
                public static readonly string TITLE = $"WhatsNew.View2.TITLE";
            }
            public class View3
            {
                public static readonly string BODY = $"WhatsNew.View3.BODY";
                public static readonly string BUTTON_TEXT = $"WhatsNew.View3.BUTTON_TEXT";
                public static readonly string STRINGS = $"WhatsNew.View3.STRINGS"; 
                public static readonly string TITLE = $"WhatsNew.View3.TITLE";
            }
        }
        
       
        /// <summary>
        /// These initializers are plain literals instead of interpolated strings. An interpolated
        /// string with no holes yields the same text, so the keys follow the same path rule as the
        /// rest.
        /// </summary>
        public class ResetPassword
        {
            public static readonly string CONFIRM_PASSWORD = "ResetPassword.CONFIRM_PASSWORD";
            public static readonly string RESET_INSTRUCTION = "ResetPassword.RESET_INSTRUCTION";
            public static readonly string REQUEST_EXPIRED = "ResetPassword.REQUEST_EXPIRED";
            public static readonly string ERROR_OCCURED = "ResetPassword.ERROR_OCCURED";
            public static readonly string NEW_PASSWORD = "ResetPassword.NEW_PASSWORD";
            public static readonly string PASSWORD_MISMATCH = "ResetPassword.PASSWORD_MISMATCH";
            public static readonly string RESET_PASSWORD = "ResetPassword.RESET_PASSWORD";
            public static readonly string SUBMIT = "ResetPassword.SUBMIT";
            public static readonly string RESET_COMPLETE_MESSAGE = "ResetPassword.RESET_COMPLETE_MESSAGE";
            public static readonly string PASSWORD_EMPTY = "ResetPassword.PASSWORD_EMPTY";
            public static readonly string RESET_COMPLETE_TITLE = "ResetPassword.RESET_COMPLETE_TITLE";
            public static readonly string CANCEL = "ResetPassword.CANCEL";
            public static readonly string INVALID_TOKEN_ERROR = "ResetPassword.INVALID_TOKEN_ERROR";
        }
        
        /// <summary>
        /// Single key declared as a plain literal, with the value "WebCam.QRCODE_TITLE".
        /// </summary>
        public class WebCam
        {
            public static readonly string QRCODE_TITLE = "WebCam.QRCODE_TITLE";
        }
        
        /// <summary>
        /// Declares keys at two depths. There are flat fields directly on ViewMessage and nested
        /// groups whose values carry an extra segment, for example
        /// "ViewMessage.FYEO.INCORRECT_PASSWORD".
        /// </summary>
        public class ViewMessage
        {
            public static readonly string NO_SUBJECT = $"ViewMessage.NO_SUBJECT";
            public static readonly string PREVIEW_TITLE_ERROR = $"ViewMessage.PREVIEW_TITLE_ERROR";
            public static readonly string PREVIEW_TITLE = $"ViewMessage.PREVIEW_TITLE";
            /// <summary>
            /// PRO_USER and GUEST_USER are separate flat keys under the "ViewMessage." prefix.
            /// </summary>
            public static readonly string PRO_USER = $"ViewMessage.PRO_USER";
            public static readonly string GUEST_USER = $"ViewMessage.GUEST_USER";
            /// <summary>
            /// Shares its class name with Attachment.FYEO but not its keys. The parent segment
            /// makes the values start with "ViewMessage.FYEO." rather than "Attachment.FYEO.".
            /// </summary>
            public class FYEO
            {
                public static readonly string INCORRECT_PASSWORD = $"ViewMessage.FYEO.INCORRECT_PASSWORD";
                public static readonly string INCORRECT_PASSWORD_FILE_TITLE = $"ViewMessage.FYEO.INCORRECT_PASSWORD_FILE_TITLE";
            }
            
            /// <summary>
            /// Eight keys are declared in no particular order. The NUMBER_ keys sit beside the
            /// dialog keys TITLE, TEXT, CONFIRM, CANCEL and TOTAL_RECALL_CONFIRM under one prefix.
            /// </summary>
            public class RECALL_MESSAGE
            {
                public static readonly string NUMBER_FILES = $"ViewMessage.RECALL_MESSAGE.NUMBER_FILES";
                public static readonly string CONFIRM = $"ViewMessage.RECALL_MESSAGE.CONFIRM";
                public static readonly string TEXT = $"ViewMessage.RECALL_MESSAGE.TEXT";
                public static readonly string TITLE = $"ViewMessage.RECALL_MESSAGE.TITLE";
                public static readonly string NUMBER_ESIGNATURES = $"ViewMessage.RECALL_MESSAGE.NUMBER_ESIGNATURES";
                public static readonly string TOTAL_RECALL_CONFIRM = $"ViewMessage.RECALL_MESSAGE.TOTAL_RECALL_CONFIRM";
                /// <summary>
                /// Field names such as CANCEL and CONFIRM recur across many classes in this tree.
                /// Each is still a separate key because its class path differs, so changing one
                /// leaves the others alone.
                /// </summary>
                public static readonly string CANCEL = $"ViewMessage.RECALL_MESSAGE.CANCEL";
                public static readonly string NUMBER_MESSAGES = $"ViewMessage.RECALL_MESSAGE.NUMBER_MESSAGES";
            }
            /// <summary>
            /// Three dialog keys, TEXT, CONFIRM and TITLE, with no CANCEL key in this group.
            /// </summary>
            public class LOGIN_PEN
            {
                public static readonly string TEXT = $"ViewMessage.LOGIN_PEN.TEXT";
                public static readonly string CONFIRM = $"ViewMessage.LOGIN_PEN.CONFIRM";
                public static readonly string TITLE = $"ViewMessage.LOGIN_PEN.TITLE";
            }
            /// <summary>
            /// Same CONTENT and TITLE pair as PURGED_MESSAGE. Only the class segment tells the two
            /// apart.
            /// </summary>
            public class EXPIRE_MESSAGE
            {
                public static readonly string CONTENT = $"ViewMessage.EXPIRE_MESSAGE.CONTENT";
                public static readonly string TITLE = $"ViewMessage.EXPIRE_MESSAGE.TITLE";
            }
            public class PURGED_MESSAGE
            {
                public static readonly string CONTENT = $"ViewMessage.PURGED_MESSAGE.CONTENT";
                public static readonly string TITLE = $"ViewMessage.PURGED_MESSAGE.TITLE";
            }
            /// <summary>
            /// A second class named ERROR also sits under AliasManagemnt. Their values differ by
            /// the leading segment, "ViewMessage.ERROR." versus "AliasManagemnt.ERROR.".
            /// </summary>
            public class ERROR
            {
                public static readonly string NOT_AUTH_PROFESSIONAL_TEXT = $"ViewMessage.ERROR.NOT_AUTH_PROFESSIONAL_TEXT";
                public static readonly string NOT_AUTH_TITLE = $"ViewMessage.ERROR.NOT_AUTH_TITLE";
                public static readonly string NOT_AUTH_PROFESSIONAL_TITLE = $"ViewMessage.ERROR.NOT_AUTH_PROFESSIONAL_TITLE";
                public static readonly string NOT_AUTH_TEXT = $"ViewMessage.ERROR.NOT_AUTH_TEXT";
            }
            /// <summary>
            /// PROBLEM and NEW_PROBLEM declare the same three field names. The values differ only
            /// in the class segment, for example "ViewMessage.PROBLEM.TITLE" and
            /// "ViewMessage.NEW_PROBLEM.TITLE".
            /// </summary>
            public class PROBLEM
            {
                public static readonly string TEXT = $"ViewMessage.PROBLEM.TEXT";
                public static readonly string CONFIRM = $"ViewMessage.PROBLEM.CONFIRM";
                public static readonly string TITLE = $"ViewMessage.PROBLEM.TITLE";
            }
            
            
            public class NEW_PROBLEM
            {
                public static readonly string TEXT = $"ViewMessage.NEW_PROBLEM.TEXT";
                public static readonly string CONFIRM = $"ViewMessage.NEW_PROBLEM.CONFIRM";
                public static readonly string TITLE = $"ViewMessage.NEW_PROBLEM.TITLE";
            }
        }
       
        
        
        /// <summary>
        /// Four flat keys whose prefix is the class name with its underscore, for example
        /// "EXIT_APP.OK".
        /// </summary>
        public class EXIT_APP
        {
            public static readonly string CANCEL = $"EXIT_APP.CANCEL";
            public static readonly string TEXT = $"EXIT_APP.TEXT";
            public static readonly string OK = $"EXIT_APP.OK";
            public static readonly string TITLE = $"EXIT_APP.TITLE";
        }
        
        
        
        /// <summary>
        /// The key text spells the segment exactly as the class name does, "AliasManagemnt".
        /// Renaming the class alone would keep the old spelling in every value below.
        /// </summary>
        public class AliasManagemnt
        {
            public static readonly string ALIAS_REMOVED_TEXT_1 = $"AliasManagemnt.ALIAS_REMOVED_TEXT_1";
            public static readonly string ALIAS_REMOVED_TEXT_2 = $"AliasManagemnt.ALIAS_REMOVED_TEXT_2";
            public static readonly string REMOVE = $"AliasManagemnt.REMOVE";
            public static readonly string PROMOTE = $"AliasManagemnt.PROMOTE";
            /// <summary>
            /// Four status keys nested one level deeper, so each value has three segments, for
            /// example "AliasManagemnt.STATUSLEVEL.PENDING".
            /// </summary>
            public class STATUSLEVEL
            {
                public static readonly string PASSIVE = $"AliasManagemnt.STATUSLEVEL.PASSIVE";
                public static readonly string CONFIRMED = $"AliasManagemnt.STATUSLEVEL.CONFIRMED";
                public static readonly string MASTER = $"AliasManagemnt.STATUSLEVEL.MASTER";
                public static readonly string PENDING = $"AliasManagemnt.STATUSLEVEL.PENDING";
            }
            /// <summary>
            /// Three error keys with the prefix "AliasManagemnt.ERROR.". EMAIL_EXISTS and
            /// EMAIL_EXISTS_AS_MASTER are separate entries.
            /// </summary>
            public class ERROR
            {
                public static readonly string ACCESS_DENIED = $"AliasManagemnt.ERROR.ACCESS_DENIED";
                public static readonly string EMAIL_EXISTS = $"AliasManagemnt.ERROR.EMAIL_EXISTS";
                public static readonly string EMAIL_EXISTS_AS_MASTER = $"AliasManagemnt.ERROR.EMAIL_EXISTS_AS_MASTER";
            }
        }
        
        /// <summary>
        /// Mixes nested groups with one flat key, LOAD_SSO_MESSAGE, declared after them.
        /// Declaration order does not affect the values.
        /// </summary>
        public class Reauth
        { 
            public class NO_CONNECTOR
            {
                public static readonly string MESSAGE = $"Reauth.NO_CONNECTOR.MESSAGE";
                public static readonly string TITLE = $"Reauth.NO_CONNECTOR.TITLE";
            }
            /// <summary>
            /// Holds seven keys, including a separate FAIL_TITLE and FAIL_CONTENT pair alongside
            /// the TITLE, TEXT, CONFIRM, CANCEL and PASSWORD keys.
            /// </summary>
            public class SIGN_PASSWORD_ENTRY
            {
                public static readonly string FAIL_TITLE = $"Reauth.SIGN_PASSWORD_ENTRY.FAIL_TITLE";
                public static readonly string CONFIRM = $"Reauth.SIGN_PASSWORD_ENTRY.CONFIRM";
                public static readonly string TEXT = $"Reauth.SIGN_PASSWORD_ENTRY.TEXT";
                public static readonly string TITLE = $"Reauth.SIGN_PASSWORD_ENTRY.TITLE";
                public static readonly string CANCEL = $"Reauth.SIGN_PASSWORD_ENTRY.CANCEL";
                public static readonly string PASSWORD = $"Reauth.SIGN_PASSWORD_ENTRY.PASSWORD";
                public static readonly string FAIL_CONTENT = $"Reauth.SIGN_PASSWORD_ENTRY.FAIL_CONTENT";
            }
            
            /// <summary>
            /// Its value has two segments, "Reauth.LOAD_SSO_MESSAGE", because the field belongs to
            /// Reauth itself and not to a nested group.
            /// </summary>
            public static readonly string LOAD_SSO_MESSAGE = $"Reauth.LOAD_SSO_MESSAGE";
        }
        
        /// <summary>
        /// A single flat key, distinct from the TimelineTracking keys below despite the similar
        /// prefix.
        /// </summary>
        public class Timeline
        { 
            public static readonly string ACTION = $"Timeline.ACTION";
        }
        
        /// <summary>
        /// Field names here are PascalCase, and the key strings keep that exact case, for example
        /// "TimelineTracking.MessageReviewed".
        /// </summary>
        public class TimelineTracking
        { 
            public static readonly string MessageReviewed = $"TimelineTracking.MessageReviewed";
            public static readonly string AttachmentPreviewed = $"TimelineTracking.AttachmentPreviewed";
            public static readonly string MessagePrinted = $"TimelineTracking.MessagePrinted";
            public static readonly string AttachmentDownloaded = $"TimelineTracking.AttachmentDownloaded";
            public static readonly string ReminderSent = $"TimelineTracking.ReminderSent";
            public static readonly string MessageReplied = $"TimelineTracking.MessageReplied";
            public static readonly string MessageForwarded = $"TimelineTracking.MessageForwarded";
            public static readonly string MessageReceived = $"TimelineTracking.MessageReceived";
            public static readonly string MessageArchived = $"TimelineTracking.MessageArchived";
            public static readonly string AttachmentEsignSent  = $"TimelineTracking.AttachmentEsignSent";
            public static readonly string AttachmentEsigned  = $"TimelineTracking.AttachmentEsigned";
            public static readonly string AttachmentDeleted  = $"TimelineTracking.AttachmentDeleted";
            public static readonly string MessageDeleted  = $"TimelineTracking.MessageDeleted";
            public static readonly string MessageSent = $"TimelineTracking.MessageSent";
            public static readonly string AttachmentReviewed  = $"TimelineTracking.AttachmentReviewed";
            public static readonly string AttachmentShared  = $"TimelineTracking.AttachmentShared";
            public static readonly string MyMessageSent  = $"TimelineTracking.MyMessageSent";
            public static readonly string AttachmentPrinted  = $"TimelineTracking.AttachmentPrinted";
            public static readonly string MessageRecalled  = $"TimelineTracking.MessageRecalled";
            public static readonly string Message  = $"TimelineTracking.Message";
            /// <summary>
            /// One key whose last segment joins two other field names. It is its own entry, not a
            /// combination of the MessageReceived and MessageReviewed keys.
            /// </summary>
            public static readonly string MessageReceivedMessageReviewed  = $"TimelineTracking.MessageReceivedMessageReviewed";
            public static readonly string AttachmentEsignDeclined  = $"TimelineTracking.AttachmentEsignDeclined";
        }
        
        /// <summary>
        /// Twelve flat keys under "FileList.". Some come in pairs that differ only by a _BODY
        /// suffix, such as MESSAGE_FYEO_CONTENT and MESSAGE_FYEO_CONTENT_BODY, and each of those is
        /// a separate entry.
        /// </summary>
        public class FileList
        {
            public static readonly string RECALLED_FILE = $"FileList.RECALLED_FILE";
            public static readonly string MESSAGE_CONFIDENTIAL_CONTENT_BODY = $"FileList.MESSAGE_CONFIDENTIAL_CONTENT_BODY";
            public static readonly string BELOW_TO_UNLOCK_MESSAGE = $"FileList.BELOW_TO_UNLOCK_MESSAGE";
            public static readonly string UNIQUE_PASSWORD = $"FileList.UNIQUE_PASSWORD";
            public static readonly string MESSAGE_FYEO_CONTENT = $"FileList.MESSAGE_FYEO_CONTENT";
            public static readonly string DEACTIVATED_TITLE = $"FileList.DEACTIVATED_TITLE";
            public static readonly string SECURE_ACCOUNT_PASSWORD = $"FileList.SECURE_ACCOUNT_PASSWORD";
            public static readonly string PLEASE_ENTER_YOUR = $"FileList.PLEASE_ENTER_YOUR";
            public static readonly string UNLOCK = $"FileList.UNLOCK";
            public static readonly string MESSAGE_CONFIDENTIAL_CONTENT = $"FileList.MESSAGE_CONFIDENTIAL_CONTENT";
            public static readonly string MESSAGE_FYEO_CONTENT_BODY = $"FileList.MESSAGE_FYEO_CONTENT_BODY";
            public static readonly string INCORRECT_PASSWORD = $"FileList.INCORRECT_PASSWORD";
        }
        /// <summary>
        /// Keys named for short words and labels such as OF, FILES and HIDE, each stored as its own
        /// entry under "ProgressUI.".
        /// </summary>
        public class ProgressUI
        {
            public static readonly string SHOW_LESS = $"ProgressUI.SHOW_LESS";
            public static readonly string FILES = $"ProgressUI.FILES";
            public static readonly string HIDE = $"ProgressUI.HIDE";
            public static readonly string FILE_UPLOADING = $"ProgressUI.FILE_UPLOADING";
            public static readonly string OF = $"ProgressUI.OF";
            public static readonly string UPLOADING = $"ProgressUI.UPLOADING";
            public static readonly string SHOW_MORE = $"ProgressUI.SHOW_MORE";
        }

        #region ECAMPAIGN
        public partial class ECAMPAIGN
        {
            /// <summary>
            /// ECAMPAIGN mixes uppercase and mixed-case field names. The key text copies each
            /// exactly, so "ECAMPAIGN.Start" and "ECAMPAIGN.Started" are separate keys that differ
            /// in case from the rest.
            /// </summary>
            public static readonly string CAMPAIGN_STARTDATE = $"ECAMPAIGN.CAMPAIGN_STARTDATE";
            public static readonly string LOADING = $"ECAMPAIGN.LOADING";
            public static readonly string VIEW_RECIPIENTS = $"ECAMPAIGN.VIEW_RECIPIENTS";
            public static readonly string Start = $"ECAMPAIGN.Start";
            public static readonly string NO_RECORDS = $"ECAMPAIGN.NO_RECORDS";
            public static readonly string NEW_CAMPAIGN = $"ECAMPAIGN.NEW_CAMPAIGN";
            public static readonly string MESSAGE_SUBJECT_PLACE_HOLDER = $"ECAMPAIGN.MESSAGE_SUBJECT_PLACE_HOLDER";
            public static readonly string NO_DATA_FOR_EXPORT_TITLE = $"ECAMPAIGN.NO_DATA_FOR_EXPORT_TITLE";
            public static readonly string CAMPAIGN_NAME_PLACEHOLDER = $"ECAMPAIGN.CAMPAIGN_NAME_PLACEHOLDER";
            public static readonly string DELETE_RECIPIENTS = $"ECAMPAIGN.DELETE_RECIPIENTS";
            public static readonly string Recipients = $"ECAMPAIGN.Recipients";
            public static readonly string Started = $"ECAMPAIGN.Started";
            public static readonly string Stop = $"ECAMPAIGN.Stop";
            public static readonly string Running = $"ECAMPAIGN.Running";
            public static readonly string CAMPAIGN_CREATED = $"ECAMPAIGN.CAMPAIGN_CREATED";
            public static readonly string CAMPAIGN_DESC_PLACEHOLDER = $"ECAMPAIGN.CAMPAIGN_DESC_PLACEHOLDER";
            public static readonly string ATTACHMENT_TRACKING = $"ECAMPAIGN.ATTACHMENT_TRACKING";
            public static readonly string EXCEL_EXPORT = $"ECAMPAIGN.EXCEL_EXPORT";
            public static readonly string CAMPAIGN_DESC = $"ECAMPAIGN.CAMPAIGN_DESC";
            public static readonly string CREATING = $"ECAMPAIGN.CREATING";
            public static readonly string Recall = $"ECAMPAIGN.Recall";
            public static readonly string NO_DATA_FOR_EXPORT = $"ECAMPAIGN.NO_DATA_FOR_EXPORT";
            public static readonly string REFRESH = $"ECAMPAIGN.REFRESH";
            public static readonly string MESSAGE_TRACKING = $"ECAMPAIGN.MESSAGE_TRACKING";
            public static readonly string ADD_RECIPIENTS = $"ECAMPAIGN.ADD_RECIPIENTS";
            public static readonly string CAMPAIGN_NAME = $"ECAMPAIGN.CAMPAIGN_NAME";
            public static readonly string Delete = $"ECAMPAIGN.Delete";
            public static readonly string EXPORT_ALL = $"ECAMPAIGN.EXPORT_ALL";
            public static readonly string RECALL_SENT_MESSAGES = $"ECAMPAIGN.RECALL_SENT_MESSAGES";
            public static readonly string REFRESH_TRACKING = $"ECAMPAIGN.REFRESH_TRACKING";
            public static readonly string MESSAGE_SUBJECT = $"ECAMPAIGN.MESSAGE_SUBJECT";
            public static readonly string RECIPIENTS_IMPORTED = $"ECAMPAIGN.RECIPIENTS_IMPORTED";
            public static readonly string CONTINUE = $"ECAMPAIGN.CONTINUE";
            public static readonly string RECIPIENTS_FOUND = $"ECAMPAIGN.RECIPIENTS_FOUND";
            public static readonly string Message = $"ECAMPAIGN.Message";
            public static readonly string Subject = $"ECAMPAIGN.Subject";
            public static readonly string CAMPAIGN_DETAILS = $"ECAMPAIGN.CAMPAIGN_DETAILS";
            public static readonly string ADDING_RECIPIENTS = $"ECAMPAIGN.ADDING_RECIPIENTS";
            /// <summary>
            /// Holds a MESSAGE and TITLE pair under "ECAMPAIGN.NO_RECIPIENTS_ERROR.", and
            /// FAIL_LOAD_RECIPIENT below has the same shape.
            /// </summary>
            public class NO_RECIPIENTS_ERROR
            {
                public static readonly string MESSAGE = $"ECAMPAIGN.NO_RECIPIENTS_ERROR.MESSAGE";
                public static readonly string TITLE = $"ECAMPAIGN.NO_RECIPIENTS_ERROR.TITLE";
            }
            /// <summary>
            /// OPTIONAL_PLACEHOLDER sits beside the usual dialog keys. Its value is
            /// "ECAMPAIGN.RECALL_CONFIRM.OPTIONAL_PLACEHOLDER".
            /// </summary>
            public class RECALL_CONFIRM
            {
                public static readonly string CANCEL = $"ECAMPAIGN.RECALL_CONFIRM.CANCEL";
                public static readonly string TEXT = $"ECAMPAIGN.RECALL_CONFIRM.TEXT";
                public static readonly string CONFIRM = $"ECAMPAIGN.RECALL_CONFIRM.CONFIRM";
                public static readonly string OPTIONAL_PLACEHOLDER = $"ECAMPAIGN.RECALL_CONFIRM.OPTIONAL_PLACEHOLDER";
                public static readonly string TITLE = $"ECAMPAIGN.RECALL_CONFIRM.TITLE";
            }
            /// <summary>
            /// Holds two keys of its own plus two nested groups. That gives the deepest paths in
            /// this tree, four segments, for example "ECAMPAIGN.REPORTS.LIST.DOWNLOAD".
            /// </summary>
            public class REPORTS
            {
                public static readonly string GENERATE_REPORT = $"ECAMPAIGN.REPORTS.GENERATE_REPORT";
                public static readonly string TITLE = $"ECAMPAIGN.REPORTS.TITLE";
                /// <summary>
                /// TITLE appears at three levels: REPORTS.TITLE, REPORTS.LIST.TITLE and
                /// REPORTS.GENERATE_REPORT_ALERT.TITLE. Each level adds its class segment, so all
                /// three are different keys.
                /// </summary>
                public class LIST
                {
                    public static readonly string STATUS = $"ECAMPAIGN.REPORTS.LIST.STATUS";
                    public static readonly string STATUS_IN_PROGRESS = $"ECAMPAIGN.REPORTS.LIST.STATUS_IN_PROGRESS";
                    public static readonly string TITLE = $"ECAMPAIGN.REPORTS.LIST.TITLE";
                    public static readonly string NO_REPORTS_FOUND = $"ECAMPAIGN.REPORTS.LIST.NO_REPORTS_FOUND";
                    public static readonly string DOWNLOAD = $"ECAMPAIGN.REPORTS.LIST.DOWNLOAD";
                    public static readonly string DATE = $"ECAMPAIGN.REPORTS.LIST.DATE";
                }
                /// <summary>
                /// Not to be confused with the GENERATE_REPORT field on REPORTS. That field is a
                /// single key, while this class adds the segment "GENERATE_REPORT_ALERT" for its
                /// own TEXT and TITLE.
                /// </summary>
                public class GENERATE_REPORT_ALERT
                {
                    public static readonly string TEXT = $"ECAMPAIGN.REPORTS.GENERATE_REPORT_ALERT.TEXT";
                    public static readonly string TITLE = $"ECAMPAIGN.REPORTS.GENERATE_REPORT_ALERT.TITLE";
                }
            }
            public class FAIL_LOAD_RECIPIENT
            {
                public static readonly string MESSAGE = $"ECAMPAIGN.FAIL_LOAD_RECIPIENT.MESSAGE";
                public static readonly string TITLE = $"ECAMPAIGN.FAIL_LOAD_RECIPIENT.TITLE";
            }
            /// <summary>
            /// The four keys form two title and message pairs, split by the ATTACH_ and START_
            /// prefixes within the same "ECAMPAIGN.IS_COMPLETED." segment.
            /// </summary>
            public class IS_COMPLETED
            {
                public static readonly string ATTACH_TITLE = $"ECAMPAIGN.IS_COMPLETED.ATTACH_TITLE";
                public static readonly string START_TITLE = $"ECAMPAIGN.IS_COMPLETED.START_TITLE";
                public static readonly string START_MESSAGE = $"ECAMPAIGN.IS_COMPLETED.START_MESSAGE";
                public static readonly string ATTACH_MESSAGE = $"ECAMPAIGN.IS_COMPLETED.ATTACH_MESSAGE";
            }

            public partial class CAMPAIGN_STATUS
            {

            }
        }
        #endregion
    }
}
