/*
 * Defines resource keys for the toolbar UI as public static readonly strings, grouped into nested
 * classes by area: audit, compose, popups, notifications, API timeouts, app listings, lists, the
 * dashboard sidebar and attachments. Each value is the dotted path from this class down to the
 * field, so MelraRiaResourceKey.Compose.COMPOSE_SENT.TITLE holds "Compose.COMPOSE_SENT.TITLE". The
 * one field whose name departs from that rule is Notification.NotificationNotification. The class
 * has no methods, no mutable state and no required call order: callers read a field and pass the
 * string on. Nothing here looks strings up, so editing a value changes which entry a caller names,
 * while renaming a field changes only the C# path.
 */
#region

using Infralution.Localization.Wpf;

#endregion

namespace torvelia.Client.ToolbarUi.Resources {
    public partial class MelraRiaResourceKey {
        /// <summary>
        /// These two keys sit directly on the outer class, so they have no group prefix and each
        /// value is just the field name. Every other key carries its nesting path. All fields in
        /// the file are static readonly rather than const. They are therefore read at run time
        /// instead of being copied into callers at compile time. For the same reason they cannot be
        /// used as switch case labels or attribute arguments; callers compare them with == or pass
        /// them as values.
        /// </summary>
        public static readonly string EsignatureKeywords = "EsignatureKeywords";
        public static readonly string AttachmentKeywords = "AttachmentKeywords";

        #region Audit data

        /// <summary>
        /// Audit keys are "Audit." followed by the field name, for example SELECT_HASH gives
        /// "Audit.SELECT_HASH". The algorithm names SHA2_256, SHA2_512, SHA3_256 and SHA3_512 are
        /// only key strings. Nothing in this class computes, selects or checks a hash.
        /// </summary>
        public class Audit {
            public static readonly string SELECT_HASH = "Audit.SELECT_HASH";
            public static readonly string ADVANCE = "Audit.ADVANCE";
            public static readonly string SHA2_256 = "Audit.SHA2_256";
            public static readonly string DRAGFILE = "Audit.DRAGFILE";
            public static readonly string SHA2_512 = "Audit.SHA2_512";
            /// <summary>
            /// Audit.TITLE is a different string from Audit.NO_RECORD.TITLE and
            /// Audit.AUTHENTIC.TITLE. The nested class name becomes a segment of the key, so the
            /// many TITLE fields across the file never collide even though they share a field name.
            /// </summary>
            public static readonly string TITLE = "Audit.TITLE";
            public static readonly string DRAGHASH = "Audit.DRAGHASH";
            public static readonly string SHA3_256 = "Audit.SHA3_256";
            public static readonly string SHA3_512 = "Audit.SHA3_512";
            public static readonly string ASK_HASH = "Audit.ASK_HASH";
            public static readonly string UPLOADING_TEXT = "Audit.UPLOADING_TEXT";
            public static readonly string VALIDATE_HASH = "Audit.VALIDATE_HASH";
            public static readonly string DRAGAND = "Audit.DRAGAND";
            public static readonly string COPYHASH = "Audit.COPYHASH";

            /// <summary>
            /// Each nested class adds one dot-separated segment. Here BUTTON's key is built from
            /// Audit, NO_RECORD and BUTTON, in that order. If a field is moved to another nested
            /// class without editing its string, its C# path and its key no longer match.
            /// </summary>
            public class NO_RECORD {
                public static readonly string BUTTON = "Audit.NO_RECORD.BUTTON";
                public static readonly string TITLE = "Audit.NO_RECORD.TITLE";
            }

            public class AUTHENTIC {
                public static readonly string BUTTON = "Audit.AUTHENTIC.BUTTON";
                public static readonly string TITLE = "Audit.AUTHENTIC.TITLE";
            }
        }

        #endregion

        #region Compose data
        /// <summary>
        /// Compose keys are independent fields, so their order inside the class has no effect.
        /// Short names such as RE, FW, TO, CC and BCC are still full keys ("Compose.RE",
        /// "Compose.CC" and so on), not display text.
        /// </summary>
        public class Compose {
            public static readonly string SECURE_CREATED_ON = "Compose.SECURE_CREATED_ON";
            public static readonly string SAVING = "Compose.SAVING";
            public static readonly string UPDATING_ESIGNATURE_PLACEHOLDERS = "Compose.UPDATING_ESIGNATURE_PLACEHOLDERS";
            public static readonly string SEND_BASIC = "Compose.SEND_BASIC";
            public static readonly string FW = "Compose.FW";
            public static readonly string COMPOSE_ESIGNATURE_TITLE = "Compose.COMPOSE_ESIGNATURE_TITLE";
            public static readonly string VIEW_ORIGINAL_MESSAGE = "Compose.VIEW_ORIGINAL_MESSAGE";
            public static readonly string BCC = "Compose.BCC";
            /// <summary>
            /// Several near-identical keys cover the e-signature placeholder prompt. They are this
            /// singular ESIGNATURE_PLACEHOLDER_REMOVED_CONFIRM, the plural
            /// ESIGNATURE_PLACEHOLDERS_REMOVED_MESSAGE and _TITLE fields, and the nested
            /// ESIGNATURE_PLACEHOLDERS_REMOVED_WARNING class with MESSAGE, CONFIRM_TEXT and TITLE.
            /// Each one is a separate string, so choosing a neighbour names a different resource
            /// entry.
            /// </summary>
            public static readonly string ESIGNATURE_PLACEHOLDER_REMOVED_CONFIRM = "Compose.ESIGNATURE_PLACEHOLDER_REMOVED_CONFIRM";
            public static readonly string ESIGNATURE_PLACEHOLDERS_REMOVED_MESSAGE = "Compose.ESIGNATURE_PLACEHOLDERS_REMOVED_MESSAGE";
            public static readonly string DISCARD = "Compose.DISCARD";
            public static readonly string CLICK_TO_UPDATE = "Compose.CLICK_TO_UPDATE";
            /// <summary>
            /// DRAFT_SAVED_ON, DRAFT_SAVED_AT, DRAFT_LAST_SAVE and DRAFT_CREATED_ON are four
            /// distinct keys. They are not aliases: each resolves to its own "Compose.DRAFT_…"
            /// string.
            /// </summary>
            public static readonly string DRAFT_SAVED_ON = "Compose.DRAFT_SAVED_ON";
            public static readonly string SENT_MESSAGE = "Compose.SENT_MESSAGE";
            public static readonly string BANNED_KEYWORD = "Compose.BANNED_KEYWORD";
            public static readonly string RE = "Compose.RE";
            public static readonly string ESIGNATURE_PLACEHOLDERS_REMOVED_TITLE = "Compose.ESIGNATURE_PLACEHOLDERS_REMOVED_TITLE";
            public static readonly string NO_MESSAGE = "Compose.NO_MESSAGE";
            public static readonly string TO = "Compose.TO";
            public static readonly string COMPOSE_FILE = "Compose.COMPOSE_FILE";
            public static readonly string COMPOSE = "Compose.COMPOSE";
            public static readonly string CC_BCC = "Compose.CC_BCC";
            public static readonly string SELECT_ALL = "Compose.SELECT_ALL";
            public static readonly string CC = "Compose.CC";
            public static readonly string COMPOSE_ATTACHMENTS_TITLE = "Compose.COMPOSE_ATTACHMENTS_TITLE";
            public static readonly string ORIGINAL_UNSECURE_MESSAGE = "Compose.ORIGINAL_UNSECURE_MESSAGE";
            public static readonly string DRAFT_CREATED_ON = "Compose.DRAFT_CREATED_ON";
            public static readonly string MESSAGE_CREATED_ON = "Compose.MESSAGE_CREATED_ON";
            public static readonly string VIEW_ORIGINAL_UNSECURE_MESSAGE = "Compose.VIEW_ORIGINAL_UNSECURE_MESSAGE";
            public static readonly string HIDE_PELLEMEX = "Compose.HIDE_PELLEMEX";
            public static readonly string VIEW_PELLEMEX = "Compose.VIEW_PELLEMEX";
            public static readonly string COMPOSE_ESIGN = "Compose.COMPOSE_ESIGN";
            public static readonly string CLICK_TO_COMPOSE = "Compose.CLICK_TO_COMPOSE";
            public static readonly string NEW_SECURE_MESSAGE = "Compose.NEW_SECURE_MESSAGE";
            public static readonly string SAVE_DRAFT = "Compose.SAVE_DRAFT";
            public static readonly string FROM = "Compose.FROM";
            public static readonly string INCORRECT_FORMAT = "Compose.INCORRECT_FORMAT";
            public static readonly string DRAFT_SAVED_AT = "Compose.DRAFT_SAVED_AT";
            public static readonly string ORIGINAL_MESSAGE = "Compose.ORIGINAL_MESSAGE";
            public static readonly string SEND = "Compose.SEND";
            public static readonly string DRAFT_LAST_SAVE = "Compose.DRAFT_LAST_SAVE";
            public static readonly string CHOOSE_FROM_USERS = "Compose.CHOOSE_FROM_USERS";
            public static readonly string ADD_FILE_ATTACHMENT = "Compose.ADD_FILE_ATTACHMENT";
            public static readonly string SENT = "Compose.SENT";
            public static readonly string SUBJECT = "Compose.SUBJECT";

            /// <summary>
            /// Worked example of the nesting rule: REMOVE_FROM_DRAFTS below is reached as
            /// MelraRiaResourceKey.Compose.PARENT_MESSAGE_ERROR.REMOVE_FROM_DRAFTS. Its value,
            /// "Compose.PARENT_MESSAGE_ERROR.REMOVE_FROM_DRAFTS", is that path without the outer
            /// class name.
            /// </summary>
            public class PARENT_MESSAGE_ERROR {
                public static readonly string MESSAGE_EXPIRY_TITLE = "Compose.PARENT_MESSAGE_ERROR.MESSAGE_EXPIRY_TITLE";
                public static readonly string REMOVE_FROM_DRAFTS = "Compose.PARENT_MESSAGE_ERROR.REMOVE_FROM_DRAFTS";
                public static readonly string MESSAGE_EXPIRY_CONTENT = "Compose.PARENT_MESSAGE_ERROR.MESSAGE_EXPIRY_CONTENT";
            }

            public class COMPOSE_SENT {
                public static readonly string MESSAGE = "Compose.COMPOSE_SENT.MESSAGE";
                public static readonly string TITLE = "Compose.COMPOSE_SENT.TITLE";
            }

            public class NO_MESSAGES_REMAINING {
                public static readonly string CONTENT = "Compose.NO_MESSAGES_REMAINING.CONTENT";
                public static readonly string TITLE = "Compose.NO_MESSAGES_REMAINING.TITLE";
            }

            public class ESIGNATURE_PLACEHOLDERS_REMOVED_WARNING {
                public static readonly string MESSAGE = "Compose.ESIGNATURE_PLACEHOLDERS_REMOVED_WARNING.MESSAGE";
                public static readonly string CONFIRM_TEXT = "Compose.ESIGNATURE_PLACEHOLDERS_REMOVED_WARNING.CONFIRM_TEXT";
                public static readonly string TITLE = "Compose.ESIGNATURE_PLACEHOLDERS_REMOVED_WARNING.TITLE";
            }

            /// <summary>
            /// The nested dialog classes do not share one member shape. The GUEST_*_LOCKED pair use
            /// TEXT and TITLE, while others use MESSAGE and TITLE, CONTENT and TITLE, or add
            /// CONFIRM_TEXT. Code that builds a key by appending a fixed suffix such as ".MESSAGE"
            /// to a class path would miss these entries.
            /// </summary>
            public class GUEST_CHANGE_SUBJECT_LOCKED {
                public static readonly string TEXT = "Compose.GUEST_CHANGE_SUBJECT_LOCKED.TEXT";
                public static readonly string TITLE = "Compose.GUEST_CHANGE_SUBJECT_LOCKED.TITLE";
            }

            public class GUEST_ADD_CONTACT_LOCKED {
                public static readonly string TEXT = "Compose.GUEST_ADD_CONTACT_LOCKED.TEXT";
                public static readonly string TITLE = "Compose.GUEST_ADD_CONTACT_LOCKED.TITLE";
            }

            public class PASSWORD_REQUIRE_FILE_ATTACH {
                public static readonly string MESSAGE = "Compose.PASSWORD_REQUIRE_FILE_ATTACH.MESSAGE";
                public static readonly string TITLE = "Compose.PASSWORD_REQUIRE_FILE_ATTACH.TITLE";
            }

            public class RECALLED_MESSAGE {
                public static readonly string MESSAGE = "Compose.RECALLED_MESSAGE.MESSAGE";
                public static readonly string TITLE = "Compose.RECALLED_MESSAGE.TITLE";
            }
        }
        #endregion

        #region Popup data

        /// <summary>
        /// Popup keys follow the same prefix rule. TITLE1 and TITLE2 yield "Popup.TITLE1" and
        /// "Popup.TITLE2", so the digit is part of the key text and not an index into anything.
        /// </summary>
        public class Popup {
            public static readonly string TITLE_SELECTED = "Popup.TITLE_SELECTED";
            public static readonly string LABEL_ADDED = "Popup.LABEL_ADDED";
            public static readonly string NEW_FOLDER = "Popup.NEW_FOLDER";
            public static readonly string ADD_NEW_LABEL = "Popup.ADD_NEW_LABEL";
            public static readonly string CREATE = "Popup.CREATE";
            public static readonly string MESSAGES_MOVED = "Popup.MESSAGES_MOVED";
            public static readonly string TITLE1 = "Popup.TITLE1";
            public static readonly string TITLE2 = "Popup.TITLE2";
            public static readonly string LABEL_PLACEHOLDER = "Popup.LABEL_PLACEHOLDER";
            public static readonly string LABEL_REMOVED = "Popup.LABEL_REMOVED";
            public static readonly string CLOSE = "Popup.CLOSE";
            public static readonly string CANCEL = "Popup.CANCEL";
            public static readonly string MOVE_FOLDER = "Popup.MOVE_FOLDER";
            public static readonly string MESSAGES_DELETED = "Popup.MESSAGES_DELETED";
            public static readonly string MOVE_LABEL = "Popup.MOVE_LABEL";
            public static readonly string DELETE = "Popup.DELETE";

            public class GENERAL_FEATURE_DISABLED {
                public static readonly string CONTENT = "Popup.GENERAL_FEATURE_DISABLED.CONTENT";
                public static readonly string TITLE = "Popup.GENERAL_FEATURE_DISABLED.TITLE";
            }
            /// <summary>
            /// Two label-creation errors, an existing label and an empty label, each get a TITLE
            /// and a MESSAGE key. The four fields are independent strings, grouped only by the
            /// shared "Popup.CREATE_LABEL_ERROR." prefix.
            /// </summary>
            public class CREATE_LABEL_ERROR {
                public static readonly string LABEL_EXIST_MESSAGE = "Popup.CREATE_LABEL_ERROR.LABEL_EXIST_MESSAGE";
                public static readonly string LABEL_EMPTY_TITLE = "Popup.CREATE_LABEL_ERROR.LABEL_EMPTY_TITLE";
                public static readonly string LABEL_EXIST_TITLE = "Popup.CREATE_LABEL_ERROR.LABEL_EXIST_TITLE";
                public static readonly string LABEL_EMPTY_MESSAGE = "Popup.CREATE_LABEL_ERROR.LABEL_EMPTY_MESSAGE";
            }
        }
        #endregion

        #region Notification data
        /// <summary>
        /// Notification mixes upper-case names (SERVER_ERROR, OK_BUTTON) with Pascal-case ones
        /// (MessageSent, AttachmentEsigned). The key keeps the field's exact casing, for example
        /// MessageSent gives "Notification.MessageSent".
        /// </summary>
        public class Notification {
            public static readonly string SERVER_ERROR = "Notification.SERVER_ERROR";
            public static readonly string MessageReviewed = "Notification.MessageReviewed";
            public static readonly string AttachmentPreviewed = "Notification.AttachmentPreviewed";
            public static readonly string MessagePrinted = "Notification.MessagePrinted";
            public static readonly string AttachmentDownloaded = "Notification.AttachmentDownloaded";
            public static readonly string MessageRecalled = "Notification.MessageRecalled";
            public static readonly string CONFIRM_BUTTON = "Notification.CONFIRM_BUTTON";
            public static readonly string CANCEL_BUTTON = "Notification.CANCEL_BUTTON";
            public static readonly string SOURCE = "Notification.SOURCE";
            public static readonly string MessageReplied = "Notification.MessageReplied";
            /// <summary>
            /// C# forbids a member with the same name as its enclosing type. So the key
            /// "Notification.Notification" is held by a field with a different name, and it is the
            /// only key in the file that does not end in its field's name.
            /// </summary>
            public static readonly string NotificationNotification = "Notification.Notification";
            public static readonly string OK_BUTTON = "Notification.OK_BUTTON";
            public static readonly string MessageReceived = "Notification.MessageReceived";
            public static readonly string MessageArchived = "Notification.MessageArchived";
            public static readonly string AttachmentEsignSent = "Notification.AttachmentEsignSent";
            public static readonly string AttachmentEsigned = "Notification.AttachmentEsigned";
            public static readonly string MessageForwarded = "Notification.MessageForwarded";
            public static readonly string APPLICATION_ERROR = "Notification.APPLICATION_ERROR";
            public static readonly string NotificationMessage = "Notification.NotificationMessage";
            /// <summary>
            /// Message and MESSAGE further down give "Notification.Message" and
            /// "Notification.MESSAGE". The two keys differ only in letter case. They stay separate
            /// entries only while the lookup that receives them compares keys case-sensitively.
            /// </summary>
            public static readonly string Message = "Notification.Message";
            public static readonly string MessageDeleted = "Notification.MessageDeleted";
            public static readonly string MessageSent = "Notification.MessageSent";
            public static readonly string AttachmentPrinted = "Notification.AttachmentPrinted";
            public static readonly string ARE_YOU_SURE = "Notification.ARE_YOU_SURE";
            public static readonly string AttachmentEsignDeclined = "Notification.AttachmentEsignDeclined";
            public static readonly string MESSAGE = "Notification.MESSAGE";
            /// <summary>
            /// MyMessageSent and MessageSent are separate keys, "Notification.MyMessageSent" and
            /// "Notification.MessageSent". One is not derived from the other.
            /// </summary>
            public static readonly string MyMessageSent = "Notification.MyMessageSent";
            public static readonly string DISMISS_BASIC_MESSAGE = "Notification.DISMISS_BASIC_MESSAGE";
        }
        #endregion

        #region ApiTimeout data
        /// <summary>
        /// Three keys under the "ApiTimeout." prefix. TITLE and TITLE_NOTE are distinct strings
        /// even though one name begins with the other.
        /// </summary>
        public class ApiTimeout {
            public static readonly string MESSAGE = "ApiTimeout.MESSAGE";
            public static readonly string TITLE_NOTE = "ApiTimeout.TITLE_NOTE";
            public static readonly string TITLE = "ApiTimeout.TITLE";
        }
        #endregion

        #region Apps data
        /// <summary>
        /// App keys nest up to four levels, grouped first by platform and then by app. The deepest
        /// is Apps.Windows.Outlook.ACTIVATION.SUCCESS, whose value is that same dotted path.
        /// </summary>
        public class Apps {
            public static readonly string Intro = "Apps.Intro";
            public static readonly string INSTALL = "Apps.INSTALL";

            public class Windows {
                public class Outlook {
                    public static readonly string Description = "Apps.Windows.Outlook.Description";
                    public static readonly string Title = "Apps.Windows.Outlook.Title";

                    public class ACTIVATION {
                        public static readonly string SUCCESS = "Apps.Windows.Outlook.ACTIVATION.SUCCESS";
                    }
                }
                /// <summary>
                /// The class name Chrome appears under Windows, Mac and Linux. Each gives a
                /// different key, for example "Apps.Windows.Chrome.Title" versus
                /// "Apps.Mac.Chrome.Title". Inside one of these platform classes, an unqualified
                /// Chrome refers to that platform's own class.
                /// </summary>
                public class Chrome {
                    public static readonly string Description = "Apps.Windows.Chrome.Description";
                    public static readonly string Title = "Apps.Windows.Chrome.Title";
                }
                public class Agent {
                    public static readonly string Description = "Apps.Windows.Agent.Description";
                    public static readonly string Title = "Apps.Windows.Agent.Title";
                }
                public class Office365 {
                    public static readonly string Description = "Apps.Windows.Office365.Description";
                    public static readonly string Title = "Apps.Windows.Office365.Title";
                }
                /// <summary>
                /// Unlike its Windows siblings, QuickBooks has a Description field but no Title
                /// field. MelraRiaResourceKey.Apps.Windows.QuickBooks.Title therefore does not
                /// compile.
                /// </summary>
                public class QuickBooks {
                    public static readonly string Description = "Apps.Windows.QuickBooks.Description";
                }
            }

            /// <summary>
            /// Mobile platforms follow the same Description and Title pair. The Windows entry here
            /// is named Windows8, giving "Apps.Mobile.Windows8.Title", while AppsList.Mobile uses a
            /// class named Windows.
            /// </summary>
            public class Mobile {
                public class Android {
                    public static readonly string Description = "Apps.Mobile.Android.Description";
                    public static readonly string Title = "Apps.Mobile.Android.Title";
                }
                public class iOS {
                    public static readonly string Description = "Apps.Mobile.iOS.Description";
                    public static readonly string Title = "Apps.Mobile.iOS.Title";
                }
                public class Windows8 {
                    public static readonly string Description = "Apps.Mobile.Windows8.Description";
                    public static readonly string Title = "Apps.Mobile.Windows8.Title";
                }
                public class BlackBerry {
                    public static readonly string Description = "Apps.Mobile.BlackBerry.Description";
                    public static readonly string Title = "Apps.Mobile.BlackBerry.Title";
                }
            }

            public class Mac {
                public class Chrome {
                    public static readonly string Description = "Apps.Mac.Chrome.Description";
                    public static readonly string Title = "Apps.Mac.Chrome.Title";
                }
                public class App {
                    public static readonly string Description = "Apps.Mac.App.Description";
                    public static readonly string Title = "Apps.Mac.App.Title";
                }
                public class Agent {
                    public static readonly string Description = "Apps.Mac.Agent.Description";
                    public static readonly string Title = "Apps.Mac.Agent.Title";
                }
            }

            /// <summary>
            /// Linux has only a Chrome class, and that class has only a Title key and no
            /// Description.
            /// </summary>
            public class Linux {
                public class Chrome {
                    public static readonly string Title = "Apps.Linux.Chrome.Title";
                }
            }
        }
        #endregion

        #region Lists data
        /// <summary>
        /// Lists keys. The flat fields use the "Lists." prefix. NO_RECORDS_FOUND, PROMO_TEXT and
        /// NO_SEARCH_RECORDS_FOUND add their own segment, for example
        /// "Lists.NO_RECORDS_FOUND.Default".
        /// </summary>
        public class Lists {
            public static readonly string SERVER_ERROR = "Lists.SERVER_ERROR";
            public static readonly string LOADING = "Lists.LOADING";
            public static readonly string DOCUMENT_SIGNATURE_NOTIFICATION = "Lists.DOCUMENT_SIGNATURE_NOTIFICATION";
            public static readonly string LOADING_DATA = "Lists.LOADING_DATA";
            public static readonly string TRACKING_DIVIDER = "Lists.TRACKING_DIVIDER";
            public static readonly string SELECT_ITEM = "Lists.SELECT_ITEM";
            public static readonly string UPDATING = "Lists.UPDATING";

            /// <summary>
            /// Each field here is a string named after a section, such as Files, Outlook or Apps.
            /// Inside this class an unqualified Apps means the string field, not the Apps classes
            /// elsewhere. Default is one more key, "Lists.NO_RECORDS_FOUND.Default"; nothing in
            /// this class falls back to it.
            /// </summary>
            public class NO_RECORDS_FOUND {
                public static readonly string Files = "Lists.NO_RECORDS_FOUND.Files";
                public static readonly string Campaigns = "Lists.NO_RECORDS_FOUND.Campaigns";
                public static readonly string Outlook = "Lists.NO_RECORDS_FOUND.Outlook";
                public static readonly string Google = "Lists.NO_RECORDS_FOUND.Google";
                public static readonly string DocumentDisabled = "Lists.NO_RECORDS_FOUND.DocumentDisabled";
                public static readonly string CampaignsUnavailable = "Lists.NO_RECORDS_FOUND.CampaignsUnavailable";
                public static readonly string Default = "Lists.NO_RECORDS_FOUND.Default";
                public static readonly string Apps = "Lists.NO_RECORDS_FOUND.Apps";
                public static readonly string Messages = "Lists.NO_RECORDS_FOUND.Messages";
                public static readonly string GoogleContact = "Lists.NO_RECORDS_FOUND.GoogleContact";
                public static readonly string OutlookCalendar = "Lists.NO_RECORDS_FOUND.OutlookCalendar";
                public static readonly string GoogleCalendar = "Lists.NO_RECORDS_FOUND.GoogleCalendar";
                public static readonly string Documents = "Lists.NO_RECORDS_FOUND.Documents";
                public static readonly string FileDisabled = "Lists.NO_RECORDS_FOUND.FileDisabled";
                public static readonly string CampaignsDisabled = "Lists.NO_RECORDS_FOUND.CampaignsDisabled";
                public static readonly string OutlookDrive = "Lists.NO_RECORDS_FOUND.OutlookDrive";
                public static readonly string GoogleDrive = "Lists.NO_RECORDS_FOUND.GoogleDrive";
            }

            /// <summary>
            /// Inside PROMO_TEXT, unqualified names such as Files, Outlook, Google and Apps resolve
            /// to the nested classes below. The leaf fields use lower-case names (disabled,
            /// enabled, guest), and the key keeps that case, for example
            /// "Lists.PROMO_TEXT.Files.guest". Not every section has all three.
            /// </summary>
            public class PROMO_TEXT {
                public class Files {
                    public static readonly string disabled = "Lists.PROMO_TEXT.Files.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.Files.enabled";
                    public static readonly string guest = "Lists.PROMO_TEXT.Files.guest";
                }
                /// <summary>
                /// Campaigns adds two members beyond enabled and disabled: the upper-case
                /// DISABLED_TITLE and the lower-case unavailable. All four are independent keys.
                /// </summary>
                public class Campaigns {
                    public static readonly string disabled = "Lists.PROMO_TEXT.Campaigns.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.Campaigns.enabled";
                    public static readonly string DISABLED_TITLE = "Lists.PROMO_TEXT.Campaigns.DISABLED_TITLE";
                    public static readonly string unavailable = "Lists.PROMO_TEXT.Campaigns.unavailable";
                }
                public class Outlook {
                    public static readonly string disabled = "Lists.PROMO_TEXT.Outlook.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.Outlook.enabled";
                }
                public class Google {
                    public static readonly string disabled = "Lists.PROMO_TEXT.Google.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.Google.enabled";
                }
                public class Contacts {
                    public static readonly string disabled = "Lists.PROMO_TEXT.Contacts.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.Contacts.enabled";
                    public static readonly string guest = "Lists.PROMO_TEXT.Contacts.guest";
                }
                public class ESignatures {
                    public static readonly string disabled = "Lists.PROMO_TEXT.ESignatures.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.ESignatures.enabled";
                    public static readonly string guest = "Lists.PROMO_TEXT.ESignatures.guest";
                }
                /// <summary>
                /// Inside Lists, this nested Apps class hides the outer MelraRiaResourceKey.Apps.
                /// Code written within Lists must use the full path to reach the outer one.
                /// </summary>
                public class Apps {
                    public static readonly string disabled = "Lists.PROMO_TEXT.Apps.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.Apps.enabled";
                    public static readonly string guest = "Lists.PROMO_TEXT.Apps.guest";
                }
                public class SharePoint {
                    public static readonly string disabled = "Lists.PROMO_TEXT.SharePoint.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.SharePoint.enabled";
                }
                /// <summary>
                /// Messages has enabled and guest but no disabled field.
                /// MelraRiaResourceKey.Lists.PROMO_TEXT.Messages.disabled therefore does not
                /// compile.
                /// </summary>
                public class Messages {
                    public static readonly string enabled = "Lists.PROMO_TEXT.Messages.enabled";
                    public static readonly string guest = "Lists.PROMO_TEXT.Messages.guest";
                }
                public class OutlookCalendar {
                    public static readonly string disabled = "Lists.PROMO_TEXT.OutlookCalendar.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.OutlookCalendar.enabled";
                }
                public class GoogleCalendar {
                    public static readonly string disabled = "Lists.PROMO_TEXT.GoogleCalendar.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.GoogleCalendar.enabled";
                }
                /// <summary>
                /// Timeline has disabled and DISABLED_TITLE but no enabled or guest field.
                /// </summary>
                public class Timeline {
                    public static readonly string disabled = "Lists.PROMO_TEXT.Timeline.disabled";
                    public static readonly string DISABLED_TITLE = "Lists.PROMO_TEXT.Timeline.DISABLED_TITLE";
                }
                public class OutlookDrive {
                    public static readonly string disabled = "Lists.PROMO_TEXT.OutlookDrive.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.OutlookDrive.enabled";
                }
                public class GoogleDrive {
                    public static readonly string disabled = "Lists.PROMO_TEXT.GoogleDrive.disabled";
                    public static readonly string enabled = "Lists.PROMO_TEXT.GoogleDrive.enabled";
                }
            }

            /// <summary>
            /// Searches with no results have only the Default key,
            /// "Lists.NO_SEARCH_RECORDS_FOUND.Default". There are no per-section variants as in
            /// NO_RECORDS_FOUND.
            /// </summary>
            public class NO_SEARCH_RECORDS_FOUND {
                public static readonly string Default = "Lists.NO_SEARCH_RECORDS_FOUND.Default";
            }
        }
        #endregion

        #region Apps List
        /// <summary>
        /// AppsList parallels Apps but uses the "AppsList." prefix and the member names DES and
        /// TITLE. Its keys never coincide with those under Apps, for example
        /// "AppsList.Chrome.TITLE" versus "Apps.Windows.Chrome.Title".
        /// </summary>
        public class AppsList {
            public static readonly string COMING = "AppsList.COMING";
            public static readonly string INSTALL = "AppsList.INSTALL";

            public class Chrome {
                public static readonly string DES = "AppsList.Chrome.DES";
                public static readonly string TITLE = "AppsList.Chrome.TITLE";
            }
            public class Salesforce {
                public static readonly string TITLE = "AppsList.Salesforce.TITLE";
            }
            public class Windows {
                /// <summary>
                /// A member may share a class's letters if the case differs. So Windows can hold a
                /// field named WINDOWS, whose key is "AppsList.Windows.WINDOWS". Mobile.MOBILE,
                /// Mac.MAC and Linux.LINUX follow the same pattern.
                /// </summary>
                public static readonly string WINDOWS = "AppsList.Windows.WINDOWS";
                public class Office365 {
                    public static readonly string DES = "AppsList.Windows.Office365.DES";
                    public static readonly string TITLE = "AppsList.Windows.Office365.TITLE";
                }
                public class Outlook {
                    public static readonly string DES = "AppsList.Windows.Outlook.DES";
                    public static readonly string TITLE = "AppsList.Windows.Outlook.TITLE";
                }
                public class Dynamics {
                    public static readonly string TITLE = "AppsList.Windows.Dynamics.TITLE";
                }
            }
            public class Mobile {
                public static readonly string MOBILE = "AppsList.Mobile.MOBILE";
                /// <summary>
                /// Inside AppsList.Mobile, an unqualified Windows refers to this nested class, not
                /// to AppsList.Windows. Reaching the desktop group from here needs the qualified
                /// name.
                /// </summary>
                public class Windows {
                    public static readonly string DES = "AppsList.Mobile.Windows.DES";
                    public static readonly string TITLE = "AppsList.Mobile.Windows.TITLE";
                }
                public class Android {
                    public static readonly string DES = "AppsList.Mobile.Android.DES";
                    public static readonly string TITLE = "AppsList.Mobile.Android.TITLE";
                }
                public class iOS {
                    public static readonly string DES = "AppsList.Mobile.iOS.DES";
                    public static readonly string TITLE = "AppsList.Mobile.iOS.TITLE";
                }
                public class BlackBerry {
                    public static readonly string DES = "AppsList.Mobile.BlackBerry.DES";
                    public static readonly string TITLE = "AppsList.Mobile.BlackBerry.TITLE";
                }
            }
            public class Mac {
                public static readonly string MAC = "AppsList.Mac.MAC";
                public class App {
                    public static readonly string DES = "AppsList.Mac.App.DES";
                    public static readonly string TITLE = "AppsList.Mac.App.TITLE";
                }
            }
            public class Linux {
                public static readonly string LINUX = "AppsList.Linux.LINUX";
            }
            /// <summary>
            /// This class is spelled Quickbooks, while Apps.Windows uses QuickBooks. The keys
            /// "AppsList.Quickbooks.TITLE" and "Apps.Windows.QuickBooks.Description" differ in case
            /// as well as in path.
            /// </summary>
            public class Quickbooks {
                public static readonly string TITLE = "AppsList.Quickbooks.TITLE";
            }
        }
        #endregion

        #region Smart Dashboard Left Side bar
        /// <summary>
        /// Sidebar section keys use upper-case names (FILES, OUTLOOKDRIVE), while the matching
        /// members under Lists.NO_RECORDS_FOUND and Lists.PROMO_TEXT use mixed case (Files,
        /// OutlookDrive). Code that maps a sidebar section to its list key has to change case
        /// rather than reuse the name unchanged.
        /// </summary>
        public class SmartDashboard {
            public static readonly string FILES = "SmartDashboard.FILES";
            public static readonly string OUTLOOKCALENDAR = "SmartDashboard.OUTLOOKCALENDAR";
            public static readonly string OUTLOOK = "SmartDashboard.OUTLOOK";
            public static readonly string SHAREPOINT = "SmartDashboard.SHAREPOINT";
            public static readonly string SETTINGS = "SmartDashboard.SETTINGS";
            public static readonly string CONTACTS = "SmartDashboard.CONTACTS";
            public static readonly string TIMELINE = "SmartDashboard.TIMELINE";
            public static readonly string ESIGNATURES = "SmartDashboard.ESIGNATURES";
            public static readonly string MESSAGES = "SmartDashboard.MESSAGES";
            public static readonly string CAMPAIGNS = "SmartDashboard.CAMPAIGNS";
            public static readonly string GOOGLECALENDAR = "SmartDashboard.GOOGLECALENDAR";
            public static readonly string GOOGLE = "SmartDashboard.GOOGLE";
            public static readonly string APPS = "SmartDashboard.APPS";
            public static readonly string CALENDAR = "SmartDashboard.CALENDAR";
            public static readonly string OUTLOOKDRIVE = "SmartDashboard.OUTLOOKDRIVE";
            public static readonly string GOOGLEDRIVE = "SmartDashboard.GOOGLEDRIVE";
        }
        #endregion

        #region Attachment data
        public partial class Attachment {
            /// <summary>
            /// Attachment keys under the "Attachment." prefix. The STILL_UPLOADING and
            /// TIMEOUT_UPLOADING families each have a plain, a _TITLE and an _OWNER variant, and
            /// STILL_UPLOADING also has _MESSAGE. All of these are separate keys.
            /// </summary>
            public static readonly string LOADING = "Attachment.LOADING";
            public static readonly string STILL_UPLOADING_TITLE = "Attachment.STILL_UPLOADING_TITLE";
            public static readonly string STILL_UPLOADING = "Attachment.STILL_UPLOADING";
            public static readonly string STILL_UPLOADING_OWNER = "Attachment.STILL_UPLOADING_OWNER";
            public static readonly string STILL_UPLOADING_MESSAGE = "Attachment.STILL_UPLOADING_MESSAGE";
            public static readonly string TIMEOUT_UPLOADING_OWNER = "Attachment.TIMEOUT_UPLOADING_OWNER";
            public static readonly string REQUIRE_SIGNATURE = "Attachment.REQUIRE_SIGNATURE";
            public static readonly string MOVE_TO_SECURE = "Attachment.MOVE_TO_SECURE";
            public static readonly string DELETE_TITLE = "Attachment.DELETE_TITLE";
            public static readonly string TITLE = "Attachment.TITLE";
            public static readonly string DELETE_TEXT = "Attachment.DELETE_TEXT";
            public static readonly string UNABLE_TO_PREVIEW = "Attachment.UNABLE_TO_PREVIEW";
            public static readonly string MOVE_TO_ESIGN = "Attachment.MOVE_TO_ESIGN";
            public static readonly string HAS_SIGNED = "Attachment.HAS_SIGNED";
            public static readonly string DELETE_ERROR_TITLE = "Attachment.DELETE_ERROR_TITLE";
            public static readonly string UNABLE_TO_PRINT = "Attachment.UNABLE_TO_PRINT";
            public static readonly string TIMEOUT_UPLOADING_TITLE = "Attachment.TIMEOUT_UPLOADING_TITLE";
            public static readonly string TIMEOUT_UPLOADING = "Attachment.TIMEOUT_UPLOADING";
            public static readonly string DELETE = "Attachment.DELETE";

            /// <summary>
            /// Three keys for one prompt: CONTENT plus the two choice labels, CANCEL_TEXT and
            /// DOWNLOAD_TEXT. They are grouped under "Attachment.DOWNLOAD_BEFORE_COMPLETE.".
            /// </summary>
            public class DOWNLOAD_BEFORE_COMPLETE {
                public static readonly string CONTENT = "Attachment.DOWNLOAD_BEFORE_COMPLETE.CONTENT";
                public static readonly string CANCEL_TEXT = "Attachment.DOWNLOAD_BEFORE_COMPLETE.CANCEL_TEXT";
                public static readonly string DOWNLOAD_TEXT = "Attachment.DOWNLOAD_BEFORE_COMPLETE.DOWNLOAD_TEXT";
            }

            /// <summary>
            /// These two keys name the case where attachments cannot all be downloaded. Each
            /// carries the "Attachment.CONFIDENTIAL." prefix.
            /// </summary>
            public class CONFIDENTIAL {
                public static readonly string UNABLE_DOWNLOAD_ALL_TEXT = "Attachment.CONFIDENTIAL.UNABLE_DOWNLOAD_ALL_TEXT";
                public static readonly string UNABLE_DOWNLOAD_ALL_TITLE = "Attachment.CONFIDENTIAL.UNABLE_DOWNLOAD_ALL_TITLE";
            }
            public class PRE_PREVIEW_DISABLE {
                public static readonly string CONTENT = "Attachment.PRE_PREVIEW_DISABLE.CONTENT";
                public static readonly string TITLE = "Attachment.PRE_PREVIEW_DISABLE.TITLE";
            }

            /// <summary>
            /// UNABLE_TO_ATTACH is a nested class with TEXT and TITLE. UNABLE_TO_PREVIEW and
            /// UNABLE_TO_PRINT above are single flat fields, so their keys have one fewer segment.
            /// </summary>
            public class UNABLE_TO_ATTACH {
                public static readonly string TEXT = "Attachment.UNABLE_TO_ATTACH.TEXT";
                public static readonly string TITLE = "Attachment.UNABLE_TO_ATTACH.TITLE";
            }
            public partial class FYEO {
            }

        }
        #endregion
    }
}
