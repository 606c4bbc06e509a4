namespace torvelia.Client.ToolbarUi.Resources {
    public partial class MelraRiaResourceKey {
        public partial class Pellemex {
            public static readonly string NO_FILE_ESIGNATURE = global::System.String.Intern("Pellemex.NO_FILE_ESIGNATURE");
            public static readonly string DOWNLOAD_READY_ESIGN = global::System.String.Intern("Pellemex.DOWNLOAD_READY_ESIGN");
            public static readonly string PARTICIPANT = global::System.String.Intern("Pellemex.PARTICIPANT");
            public static readonly string FILE_PRINTED = global::System.String.Intern("Pellemex.FILE_PRINTED");
            public static readonly string FORMAT = global::System.String.Intern("Pellemex.FORMAT");
            public static readonly string RESTRICTED_FILE_TITLE = global::System.String.Intern("Pellemex.RESTRICTED_FILE_TITLE");
            public static readonly string GETTING_ALL_ATTACHMENTS_READY_ERROR = global::System.String.Intern("Pellemex.GETTING_ALL_ATTACHMENTS_READY_ERROR");
            public static readonly string MESSAGE_UNSECURE_ATTACHMENTS_TITLE = global::System.String.Intern("Pellemex.MESSAGE_UNSECURE_ATTACHMENTS_TITLE");
            public static readonly string MESSAGE_SUPPORT_QRCODE_NOTE = global::System.String.Intern("Pellemex.MESSAGE_SUPPORT_QRCODE_NOTE");
            public static readonly string EXPIRY = global::System.String.Intern("Pellemex.EXPIRY");
            public static readonly string RECALLED = global::System.String.Intern("Pellemex.RECALLED");
            public static readonly string UPLOADED_BY = global::System.String.Intern("Pellemex.UPLOADED_BY");
            public static readonly string VIEW_LESS = global::System.String.Intern("Pellemex.VIEW_LESS");
            public static readonly string UNIQUE_PASSWORD = global::System.String.Intern("Pellemex.UNIQUE_PASSWORD");
            public static readonly string BASIC_EMAIL_INFO_VIEW = global::System.String.Intern("Pellemex.BASIC_EMAIL_INFO_VIEW");
            public static readonly string PDF_ESIGN = global::System.String.Intern("Pellemex.PDF_ESIGN");
            public static readonly string DEADLINE_LABEL = global::System.String.Intern("Pellemex.DEADLINE_LABEL");
            public static readonly string DOCUMENT_ID = global::System.String.Intern("Pellemex.DOCUMENT_ID");
            public static readonly string REPLYALL_FREEZE = global::System.String.Intern("Pellemex.REPLYALL_FREEZE");
            public static readonly string FILE_SUPPORT_QRCODE_NOTE = global::System.String.Intern("Pellemex.FILE_SUPPORT_QRCODE_NOTE");
            public static readonly string SECURE_ACCOUNT_PASSWORD = global::System.String.Intern("Pellemex.SECURE_ACCOUNT_PASSWORD");
            public static readonly string FILE_PREVIEWED = global::System.String.Intern("Pellemex.FILE_PREVIEWED");
            public static readonly string SHREDDED = global::System.String.Intern("Pellemex.SHREDDED");
            public static readonly string TRACKING_OPTIONS = global::System.String.Intern("Pellemex.TRACKING_OPTIONS");
            public static readonly string METHOD = global::System.String.Intern("Pellemex.METHOD");
            public static readonly string COPY_TO_CLIPBOARD = global::System.String.Intern("Pellemex.COPY_TO_CLIPBOARD");
            public static readonly string ORIGINATOR = global::System.String.Intern("Pellemex.ORIGINATOR");
            public static readonly string DOCUMENT_PRINTED = global::System.String.Intern("Pellemex.DOCUMENT_PRINTED");
            public static readonly string SECURE_FILE = global::System.String.Intern("Pellemex.SECURE_FILE");
            public static readonly string REMOVE_DEADLINE = global::System.String.Intern("Pellemex.REMOVE_DEADLINE");
            public static readonly string FYEO_LONG = global::System.String.Intern("Pellemex.FYEO_LONG");
            public static readonly string CREATION_DATE = global::System.String.Intern("Pellemex.CREATION_DATE");
            public static readonly string VIEW_ACTIVITY = global::System.String.Intern("Pellemex.VIEW_ACTIVITY");
            public static readonly string EXPIRY_LABEL = global::System.String.Intern("Pellemex.EXPIRY_LABEL");
            public static readonly string DELIVERY_INFORMATION = global::System.String.Intern("Pellemex.DELIVERY_INFORMATION");
            public static readonly string FILE_DOWNLOADED = global::System.String.Intern("Pellemex.FILE_DOWNLOADED");
            public static readonly string UPLOAD_BY = global::System.String.Intern("Pellemex.UPLOAD_BY");
            public static readonly string ATTACHMENT_NO_ACCESS = global::System.String.Intern("Pellemex.ATTACHMENT_NO_ACCESS");
            public static readonly string ATTACHMENT_DETAILS = global::System.String.Intern("Pellemex.ATTACHMENT_DETAILS");
            public static readonly string ATTACHMENT_DELETED = global::System.String.Intern("Pellemex.ATTACHMENT_DELETED");
            public static readonly string EDIT = global::System.String.Intern("Pellemex.EDIT");
            public static readonly string ADD_ANOTHER_ATTACHMENT = global::System.String.Intern("Pellemex.ADD_ANOTHER_ATTACHMENT");
            public static readonly string MESSAGE_ATTACHMENTS_TITLE = global::System.String.Intern("Pellemex.MESSAGE_ATTACHMENTS_TITLE");
            public static readonly string ENABLE_TRACKING = global::System.String.Intern("Pellemex.ENABLE_TRACKING");
            public static readonly string NO_INFORMATION_AVAILABLE = global::System.String.Intern("Pellemex.NO_INFORMATION_AVAILABLE");
            public static readonly string SECURE_DOWNLOAD = global::System.String.Intern("Pellemex.SECURE_DOWNLOAD");
            public static readonly string SENT = global::System.String.Intern("Pellemex.SENT");
            public static readonly string SECURE_ESIGN = global::System.String.Intern("Pellemex.SECURE_ESIGN");
            public static readonly string FILE_ATTACHMENT_OPTIONS = global::System.String.Intern("Pellemex.FILE_ATTACHMENT_OPTIONS");
            public static readonly string SECURE_MESSAGE_REPLIED = global::System.String.Intern("Pellemex.SECURE_MESSAGE_REPLIED");
            public static readonly string ATTACHMENT_RETRIEVED = global::System.String.Intern("Pellemex.ATTACHMENT_RETRIEVED");
            public static readonly string DOWNLOAD_READY = global::System.String.Intern("Pellemex.DOWNLOAD_READY");
            public static readonly string SHOW_MORE = global::System.String.Intern("Pellemex.SHOW_MORE");
            public static readonly string DONE = global::System.String.Intern("Pellemex.DONE");
            public static readonly string USER = global::System.String.Intern("Pellemex.USER");
            public static readonly string MESSAGE_ESIGNATURE_TITLE = global::System.String.Intern("Pellemex.MESSAGE_ESIGNATURE_TITLE");
            public static readonly string VIEW_MESSAGE = global::System.String.Intern("Pellemex.VIEW_MESSAGE");
            public static readonly string DOCUMENT_SUPPORT_QRCODE_NOTE = global::System.String.Intern("Pellemex.DOCUMENT_SUPPORT_QRCODE_NOTE");
            public static readonly string FORWARD_FREEZE = global::System.String.Intern("Pellemex.FORWARD_FREEZE");
            public static readonly string RESTRICTED_FILE_CONTENT_SUFFIX = global::System.String.Intern("Pellemex.RESTRICTED_FILE_CONTENT_SUFFIX");
            public static readonly string DOCUMENT_PREVIEWED = global::System.String.Intern("Pellemex.DOCUMENT_PREVIEWED");
            public static readonly string MESSAGE_FREEZE = global::System.String.Intern("Pellemex.MESSAGE_FREEZE");
            public static readonly string ALL_ATTACHMENTS_DOWNLOAD_READY = global::System.String.Intern("Pellemex.ALL_ATTACHMENTS_DOWNLOAD_READY");
            public static readonly string PELLEMEX = global::System.String.Intern("Pellemex.PELLEMEX");
            public static readonly string FILE_SUPPORT_INFO = global::System.String.Intern("Pellemex.FILE_SUPPORT_INFO");
            public static readonly string DOWNLOAD = global::System.String.Intern("Pellemex.DOWNLOAD");
            public static readonly string ENHANCED_SECURITY_OPTIONS = global::System.String.Intern("Pellemex.ENHANCED_SECURITY_OPTIONS");
            public static readonly string STATUS_WITH_COLON = global::System.String.Intern("Pellemex.STATUS_WITH_COLON");
            public static readonly string SENDING = global::System.String.Intern("Pellemex.SENDING");
            public static readonly string SET_EXPIRY = global::System.String.Intern("Pellemex.SET_EXPIRY");
            public static readonly string ATTACHMENT_NO_ACCESS_TITLE = global::System.String.Intern("Pellemex.ATTACHMENT_NO_ACCESS_TITLE");
            public static readonly string PORTAL_NAME = global::System.String.Intern("Pellemex.PORTAL_NAME");
            public static readonly string POWERED_BY = global::System.String.Intern("Pellemex.POWERED_BY");
            public static readonly string BASIC_EMAIL_INFO_COMPOSE = global::System.String.Intern("Pellemex.BASIC_EMAIL_INFO_COMPOSE");
            public static readonly string FILE_ID = global::System.String.Intern("Pellemex.FILE_ID");
            public static readonly string ACTIVE = global::System.String.Intern("Pellemex.ACTIVE");
            public static readonly string PREVIEW = global::System.String.Intern("Pellemex.PREVIEW");
            public static readonly string SIZE = global::System.String.Intern("Pellemex.SIZE");
            public static readonly string ADD_ANOTHER_ESIGNATURE = global::System.String.Intern("Pellemex.ADD_ANOTHER_ESIGNATURE");
            public static readonly string REMOVE_EXPIRY = global::System.String.Intern("Pellemex.REMOVE_EXPIRY");
            public static readonly string MESSAGE_TRACKING_TITLE = global::System.String.Intern("Pellemex.MESSAGE_TRACKING_TITLE");
            public static readonly string RESTRICTED_FILE_CONTENT_PREFIX = global::System.String.Intern("Pellemex.RESTRICTED_FILE_CONTENT_PREFIX");
            public static readonly string LOADING_MESSAGE = global::System.String.Intern("Pellemex.LOADING_MESSAGE");
            public static readonly string NO_FILE_ATTACHMENT = global::System.String.Intern("Pellemex.NO_FILE_ATTACHMENT");
            public static readonly string TRACKING_SHARED = global::System.String.Intern("Pellemex.TRACKING_SHARED");
            public static readonly string SHOW_LESS = global::System.String.Intern("Pellemex.SHOW_LESS");
            public static readonly string RECIPIENTS = global::System.String.Intern("Pellemex.RECIPIENTS");
            public static readonly string UNKNOWN = global::System.String.Intern("Pellemex.UNKNOWN");
            public static readonly string ESIGN_NO_ACCESS = global::System.String.Intern("Pellemex.ESIGN_NO_ACCESS");
            public static readonly string REMINDERS = global::System.String.Intern("Pellemex.REMINDERS");
            public static readonly string MESSAGE_POLICY_TITLE = global::System.String.Intern("Pellemex.MESSAGE_POLICY_TITLE");
            public static readonly string CLICK_HERE_TO_DOWNLOAD = global::System.String.Intern("Pellemex.CLICK_HERE_TO_DOWNLOAD");
            public static readonly string MESSAGE_ATTACHMENTS_NOTE_TITLE = global::System.String.Intern("Pellemex.MESSAGE_ATTACHMENTS_NOTE_TITLE");
            public static readonly string MESSAGE_LABELS_TITLE = global::System.String.Intern("Pellemex.MESSAGE_LABELS_TITLE");
            public static readonly string SHARE_TRACKING = global::System.String.Intern("Pellemex.SHARE_TRACKING");
            public static readonly string DOCUMENT_DOWNLOADED = global::System.String.Intern("Pellemex.DOCUMENT_DOWNLOADED");
            public static readonly string CONFIDENTIAL = global::System.String.Intern("Pellemex.CONFIDENTIAL");
            public static readonly string BASIC_EMAIL = global::System.String.Intern("Pellemex.BASIC_EMAIL");
            public static readonly string ESIGN_DOC_TO = global::System.String.Intern("Pellemex.ESIGN_DOC_TO");
            public static readonly string SELF_DESTRUCT = global::System.String.Intern("Pellemex.SELF_DESTRUCT");
            public static readonly string DOWNLOAD_ORIGINAL = global::System.String.Intern("Pellemex.DOWNLOAD_ORIGINAL");
            public static readonly string MESSAGE_ATTACHMENTS_NOTE_DD = global::System.String.Intern("Pellemex.MESSAGE_ATTACHMENTS_NOTE_DD");
            public static readonly string ESIGN_DOC_CC = global::System.String.Intern("Pellemex.ESIGN_DOC_CC");
            public static readonly string FYEO_WARNING = global::System.String.Intern("Pellemex.FYEO_WARNING");
            public static readonly string UPLOADED_ON = global::System.String.Intern("Pellemex.UPLOADED_ON");
            public static readonly string URL_WITH_COLON = global::System.String.Intern("Pellemex.URL_WITH_COLON");
            public static readonly string FILE_SAVED_TO = global::System.String.Intern("Pellemex.FILE_SAVED_TO");
            public static readonly string MESSAGE_ATTACHMENTS_NOTE_DD_1 = global::System.String.Intern("Pellemex.MESSAGE_ATTACHMENTS_NOTE_DD_1");
            public static readonly string RECALLING_ENABLED = global::System.String.Intern("Pellemex.RECALLING_ENABLED");
            public static readonly string BASIC_SECURE = global::System.String.Intern("Pellemex.BASIC_SECURE");
            public static readonly string QUICKBOOKS_NO = global::System.String.Intern("Pellemex.QUICKBOOKS_NO");
            public static readonly string SECURE_MESSAGE_FORWARDED = global::System.String.Intern("Pellemex.SECURE_MESSAGE_FORWARDED");
            public static readonly string MESSAGE_DETAILS_TITLE = global::System.String.Intern("Pellemex.MESSAGE_DETAILS_TITLE");
            public static readonly string SECURE_MESSAGE_RETRIEVED = global::System.String.Intern("Pellemex.SECURE_MESSAGE_RETRIEVED");
            public static readonly string EXPIRED = global::System.String.Intern("Pellemex.EXPIRED");
            public static readonly string LOADING_MESSAGE_DS = global::System.String.Intern("Pellemex.LOADING_MESSAGE_DS");
            public static readonly string TRACKING_ENABLED = global::System.String.Intern("Pellemex.TRACKING_ENABLED");
            public static readonly string SECURE_CAMPAIGN = global::System.String.Intern("Pellemex.SECURE_CAMPAIGN");
            public static readonly string UPLOAD_ON = global::System.String.Intern("Pellemex.UPLOAD_ON");
            public static readonly string DEADLINE = global::System.String.Intern("Pellemex.DEADLINE");
            public static readonly string RECALL_ENABLE = global::System.String.Intern("Pellemex.RECALL_ENABLE");
            public static readonly string RETENTION = global::System.String.Intern("Pellemex.RETENTION");
            public static readonly string SUPPORT_INFO = global::System.String.Intern("Pellemex.SUPPORT_INFO");
            public static readonly string SET_DEADLINE = global::System.String.Intern("Pellemex.SET_DEADLINE");
            public static readonly string FYEO_SHORT = global::System.String.Intern("Pellemex.FYEO_SHORT");
            public static readonly string MAKE_SECURE = global::System.String.Intern("Pellemex.MAKE_SECURE");
            public static readonly string MESSAGE_ATTACHMENTS_NOTE_LIMIT_TITLE = global::System.String.Intern("Pellemex.MESSAGE_ATTACHMENTS_NOTE_LIMIT_TITLE");
            public static readonly string DATE = global::System.String.Intern("Pellemex.DATE");
            public static readonly string DRAFT = global::System.String.Intern("Pellemex.DRAFT");
            public static readonly string VIEW_MORE = global::System.String.Intern("Pellemex.VIEW_MORE");
            public static readonly string PREVIEW_ORIGINAL = global::System.String.Intern("Pellemex.PREVIEW_ORIGINAL");
            public static readonly string DOC_ID = global::System.String.Intern("Pellemex.DOC_ID");
            public static readonly string ESIGN_DOCUMENT = global::System.String.Intern("Pellemex.ESIGN_DOCUMENT");
            public static readonly string DOCUMENT_SUPPORT_INFO = global::System.String.Intern("Pellemex.DOCUMENT_SUPPORT_INFO");
            public static readonly string ATTACHMENT_OVERVIEW = global::System.String.Intern("Pellemex.ATTACHMENT_OVERVIEW");
            public static readonly string FYEO = global::System.String.Intern("Pellemex.FYEO");
            public static readonly string ATTACHMENT_DOWNLOAD_FAILED = global::System.String.Intern("Pellemex.ATTACHMENT_DOWNLOAD_FAILED");
            public static readonly string TO = global::System.String.Intern("Pellemex.TO");
            public static readonly string PARTICIPANTS = global::System.String.Intern("Pellemex.PARTICIPANTS");
            public static readonly string ATTACHMENT_TRACKING = global::System.String.Intern("Pellemex.ATTACHMENT_TRACKING");
            public static readonly string SHARED_SHORT = global::System.String.Intern("Pellemex.SHARED_SHORT");
            public static readonly string STATUS = global::System.String.Intern("Pellemex.STATUS");
            public static readonly string FROM_SHORT = global::System.String.Intern("Pellemex.FROM_SHORT");
            public static readonly string DOCUMENT_ESIGNED = global::System.String.Intern("Pellemex.DOCUMENT_ESIGNED");
            public static readonly string NO_LABELS = global::System.String.Intern("Pellemex.NO_LABELS");
            public static readonly string DATE_CREATED = global::System.String.Intern("Pellemex.DATE_CREATED");
            public static readonly string MESSAGE_EXPIRY = global::System.String.Intern("Pellemex.MESSAGE_EXPIRY");
            public static readonly string MESSAGE_ID = global::System.String.Intern("Pellemex.MESSAGE_ID");
            public static readonly string ARCHIVED = global::System.String.Intern("Pellemex.ARCHIVED");
            public static readonly string REPLY_FREEZE = global::System.String.Intern("Pellemex.REPLY_FREEZE");
            public static readonly string ESIGN_NO_ACCESS_TITLE = global::System.String.Intern("Pellemex.ESIGN_NO_ACCESS_TITLE");
            public static readonly string DETAIL = global::System.String.Intern("Pellemex.DETAIL");
            public static readonly string SECURE_EMAIL = global::System.String.Intern("Pellemex.SECURE_EMAIL");
            public static readonly string GETTING_ALL_ATTACHMENTS_READY = global::System.String.Intern("Pellemex.GETTING_ALL_ATTACHMENTS_READY");
            public static readonly string ESIGN = global::System.String.Intern("Pellemex.ESIGN");
            public static readonly string NO_PASSWORD_REQUIRED = global::System.String.Intern("Pellemex.NO_PASSWORD_REQUIRED");
            public class BASIC_EMAIL_INFO_COMPOSE_TYPE {
                public BASIC_EMAIL_INFO_COMPOSE_TYPE() { }
                public static readonly string NORMAL_EMAIL = global::System.String.Intern("Pellemex.BASIC_EMAIL_INFO_COMPOSE_TYPE.NORMAL_EMAIL");
                public static readonly string GMAIL = global::System.String.Intern("Pellemex.BASIC_EMAIL_INFO_COMPOSE_TYPE.GMAIL");
                public static readonly string MS = global::System.String.Intern("Pellemex.BASIC_EMAIL_INFO_COMPOSE_TYPE.MS");
                public static readonly string NORMAL = global::System.String.Intern("Pellemex.BASIC_EMAIL_INFO_COMPOSE_TYPE.NORMAL");
            }
            public class ATTACHMENT_STATUS {
                public ATTACHMENT_STATUS() { }
                public static readonly string DELETED = global::System.String.Intern("Pellemex.ATTACHMENT_STATUS.DELETED");
                public static readonly string EXPIRED = global::System.String.Intern("Pellemex.ATTACHMENT_STATUS.EXPIRED");
                public static readonly string COMPLETED = global::System.String.Intern("Pellemex.ATTACHMENT_STATUS.COMPLETED");
                public static readonly string UPLOADING = global::System.String.Intern("Pellemex.ATTACHMENT_STATUS.UPLOADING");
                public static readonly string CREATED = global::System.String.Intern("Pellemex.ATTACHMENT_STATUS.CREATED");
            }
            public partial class Tooltips {
                public Tooltips() { }
                public static readonly string PELLEMEX = global::System.String.Intern("Pellemex.Tooltips.PELLEMEX");
                public static readonly string MESSAGE_DETAIL = global::System.String.Intern("Pellemex.Tooltips.MESSAGE_DETAIL");
                public class DOCUMENT_GUID {
                    public DOCUMENT_GUID() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_GUID.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_GUID.TITLE");
                }
                public class DOCUMENT_STATUS {
                    public DOCUMENT_STATUS() { }
                    public class STATUS_SHREDDED {
                        public STATUS_SHREDDED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_SHREDDED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_SHREDDED.TITLE");
                    }
                    public class STATUS_EXPIRED {
                        public STATUS_EXPIRED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_EXPIRED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_EXPIRED.TITLE");
                    }
                    public class STATUS_DELETED {
                        public STATUS_DELETED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_DELETED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_DELETED.TITLE");
                    }
                    public class STATUS_ACTIVE {
                        public STATUS_ACTIVE() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_ACTIVE.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_ACTIVE.TITLE");
                    }
                    public class STATUS_DRAFT {
                        public STATUS_DRAFT() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_DRAFT.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_DRAFT.TITLE");
                    }
                    public class STATUS_RECALLED {
                        public STATUS_RECALLED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_RECALLED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_STATUS.STATUS_RECALLED.TITLE");
                    }
                }
                public class FILE_SIZE {
                    public FILE_SIZE() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.FILE_SIZE.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.FILE_SIZE.TITLE");
                }
                public class BASIC_OPTIONS {
                    public BASIC_OPTIONS() { }
                    public static readonly string TRACKING = global::System.String.Intern("Pellemex.Tooltips.BASIC_OPTIONS.TRACKING");
                    public static readonly string SHARED_TRACKING = global::System.String.Intern("Pellemex.Tooltips.BASIC_OPTIONS.SHARED_TRACKING");
                }
                public class TRACKING_SENDER {
                    public TRACKING_SENDER() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING_SENDER.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING_SENDER.TITLE");
                }
                public class MESSAGE_FREEZE {
                    public MESSAGE_FREEZE() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.MESSAGE_FREEZE.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.MESSAGE_FREEZE.TITLE");
                }
                public class DOCUMENT_DATE {
                    public DOCUMENT_DATE() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_DATE.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_DATE.TITLE");
                }
                public class DOCUMENT_BY {
                    public DOCUMENT_BY() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_BY.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_BY.TITLE");
                }
                public class TRACKING {
                    public TRACKING() { }
                    public static readonly string SECURE_EMAIL_DISABLED_FILE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.SECURE_EMAIL_DISABLED_FILE");
                    public static readonly string SECURE_EMAIL_DISABLED = global::System.String.Intern("Pellemex.Tooltips.TRACKING.SECURE_EMAIL_DISABLED");
                    public class REPLIED {
                        public REPLIED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.REPLIED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.REPLIED.TITLE");
                    }
                    public class UNVIEW {
                        public UNVIEW() { }
                        public static readonly string MESSAGE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.UNVIEW.MESSAGE");
                        public static readonly string RESEND_ALL = global::System.String.Intern("Pellemex.Tooltips.TRACKING.UNVIEW.RESEND_ALL");
                        public static readonly string RESEND = global::System.String.Intern("Pellemex.Tooltips.TRACKING.UNVIEW.RESEND");
                    }
                    public class DISABLEDTRACKING {
                        public DISABLEDTRACKING() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.DISABLEDTRACKING.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.DISABLEDTRACKING.TITLE");
                    }
                    public class GUEST {
                        public GUEST() { }
                        public class REPLIED {
                            public REPLIED() { }
                            public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.GUEST.REPLIED.CONTENT");
                            public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.GUEST.REPLIED.TITLE");
                        }
                        public class FORWARD {
                            public FORWARD() { }
                            public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.GUEST.FORWARD.CONTENT");
                            public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.GUEST.FORWARD.TITLE");
                        }
                        public class DELETED {
                            public DELETED() { }
                            public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.GUEST.DELETED.CONTENT");
                            public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.GUEST.DELETED.TITLE");
                        }
                        public class PRINTED {
                            public PRINTED() { }
                            public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.GUEST.PRINTED.CONTENT");
                            public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.GUEST.PRINTED.TITLE");
                        }
                    }
                    public class NOSHARETRACKING {
                        public NOSHARETRACKING() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.NOSHARETRACKING.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.NOSHARETRACKING.TITLE");
                    }
                    public class DELETED {
                        public DELETED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.DELETED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.DELETED.TITLE");
                    }
                    public class RETRIEVED {
                        public RETRIEVED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.RETRIEVED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.RETRIEVED.TITLE");
                    }
                    public class REVIEWED {
                        public REVIEWED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.REVIEWED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.REVIEWED.TITLE");
                    }
                    public class RECALLED {
                        public RECALLED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.RECALLED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.RECALLED.TITLE");
                    }
                    public class PRINTED {
                        public PRINTED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.PRINTED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.PRINTED.TITLE");
                    }
                    public class FORWARD {
                        public FORWARD() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.FORWARD.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.FORWARD.TITLE");
                    }
                    public class UNSECURE_EMAIL_DISABLED {
                        public UNSECURE_EMAIL_DISABLED() { }
                        public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING.UNSECURE_EMAIL_DISABLED.CONTENT");
                        public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING.UNSECURE_EMAIL_DISABLED.TITLE");
                    }
                }
                public class SECURITY_OPTIONS {
                    public SECURITY_OPTIONS() { }
                    public class TITLE {
                        public TITLE() { }
                        public static readonly string FORWARD_FREEZE = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.FORWARD_FREEZE");
                        public static readonly string TRACKING = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.TRACKING");
                        public static readonly string REPLY_FREEZE = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.REPLY_FREEZE");
                        public static readonly string REPLYALL_FREEZE = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.REPLYALL_FREEZE");
                        public static readonly string FYEO = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.FYEO");
                        public static readonly string SHARED_TRACKING = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.SHARED_TRACKING");
                        public static readonly string MESSAGE_EXPIRY = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.MESSAGE_EXPIRY");
                        public static readonly string SELF_DESTRUCT = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.SELF_DESTRUCT");
                        public static readonly string CONFIDENTIAL = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.CONFIDENTIAL");
                        public static readonly string SHARE_TRACKING = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.SHARE_TRACKING");
                        public static readonly string RECALL_ENABLE = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.RECALL_ENABLE");
                        public static readonly string MESSAGE_FREEZE = global::System.String.Intern("Pellemex.Tooltips.SECURITY_OPTIONS.TITLE.MESSAGE_FREEZE");
                    }
                }
                public class DOCUMENT_ARCHIVE {
                    public DOCUMENT_ARCHIVE() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_ARCHIVE.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.DOCUMENT_ARCHIVE.TITLE");
                }
                public class CAMPAIGN_MESSAGE_EXPIRY {
                    public CAMPAIGN_MESSAGE_EXPIRY() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.CAMPAIGN_MESSAGE_EXPIRY.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.CAMPAIGN_MESSAGE_EXPIRY.TITLE");
                }
                public class TRACKING_ARCHIVE {
                    public TRACKING_ARCHIVE() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING_ARCHIVE.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING_ARCHIVE.TITLE");
                }
                public class TRACKING_METHOD {
                    public TRACKING_METHOD() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.TRACKING_METHOD.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.TRACKING_METHOD.TITLE");
                }
                public class FILE_GUID {
                    public FILE_GUID() { }
                    public static readonly string CONTENT = global::System.String.Intern("Pellemex.Tooltips.FILE_GUID.CONTENT");
                    public static readonly string TITLE = global::System.String.Intern("Pellemex.Tooltips.FILE_GUID.TITLE");
                }
                public partial class FILE_BY {
                    public FILE_BY() { }
                }
            }
        }
    }
}
