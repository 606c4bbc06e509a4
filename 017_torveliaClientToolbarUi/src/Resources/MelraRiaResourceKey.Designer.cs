namespace torvelia.Client.ToolbarUi.Resources {
    
    
    /// <summary>
    ///  A strongly-typed resource key lookup class
    /// </summary>
    public partial class MelraRiaResourceKey {
        public partial class ECAMPAIGN {
            public partial class CAMPAIGN_STATUS {
                public static readonly string Completed = "ECAMPAIGN.CAMPAIGN_STATUS.Completed";
                public static readonly string NotStarted = "ECAMPAIGN.CAMPAIGN_STATUS.NotStarted";
                public static readonly string Paused = "ECAMPAIGN.CAMPAIGN_STATUS.Paused";
                public static readonly string Failed = "ECAMPAIGN.CAMPAIGN_STATUS.Failed";
                public static readonly string Stopped = "ECAMPAIGN.CAMPAIGN_STATUS.Stopped";
                public static readonly string InProgress = "ECAMPAIGN.CAMPAIGN_STATUS.InProgress";
            }
            public class DISABLED {
                public DISABLED() {}
                
                public static readonly string MESSAGE = "ECAMPAIGN.DISABLED.MESSAGE";
                
                public static readonly string TITLE = "ECAMPAIGN.DISABLED.TITLE";
            }
            
            public class ATTACHMENTS_UPLOAD_INCOMPLETE_ERROR {
                public ATTACHMENTS_UPLOAD_INCOMPLETE_ERROR() {}
                
                public static readonly string MESSAGE = "ECAMPAIGN.ATTACHMENTS_UPLOAD_INCOMPLETE_ERROR.MESSAGE";
                
                public static readonly string TITLE = "ECAMPAIGN.ATTACHMENTS_UPLOAD_INCOMPLETE_ERROR.TITLE";
            }
            public class MANUAL {
                public MANUAL() {}
                public class CREATE {
                    public CREATE() {}
                    
                    public static readonly string SUB = "ECAMPAIGN.MANUAL.CREATE.SUB";
                    
                    public static readonly string TITLE = "ECAMPAIGN.MANUAL.CREATE.TITLE";
                    
                    public static readonly string USE_THIS = "ECAMPAIGN.MANUAL.CREATE.USE_THIS";
                    
                    public static readonly string GENERATE_BTN = "ECAMPAIGN.MANUAL.CREATE.GENERATE_BTN";
                    
                    public static readonly string START_BTN = "ECAMPAIGN.MANUAL.CREATE.START_BTN";
                    
                    public static readonly string USE_OWN = "ECAMPAIGN.MANUAL.CREATE.USE_OWN";
                }
                public class GENERATED {
                    public GENERATED() {}
                    
                    public static readonly string CP_TEXT = "ECAMPAIGN.MANUAL.GENERATED.CP_TEXT";
                    
                    public static readonly string CP_CLIPBOARD = "ECAMPAIGN.MANUAL.GENERATED.CP_CLIPBOARD";
                    
                    public static readonly string SUB = "ECAMPAIGN.MANUAL.GENERATED.SUB";
                    
                    public static readonly string CP_TITLE = "ECAMPAIGN.MANUAL.GENERATED.CP_TITLE";
                    
                    public static readonly string TITLE = "ECAMPAIGN.MANUAL.GENERATED.TITLE";
                }
                public class FORM {
                    public FORM() {}
                    
                    public static readonly string DESC_PH = "ECAMPAIGN.MANUAL.FORM.DESC_PH";
                    
                    public static readonly string NAME_PH = "ECAMPAIGN.MANUAL.FORM.NAME_PH";
                    
                    public static readonly string GENERATE_BTN = "ECAMPAIGN.MANUAL.FORM.GENERATE_BTN";
                    
                    public static readonly string SUB = "ECAMPAIGN.MANUAL.FORM.SUB";
                    
                    public static readonly string TITLE = "ECAMPAIGN.MANUAL.FORM.TITLE";
                }
            }
            public class CAMPAIGN_NAME_ERROR {
                public CAMPAIGN_NAME_ERROR() {}
                
                public static readonly string MESSAGE = "ECAMPAIGN.CAMPAIGN_NAME_ERROR.MESSAGE";
                
                public static readonly string TITLE = "ECAMPAIGN.CAMPAIGN_NAME_ERROR.TITLE";
            }
        }
        public class LabelList {
            public LabelList() {}
                
            public static readonly string ITEMS = "LabelList.ITEMS";
                
            public static readonly string DELETE = "LabelList.DELETE";
                
            public static readonly string VIEW = "LabelList.VIEW";
            public class DELETE_LABEL_POPUP {
                public DELETE_LABEL_POPUP() {}
                
                public static readonly string MESSAGE = "LabelList.DELETE_LABEL_POPUP.MESSAGE";
                
                public static readonly string CANCEL_TEXT = "LabelList.DELETE_LABEL_POPUP.CANCEL_TEXT";
                
                public static readonly string CONFIRM_TEXT = "LabelList.DELETE_LABEL_POPUP.CONFIRM_TEXT";
                
                public static readonly string TITLE = "LabelList.DELETE_LABEL_POPUP.TITLE";
            }
        }
        public class Date {
            public Date() {}
                
            public static readonly string WEEK = "Date.WEEK";
                
            public static readonly string AM = "Date.AM";
                
            public static readonly string MONTH = "Date.MONTH";
                
            public static readonly string TODAY = "Date.TODAY";
                
            public static readonly string PM = "Date.PM";
            public class FRAME {
                public FRAME() {}
                
                public static readonly string week = "Date.FRAME.week";
                
                public static readonly string hour = "Date.FRAME.hour";
                
                public static readonly string century = "Date.FRAME.century";
                
                public static readonly string month = "Date.FRAME.month";
                
                public static readonly string second = "Date.FRAME.second";
                
                public static readonly string year = "Date.FRAME.year";
                
                public static readonly string day = "Date.FRAME.day";
                
                public static readonly string minute = "Date.FRAME.minute";
            }
            public class FUTURE {
                public FUTURE() {}
                
                public static readonly string HOUR = "Date.FUTURE.HOUR";
                
                public static readonly string SECONDS = "Date.FUTURE.SECONDS";
                
                public static readonly string YEAR = "Date.FUTURE.YEAR";
                
                public static readonly string MONTHS = "Date.FUTURE.MONTHS";
                
                public static readonly string DAYS = "Date.FUTURE.DAYS";
                
                public static readonly string MONTH = "Date.FUTURE.MONTH";
                
                public static readonly string HOURS = "Date.FUTURE.HOURS";
                
                public static readonly string SECOND = "Date.FUTURE.SECOND";
                
                public static readonly string IN = "Date.FUTURE.IN";
                
                public static readonly string YEARS = "Date.FUTURE.YEARS";
                
                public static readonly string MINUTES = "Date.FUTURE.MINUTES";
                
                public static readonly string DAY = "Date.FUTURE.DAY";
                
                public static readonly string MINUTE = "Date.FUTURE.MINUTE";
            }
        }
        public class ConsumerModePostLogin {
            public ConsumerModePostLogin() {}
                
            public class firstTimeLogin {
                public firstTimeLogin() {}
                
                public static readonly string WELCOME_1 = "ConsumerModePostLogin.firstTimeLogin.WELCOME_1";
                
                public static readonly string WELCOME_2 = "ConsumerModePostLogin.firstTimeLogin.WELCOME_2";
                
                public static readonly string GET_STARTED = "ConsumerModePostLogin.firstTimeLogin.GET_STARTED";
                
                public static readonly string NO_THANKS = "ConsumerModePostLogin.firstTimeLogin.NO_THANKS";
            }
        }
        public class ViewMessageList {
            public ViewMessageList() {}
            public class WARNING {
                public WARNING() {}
                
                public static readonly string TEXT = "ViewMessageList.WARNING.TEXT";
                
                public static readonly string CONFIRM = "ViewMessageList.WARNING.CONFIRM";
                
                public static readonly string TITLE = "ViewMessageList.WARNING.TITLE";
            }
            public class DELETE_FOREVER {
                public DELETE_FOREVER() {}
                
                public static readonly string CANCEL = "ViewMessageList.DELETE_FOREVER.CANCEL";
                
                public static readonly string TEXT = "ViewMessageList.DELETE_FOREVER.TEXT";
                
                public static readonly string CONFIRM = "ViewMessageList.DELETE_FOREVER.CONFIRM";
                
                public static readonly string TITLE = "ViewMessageList.DELETE_FOREVER.TITLE";
            }
        }
        public class ViewDashboard {
            public ViewDashboard() {}
                
            public static readonly string COMPATABLE_MODE = "ViewDashboard.COMPATABLE_MODE";
                
            public static readonly string COMPATABLE_MODE_HELP = "ViewDashboard.COMPATABLE_MODE_HELP";
        }
        public class Account {
            public Account() {}
                
            public static readonly string LAST_NAME = "Account.LAST_NAME";
                
            public static readonly string CHROME_GMAIL = "Account.CHROME_GMAIL";
                
            public static readonly string MessagePrinted = "Account.MessagePrinted";
                
            public static readonly string AttachmentDownloaded = "Account.AttachmentDownloaded";
                
            public static readonly string DESKTOP = "Account.DESKTOP";
                
            public static readonly string VIEW_LESS = "Account.VIEW_LESS";
                
            public static readonly string EMAIL = "Account.EMAIL";
                
            public static readonly string HIDE_DID_YOU_KNOW_TIPS = "Account.HIDE_DID_YOU_KNOW_TIPS";
                
            public static readonly string SETTINGS_UPDATED = "Account.SETTINGS_UPDATED";
                
            public static readonly string OUT_OF_OFFICE = "Account.OUT_OF_OFFICE";
                
            public static readonly string RECIPIENT_NOTIFICATION = "Account.RECIPIENT_NOTIFICATION";
                
            public static readonly string USER_GROUP = "Account.USER_GROUP";
                
            public static readonly string LAST_NAME_REQUIRED = "Account.LAST_NAME_REQUIRED";
                
            public static readonly string OLD_PASSWORD_INCORRECT = "Account.OLD_PASSWORD_INCORRECT";
                
            public static readonly string PASSWORD_POLICY_NUMERIC = "Account.PASSWORD_POLICY_NUMERIC";
                
            public static readonly string ENABLE_OFFICE_REPLY = "Account.ENABLE_OFFICE_REPLY";
                
            public static readonly string SECURE_OPTIONS_UPDATED = "Account.SECURE_OPTIONS_UPDATED";
                
            public static readonly string MessageDeleted = "Account.MessageDeleted";
                
            public static readonly string CONFIRM_NEW_PASSWORD = "Account.CONFIRM_NEW_PASSWORD";
                
            public static readonly string ALLOW_AUTO_RETRIEVAL = "Account.ALLOW_AUTO_RETRIEVAL";
                
            public static readonly string FIELD_MANDATORY = "Account.FIELD_MANDATORY";
                
            public static readonly string ACCOUNT_PREFERENCES = "Account.ACCOUNT_PREFERENCES";
                
            public static readonly string PASSWORD_POLICY_SYMBOLS = "Account.PASSWORD_POLICY_SYMBOLS";
                
            public static readonly string FIRST_NAME = "Account.FIRST_NAME";
                
            public static readonly string HELP = "Account.HELP";
                
            public static readonly string MessageArchived = "Account.MessageArchived";
                
            public static readonly string CHOOSE_NEW_PASSWORD = "Account.CHOOSE_NEW_PASSWORD";
                
            public static readonly string LANGUAGE = "Account.LANGUAGE";
                
            public static readonly string NOTIFICATIONS = "Account.NOTIFICATIONS";
                
            public static readonly string CHROME_OFFICE = "Account.CHROME_OFFICE";
                
            public static readonly string USER_ACCOUNT_UPDATED = "Account.USER_ACCOUNT_UPDATED";
                
            public static readonly string MessageReplied = "Account.MessageReplied";
                
            public static readonly string OFFICE_REPLY_MESSAGE = "Account.OFFICE_REPLY_MESSAGE";
                
            public static readonly string ALIASES = "Account.ALIASES";
                
            public static readonly string AttachmentEsignSent = "Account.AttachmentEsignSent";
                
            public static readonly string PUSH_SETTINGS_TITLE = "Account.PUSH_SETTINGS_TITLE";
                
            public static readonly string SENDER_NOTIFICATION = "Account.SENDER_NOTIFICATION";
                
            public static readonly string AttachmentPrinted = "Account.AttachmentPrinted";
                
            public static readonly string INAPP_PUSH_UPDATED = "Account.INAPP_PUSH_UPDATED";
                
            public static readonly string HELP_PAGE = "Account.HELP_PAGE";
                
            public static readonly string MessageRecalled = "Account.MessageRecalled";
                
            public static readonly string CHANGE_PASSWORD = "Account.CHANGE_PASSWORD";
                
            public static readonly string MyMessageSent = "Account.MyMessageSent";
                
            public static readonly string HIDE_ENABLE_WITH = "Account.HIDE_ENABLE_WITH";
                
            public static readonly string MessageReviewed = "Account.MessageReviewed";
                
            public static readonly string NOTIFICATION_PRESET = "Account.NOTIFICATION_PRESET";
                
            public static readonly string SIGNATURE_MESSAGE = "Account.SIGNATURE_MESSAGE";
                
            public static readonly string SAVE_SETTINGS = "Account.SAVE_SETTINGS";
            
            public static readonly string SIGNATURE_MESSAGE_OPTIONS = "Account.SIGNATURE_MESSAGE_OPTIONS";
            
            public static readonly string ALIAS_MANAGEMENT = "Account.ALIAS_MANAGEMENT";
            
            public static readonly string ACCOUNT_SETTINGS = "Account.ACCOUNT_SETTINGS";
            
            public static readonly string UNSELECT_ALL = "Account.UNSELECT_ALL";
            
            public static readonly string SELECT_ALL = "Account.SELECT_ALL";
            
            public static readonly string MessageReceived = "Account.MessageReceived";
            
            public static readonly string EMAIL_REQUIRED = "Account.EMAIL_REQUIRED";
            
            public static readonly string MessageForwarded = "Account.MessageForwarded";
            
            public static readonly string EMAIL_ADDRESS = "Account.EMAIL_ADDRESS";
            
            public static readonly string FIRST_NAME_REQUIRED = "Account.FIRST_NAME_REQUIRED";
            
            public static readonly string MY_WAY = "Account.MY_WAY";
            
            public static readonly string MOBILE = "Account.MOBILE";
            
            public static readonly string TOOL_OPTIONS = "Account.TOOL_OPTIONS";
            
            public static readonly string PUSH_UPDATED = "Account.PUSH_UPDATED";
            
            public static readonly string AttachmentPreviewed = "Account.AttachmentPreviewed";
            
            public static readonly string ALERTS_SETTINGS_TITLE = "Account.ALERTS_SETTINGS_TITLE";
            
            public static readonly string PASSWORD_POLICY_CHAR = "Account.PASSWORD_POLICY_CHAR";
            
            public static readonly string VIEW_MORE = "Account.VIEW_MORE";
            
            public static readonly string PASSWORD_POLICY_CAPITAL = "Account.PASSWORD_POLICY_CAPITAL";
            
            public static readonly string ENTER_CURRENT_PASSWORD = "Account.ENTER_CURRENT_PASSWORD";
            
            public static readonly string SECURE_EMAIL_OPTIONS = "Account.SECURE_EMAIL_OPTIONS";
            
            public static readonly string EMAIL_INVALID = "Account.EMAIL_INVALID";
            
            public static readonly string ALIAS_MANAGEMENT_EXPLAIN = "Account.ALIAS_MANAGEMENT_EXPLAIN";
            
            public static readonly string AttachmentEsigned = "Account.AttachmentEsigned";
            
            public static readonly string PASSWORD_POLICY_MAX = "Account.PASSWORD_POLICY_MAX";
            
            public static readonly string MessageSent = "Account.MessageSent";
            
            public static readonly string ADD_EMAIL_ALIAS = "Account.ADD_EMAIL_ALIAS";
            
            public static readonly string USER_PROFILE = "Account.USER_PROFILE";
            
            public static readonly string PASSWORD_POLICY_MIN = "Account.PASSWORD_POLICY_MIN";
            
            public static readonly string PASSWORD_POLICY_HEAD = "Account.PASSWORD_POLICY_HEAD";
            
            public static readonly string FIELD_NOT_ALLOWED = "Account.FIELD_NOT_ALLOWED";
            
            public static readonly string TERMS_REQUIRED = "Account.TERMS_REQUIRED";
            public class CONFIRM_ADD_EMAIL_ALIAS {
                public CONFIRM_ADD_EMAIL_ALIAS() {}
                
                public static readonly string CANCEL = "Account.CONFIRM_ADD_EMAIL_ALIAS.CANCEL";
                
                public static readonly string DESC = "Account.CONFIRM_ADD_EMAIL_ALIAS.DESC";
                
                public static readonly string CONFIRM = "Account.CONFIRM_ADD_EMAIL_ALIAS.CONFIRM";
                
                public static readonly string TITLE = "Account.CONFIRM_ADD_EMAIL_ALIAS.TITLE";
            }
            public class PROMOTE_EMAIL_ALIAS {
                public PROMOTE_EMAIL_ALIAS() {}
                
                public static readonly string NEW_PASSWORD_REQUIRED = "Account.PROMOTE_EMAIL_ALIAS.NEW_PASSWORD_REQUIRED";
                
                public static readonly string INCORRECT_OLD_PASSWORD_MESSAGE = "Account.PROMOTE_EMAIL_ALIAS.INCORRECT_OLD_PASSWORD_MESSAGE";
                
                public static readonly string CURRENT_PASSWORD_REQUIRED = "Account.PROMOTE_EMAIL_ALIAS.CURRENT_PASSWORD_REQUIRED";
                
                public static readonly string TITLE = "Account.PROMOTE_EMAIL_ALIAS.TITLE";
                
                public static readonly string NEW_PASSWORD = "Account.PROMOTE_EMAIL_ALIAS.NEW_PASSWORD";
                
                public static readonly string CONFIRM = "Account.PROMOTE_EMAIL_ALIAS.CONFIRM";
                
                public static readonly string NEW_CONFIRM_PASSWORD_REQUIRED = "Account.PROMOTE_EMAIL_ALIAS.NEW_CONFIRM_PASSWORD_REQUIRED";
                
                public static readonly string DESC_FOR_MOBILE = "Account.PROMOTE_EMAIL_ALIAS.DESC_FOR_MOBILE";
                
                public static readonly string INCORRECT_OLD_PASSWORD_TITLE = "Account.PROMOTE_EMAIL_ALIAS.INCORRECT_OLD_PASSWORD_TITLE";
                
                public static readonly string CANCEL = "Account.PROMOTE_EMAIL_ALIAS.CANCEL";
                
                public static readonly string NEW_PASSWORD_REQUIRE_MATCH = "Account.PROMOTE_EMAIL_ALIAS.NEW_PASSWORD_REQUIRE_MATCH";
                
                public static readonly string NEW_PASSWORD_CONFIRM = "Account.PROMOTE_EMAIL_ALIAS.NEW_PASSWORD_CONFIRM";
                
                public static readonly string OLD_PASSWORD = "Account.PROMOTE_EMAIL_ALIAS.OLD_PASSWORD";
                
                public static readonly string DESC = "Account.PROMOTE_EMAIL_ALIAS.DESC";
            }
            public class MULTI_LANGUAGE {
                public MULTI_LANGUAGE() {}
                
                public static readonly string DISABLE_CONTENT = "Account.MULTI_LANGUAGE.DISABLE_CONTENT";
                
                public static readonly string TITLE = "Account.MULTI_LANGUAGE.TITLE";
            }
            public class ABOUT {
                public ABOUT() {}
                
                public static readonly string MESSAGE = "Account.ABOUT.MESSAGE";
                
                public static readonly string TITLE = "Account.ABOUT.TITLE";
            }
            public class CANNOT_SAVE_SETTINGS {
                public CANNOT_SAVE_SETTINGS() {}
                
                public static readonly string MESSAGE = "Account.CANNOT_SAVE_SETTINGS.MESSAGE";
                
                public static readonly string TITLE = "Account.CANNOT_SAVE_SETTINGS.TITLE";
            }
            public class ALIAS_PROMOTION_SSO {
                public ALIAS_PROMOTION_SSO() {}
                public static readonly string MESSAGE = "Account.ALIAS_PROMOTION_SSO.MESSAGE";
                
                public static readonly string CONFIRM_TEXT = "Account.ALIAS_PROMOTION_SSO.CONFIRM_TEXT";
                
                public static readonly string TITLE = "Account.ALIAS_PROMOTION_SSO.TITLE";
            }
            public class NOTIFICATION_SERVICES_DISABLED {
                public NOTIFICATION_SERVICES_DISABLED() {}
                public static readonly string MESSAGE = "Account.NOTIFICATION_SERVICES_DISABLED.MESSAGE";
                
                public static readonly string TITLE = "Account.NOTIFICATION_SERVICES_DISABLED.TITLE";
            }
        }
        public class Tracking {
            public Tracking() {}
                
            public static readonly string REPLIED = "Tracking.REPLIED";
                
            public static readonly string FORWARDED = "Tracking.FORWARDED";
                
            public static readonly string DECLINED = "Tracking.DECLINED";
                
            public static readonly string DOWNLOADED = "Tracking.DOWNLOADED";
                
            public static readonly string DELETED = "Tracking.DELETED";
                
            public static readonly string RETRIEVED = "Tracking.RETRIEVED";
                
            public static readonly string REMINDED = "Tracking.REMINDED";
                
            public static readonly string SENT = "Tracking.SENT";
                
            public static readonly string SIGNED = "Tracking.SIGNED";
                
            public static readonly string REVIEWED = "Tracking.REVIEWED";
                
            public static readonly string FAILED = "Tracking.FAILED";
                
            public static readonly string RECALLED = "Tracking.RECALLED";
                
            public static readonly string PRINTED = "Tracking.PRINTED";
                
            public static readonly string EXPORT = "Tracking.EXPORT";
                
            public static readonly string PREVIEWED = "Tracking.PREVIEWED";
            public class ExportTitles {
                public ExportTitles() {}
                public class REPLIED {
                    public REPLIED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.REPLIED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.REPLIED.Inclusive";
                }
                public class RECEIVED {
                    public RECEIVED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.RECEIVED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.RECEIVED.Inclusive";
                }
                public class FORWARDED {
                    public FORWARDED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.FORWARDED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.FORWARDED.Inclusive";
                }
                public class DECLINED {
                    public DECLINED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.DECLINED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.DECLINED.Inclusive";
                }
                public class DOWNLOADED {
                    public DOWNLOADED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.DOWNLOADED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.DOWNLOADED.Inclusive";
                }
                public class DELETED {
                    public DELETED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.DELETED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.DELETED.Inclusive";
                }
                public class RETRIEVED {
                    public RETRIEVED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.RETRIEVED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.RETRIEVED.Inclusive";
                }
                public class REMINDED {
                    public REMINDED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.REMINDED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.REMINDED.Inclusive";
                }
                public class SENT {
                    public SENT() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.SENT.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.SENT.Inclusive";
                }
                public class SIGNED {
                    public SIGNED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.SIGNED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.SIGNED.Inclusive";
                }
                public class REVIEWED {
                    public REVIEWED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.REVIEWED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.REVIEWED.Inclusive";
                }
                public class FAILED {
                    public FAILED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.FAILED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.FAILED.Inclusive";
                }
                public class PRINTED {
                    public PRINTED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.PRINTED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.PRINTED.Inclusive";
                }
                public class PREVIEWED {
                    public PREVIEWED() {}
                    
                    public static readonly string Exclusive = "Tracking.ExportTitles.PREVIEWED.Exclusive";
                    
                    public static readonly string Inclusive = "Tracking.ExportTitles.PREVIEWED.Inclusive";
                }
            }
        }
        public class Resource {
            public Resource() {}
                
            public static readonly string AND = "Resource.AND";
                
            public static readonly string KEEP_CONNECT = "Resource.KEEP_CONNECT";
                
            public static readonly string OFFLINE_WITH = "Resource.OFFLINE_WITH";
                
            public static readonly string CONNECTED = "Resource.CONNECTED";
                
            public static readonly string CONNECT = "Resource.CONNECT";
                
            public static readonly string OTHERS = "Resource.OTHERS";
                
            public static readonly string PLUS = "Resource.PLUS";
            public class DISCONNECT {
                public DISCONNECT() {}
                
                public static readonly string MESSAGE = "Resource.DISCONNECT.MESSAGE";
                
                public static readonly string TITLE = "Resource.DISCONNECT.TITLE";
            }
            public class BUTTON {
                public BUTTON() {}
                
                public static readonly string CONNECTED = "Resource.BUTTON.CONNECTED";
                
                public static readonly string CONNECTED_LOCK = "Resource.BUTTON.CONNECTED_LOCK";
                
                public static readonly string ENABLED = "Resource.BUTTON.ENABLED";
                
                public static readonly string NOT_ENABLED = "Resource.BUTTON.NOT_ENABLED";
            }
            public class LIST {
                public LIST() {}
                
                public static readonly string BOX = "Resource.LIST.BOX";
                
                public static readonly string OUTLOOK = "Resource.LIST.OUTLOOK";
                
                public static readonly string GOOGLE = "Resource.LIST.GOOGLE";
                
                public static readonly string SALESFORCE = "Resource.LIST.SALESFORCE";
                
                public static readonly string DOCUSIGN = "Resource.LIST.DOCUSIGN";
                
                public static readonly string SHAREPOINT = "Resource.LIST.SHAREPOINT";
                
                public static readonly string ONEDRIVE = "Resource.LIST.ONEDRIVE";
                
                public static readonly string DRIVE = "Resource.LIST.DRIVE";
                
                public static readonly string ADOBESIGN = "Resource.LIST.ADOBESIGN";
                
                public static readonly string DROPBOX = "Resource.LIST.DROPBOX";
                
                public static readonly string QUICKBOOKS = "Resource.LIST.QUICKBOOKS";
            }
        }
        public class File {
            public File() {}
                
            public static readonly string NEW_SECURE_MESSAGE = "File.NEW_SECURE_MESSAGE";
                
            public static readonly string STATUS = "File.STATUS";
                
            public static readonly string FAIL_UPLOAD = "File.FAIL_UPLOAD";
                
            public static readonly string NAME = "File.NAME";
                
            public static readonly string RETRIEVE_IN_PROGRESS = "File.RETRIEVE_IN_PROGRESS";
                
            public static readonly string FILE_NAME = "File.FILE_NAME";
                
            public static readonly string START_UPLOAD = "File.START_UPLOAD";
                
            public static readonly string REFRESH = "File.REFRESH";
                
            public static readonly string DECRYPTING = "File.DECRYPTING";
                
            public static readonly string ACTIVE = "File.ACTIVE";
                
            public static readonly string FINISH_UPLOAD = "File.FINISH_UPLOAD";
                
            public static readonly string PRINTING = "File.PRINTING";
            
            public static readonly string ACTIONS = "File.ACTIONS";
            
            public static readonly string FILE = "File.FILE";
            
            public static readonly string UPLOAD_IN_PROGRESS = "File.UPLOAD_IN_PROGRESS";
            
            public static readonly string DATE = "File.DATE";
            
            public static readonly string DELETE = "File.DELETE";
        }
        public partial class ChromeExtension {
            public ChromeExtension() {}
    
            public class Login {
                public Login() {}
                public class tabPageLogin {
                    public tabPageLogin() {}

                    public static readonly string MESSAGE = "ChromeExtension.Login.tabPageLogin.MESSAGE";

                    public static readonly string TITLE = "ChromeExtension.Login.tabPageLogin.TITLE";
                }
            }
            public class VERSION {
                public VERSION() {}
                
                public static readonly string CONTENT = "ChromeExtension.VERSION.CONTENT";
                
                public static readonly string TITLE = "ChromeExtension.VERSION.TITLE";
            }
            public partial class Quickbooks {
                public Quickbooks() {}
                public static readonly string AUDIT_TRACKING_NAME = "ChromeExtension.Quickbooks.AUDIT_TRACKING_NAME";
                public static readonly string UPLOADING = "ChromeExtension.Quickbooks.UPLOADING";
                public class TOOLTIPS {
                    public TOOLTIPS() {}
                    public static readonly string REQUEST_APPROVAL = "ChromeExtension.Quickbooks.TOOLTIPS.REQUEST_APPROVAL";
                    public static readonly string VIEW_DS = "ChromeExtension.Quickbooks.TOOLTIPS.VIEW_DS";
                }

                public class ICONS {
                    public ICONS() {}
                    public static readonly string AUDIT = "ChromeExtension.Quickbooks.ICONS.AUDIT";
                    public static readonly string SIGNED_NOT = "ChromeExtension.Quickbooks.ICONS.SIGNED_NOT";
                    public static readonly string RECALL = "ChromeExtension.Quickbooks.ICONS.RECALL";
                    public static readonly string RETRIEVE_NOT = "ChromeExtension.Quickbooks.ICONS.RETRIEVE_NOT";
                    public static readonly string REMIND = "ChromeExtension.Quickbooks.ICONS.REMIND";
                    public static readonly string ESIGN_NOT = "ChromeExtension.Quickbooks.ICONS.ESIGN_NOT";
                    public static readonly string VIEW = "ChromeExtension.Quickbooks.ICONS.VIEW";
                }
                public class RECALLED {
                    public RECALLED() {}
                    public static readonly string NOTICE_SEND = "ChromeExtension.Quickbooks.RECALLED.NOTICE_SEND";
                    public static readonly string NOTICE_TITLE = "ChromeExtension.Quickbooks.RECALLED.NOTICE_TITLE";
                }
                public class DASHBOARD {
                    public DASHBOARD() {}
                    public static readonly string AUDIT_MESSAGE = "ChromeExtension.Quickbooks.DASHBOARD.AUDIT_MESSAGE";
                    public static readonly string LOADING = "ChromeExtension.Quickbooks.DASHBOARD.LOADING";
                    public static readonly string VIEW_MESSAGE = "ChromeExtension.Quickbooks.DASHBOARD.VIEW_MESSAGE";

                    public static readonly string WAIT_FOR_APPROVAL = "ChromeExtension.Quickbooks.DASHBOARD.WAIT_FOR_APPROVAL";
                    public static readonly string UNREAD_MESSAGE = "ChromeExtension.Quickbooks.DASHBOARD.UNREAD_MESSAGE";
                    public static readonly string MESSAGES = "ChromeExtension.Quickbooks.DASHBOARD.MESSAGES";
                    public static readonly string VIEW_AUDIT = "ChromeExtension.Quickbooks.DASHBOARD.VIEW_AUDIT";

                    public static readonly string QUOTES = "ChromeExtension.Quickbooks.DASHBOARD.QUOTES";
                    public static readonly string WELCOME = "ChromeExtension.Quickbooks.DASHBOARD.WELCOME";
                    public static readonly string TIME = "ChromeExtension.Quickbooks.DASHBOARD.TIME";
                    public static readonly string VIEW_QUOTE = "ChromeExtension.Quickbooks.DASHBOARD.VIEW_QUOTE";

                    public static readonly string APPROVED = "ChromeExtension.Quickbooks.DASHBOARD.APPROVED";
                }
                public partial class REMINDER {
                    public REMINDER() {}
                }
            }
        }
    }
}
