namespace torvelia.Client.ToolbarUi.Resources
{
    public partial class MelraRiaResourceKey
    {
        public partial class Login
        {
            public partial class INVITATION
            {
                public partial class INVITE
                {
                    public static readonly string TAG4 = "Login.INVITATION.INVITE.TAG4";

                    public static readonly string TAG0 = "Login.INVITATION.INVITE.TAG0";

                    public static readonly string TAG1 = "Login.INVITATION.INVITE.TAG1";

                    public static readonly string TAG2 = "Login.INVITATION.INVITE.TAG2";

                    public static readonly string TAG3 = "Login.INVITATION.INVITE.TAG3";

                    public static readonly string TITLE = "Login.INVITATION.INVITE.TITLE";

                    public static readonly string INVITE_HELP = "Login.INVITATION.INVITE.INVITE_HELP";

                    public static readonly string NOTE = "Login.INVITATION.INVITE.NOTE";

                    public static readonly string INVITE_BUTTON = "Login.INVITATION.INVITE.INVITE_BUTTON";

                    public static readonly string INPUT_HINT = "Login.INVITATION.INVITE.INPUT_HINT";

                    public static readonly string INPUT_TITLE = "Login.INVITATION.INVITE.INPUT_TITLE";
                }

                public class SUBMIT
                {
                    public static readonly string TITLE = "Login.INVITATION.SUBMIT.TITLE";

                    public static readonly string CHECK_HELP = "Login.INVITATION.SUBMIT.CHECK_HELP";

                    public static readonly string TAG1 = "Login.INVITATION.SUBMIT.TAG1";

                    public static readonly string TAG2 = "Login.INVITATION.SUBMIT.TAG2";

                    public static readonly string CHECK_BUTTON = "Login.INVITATION.SUBMIT.CHECK_BUTTON";

                    public static readonly string TAG3 = "Login.INVITATION.SUBMIT.TAG3";
                }
            }
        }

        public class Validation
        {
            public static readonly string INCORRECT_EMAIL = "Validation.INCORRECT_EMAIL";

            public static readonly string MUST_NOT_BE_EMPTY = "Validation.MUST_NOT_BE_EMPTY";
        }

        public class Page
        {
            public static readonly string OUTLOOK_STEP_1_DETAIL = "Page.OUTLOOK_STEP_1_DETAIL";

            public static readonly string DESKTOPAPP_INSTALLATION = "Page.DESKTOPAPP_INSTALLATION";

            public static readonly string DESKTOPAPP_STEP_2_DETAIL = "Page.DESKTOPAPP_STEP_2_DETAIL";

            public static readonly string OUTLOOK_STEP_4_TITLE = "Page.OUTLOOK_STEP_4_TITLE";

            public static readonly string OUTLOOK_STEP_3_TITLE = "Page.OUTLOOK_STEP_3_TITLE";

            public static readonly string DESKTOPAPP_STEP_3_DETAIL = "Page.DESKTOPAPP_STEP_3_DETAIL";

            public static readonly string DESKTOPAPP_EXPLAIN = "Page.DESKTOPAPP_EXPLAIN";

            public static readonly string OUTLOOK_INSTALLATION = "Page.OUTLOOK_INSTALLATION";

            public static readonly string DESKTOPAPP_STEP_1_DETAIL = "Page.DESKTOPAPP_STEP_1_DETAIL";

            public static readonly string DOWNLOAD_TOOLBAR = "Page.DOWNLOAD_TOOLBAR";

            public static readonly string DESKTOPAPP_STEP_1_TITLE = "Page.DESKTOPAPP_STEP_1_TITLE";

            public static readonly string DESKTOPAPP_STEP_2_TITLE = "Page.DESKTOPAPP_STEP_2_TITLE";

            public static readonly string OUTLOOK_STEP_2_DETAIL = "Page.OUTLOOK_STEP_2_DETAIL";

            public static readonly string ACTIVATE_WITH = "Page.ACTIVATE_WITH";

            public static readonly string DESKTOPAPP_MINIMUM_SYSTEM_REQUIREMENTS = "Page.DESKTOPAPP_MINIMUM_SYSTEM_REQUIREMENTS";

            public static readonly string OUTLOOK_ADDIN_NAME = "Page.OUTLOOK_ADDIN_NAME";

            public static readonly string DOWNLOAD_DESKTOPAPP = "Page.DOWNLOAD_DESKTOPAPP";

            public static readonly string DESKTOPAPP_REQUIRE_VERSION = "Page.DESKTOPAPP_REQUIRE_VERSION";

            public static readonly string ACTIVATE_WITH_EMAIL = "Page.ACTIVATE_WITH_EMAIL";

            public static readonly string OUTLOOK_EXPLAIN = "Page.OUTLOOK_EXPLAIN";

            public static readonly string DESKTOPAPP_STEP_3_TITLE = "Page.DESKTOPAPP_STEP_3_TITLE";

            public static readonly string DESKTOPAPP_STEP_4_DETAIL = "Page.DESKTOPAPP_STEP_4_DETAIL";

            public static readonly string OUTLOOK_STEP_2_TITLE = "Page.OUTLOOK_STEP_2_TITLE";

            public static readonly string OUTLOOK_MORE_INFO = "Page.OUTLOOK_MORE_INFO";

            public static readonly string OUTLOOK_STEP_1_TITLE = "Page.OUTLOOK_STEP_1_TITLE";

            public static readonly string DESKTOPAPP_STEP_4_TITLE = "Page.DESKTOPAPP_STEP_4_TITLE";

            public static readonly string OUTLOOK_REQUIRE_VERSION = "Page.OUTLOOK_REQUIRE_VERSION";

            public static readonly string OUTLOOK_TAGLINE = "Page.OUTLOOK_TAGLINE";

            public static readonly string OUTLOOK_STEP_4_DETAIL = "Page.OUTLOOK_STEP_4_DETAIL";

            public static readonly string OUTLOOK_MINIMUM_SYSTEM_REQUIREMENTS = "Page.OUTLOOK_MINIMUM_SYSTEM_REQUIREMENTS";

            public static readonly string OUTLOOK_STEP_3_DETAIL = "Page.OUTLOOK_STEP_3_DETAIL";
        }

        public class ModuleActionBar
        {
            public static readonly string OUTLOOK = "ModuleActionBar.OUTLOOK";

            public static readonly string OUTLOOKDRIVE = "ModuleActionBar.OUTLOOKDRIVE";

            public static readonly string GOOGLECALENDAR = "ModuleActionBar.GOOGLECALENDAR";

            public static readonly string SETTINGS = "ModuleActionBar.SETTINGS";

            public static readonly string CONTACTS = "ModuleActionBar.CONTACTS";

            public static readonly string TIMELINE = "ModuleActionBar.TIMELINE";

            public static readonly string ESIGNATURES = "ModuleActionBar.ESIGNATURES";

            public static readonly string SHAREPOINT = "ModuleActionBar.SHAREPOINT";

            public static readonly string OUTLOOKCALENDAR = "ModuleActionBar.OUTLOOKCALENDAR";

            public static readonly string APPLICATIONS = "ModuleActionBar.APPLICATIONS";

            public static readonly string ECAMPAIGN = "ModuleActionBar.ECAMPAIGN";

            public static readonly string GOOGLE = "ModuleActionBar.GOOGLE";

            public static readonly string SECURE_MESSAGES = "ModuleActionBar.SECURE_MESSAGES";

            public static readonly string CALENDAR = "ModuleActionBar.CALENDAR";

            public static readonly string SECURE_FILES = "ModuleActionBar.SECURE_FILES";

            public static readonly string GOOGLEDRIVE = "ModuleActionBar.GOOGLEDRIVE";
        }

        public class View
        {
            public static readonly string CONFIRM_PASSWORD = "View.CONFIRM_PASSWORD";

            public static readonly string RETRY = "View.RETRY";

            public static readonly string UNIQUE_PASSWORD = "View.UNIQUE_PASSWORD";

            public static readonly string HELP = "View.HELP";

            public static readonly string NAV_TITLE_VIEW_MESSAGE = "View.NAV_TITLE_VIEW_MESSAGE";

            public static readonly string NAV_TITLE_COMPOSE_MESSAGE = "View.NAV_TITLE_COMPOSE_MESSAGE";

            public static readonly string DISCARD = "View.DISCARD";

            public static readonly string LOADING_APPLICATION = "View.LOADING_APPLICATION";

            public static readonly string TRASH = "View.TRASH";

            public static readonly string PRO_USER = "View.PRO_USER";

            public static readonly string FOLDERS = "View.FOLDERS";

            public static readonly string FORGET_DEVICE = "View.FORGET_DEVICE";

            public static readonly string DRAFTS = "View.DRAFTS";

            public static readonly string SETTINGS = "View.SETTINGS";

            public static readonly string PUSH_SETTINGS = "View.PUSH_SETTINGS";

            public static readonly string CONFIRM = "View.CONFIRM";

            public static readonly string OUTLOOK_USER = "View.OUTLOOK_USER";

            public static readonly string REMOVE_AUTHENTICATION = "View.REMOVE_AUTHENTICATION";

            public static readonly string ACCOUNT_SETTINGS = "View.ACCOUNT_SETTINGS";

            public static readonly string PLATFORM = "View.PLATFORM";

            public static readonly string LOGGING_OUT_TEXT = "View.LOGGING_OUT_TEXT";

            public static readonly string ONLINE_HELP = "View.ONLINE_HELP";

            public static readonly string ACTIVITY = "View.ACTIVITY";

            public static readonly string REMOVE_AUTHENTICATION_CONFIRM = "View.REMOVE_AUTHENTICATION_CONFIRM";

            public static readonly string SECURE_FILES = "View.SECURE_FILES";

            public static readonly string ENTER_MEMBER_ID = "View.ENTER_MEMBER_ID";

            public static readonly string A = "View.A";

            public static readonly string NAV_TITLE_MESSAGES = "View.NAV_TITLE_MESSAGES";

            public static readonly string SECURE_FILE = "View.SECURE_FILE";

            public static readonly string ESIGN_DECLINE_OPTIONAL = "View.ESIGN_DECLINE_OPTIONAL";

            public static readonly string UNIVERSAL_ACCESS = "View.UNIVERSAL_ACCESS";

            public static readonly string CONFIRM_MEMBER_ID = "View.CONFIRM_MEMBER_ID";

            public static readonly string SECURE_USER = "View.SECURE_USER";

            public static readonly string ALL = "View.ALL";

            public static readonly string POWERED_BY = "View.POWERED_BY";

            public static readonly string FORGET_ME = "View.FORGET_ME";

            public static readonly string SENT_UPLOADED = "View.SENT_UPLOADED";

            public static readonly string VERSION_PREFIX = "View.VERSION_PREFIX";

            public static readonly string VERSION = "View.VERSION";

            public static readonly string LOGOUT = "View.LOGOUT";

            public static readonly string CANCEL = "View.CANCEL";

            public static readonly string OPTIONAL = "View.OPTIONAL";

            public static readonly string ENABLE_GMAIL_INLINE = "View.ENABLE_GMAIL_INLINE";

            public static readonly string GOOGLE_USER = "View.GOOGLE_USER";

            public static readonly string NEW_SECURE_MESSAGE = "View.NEW_SECURE_MESSAGE";

            public static readonly string ALL_MAIL = "View.ALL_MAIL";

            public static readonly string ARCHIVED = "View.ARCHIVED";

            public static readonly string RECEIVED = "View.RECEIVED";

            public static readonly string OK = "View.OK";

            public static readonly string RETURN_TO_LOGIN = "View.RETURN_TO_LOGIN";

            public static readonly string RETRIEVED = "View.RETRIEVED";

            public static readonly string SAVE_DRAFT = "View.SAVE_DRAFT";

            public static readonly string SEND = "View.SEND";

            public static readonly string INITIALIZING_APPLICATION = "View.INITIALIZING_APPLICATION";

            public static readonly string RELOAD = "View.RELOAD";

            public static readonly string GUEST_USER = "View.GUEST_USER";

            public static readonly string SECURE_EMAIL = "View.SECURE_EMAIL";

            public static readonly string SYSTEM_INBOX = "View.SYSTEM_INBOX";

            public static readonly string ENABLE_OFFICE365_INLINE = "View.ENABLE_OFFICE365_INLINE";

            public static readonly string SENT = "View.SENT";
        }

        public class Outlook
        {
            public static readonly string LOADING_ATTACHMENT = "Outlook.LOADING_ATTACHMENT";

            public static readonly string ONEDRIVE = "Outlook.ONEDRIVE";

            public static readonly string CONNECT = "Outlook.CONNECT";

            public static readonly string SHAREPOINT = "Outlook.SHAREPOINT";

            public class STATUS
            {
                public static readonly string OFFLINE = "Outlook.STATUS.OFFLINE";

                public static readonly string ONLINE = "Outlook.STATUS.ONLINE";
            }

            public class UNABLE_TO_CONNECT
            {
                public static readonly string MESSAGE = "Outlook.UNABLE_TO_CONNECT.MESSAGE";

                public static readonly string TITLE = "Outlook.UNABLE_TO_CONNECT.TITLE";
            }

            public class SP
            {
                public static readonly string ERROR_LOGIN = "Outlook.SP.ERROR_LOGIN";

                public static readonly string ERROR = "Outlook.SP.ERROR";
            }

            public class DISCONNECT
            {
                public static readonly string MESSAGE = "Outlook.DISCONNECT.MESSAGE";

                public static readonly string TITLE = "Outlook.DISCONNECT.TITLE";
            }

            public class UPLOAD_ERROR
            {
                public static readonly string MESSAGE = "Outlook.UPLOAD_ERROR.MESSAGE";

                public static readonly string TITLE = "Outlook.UPLOAD_ERROR.TITLE";
            }

            public class MOVE_MESSAGE
            {
                public static readonly string TITLE = "Outlook.MOVE_MESSAGE.TITLE";
            }

            public class DRIVE
            {
                public class ERROR
                {
                    public static readonly string UnknownError = "Outlook.DRIVE.ERROR.UnknownError";
                }
            }

            public class LOCK_CONTACT
            {
                public static readonly string TEXT = "Outlook.LOCK_CONTACT.TEXT";

                public static readonly string TITLE = "Outlook.LOCK_CONTACT.TITLE";
            }

            public class ACTION
            {
                public static readonly string REPLY_ALL = "Outlook.ACTION.REPLY_ALL";

                public static readonly string MOVE = "Outlook.ACTION.MOVE";

                public static readonly string PRINT = "Outlook.ACTION.PRINT";

                public static readonly string FORWARD = "Outlook.ACTION.FORWARD";

                public static readonly string REPLY = "Outlook.ACTION.REPLY";

                public static readonly string DELETE = "Outlook.ACTION.DELETE";
            }

            public class CALENDAR
            {
                public static readonly string PAST = "Outlook.CALENDAR.PAST";

                public static readonly string UPCOMING = "Outlook.CALENDAR.UPCOMING";

                public static readonly string TITLE = "Outlook.CALENDAR.TITLE";
            }

            public class TRASH
            {
                public static readonly string MESSAGE = "Outlook.TRASH.MESSAGE";

                public static readonly string TITLE = "Outlook.TRASH.TITLE";
            }

            public class LOCK_SUBJECT
            {
                public static readonly string TEXT = "Outlook.LOCK_SUBJECT.TEXT";

                public static readonly string TITLE = "Outlook.LOCK_SUBJECT.TITLE";
            }

            public class EMPTY
            {
                public static readonly string MESSAGE = "Outlook.EMPTY.MESSAGE";

                public static readonly string TITLE = "Outlook.EMPTY.TITLE";
            }

            public class DISCARD_SECURE_MESSAGE
            {
                public static readonly string CANCEL = "Outlook.DISCARD_SECURE_MESSAGE.CANCEL";

                public static readonly string TEXT = "Outlook.DISCARD_SECURE_MESSAGE.TEXT";

                public static readonly string OK = "Outlook.DISCARD_SECURE_MESSAGE.OK";

                public static readonly string TITLE = "Outlook.DISCARD_SECURE_MESSAGE.TITLE";
            }
        }

        public class Google
        {
            public static readonly string DRIVE = "Google.DRIVE";

            public static readonly string CONNECT = "Google.CONNECT";

            public class STATUS
            {
                public static readonly string OFFLINE = "Google.STATUS.OFFLINE";

                public static readonly string ONLINE = "Google.STATUS.ONLINE";
            }

            public class UNABLE_TO_CONNECT
            {
                public static readonly string MESSAGE = "Google.UNABLE_TO_CONNECT.MESSAGE";

                public static readonly string TITLE = "Google.UNABLE_TO_CONNECT.TITLE";
            }

            public class DISCONNECT
            {
                public static readonly string MESSAGE = "Google.DISCONNECT.MESSAGE";

                public static readonly string TITLE = "Google.DISCONNECT.TITLE";
            }

            public class DOWNLOAD_FAILED
            {
                public static readonly string MESSAGE = "Google.DOWNLOAD_FAILED.MESSAGE";

                public static readonly string TITLE = "Google.DOWNLOAD_FAILED.TITLE";
            }

            public class ACTION
            {
                public static readonly string REPLY_ALL = "Google.ACTION.REPLY_ALL";

                public static readonly string MOVE = "Google.ACTION.MOVE";

                public static readonly string PRINT = "Google.ACTION.PRINT";

                public static readonly string FORWARD = "Google.ACTION.FORWARD";

                public static readonly string REPLY = "Google.ACTION.REPLY";

                public static readonly string DELETE = "Google.ACTION.DELETE";
            }

            public class CALENDAR
            {
                public static readonly string PAST = "Google.CALENDAR.PAST";

                public static readonly string UPCOMING = "Google.CALENDAR.UPCOMING";

                public static readonly string TITLE = "Google.CALENDAR.TITLE";
            }

            public class TRASH
            {
                public static readonly string MESSAGE = "Google.TRASH.MESSAGE";

                public static readonly string TITLE = "Google.TRASH.TITLE";
            }
        }

        public partial class Pellemex
        {
        }
    }
}
