/*
 * Defines string keys as static readonly fields on nested classes, grouped by screen or feature,
 * so callers pick a key by member path instead of typing the string. Each value is the field's
 * nesting below MelraRiaResourceKey joined by dots, with every name's case kept; for example
 * MelraRiaResourceKey.Login.SSO_NOT_FOUND.TITLE holds "Login.SSO_NOT_FOUND.TITLE". Nothing here
 * has methods or changing state, so no call order applies; each nested class sets its own fields
 * when that class is first touched. Because the fields are static readonly rather than const, they
 * cannot serve as switch case labels, attribute arguments or default parameter values, and each
 * use reads the field at run time instead of inlining the text.
 */
namespace torvelia.Client.ToolbarUi.Resources
{
    public partial class MelraRiaResourceKey
    {
        public partial class ChromeExtension
        {
            public partial class Quickbooks
            {
                public partial class REMINDER
                {
                    /// <summary>
                    /// The five REMINDER keys carry both enclosing group names ahead of REMINDER,
                    /// so OK here is a four-segment string and cannot collide with any other OK
                    /// key. REMINDER and both groups around it are declared partial, which lets
                    /// their fields be split across declarations; any field added to this group
                    /// still needs the same four-segment prefix to keep the path rule.
                    /// </summary>
                    public static readonly string CONTENT = "ChromeExtension.Quickbooks.REMINDER.CONTENT";
                    /// <summary>
                    /// NOTICE_SEND and NOTICE_TITLE are two flat keys: the shared NOTICE_ prefix is
                    /// part of the field name, not a nesting level, so an underscore, not a dot,
                    /// sits between NOTICE and SEND.
                    /// </summary>
                    public static readonly string NOTICE_SEND = "ChromeExtension.Quickbooks.REMINDER.NOTICE_SEND";
                    public static readonly string NOTICE_TITLE = "ChromeExtension.Quickbooks.REMINDER.NOTICE_TITLE";
                    public static readonly string OK = "ChromeExtension.Quickbooks.REMINDER.OK";
                    public static readonly string TITLE = "ChromeExtension.Quickbooks.REMINDER.TITLE";
                }

                /// <summary>
                /// Unlike REMINDER, AUDIT_NOT_YET and POWERBY are plain classes, not partial, so
                /// their fields are complete as written: two keys here and one in POWERBY, each led
                /// by the same two group names.
                /// </summary>
                public class AUDIT_NOT_YET
                {
                    public static readonly string CONTENT = "ChromeExtension.Quickbooks.AUDIT_NOT_YET.CONTENT";
                    public static readonly string TITLE = "ChromeExtension.Quickbooks.AUDIT_NOT_YET.TITLE";
                }

                public class POWERBY
                {
                    /// <summary>
                    /// This key is separate from Login.POWERED_BY further down: the segments and
                    /// leaf differ, so the two strings never match, and editing one leaves the
                    /// other unchanged.
                    /// </summary>
                    public static readonly string TEXT = "ChromeExtension.Quickbooks.POWERBY.TEXT";
                }
            }
        }

        /// <summary>
        /// MessageList is a top-level group, so its values start straight with "MessageList." with
        /// no outer segment. It has 21 direct keys plus two nested groups, DATE and FUTURE, whose
        /// values add one more segment.
        /// </summary>
        public class MessageList
        {
            /// <summary>
            /// MessageList.LOADING and FILE_PICKER.LOADING share a field name but hold different
            /// strings, because the group name is part of each value. Choosing the wrong class
            /// still compiles and just yields the other key.
            /// </summary>
            public static readonly string LOADING = "MessageList.LOADING";
            public static readonly string SEARCH_RESULTS = "MessageList.SEARCH_RESULTS";
            public static readonly string MOVE_MESSAGE = "MessageList.MOVE_MESSAGE";
            /// <summary>
            /// The string, not the field name, is what a caller receives, so renaming a field
            /// leaves its key unchanged; editing the literal changes the key, and only that field's
            /// users are affected.
            /// </summary>
            public static readonly string DECRYPTING = "MessageList.DECRYPTING";
            public static readonly string SEND_A_MESSAGE = "MessageList.SEND_A_MESSAGE";
            public static readonly string SEARCH_PLACEHOLDER = "MessageList.SEARCH_PLACEHOLDER";
            public static readonly string SEARCH = "MessageList.SEARCH";
            public static readonly string CLOSE = "MessageList.CLOSE";
            public static readonly string NO_MESSAGES = "MessageList.NO_MESSAGES";
            public static readonly string SELECT_ALL = "MessageList.SELECT_ALL";
            /// <summary>
            /// DELETE_MESSAGE, DELETE_FOREVER, ARCHIVE_MESSAGE and RESTORE_MESSAGE are four
            /// independent keys; none is built from another, so each needs its own entry wherever
            /// keys are matched.
            /// </summary>
            public static readonly string DELETE_MESSAGE = "MessageList.DELETE_MESSAGE";
            public static readonly string CREATE_CAMPAIGN = "MessageList.CREATE_CAMPAIGN";
            public static readonly string UNSELECT_ALL = "MessageList.UNSELECT_ALL";
            public static readonly string REFRESH = "MessageList.REFRESH";
            public static readonly string DELETE_FOREVER = "MessageList.DELETE_FOREVER";
            public static readonly string NEW_SECURE_MESSAGE = "MessageList.NEW_SECURE_MESSAGE";
            public static readonly string ARCHIVE_MESSAGE = "MessageList.ARCHIVE_MESSAGE";
            public static readonly string RECALLED_MESSAGE = "MessageList.RECALLED_MESSAGE";
            public static readonly string NO_RECIPIENT = "MessageList.NO_RECIPIENT";
            public static readonly string ERROR_LOADING = "MessageList.ERROR_LOADING";
            public static readonly string RESTORE_MESSAGE = "MessageList.RESTORE_MESSAGE";

            /// <summary>
            /// DATE values read "MessageList.DATE." plus the field. THIS_WEEK and TODAY also appear
            /// in FUTURE, and the pairs differ only in that middle segment:
            /// "MessageList.DATE.TODAY" versus "MessageList.FUTURE.TODAY".
            /// </summary>
            public class DATE
            {
                public static readonly string THIS_WEEK = "MessageList.DATE.THIS_WEEK";
                /// <summary>
                /// The order of fields in the source has no effect on any value. Each field is set
                /// from its own literal, so sorting or regrouping these lines changes no key.
                /// </summary>
                public static readonly string EVENING = "MessageList.DATE.EVENING";
                public static readonly string OLDER = "MessageList.DATE.OLDER";
                public static readonly string YESTERDAY = "MessageList.DATE.YESTERDAY";
                public static readonly string MORNING = "MessageList.DATE.MORNING";
                public static readonly string LAST_WEEK = "MessageList.DATE.LAST_WEEK";
                public static readonly string AFTERNOON = "MessageList.DATE.AFTERNOON";
                public static readonly string TODAY = "MessageList.DATE.TODAY";
            }

            /// <summary>
            /// FUTURE holds nine keys under "MessageList.FUTURE."; MORE and the NEXT_ and THIS_
            /// month and year keys have no counterpart in DATE, while THIS_WEEK and TODAY repeat
            /// DATE's leaf names with different strings.
            /// </summary>
            public class FUTURE
            {
                public static readonly string THIS_WEEK = "MessageList.FUTURE.THIS_WEEK";
                public static readonly string NEXT_WEEK = "MessageList.FUTURE.NEXT_WEEK";
                public static readonly string NEXT_MONTH = "MessageList.FUTURE.NEXT_MONTH";
                public static readonly string NEXT_YEAR = "MessageList.FUTURE.NEXT_YEAR";
                public static readonly string THIS_YEAR = "MessageList.FUTURE.THIS_YEAR";
                public static readonly string THIS_MONTH = "MessageList.FUTURE.THIS_MONTH";
                public static readonly string TOMORROW = "MessageList.FUTURE.TOMORROW";
                public static readonly string TODAY = "MessageList.FUTURE.TODAY";
                public static readonly string MORE = "MessageList.FUTURE.MORE";
            }
        }

        /// <summary>
        /// FILE_PICKER keeps its upper-case class name verbatim as the string prefix, for example
        /// "FILE_PICKER.UPLOAD_TITLE". Renaming the class alone changes no string, so the class
        /// name and the prefixes must change together to keep the path rule.
        /// </summary>
        public class FILE_PICKER
        {
            public static readonly string LOADING = "FILE_PICKER.LOADING";
            public static readonly string SELECT_SHAREPOINT_TITLE = "FILE_PICKER.SELECT_SHAREPOINT_TITLE";
            /// <summary>
            /// Some sources have both a plain _TITLE key and a SELECT_..._TITLE key, such as
            /// SECURE_FILE_TITLE and SELECT_SECURE_FILE_TITLE. These are separate strings, and not
            /// every source listed here has both forms.
            /// </summary>
            public static readonly string ESIGNATURE_TITLE = "FILE_PICKER.ESIGNATURE_TITLE";
            public static readonly string ATTACH_TO_SECURE_MESSAGE = "FILE_PICKER.ATTACH_TO_SECURE_MESSAGE";
            public static readonly string SHAREPOINT = "FILE_PICKER.SHAREPOINT";
            public static readonly string SELECT_GOOGLE_DRIVE_TITLE = "FILE_PICKER.SELECT_GOOGLE_DRIVE_TITLE";
            public static readonly string SECURE_FILE_TITLE = "FILE_PICKER.SECURE_FILE_TITLE";
            public static readonly string SELECT_ONEDRIVE_TITLE = "FILE_PICKER.SELECT_ONEDRIVE_TITLE";
            public static readonly string SELECT_SECURE_FILE_TITLE = "FILE_PICKER.SELECT_SECURE_FILE_TITLE";
            public static readonly string UPLOAD_TITLE = "FILE_PICKER.UPLOAD_TITLE";
            public static readonly string SELECT_ESIGNATURE_TITLE = "FILE_PICKER.SELECT_ESIGNATURE_TITLE";
            public static readonly string GOOGLEDRIVE = "FILE_PICKER.GOOGLEDRIVE";
            public static readonly string NO_VALID_FILE = "FILE_PICKER.NO_VALID_FILE";
        }

        /// <summary>
        /// Calendar has ten direct keys plus three nested groups. LOCATION and NOTES occur both
        /// directly and under SUBTITLE, giving distinct values such as "Calendar.LOCATION" and
        /// "Calendar.SUBTITLE.LOCATION".
        /// </summary>
        public class Calendar
        {
            public static readonly string ADDITIONAL_TITLE = "Calendar.ADDITIONAL_TITLE";
            public static readonly string DECLINE = "Calendar.DECLINE";
            public static readonly string ATTENDEES = "Calendar.ATTENDEES";
            public static readonly string TITLE = "Calendar.TITLE";
            public static readonly string EVENT_ATTACHMENT = "Calendar.EVENT_ATTACHMENT";
            public static readonly string MAYBE = "Calendar.MAYBE";
            public static readonly string NOTES = "Calendar.NOTES";
            public static readonly string ACCEPT = "Calendar.ACCEPT";
            public static readonly string TO = "Calendar.TO";
            public static readonly string LOCATION = "Calendar.LOCATION";

            /// <summary>
            /// JOIN_MEETING_TEXT pairs a generic TEXT key with three service-specific keys, all
            /// under "Calendar.JOIN_MEETING_TEXT.". The service is encoded only as a field name, so
            /// another service would need its own field and matching string.
            /// </summary>
            public class JOIN_MEETING_TEXT
            {
                public static readonly string TEXT = "Calendar.JOIN_MEETING_TEXT.TEXT";
                public static readonly string WEBEX = "Calendar.JOIN_MEETING_TEXT.WEBEX";
                public static readonly string ZOOM = "Calendar.JOIN_MEETING_TEXT.ZOOM";
                public static readonly string GOTOMEETING = "Calendar.JOIN_MEETING_TEXT.GOTOMEETING";
            }

            /// <summary>
            /// A group with a single key still adds its own segment, so MONTH becomes
            /// "Calendar.TIME.MONTH", not "Calendar.MONTH".
            /// </summary>
            public class TIME
            {
                public static readonly string MONTH = "Calendar.TIME.MONTH";
            }

            public class SUBTITLE
            {
                /// <summary>
                /// ATTENDEE here is singular while the direct Calendar key is ATTENDEES, so the two
                /// strings differ in that letter as well as in the SUBTITLE segment.
                /// </summary>
                public static readonly string ATTENDEE = "Calendar.SUBTITLE.ATTENDEE";
                public static readonly string LOCATION = "Calendar.SUBTITLE.LOCATION";
                public static readonly string NOTES = "Calendar.SUBTITLE.NOTES";
            }
        }

        /// <summary>
        /// Common is a top-level group with a single key, "Common.DISABLED".
        /// </summary>
        public class Common
        {
            public static readonly string DISABLED = "Common.DISABLED";
        }

        /// <summary>
        /// InternetConnectionCheck mixes lower-case fields (title, message, discovery) with
        /// upper-case ones, and each string repeats its field's case exactly.
        /// </summary>
        public class InternetConnectionCheck
        {
            /// <summary>
            /// The value keeps the lower case, so under an ordinal comparison it does not equal
            /// "InternetConnectionCheck.TITLE". Matching the field name's case letter for letter is
            /// what keeps the path rule exact.
            /// </summary>
            public static readonly string title = "InternetConnectionCheck.title";
            public static readonly string HEADER_BAR_TEXT = "InternetConnectionCheck.HEADER_BAR_TEXT";
            /// <summary>
            /// RECONNECT and RECONNECTING are separate keys, and neither string is a prefix-derived
            /// form of the other at lookup time; each stands on its own.
            /// </summary>
            public static readonly string RECONNECT = "InternetConnectionCheck.RECONNECT";
            public static readonly string message = "InternetConnectionCheck.message";
            public static readonly string RECONNECTING = "InternetConnectionCheck.RECONNECTING";
            public static readonly string discovery = "InternetConnectionCheck.discovery";
        }

        /// <summary>
        /// SetPassword has 15 keys. CONFIRM_PASSWORD and CANCEL also exist under Login, and the
        /// prefix keeps them apart: "SetPassword.CANCEL" versus "Login.CANCEL".
        /// </summary>
        public class SetPassword
        {
            public static readonly string CONFIRM_PASSWORD = "SetPassword.CONFIRM_PASSWORD";
            public static readonly string ERROR_OCCURED = "SetPassword.ERROR_OCCURED";
            public static readonly string SET_INSTRUCTION = "SetPassword.SET_INSTRUCTION";
            public static readonly string PRIVACY_POLICY = "SetPassword.PRIVACY_POLICY";
            public static readonly string REQUEST_EXPIRED = "SetPassword.REQUEST_EXPIRED";
            public static readonly string SUBMIT_PASSWORD = "SetPassword.SUBMIT_PASSWORD";
            public static readonly string NEW_PASSWORD = "SetPassword.NEW_PASSWORD";
            public static readonly string PASSWORD_MISMATCH = "SetPassword.PASSWORD_MISMATCH";
            public static readonly string RESET_COMPLETE_TITLE = "SetPassword.RESET_COMPLETE_TITLE";
            public static readonly string RESET_COMPLETE_MESSAGE = "SetPassword.RESET_COMPLETE_MESSAGE";
            public static readonly string PASSWORD_EMPTY = "SetPassword.PASSWORD_EMPTY";
            public static readonly string CANCEL = "SetPassword.CANCEL";
            public static readonly string SET_PASSWORD = "SetPassword.SET_PASSWORD";
            /// <summary>
            /// RE_PRIVACY_POLICY and PRIVACY_POLICY are two distinct strings; the RE_ prefix
            /// belongs to the field name, not to a nested group.
            /// </summary>
            public static readonly string RE_PRIVACY_POLICY = "SetPassword.RE_PRIVACY_POLICY";
            public static readonly string INVALID_TOKEN_ERROR = "SetPassword.INVALID_TOKEN_ERROR";
        }

        public partial class Login
        {
            /// <summary>
            /// Login is the largest group, with 84 direct keys and many nested groups whose values
            /// begin "Login.&lt;group&gt;.". The declaration is partial, so its members may be
            /// split across declarations. The SECURE_EMAIL_LOGIN_DISCOVERY key and its _TITLE,
            /// _CONTENT, _SINGLE_PORTAL_TITLE and _SINGLE_PORTAL_CONTENT forms are five unrelated
            /// strings scattered through the list.
            /// </summary>
            public static readonly string SECURE_EMAIL_LOGIN_DISCOVERY = "Login.SECURE_EMAIL_LOGIN_DISCOVERY";
            public static readonly string SECURE_EMAIL_LOGIN_DISCOVERY_SINGLE_PORTAL_TITLE = "Login.SECURE_EMAIL_LOGIN_DISCOVERY_SINGLE_PORTAL_TITLE";
            public static readonly string SECURE_CHECK = "Login.SECURE_CHECK";
            public static readonly string SIGN_IN = "Login.SIGN_IN";
            public static readonly string LAST_NAME = "Login.LAST_NAME";
            public static readonly string SECURE_DETAIL = "Login.SECURE_DETAIL";
            public static readonly string TERMS = "Login.TERMS";
            public static readonly string PORTAL_LOADING = "Login.PORTAL_LOADING";
            /// <summary>
            /// Keys starting REGISTERATION and keys starting REGISTER are different strings. Each
            /// literal repeats its own field name exactly, so callers must use the field as
            /// spelled.
            /// </summary>
            public static readonly string REGISTERATION = "Login.REGISTERATION";
            /// <summary>
            /// Seven password-recovery keys share the FORGOT or FORGOT_PASSWORD stem here and
            /// further down, including FORGOT_YOUR_PASSWORD and SSO_FORGOT_PASSWORD_MESSAGE. Each
            /// is a flat key, with underscores inside one segment rather than dots.
            /// </summary>
            public static readonly string FORGOT_PASSWORD_LONG = "Login.FORGOT_PASSWORD_LONG";
            public static readonly string REGISTER_DETAIL_SUBTITLE = "Login.REGISTER_DETAIL_SUBTITLE";
            public static readonly string MAINTENANCE_MESSAGE = "Login.MAINTENANCE_MESSAGE";
            /// <summary>
            /// SELECT_SSO, SELECT_SSO_NOTE, SSO_TITLE, SSO_NOTE_DETAIL, NOTE and NOTE_DETAIL are
            /// six independent keys. The nested SSO_NOT_FOUND group adds its own values under
            /// "Login.SSO_NOT_FOUND.".
            /// </summary>
            public static readonly string SELECT_SSO_NOTE = "Login.SELECT_SSO_NOTE";
            public static readonly string NOTE_DETAIL = "Login.NOTE_DETAIL";
            public static readonly string FORGOT_PASSWORD_COMPLETE_REGISTRATION = "Login.FORGOT_PASSWORD_COMPLETE_REGISTRATION";
            public static readonly string BOOKMARK = "Login.BOOKMARK";
            public static readonly string REGISTER_DETAIL = "Login.REGISTER_DETAIL";
            public static readonly string SSO_TITLE = "Login.SSO_TITLE";
            public static readonly string SECURE_EMAIL_LOGIN_DISCOVERY_TITLE = "Login.SECURE_EMAIL_LOGIN_DISCOVERY_TITLE";
            public static readonly string HELP = "Login.HELP";
            public static readonly string CONTINUE_BACK_TO_LOGIN = "Login.CONTINUE_BACK_TO_LOGIN";
            public static readonly string LOGO_TEXT = "Login.LOGO_TEXT";
            public static readonly string CRA_RECIPIENT_HELP = "Login.CRA_RECIPIENT_HELP";
            public static readonly string FORGOT_PASSWORD_START_REGISTRATION = "Login.FORGOT_PASSWORD_START_REGISTRATION";
            public static readonly string BACK_TO_LOGIN = "Login.BACK_TO_LOGIN";
            public static readonly string READ_AND_AGREE = "Login.READ_AND_AGREE";
            public static readonly string LANGUAGE = "Login.LANGUAGE";
            public static readonly string COMPANY = "Login.COMPANY";
            public static readonly string REGISTERATION_COMPLETE_TITLE = "Login.REGISTERATION_COMPLETE_TITLE";
            public static readonly string FORGOT_PASSWORD = "Login.FORGOT_PASSWORD";
            public static readonly string LITE_ACCESSIBLE = "Login.LITE_ACCESSIBLE";
            public static readonly string EMAIL_HINT = "Login.EMAIL_HINT";
            public static readonly string LOGOUT = "Login.LOGOUT";
            public static readonly string POWERED_BY = "Login.POWERED_BY";
            public static readonly string FORGOT_YOUR_PASSWORD = "Login.FORGOT_YOUR_PASSWORD";
            /// <summary>
            /// CERTLEVEL_LABEL and CERTLEVEL are separate flat keys. The per-status texts live in
            /// the nested STATUSLEVEL group, whose values carry an extra segment.
            /// </summary>
            public static readonly string CERTLEVEL_LABEL = "Login.CERTLEVEL_LABEL";
            /// <summary>
            /// The numbered suffixes are literal parts of the field and string. There is no
            /// _AFTER_1, so the keys run REGISTER_DETAIL, REGISTER_DETAIL_AFTER,
            /// REGISTER_DETAIL_AFTER_2 and REGISTER_DETAIL_AFTER_3.
            /// </summary>
            public static readonly string REGISTER_DETAIL_AFTER_2 = "Login.REGISTER_DETAIL_AFTER_2";
            public static readonly string REGISTER_DETAIL_AFTER_3 = "Login.REGISTER_DETAIL_AFTER_3";
            public static readonly string TRACK = "Login.TRACK";
            public static readonly string KEEP_LOGIN = "Login.KEEP_LOGIN";
            /// <summary>
            /// UACCESS_DETAIL, UACCESS_DETAIL_IOS and CONSUMER_LOGIN.UACCESS_DETAIL give three
            /// strings: "Login.UACCESS_DETAIL", "Login.UACCESS_DETAIL_IOS" and
            /// "Login.CONSUMER_LOGIN.UACCESS_DETAIL".
            /// </summary>
            public static readonly string UACCESS_DETAIL = "Login.UACCESS_DETAIL";
            public static readonly string REGISTERATION_COMPLETE_MESSAGE_EMAIL = "Login.REGISTERATION_COMPLETE_MESSAGE_EMAIL";
            public static readonly string FIRST_NAME = "Login.FIRST_NAME";
            public static readonly string EMAIL_INSTRUCTIONS = "Login.EMAIL_INSTRUCTIONS";
            public static readonly string SSO_FORGOT_PASSWORD_MESSAGE = "Login.SSO_FORGOT_PASSWORD_MESSAGE";
            public static readonly string SECURITY_VALIDATION = "Login.SECURITY_VALIDATION";
            public static readonly string PASSWORD_INSTRUCTION = "Login.PASSWORD_INSTRUCTION";
            public static readonly string PASSWORD = "Login.PASSWORD";
            public static readonly string REGISTER = "Login.REGISTER";
            public static readonly string TRACK_DETAIL = "Login.TRACK_DETAIL";
            public static readonly string UACCESS = "Login.UACCESS";
            public static readonly string CONFIRM_PASSWORD = "Login.CONFIRM_PASSWORD";
            public static readonly string UACCESS_DETAIL_IOS = "Login.UACCESS_DETAIL_IOS";
            public static readonly string GOGREEN_DETAIL = "Login.GOGREEN_DETAIL";
            public static readonly string LOGIN_LOADING = "Login.LOGIN_LOADING";
            public static readonly string EMAIL_ADDRESS = "Login.EMAIL_ADDRESS";
            public static readonly string HAS_ACCOUNT = "Login.HAS_ACCOUNT";
            /// <summary>
            /// FORGET_ME, REMEMBER_ME and KEEP_LOGIN are three separate keys; none is derived from
            /// another.
            /// </summary>
            public static readonly string FORGET_ME = "Login.FORGET_ME";
            public static readonly string SECURE_EMAIL_LOGIN_DISCOVERY_SINGLE_PORTAL_CONTENT = "Login.SECURE_EMAIL_LOGIN_DISCOVERY_SINGLE_PORTAL_CONTENT";
            public static readonly string PASSWORD_HINT = "Login.PASSWORD_HINT";
            public static readonly string SECURE_EMAIL_LOGIN_DISCOVERY_CONTENT = "Login.SECURE_EMAIL_LOGIN_DISCOVERY_CONTENT";
            public static readonly string SENDER_HELP = "Login.SENDER_HELP";
            public static readonly string SUBMIT = "Login.SUBMIT";
            public static readonly string SELECT_SSO = "Login.SELECT_SSO";
            public static readonly string REMEMBER_ME = "Login.REMEMBER_ME";
            /// <summary>
            /// SECURE, SECURE_CHECK, SECURE_DETAIL, SECURE_LOGIN and SECURE_EMAIL_LOGIN are all
            /// distinct flat keys. Their similar prefixes carry no grouping in the string beyond
            /// "Login.".
            /// </summary>
            public static readonly string SECURE = "Login.SECURE";
            public static readonly string RECIPIENT_HELP = "Login.RECIPIENT_HELP";
            public static readonly string SECURE_LOGIN = "Login.SECURE_LOGIN";
            public static readonly string SECURE_EMAIL_LOGIN = "Login.SECURE_EMAIL_LOGIN";
            public static readonly string GOGREEN = "Login.GOGREEN";
            public static readonly string CERTLEVEL = "Login.CERTLEVEL";
            public static readonly string LOGIN = "Login.LOGIN";
            public static readonly string NEW_USER_REGISTER = "Login.NEW_USER_REGISTER";
            public static readonly string REMOVE_AUTHENTICATION = "Login.REMOVE_AUTHENTICATION";
            /// <summary>
            /// SUSPENDED_MESSAGE is a single key, "Login.SUSPENDED_MESSAGE", whereas
            /// SUSPENDED_MESSAGE_SELECT and SUSPENDED_MODE below are nested groups that each yield
            /// CONTENT/TITLE or MESSAGE/TITLE strings.
            /// </summary>
            public static readonly string SUSPENDED_MESSAGE = "Login.SUSPENDED_MESSAGE";
            public static readonly string NEED_ACCOUNT = "Login.NEED_ACCOUNT";
            public static readonly string CANCEL = "Login.CANCEL";
            public static readonly string SSO_NOTE_DETAIL = "Login.SSO_NOTE_DETAIL";
            public static readonly string EMAIL_ADDRESS_DISCOVERY = "Login.EMAIL_ADDRESS_DISCOVERY";
            public static readonly string REGISTER_DETAIL_AFTER = "Login.REGISTER_DETAIL_AFTER";
            public static readonly string NOTE = "Login.NOTE";
            /// <summary>
            /// MAINTENANCE_MESSAGE_SELECT is a field here, one key, while SUSPENDED_MESSAGE_SELECT
            /// is a class with CONTENT and TITLE. Code written for one shape won't compile against
            /// the other.
            /// </summary>
            public static readonly string MAINTENANCE_MESSAGE_SELECT = "Login.MAINTENANCE_MESSAGE_SELECT";
            public static readonly string VERSION = "Login.VERSION";
            public static readonly string FORGOT_PASSWORD_EMAIL_EMPTY = "Login.FORGOT_PASSWORD_EMAIL_EMPTY";

            /// <summary>
            /// TOOLTIPS holds two keys under "Login.TOOLTIPS.", both starting NEW_USER_ within the
            /// field name.
            /// </summary>
            public class TOOLTIPS
            {
                public static readonly string NEW_USER_CLOSE_PORTAL = "Login.TOOLTIPS.NEW_USER_CLOSE_PORTAL";
                public static readonly string NEW_USER_CONSUMER_MODE = "Login.TOOLTIPS.NEW_USER_CONSUMER_MODE";
            }

            /// <summary>
            /// Each sign-in provider is a field whose string is "Login.USER_AUTH." plus the field
            /// name. Supporting another provider means adding a field with a matching literal.
            /// </summary>
            public class USER_AUTH
            {
                public static readonly string GSUITE = "Login.USER_AUTH.GSUITE";
                public static readonly string FACEBOOK = "Login.USER_AUTH.FACEBOOK";
                public static readonly string O365 = "Login.USER_AUTH.O365";
            }

            /// <summary>
            /// SSO_NOT_FOUND, CLOSE_PORTAL_REGISTRATION and BEFORE_REGISTERATION_ERROR all use the
            /// leaf set CANCEL, MESSAGE, CONFIRM and TITLE, and differ only in the middle segment.
            /// For example, "Login.SSO_NOT_FOUND.CANCEL" is not "Login.CANCEL".
            /// </summary>
            public class SSO_NOT_FOUND
            {
                public static readonly string CANCEL = "Login.SSO_NOT_FOUND.CANCEL";
                public static readonly string MESSAGE = "Login.SSO_NOT_FOUND.MESSAGE";
                public static readonly string CONFIRM = "Login.SSO_NOT_FOUND.CONFIRM";
                public static readonly string TITLE = "Login.SSO_NOT_FOUND.TITLE";
            }

            /// <summary>
            /// The seven PASSWORD_MANAGEMENT strings hold no limit values themselves. LENGTH,
            /// MIN_LENGTH and MAX_LENGTH are just three separate keys under
            /// "Login.PASSWORD_MANAGEMENT.".
            /// </summary>
            public class PASSWORD_MANAGEMENT
            {
                public static readonly string MIN_LENGTH = "Login.PASSWORD_MANAGEMENT.MIN_LENGTH";
                public static readonly string UPPER = "Login.PASSWORD_MANAGEMENT.UPPER";
                public static readonly string SYMBOL = "Login.PASSWORD_MANAGEMENT.SYMBOL";
                public static readonly string TITLE = "Login.PASSWORD_MANAGEMENT.TITLE";
                public static readonly string NUMBER = "Login.PASSWORD_MANAGEMENT.NUMBER";
                public static readonly string LENGTH = "Login.PASSWORD_MANAGEMENT.LENGTH";
                public static readonly string MAX_LENGTH = "Login.PASSWORD_MANAGEMENT.MAX_LENGTH";
            }

            /// <summary>
            /// LOGIN_VIEW holds three _TITLE/_CONTENT pairs. Its values repeat LOGIN in two cases,
            /// "Login.LOGIN_VIEW.", since the class path and group name are both copied verbatim.
            /// </summary>
            public class LOGIN_VIEW
            {
                public static readonly string EMPTY_PASSWORD_CONTENT = "Login.LOGIN_VIEW.EMPTY_PASSWORD_CONTENT";
                public static readonly string EMPTY_PASSWORD_TITLE = "Login.LOGIN_VIEW.EMPTY_PASSWORD_TITLE";
                public static readonly string EMPTY_EMAIL_CONTENT = "Login.LOGIN_VIEW.EMPTY_EMAIL_CONTENT";
                public static readonly string EMPTY_EMAIL_TITLE = "Login.LOGIN_VIEW.EMPTY_EMAIL_TITLE";
                public static readonly string INCORRET_EMAIL_CONTENT = "Login.LOGIN_VIEW.INCORRET_EMAIL_CONTENT";
                public static readonly string INCORRET_EMAIL_TITLE = "Login.LOGIN_VIEW.INCORRET_EMAIL_TITLE";
            }

            /// <summary>
            /// Although the class name ends in TITLE, it holds three variant keys, for example
            /// "Login.REGISTRATION_WELCOME_TITLE.CONSUMER_MODE".
            /// </summary>
            public class REGISTRATION_WELCOME_TITLE
            {
                public static readonly string CLOSE_PORTAL = "Login.REGISTRATION_WELCOME_TITLE.CLOSE_PORTAL";
                public static readonly string QUICKBOOKS = "Login.REGISTRATION_WELCOME_TITLE.QUICKBOOKS";
                public static readonly string CONSUMER_MODE = "Login.REGISTRATION_WELCOME_TITLE.CONSUMER_MODE";
            }

            /// <summary>
            /// SUSPENDED_MODE, MAINTENANCE_MODE and PORTAL_SETTINGS_ERROR each hold a MESSAGE/TITLE
            /// pair that differs only by the group segment.
            /// </summary>
            public class SUSPENDED_MODE
            {
                public static readonly string MESSAGE = "Login.SUSPENDED_MODE.MESSAGE";
                public static readonly string TITLE = "Login.SUSPENDED_MODE.TITLE";
            }

            /// <summary>
            /// ALIAS_CONFIRMATION has 18 keys. Title and body pairs are told apart by prefix:
            /// TITLE/DESCRIPTION, SUCCESS_TITLE/SUCCESS_DESCRIPTION,
            /// NOT_EXIST_TITLE/NOT_EXIST_DESCRIPTION, and
            /// UNABLE_TO_READD_ALIAS_TITLE/UNABLE_TO_READD_ALIAS_BODY, whose second key ends in
            /// BODY rather than DESCRIPTION.
            /// </summary>
            public class ALIAS_CONFIRMATION
            {
                public static readonly string SUCCESS_TITLE = "Login.ALIAS_CONFIRMATION.SUCCESS_TITLE";
                public static readonly string NOT_EXIST_TITLE = "Login.ALIAS_CONFIRMATION.NOT_EXIST_TITLE";
                public static readonly string DESCRIPTION = "Login.ALIAS_CONFIRMATION.DESCRIPTION";
                public static readonly string TITLE = "Login.ALIAS_CONFIRMATION.TITLE";
                public static readonly string UNABLE_TO_READD_ALIAS_BODY = "Login.ALIAS_CONFIRMATION.UNABLE_TO_READD_ALIAS_BODY";
                /// <summary>
                /// TO_CANCEL and TO_LOGIN are separate from the CANCEL and CONFIRM keys in this
                /// same group; all four resolve to different strings.
                /// </summary>
                public static readonly string TO_CANCEL = "Login.ALIAS_CONFIRMATION.TO_CANCEL";
                public static readonly string ALIAS_PASSWORD_LABEL = "Login.ALIAS_CONFIRMATION.ALIAS_PASSWORD_LABEL";
                public static readonly string CONFIRM = "Login.ALIAS_CONFIRMATION.CONFIRM";
                public static readonly string ALIAS_PASSWORD_PLACEHOLDER = "Login.ALIAS_CONFIRMATION.ALIAS_PASSWORD_PLACEHOLDER";
                public static readonly string TO_LOGIN = "Login.ALIAS_CONFIRMATION.TO_LOGIN";
                /// <summary>
                /// This key differs from Login.FORGOT_PASSWORD_EMAIL_EMPTY: it is
                /// "Login.ALIAS_CONFIRMATION.PASSWORD_EMAIL_EMPTY", with no FORGOT_ prefix.
                /// </summary>
                public static readonly string PASSWORD_EMAIL_EMPTY = "Login.ALIAS_CONFIRMATION.PASSWORD_EMAIL_EMPTY";
                public static readonly string NOT_EXIST_DESCRIPTION = "Login.ALIAS_CONFIRMATION.NOT_EXIST_DESCRIPTION";
                public static readonly string UNABLE_TO_READD_ALIAS_TITLE = "Login.ALIAS_CONFIRMATION.UNABLE_TO_READD_ALIAS_TITLE";
                public static readonly string CANCEL = "Login.ALIAS_CONFIRMATION.CANCEL";
                public static readonly string SUCCESS_DESCRIPTION = "Login.ALIAS_CONFIRMATION.SUCCESS_DESCRIPTION";
                public static readonly string MASTER_EMAIL_LABEL = "Login.ALIAS_CONFIRMATION.MASTER_EMAIL_LABEL";
                public static readonly string ENTER_PASSWORD_AND_CLICK = "Login.ALIAS_CONFIRMATION.ENTER_PASSWORD_AND_CLICK";
                public static readonly string ALIAS_EMAIL_LABEL = "Login.ALIAS_CONFIRMATION.ALIAS_EMAIL_LABEL";
            }

            /// <summary>
            /// ADD_ALIAS and EXIST_ALIAS share the leaves TITLE, HINT, CONFIRM, MASTER and EMAIL,
            /// with values split by the group segment. ADD_ALIAS adds INCORRECT_EMAIL and
            /// CANNOT_EMPTY, while EXIST_ALIAS adds DESCRIPTION, CANCEL and PASSWORD.
            /// </summary>
            public class ADD_ALIAS
            {
                public static readonly string TITLE = "Login.ADD_ALIAS.TITLE";
                public static readonly string INCORRECT_EMAIL = "Login.ADD_ALIAS.INCORRECT_EMAIL";
                public static readonly string HINT = "Login.ADD_ALIAS.HINT";
                public static readonly string CONFIRM = "Login.ADD_ALIAS.CONFIRM";
                public static readonly string MASTER = "Login.ADD_ALIAS.MASTER";
                public static readonly string CANNOT_EMPTY = "Login.ADD_ALIAS.CANNOT_EMPTY";
                public static readonly string EMAIL = "Login.ADD_ALIAS.EMAIL";
            }

            public class EXIST_ALIAS
            {
                public static readonly string DESCRIPTION = "Login.EXIST_ALIAS.DESCRIPTION";
                public static readonly string HINT = "Login.EXIST_ALIAS.HINT";
                public static readonly string TITLE = "Login.EXIST_ALIAS.TITLE";
                public static readonly string CONFIRM = "Login.EXIST_ALIAS.CONFIRM";
                public static readonly string MASTER = "Login.EXIST_ALIAS.MASTER";
                public static readonly string CANCEL = "Login.EXIST_ALIAS.CANCEL";
                public static readonly string PASSWORD = "Login.EXIST_ALIAS.PASSWORD";
                public static readonly string EMAIL = "Login.EXIST_ALIAS.EMAIL";
            }

            /// <summary>
            /// This group gives "Login.SUSPENDED_MESSAGE_SELECT.CONTENT" and ".TITLE". Its name
            /// extends the flat key Login.SUSPENDED_MESSAGE, but the two are unrelated strings.
            /// </summary>
            public class SUSPENDED_MESSAGE_SELECT
            {
                public static readonly string CONTENT = "Login.SUSPENDED_MESSAGE_SELECT.CONTENT";
                public static readonly string TITLE = "Login.SUSPENDED_MESSAGE_SELECT.TITLE";
            }

            /// <summary>
            /// ERROR declares no string of its own, only a nested group, so its keys have four
            /// segments, for example "Login.ERROR.USER_NOT_FOUND_IN_SERVICE.TITLE".
            /// </summary>
            public class ERROR
            {
                public class USER_NOT_FOUND_IN_SERVICE
                {
                    public static readonly string CONTENT = "Login.ERROR.USER_NOT_FOUND_IN_SERVICE.CONTENT";
                    public static readonly string TITLE = "Login.ERROR.USER_NOT_FOUND_IN_SERVICE.TITLE";
                }
            }

            public class CLOSE_PORTAL_REGISTRATION
            {
                public static readonly string CANCEL = "Login.CLOSE_PORTAL_REGISTRATION.CANCEL";
                public static readonly string MESSAGE = "Login.CLOSE_PORTAL_REGISTRATION.MESSAGE";
                public static readonly string CONFIRM = "Login.CLOSE_PORTAL_REGISTRATION.CONFIRM";
                public static readonly string TITLE = "Login.CLOSE_PORTAL_REGISTRATION.TITLE";
            }

            /// <summary>
            /// The segment in these values copies the class name exactly as written, so
            /// BEFORE_REGISTERATION_ERROR appears unchanged in all four strings.
            /// </summary>
            public class BEFORE_REGISTERATION_ERROR
            {
                public static readonly string CANCEL = "Login.BEFORE_REGISTERATION_ERROR.CANCEL";
                public static readonly string MESSAGE = "Login.BEFORE_REGISTERATION_ERROR.MESSAGE";
                public static readonly string CONFIRM = "Login.BEFORE_REGISTERATION_ERROR.CONFIRM";
                public static readonly string TITLE = "Login.BEFORE_REGISTERATION_ERROR.TITLE";
            }

            /// <summary>
            /// These two keys are separate from the incorrect-email keys in LOGIN_VIEW and
            /// ADD_ALIAS; each group carries its own strings.
            /// </summary>
            public class INCORRECT_EMAIL_POPUP
            {
                public static readonly string MESSAGE = "Login.INCORRECT_EMAIL_POPUP.MESSAGE";
                public static readonly string TITLE = "Login.INCORRECT_EMAIL_POPUP.TITLE";
            }

            /// <summary>
            /// CONSUMER_LOGIN repeats the leaf names of nine direct Login keys, such as SECURE and
            /// TRACK_DETAIL, but its values add the segment, for example
            /// "Login.CONSUMER_LOGIN.SECURE". Inside this class an unqualified SECURE binds to this
            /// field, not to Login.SECURE.
            /// </summary>
            public class CONSUMER_LOGIN
            {
                public static readonly string UACCESS_DETAIL = "Login.CONSUMER_LOGIN.UACCESS_DETAIL";
                public static readonly string SECURE = "Login.CONSUMER_LOGIN.SECURE";
                public static readonly string TRACK = "Login.CONSUMER_LOGIN.TRACK";
                public static readonly string TRACK_DETAIL = "Login.CONSUMER_LOGIN.TRACK_DETAIL";
                public static readonly string GOGREEN = "Login.CONSUMER_LOGIN.GOGREEN";
                public static readonly string UACCESS = "Login.CONSUMER_LOGIN.UACCESS";
                public static readonly string GOGREEN_DETAIL = "Login.CONSUMER_LOGIN.GOGREEN_DETAIL";
                public static readonly string SECURE_DETAIL = "Login.CONSUMER_LOGIN.SECURE_DETAIL";
                public static readonly string UACCESS_DETAIL_IOS = "Login.CONSUMER_LOGIN.UACCESS_DETAIL_IOS";
            }

            public class MAINTENANCE_MODE
            {
                public static readonly string MESSAGE = "Login.MAINTENANCE_MODE.MESSAGE";
                public static readonly string TITLE = "Login.MAINTENANCE_MODE.TITLE";
            }

            /// <summary>
            /// STATUSLEVEL uses PascalCase field names, and the values keep that case after the
            /// upper-case segments, for example "Login.STATUSLEVEL.TrialActive".
            /// </summary>
            public class STATUSLEVEL
            {
                public static readonly string TrialActive = "Login.STATUSLEVEL.TrialActive";
                public static readonly string BlockedAccount = "Login.STATUSLEVEL.BlockedAccount";
                public static readonly string AccountSuspended = "Login.STATUSLEVEL.AccountSuspended";
                public static readonly string AccountCancelled = "Login.STATUSLEVEL.AccountCancelled";
                public static readonly string Provisioning = "Login.STATUSLEVEL.Provisioning";
                public static readonly string TrialExpired = "Login.STATUSLEVEL.TrialExpired";
                public static readonly string CertifiedSecure = "Login.STATUSLEVEL.CertifiedSecure";
                public static readonly string DemoAccount = "Login.STATUSLEVEL.DemoAccount";
            }

            public class PORTAL_SETTINGS_ERROR
            {
                public static readonly string MESSAGE = "Login.PORTAL_SETTINGS_ERROR.MESSAGE";
                public static readonly string TITLE = "Login.PORTAL_SETTINGS_ERROR.TITLE";
            }

            public class PASSWORD_EXPIRED
            {
                public static readonly string MESSAGE = "Login.PASSWORD_EXPIRED.MESSAGE";
                /// <summary>
                /// The button key here is CONFIRM_BTN, not the CONFIRM leaf used by other groups,
                /// so code expecting PASSWORD_EXPIRED.CONFIRM will not compile.
                /// </summary>
                public static readonly string CONFIRM_BTN = "Login.PASSWORD_EXPIRED.CONFIRM_BTN";
                public static readonly string TITLE = "Login.PASSWORD_EXPIRED.TITLE";
            }

            public partial class INVITATION
            {
                /// <summary>
                /// INVITATION is partial and holds two keys here. Inside it, the simple name ERROR
                /// binds to the string field on the next line, not to the Login.ERROR class,
                /// because member lookup finds the nearer declaration first.
                /// </summary>
                public static readonly string ERROR_MESSAGE_REGISTERED = "Login.INVITATION.ERROR_MESSAGE_REGISTERED";
                public static readonly string ERROR = "Login.INVITATION.ERROR";

                public partial class INVITE
                {
                }
            }
        }
    }
}
