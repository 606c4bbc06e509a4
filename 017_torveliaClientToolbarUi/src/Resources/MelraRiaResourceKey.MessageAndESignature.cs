/*
 * Holds a tree of string keys, grouped under Message and ESIGNATURE and then in smaller nested
 * classes, down to the error groups inside ESIGNATURE.DESIGN. Each value is written by hand from
 * the chain of class names below MelraRiaResourceKey, followed by the field name. The C# access
 * path and the string therefore match, except that the outermost class is left out of the string.
 * No code here reads, compares or resolves a key, and the only logic is static initialization.
 * Each class sets its own static readonly fields in its type initializer the first time it is
 * touched, so no shared state or call order links the classes.
 */
#region


#endregion

namespace torvelia.Client.ToolbarUi.Resources

{
    public partial class MelraRiaResourceKey
    {
        public partial class Message
        {
            /// <summary>
            /// Every key in Message keeps the rule value = "Message." + field name, so DELIVERED
            /// gives "Message.DELIVERED". A new key must copy that spelling exactly. The literal,
            /// not the field name, is what callers receive, and a typo in the literal still
            /// compiles while the field name looks right. These are static readonly fields, not
            /// const, so they can't be switch case labels or attribute arguments; compare them with
            /// == or string.Equals.
            /// </summary>
            public static readonly string DELIVERED = "Message.DELIVERED";
            /// <summary>
            /// ESIGNATURE also declares MESSAGE_AND_PELLEMEX, with the value
            /// "ESIGNATURE.MESSAGE_AND_PELLEMEX". The two fields share a name but carry different
            /// strings, so the class used at the call site decides which key is returned.
            /// </summary>
            public static readonly string MESSAGE_AND_PELLEMEX = "Message.MESSAGE_AND_PELLEMEX";
            public static readonly string UNIQUE_PASSWORD = "Message.UNIQUE_PASSWORD";
            /// <summary>
            /// MESSAGE_SHREDDED and MESSAGE_SHREDDED_CONTENT are separate literals. Renaming one
            /// leaves the other unchanged, and the same holds for the EXPIRED, RECALLED and DELETED
            /// families below.
            /// </summary>
            public static readonly string MESSAGE_SHREDDED = "Message.MESSAGE_SHREDDED";
            public static readonly string MOVE = "Message.MOVE";
            public static readonly string AUDIT_DOCUMENT = "Message.AUDIT_DOCUMENT";
            public static readonly string DECRYPTING = "Message.DECRYPTING";
            public static readonly string PASSWORD_BLANK = "Message.PASSWORD_BLANK";
            public static readonly string VIEW_LESS = "Message.VIEW_LESS";
            public static readonly string MESSAGE_EXPIRED = "Message.MESSAGE_EXPIRED";
            /// <summary>
            /// The recalled keys are spread through the class: MESSAGE_RECALLED, _CONTENT, _REASON
            /// and _EMPTY_REASON. Declaration order has no effect on any value, so search by prefix
            /// to find the whole family before editing one of them.
            /// </summary>
            public static readonly string MESSAGE_RECALLED_REASON = "Message.MESSAGE_RECALLED_REASON";
            public static readonly string FILE_EXPIRY = "Message.FILE_EXPIRY";
            /// <summary>
            /// MESSAGE_FYEO_ keys share suffixes such as HEADER, CONTENT, CONTENT_NOTE,
            /// FOOTER_NOTE, PLACEHOLDER and TOOLBAR_CONTENT with the MESSAGE_CONFIDENTIAL_ keys.
            /// Each key is its own literal, so changing one family never changes the other.
            /// </summary>
            public static readonly string MESSAGE_FYEO_TOOLBAR_CONTENT = "Message.MESSAGE_FYEO_TOOLBAR_CONTENT";
            public static readonly string SECURE_ACCOUNT_PASSWORD = "Message.SECURE_ACCOUNT_PASSWORD";
            public static readonly string SIGNED_BY = "Message.SIGNED_BY";
            public static readonly string RESTORE = "Message.RESTORE";
            public static readonly string VIEW_RECIPIENTS = "Message.VIEW_RECIPIENTS";
            public static readonly string ATTACHMENTS_HEADER = "Message.ATTACHMENTS_HEADER";
            public static readonly string MESSAGE_FYEO_FOOTER_NOTE = "Message.MESSAGE_FYEO_FOOTER_NOTE";
            /// <summary>
            /// SHOW_ALL_ATTACHMENTS and SHOW_FEWER_ATTACHMENTS are two keys, as are VIEW_MORE and
            /// VIEW_LESS and SHOW_MORE. Nothing here ties such a pair together, so a caller that
            /// toggles between them has to pick each one itself.
            /// </summary>
            public static readonly string SHOW_ALL_ATTACHMENTS = "Message.SHOW_ALL_ATTACHMENTS";
            public static readonly string SHARE_SECURE_FILE = "Message.SHARE_SECURE_FILE";
            public static readonly string DATE_PRINTED = "Message.DATE_PRINTED";
            public static readonly string MESSAGE_CONFIDENTIAL_CONTENT_NOTE = "Message.MESSAGE_CONFIDENTIAL_CONTENT_NOTE";
            public static readonly string DELETE = "Message.DELETE";
            public static readonly string MESSAGE_FYEO_HEADER = "Message.MESSAGE_FYEO_HEADER";
            public static readonly string EMPTY_NOTE_DOCUMENTS_FOR_APPROVAL = "Message.EMPTY_NOTE_DOCUMENTS_FOR_APPROVAL";
            public static readonly string SHOW_MORE = "Message.SHOW_MORE";
            public static readonly string MESSAGE_DELETED_CONTENT = "Message.MESSAGE_DELETED_CONTENT";
            public static readonly string PELLEMEX_TIMELINE = "Message.PELLEMEX_TIMELINE";
            public static readonly string PRINT = "Message.PRINT";
            public static readonly string TRASH = "Message.TRASH";
            public static readonly string SECURE_ATTACHMENTS = "Message.SECURE_ATTACHMENTS";
            /// <summary>
            /// FORWARD_FREEZE and REPLY_FREEZE are plain keys in Message. REPLY_DISABLED and
            /// REPLY_ALL_DISABLED are nested groups whose keys carry an extra segment, such as
            /// "Message.REPLY_DISABLED.TITLE".
            /// </summary>
            public static readonly string FORWARD_FREEZE = "Message.FORWARD_FREEZE";
            public static readonly string MESSAGE_CONFIDENTIAL = "Message.MESSAGE_CONFIDENTIAL";
            public static readonly string FAVORITE = "Message.FAVORITE";
            public static readonly string INVITE_NEW_USER = "Message.INVITE_NEW_USER";
            public static readonly string PLEASE_ENTER_YOUR = "Message.PLEASE_ENTER_YOUR";
            /// <summary>
            /// "Message.PELLEMEX" differs from "ESIGNATURE.PELLEMEX" only by its prefix.
            /// Both can coexist because the class name is part of the string. Renaming either
            /// class's prefix would break the link to its translations.
            /// </summary>
            public static readonly string PELLEMEX = "Message.PELLEMEX";
            /// <summary>
            /// SCAN_QR_CODE is the only QR key under Message. The design-time QR keys live under
            /// ESIGNATURE.DESIGN and start with "ESIGNATURE.DESIGN.".
            /// </summary>
            public static readonly string SCAN_QR_CODE = "Message.SCAN_QR_CODE";
            public static readonly string UNLOCK_BLANK_TITLE = "Message.UNLOCK_BLANK_TITLE";
            public static readonly string MESSAGE_RECALLED_EMPTY_REASON = "Message.MESSAGE_RECALLED_EMPTY_REASON";
            public static readonly string NO_SUBJECT = "Message.NO_SUBJECT";
            public static readonly string RECALL = "Message.RECALL";
            public static readonly string DOCUMENTS_FOR_APPROVAL = "Message.DOCUMENTS_FOR_APPROVAL";
            public static readonly string SHOW_FEWER_ATTACHMENTS = "Message.SHOW_FEWER_ATTACHMENTS";
            public static readonly string MESSAGE_SHREDDED_CONTENT = "Message.MESSAGE_SHREDDED_CONTENT";
            public static readonly string SUBJECT = "Message.SUBJECT";
            public static readonly string NO_MESSAGE = "Message.NO_MESSAGE";
            public static readonly string PRINT_MESSAGE = "Message.PRINT_MESSAGE";
            public static readonly string MESSAGE_CONFIDENTIAL_TOOLBAR_CONTENT = "Message.MESSAGE_CONFIDENTIAL_TOOLBAR_CONTENT";
            /// <summary>
            /// UNLOCK_CONF_BLANK_TITLE and UNLOCK_CONF_BLANK differ only by the _TITLE suffix, as
            /// do UNLOCK_BLANK_TITLE and UNLOCK_INCORRECT_TITLE with their base names. Pick the
            /// field with care, because a mix-up still compiles and yields a valid-looking key.
            /// </summary>
            public static readonly string UNLOCK_CONF_BLANK_TITLE = "Message.UNLOCK_CONF_BLANK_TITLE";
            public static readonly string MESSAGE_EXPIRED_CONTENT = "Message.MESSAGE_EXPIRED_CONTENT";
            /// <summary>
            /// BCC, CC, TO and FROM are short keys, such as "Message.CC" and "Message.BCC". The
            /// shared prefix keeps them apart from any same-named key in ESIGNATURE.
            /// </summary>
            public static readonly string BCC = "Message.BCC";
            public static readonly string UNLOCK_INCORRECT_TITLE = "Message.UNLOCK_INCORRECT_TITLE";
            public static readonly string TRACKING = "Message.TRACKING";
            public static readonly string MESSAGE_FYEO_CONTENT = "Message.MESSAGE_FYEO_CONTENT";
            public static readonly string UNLOCK_CONF_BLANK = "Message.UNLOCK_CONF_BLANK";
            public static readonly string MESSAGE_FYEO_PLACEHOLDER = "Message.MESSAGE_FYEO_PLACEHOLDER";
            public static readonly string MESSAGE_CONFIDENTIAL_HEADER = "Message.MESSAGE_CONFIDENTIAL_HEADER";
            public static readonly string MESSAGE_CONFIDENTIAL_FOOTER_NOTE = "Message.MESSAGE_CONFIDENTIAL_FOOTER_NOTE";
            public static readonly string CC = "Message.CC";
            public static readonly string MESSAGE_FYEO_CONTENT_NOTE = "Message.MESSAGE_FYEO_CONTENT_NOTE";
            public static readonly string REPLY = "Message.REPLY";
            public static readonly string MESSAGE_ARCHIVED = "Message.MESSAGE_ARCHIVED";
            public static readonly string DOCUMENT_FOR_APPROVAL = "Message.DOCUMENT_FOR_APPROVAL";
            public static readonly string MESSAGE_FYEO_HEADER_NOTE = "Message.MESSAGE_FYEO_HEADER_NOTE";
            public static readonly string REPLY_ALL = "Message.REPLY_ALL";
            /// <summary>
            /// ESIGNATURE_DEADLINE sits in Message, so its value starts with "Message." and not
            /// "ESIGNATURE.". A caller looking for it under ESIGNATURE finds DEADLINE_BUTTON or
            /// DESIGN.DEADLINE instead, which are different keys.
            /// </summary>
            public static readonly string ESIGNATURE_DEADLINE = "Message.ESIGNATURE_DEADLINE";
            public static readonly string CONFIDENTIAL = "Message.CONFIDENTIAL";
            public static readonly string MESSAGE_FYEO = "Message.MESSAGE_FYEO";
            public static readonly string BULK_CAMPAIGN = "Message.BULK_CAMPAIGN";
            public static readonly string MESSAGE_CONFIDENTIAL_PLACEHOLDER = "Message.MESSAGE_CONFIDENTIAL_PLACEHOLDER";
            public static readonly string VIEW_MORE = "Message.VIEW_MORE";
            public static readonly string PASSWORD_INCORRECT = "Message.PASSWORD_INCORRECT";
            public static readonly string MESSAGE_RECALLED_CONTENT = "Message.MESSAGE_RECALLED_CONTENT";
            public static readonly string EMPTY_NOTE_SECURE_ATTACHMENTS = "Message.EMPTY_NOTE_SECURE_ATTACHMENTS";
            public static readonly string FYEO = "Message.FYEO";
            public static readonly string TO = "Message.TO";
            public static readonly string UNKNOWN_EMAIL = "Message.UNKNOWN_EMAIL";
            public static readonly string MESSAGE_CONFIDENTIAL_CONTENT = "Message.MESSAGE_CONFIDENTIAL_CONTENT";
            public static readonly string ARCHIVE = "Message.ARCHIVE";
            /// <summary>
            /// The print keys are PRINT, PRINT_MESSAGE, PRINT_PELLEMEX and
            /// PRINT_MESSAGE_AND_PELLEMEX, plus the PRINT_IE group. Each resolves to its own
            /// string, and none is derived from another.
            /// </summary>
            public static readonly string PRINT_MESSAGE_AND_PELLEMEX = "Message.PRINT_MESSAGE_AND_PELLEMEX";
            public static readonly string PRINT_PELLEMEX = "Message.PRINT_PELLEMEX";
            public static readonly string UNLOCK = "Message.UNLOCK";
            public static readonly string MESSAGE_RECALLED = "Message.MESSAGE_RECALLED";
            public static readonly string FORWARD = "Message.FORWARD";
            public static readonly string VIEW_PELLEMEX = "Message.VIEW_PELLEMEX";
            public static readonly string MESSAGE_EXPIRY = "Message.MESSAGE_EXPIRY";
            public static readonly string FROM = "Message.FROM";
            public static readonly string REPLY_FREEZE = "Message.REPLY_FREEZE";
            public static readonly string DOWNLOAD_ALL_ATTACHMENTS = "Message.DOWNLOAD_ALL_ATTACHMENTS";
            public static readonly string DATA_RETENTION = "Message.DATA_RETENTION";
            public static readonly string SECURE_EMAIL = "Message.SECURE_EMAIL";

            

            /// <summary>
            /// A nested class adds one segment, so BODY here holds
            /// "Message.REPLY_ALL_DISABLED.BODY". C# won't let a field and a nested class in the
            /// same class share a name, so "Message.REPLY_ALL_DISABLED" can't also be declared as a
            /// field here. The field REPLY_ALL has a different name and coexists with this class.
            /// </summary>
            public class REPLY_ALL_DISABLED
            {
                /// <summary>
                /// BODY and TITLE are set by this nested class's own type initializer. Reading
                /// REPLY_ALL_DISABLED.BODY does not trigger Message's initializer, and the reverse
                /// holds too.
                /// </summary>
                public static readonly string BODY = "Message.REPLY_ALL_DISABLED.BODY";
                public static readonly string TITLE = "Message.REPLY_ALL_DISABLED.TITLE";
            }

            /// <summary>
            /// This group names its text MESSAGE, while REPLY_DISABLED and REPLY_ALL_DISABLED use
            /// BODY. Leaf names differ from group to group, so use the member this group actually
            /// declares.
            /// </summary>
            public class DOWNLOAD_ALL_ERROR
            {
                public static readonly string MESSAGE = "Message.DOWNLOAD_ALL_ERROR.MESSAGE";
                public static readonly string TITLE = "Message.DOWNLOAD_ALL_ERROR.TITLE";
            }

            public class REPLY_DISABLED
            {
                public static readonly string BODY = "Message.REPLY_DISABLED.BODY";
                public static readonly string TITLE = "Message.REPLY_DISABLED.TITLE";
            }

            /// <summary>
            /// PRINT_IE holds five keys, each a fixed string of the form "Message.PRINT_IE." +
            /// member name. OK_TEXT, for example, gives "Message.PRINT_IE.OK_TEXT".
            /// </summary>
            public class PRINT_IE
            {
                public static readonly string CONTENT = "Message.PRINT_IE.CONTENT";
                public static readonly string DONT_SHOW_TEXT = "Message.PRINT_IE.DONT_SHOW_TEXT";
                public static readonly string HEADER = "Message.PRINT_IE.HEADER";
                public static readonly string NOTE = "Message.PRINT_IE.NOTE";
                public static readonly string OK_TEXT = "Message.PRINT_IE.OK_TEXT";
            }

            /// <summary>
            /// MESSAGE_DELETED and BCC_REPLY_ALL declare the same four leaf names: CANCEL, TEXT,
            /// CONFIRM and TITLE. The group segment keeps them apart, so MESSAGE_DELETED.CONFIRM is
            /// "Message.MESSAGE_DELETED.CONFIRM" and BCC_REPLY_ALL.CONFIRM is
            /// "Message.BCC_REPLY_ALL.CONFIRM". This class name is also distinct from the field
            /// MESSAGE_DELETED_CONTENT.
            /// </summary>
            public class MESSAGE_DELETED
            {
                public static readonly string CANCEL = "Message.MESSAGE_DELETED.CANCEL";
                public static readonly string TEXT = "Message.MESSAGE_DELETED.TEXT";
                public static readonly string CONFIRM = "Message.MESSAGE_DELETED.CONFIRM";
                public static readonly string TITLE = "Message.MESSAGE_DELETED.TITLE";
            }

            /// <summary>
            /// Here the group segment is BCC_REPLY_ALL, so its TITLE is
            /// "Message.BCC_REPLY_ALL.TITLE" and not the plain "Message.BCC" key.
            /// </summary>
            public class BCC_REPLY_ALL
            {
                public static readonly string CANCEL = "Message.BCC_REPLY_ALL.CANCEL";
                public static readonly string TEXT = "Message.BCC_REPLY_ALL.TEXT";
                public static readonly string CONFIRM = "Message.BCC_REPLY_ALL.CONFIRM";
                public static readonly string TITLE = "Message.BCC_REPLY_ALL.TITLE";
            }
        }

        public partial class ESIGNATURE
        {
            /// <summary>
            /// ESIGNATURE keys use the class name as their prefix, in upper case, where Message
            /// keys use mixed case. New literals in each class must copy their own class's prefix
            /// exactly.
            /// </summary>
            public static readonly string NEXT_PAGE = "ESIGNATURE.NEXT_PAGE";
            /// <summary>
            /// The numbered loading keys appear in the order 1, 3, 2. Each value carries its own
            /// number, so declaration order does not matter, and reordering the lines changes no
            /// key.
            /// </summary>
            public static readonly string ESIGN_LOADING_MESSAGE_1 = "ESIGNATURE.ESIGN_LOADING_MESSAGE_1";
            public static readonly string MESSAGE_AND_PELLEMEX = "ESIGNATURE.MESSAGE_AND_PELLEMEX";
            public static readonly string ESIGN_LOADING_MESSAGE_3 = "ESIGNATURE.ESIGN_LOADING_MESSAGE_3";
            public static readonly string ESIGN_LOADING_MESSAGE_2 = "ESIGNATURE.ESIGN_LOADING_MESSAGE_2";
            /// <summary>
            /// SIGN_WITH_SIGNATURE, SIGNATURE, SIGN_HERE and CUSTOM_MY_SIGNATURE are unrelated keys
            /// that share words. Each maps only to its own literal.
            /// </summary>
            public static readonly string SIGN_WITH_SIGNATURE = "ESIGNATURE.SIGN_WITH_SIGNATURE";
            /// <summary>
            /// DECLINE_FOOTER_AT, _ON, _REASON and _END are four separate keys, as are
            /// ESIGNED_FOOTER_AT and _ON. Any joining of their texts happens outside these fields.
            /// </summary>
            public static readonly string DECLINE_FOOTER_AT = "ESIGNATURE.DECLINE_FOOTER_AT";
            public static readonly string ESIGN_LOADING = "ESIGNATURE.ESIGN_LOADING";
            public static readonly string REJECT_BUTTON = "ESIGNATURE.REJECT_BUTTON";
            public static readonly string ESIGN_EMPTY_TO_FIELD_MESSAGE = "ESIGNATURE.ESIGN_EMPTY_TO_FIELD_MESSAGE";
            public static readonly string PREVIOUS_PAGE = "ESIGNATURE.PREVIOUS_PAGE";
            public static readonly string DOWNLOAD_FILE = "ESIGNATURE.DOWNLOAD_FILE";
            public static readonly string DECLINE_FOOTER_ON = "ESIGNATURE.DECLINE_FOOTER_ON";
            public static readonly string APPROVE = "ESIGNATURE.APPROVE";
            public static readonly string ACTUAL_SIZE = "ESIGNATURE.ACTUAL_SIZE";
            public static readonly string ESIGN_CONFIRM_SEND_TITLE = "ESIGNATURE.ESIGN_CONFIRM_SEND_TITLE";
            /// <summary>
            /// The SIGNING_ family has SIGNED, OF, TIMES, TIME, NEXT and START. SIGNING_TIMES and
            /// SIGNING_TIME differ by one letter and produce two different keys.
            /// </summary>
            public static readonly string SIGNING_SIGNED = "ESIGNATURE.SIGNING_SIGNED";
            public static readonly string DEADLINE_BUTTON = "ESIGNATURE.DEADLINE_BUTTON";
            public static readonly string PAGE_FIT = "ESIGNATURE.PAGE_FIT";
            public static readonly string ESIGNATURE_SUCCESS_TITLE = "ESIGNATURE.ESIGNATURE_SUCCESS_TITLE";
            public static readonly string REJECT_ESIGN_CONFIRM_TITLE = "ESIGNATURE.REJECT_ESIGN_CONFIRM_TITLE";
            public static readonly string SIGNATURE = "ESIGNATURE.SIGNATURE";
            public static readonly string SIGN_NAME_TITLE = "ESIGNATURE.SIGN_NAME_TITLE";
            /// <summary>
            /// ESIGN_OPTION_BUTTON_2, ESIGN_OPTION_BUTTON_1 and ESIGN_OPTION_BUTTON_1_TO_NEXT are
            /// three keys. The _TO_NEXT variant is not built from _1, so it is a full literal of
            /// its own.
            /// </summary>
            public static readonly string ESIGN_OPTION_BUTTON_2 = "ESIGNATURE.ESIGN_OPTION_BUTTON_2";
            public static readonly string ESIGN_MESSAGE_FOOTER_DETAIL = "ESIGNATURE.ESIGN_MESSAGE_FOOTER_DETAIL";
            public static readonly string ESIGN_CONFIRM_1 = "ESIGNATURE.ESIGN_CONFIRM_1";
            public static readonly string ESIGN_CONFIRM_2 = "ESIGNATURE.ESIGN_CONFIRM_2";
            public static readonly string REJECT_ESIGN_CONFIRM_MESSAGE = "ESIGNATURE.REJECT_ESIGN_CONFIRM_MESSAGE";
            public static readonly string PELLEMEX = "ESIGNATURE.PELLEMEX";
            public static readonly string ESIGNED_FOOTER_ON = "ESIGNATURE.ESIGNED_FOOTER_ON";
            public static readonly string SIGN_HERE = "ESIGNATURE.SIGN_HERE";
            public static readonly string PAGE_WIDTH = "ESIGNATURE.PAGE_WIDTH";
            public static readonly string SIGN_NAME_HINT = "ESIGNATURE.SIGN_NAME_HINT";
            public static readonly string ESIGN_OPTION_BUTTON_1 = "ESIGNATURE.ESIGN_OPTION_BUTTON_1";
            public static readonly string SIGNING_OF = "ESIGNATURE.SIGNING_OF";
            public static readonly string ZOOM_OUT = "ESIGNATURE.ZOOM_OUT";
            /// <summary>
            /// NO_FULL_SCREEN and FULL_SCREEN are separate keys, as are ZOOM, ZOOM_IN and ZOOM_OUT,
            /// and PAGE_FIT, PAGE_WIDTH and ACTUAL_SIZE.
            /// </summary>
            public static readonly string NO_FULL_SCREEN = "ESIGNATURE.NO_FULL_SCREEN";
            public static readonly string ESIGNATURE_ATTACHMENT_WARNING = "ESIGNATURE.ESIGNATURE_ATTACHMENT_WARNING";
            public static readonly string SIGNING_TIMES = "ESIGNATURE.SIGNING_TIMES";
            public static readonly string ESIGN_LOADING_COMPLETE = "ESIGNATURE.ESIGN_LOADING_COMPLETE";
            public static readonly string ESIGNATURE_ERROR_TITLE = "ESIGNATURE.ESIGNATURE_ERROR_TITLE";
            public static readonly string ZOOM = "ESIGNATURE.ZOOM";
            /// <summary>
            /// CLOSE here is "ESIGNATURE.CLOSE". CLOSE_BUTTON and COMPOSE.CLOSE are different
            /// strings even though their names overlap.
            /// </summary>
            public static readonly string CLOSE = "ESIGNATURE.CLOSE";
            public static readonly string REVIEW_SIGN = "ESIGNATURE.REVIEW_SIGN";
            public static readonly string REJECT_ESIGN_CONFIRM_EXTRA_USER = "ESIGNATURE.REJECT_ESIGN_CONFIRM_EXTRA_USER";
            public static readonly string ESIGN_MESSAGE_FOOTER_BRIEF = "ESIGNATURE.ESIGN_MESSAGE_FOOTER_BRIEF";
            public static readonly string DECLINE_BUTTON = "ESIGNATURE.DECLINE_BUTTON";
            public static readonly string SIGNING_NEXT = "ESIGNATURE.SIGNING_NEXT";
            public static readonly string ESIGNED_FOOTER_AT = "ESIGNATURE.ESIGNED_FOOTER_AT";
            public static readonly string ESIGN_CONFIRM_TITLE = "ESIGNATURE.ESIGN_CONFIRM_TITLE";
            public static readonly string USER_ESIGNATURE_DESIGNER = "ESIGNATURE.USER_ESIGNATURE_DESIGNER";
            public static readonly string ESIGN_CONFIRM_MESSAGE = "ESIGNATURE.ESIGN_CONFIRM_MESSAGE";
            /// <summary>
            /// SIGN_MESSAGE_BEFORE_NAME, SIGN_MESSAGE_AFTER_NAME and SIGN_MESSAGE_RE_AUTH are
            /// separate keys. No name value is part of these strings.
            /// </summary>
            public static readonly string SIGN_MESSAGE_BEFORE_NAME = "ESIGNATURE.SIGN_MESSAGE_BEFORE_NAME";
            public static readonly string SIGN_MESSAGE_AFTER_NAME = "ESIGNATURE.SIGN_MESSAGE_AFTER_NAME";
            public static readonly string CUSTOM_MY_SIGNATURE = "ESIGNATURE.CUSTOM_MY_SIGNATURE";
            public static readonly string REJECT_ESIGN_LOADING = "ESIGNATURE.REJECT_ESIGN_LOADING";
            public static readonly string DECLINE_FOOTER_REASON = "ESIGNATURE.DECLINE_FOOTER_REASON";
            public static readonly string ESIGN_BUTTON = "ESIGNATURE.ESIGN_BUTTON";
            public static readonly string SIGNING_TIME = "ESIGNATURE.SIGNING_TIME";
            public static readonly string ZOOM_IN = "ESIGNATURE.ZOOM_IN";
            public static readonly string CANCEL_BUTTON = "ESIGNATURE.CANCEL_BUTTON";
            public static readonly string SIGNING_START = "ESIGNATURE.SIGNING_START";
            public static readonly string FULL_SCREEN = "ESIGNATURE.FULL_SCREEN";
            public static readonly string ESIGN_CONFIRM_SEND_YES = "ESIGNATURE.ESIGN_CONFIRM_SEND_YES";
            public static readonly string DECLINE_FOOTER_END = "ESIGNATURE.DECLINE_FOOTER_END";
            public static readonly string COMPLETE_ESIGN_BUTTON = "ESIGNATURE.COMPLETE_ESIGN_BUTTON";
            public static readonly string DESIGN_BUTTON = "ESIGNATURE.DESIGN_BUTTON";
            public static readonly string REJECT_ESIGN_CONFIRM_BUTTON = "ESIGNATURE.REJECT_ESIGN_CONFIRM_BUTTON";
            public static readonly string SIGN_MESSAGE_RE_AUTH = "ESIGNATURE.SIGN_MESSAGE_RE_AUTH";
            public static readonly string CLOSE_BUTTON = "ESIGNATURE.CLOSE_BUTTON";
            public static readonly string ESIGN_OPTION_BUTTON_1_TO_NEXT = "ESIGNATURE.ESIGN_OPTION_BUTTON_1_TO_NEXT";
            public static readonly string DEACTIVATED_TITLE = "ESIGNATURE.DEACTIVATED_TITLE";


            /// <summary>
            /// STILL_UPLOADING and UPLOADING both declare CONTENT and TITLE. The group segment is
            /// the only difference, as in "ESIGNATURE.STILL_UPLOADING.TITLE" and
            /// "ESIGNATURE.UPLOADING.TITLE".
            /// </summary>
            public class STILL_UPLOADING
            {
                public static readonly string CONTENT = "ESIGNATURE.STILL_UPLOADING.CONTENT";
                public static readonly string TITLE = "ESIGNATURE.STILL_UPLOADING.TITLE";
            }

            /// <summary>
            /// ERROR_MSG groups five keys under the segment "ESIGNATURE.ERROR_MSG.", such as
            /// INACTIVE, which gives "ESIGNATURE.ERROR_MSG.INACTIVE".
            /// </summary>
            public class ERROR_MSG
            {
                public static readonly string INCORRECT = "ESIGNATURE.ERROR_MSG.INCORRECT";
                public static readonly string INACTIVE = "ESIGNATURE.ERROR_MSG.INACTIVE";
                public static readonly string NOT_ALLOW = "ESIGNATURE.ERROR_MSG.NOT_ALLOW";
                public static readonly string SIGNED = "ESIGNATURE.ERROR_MSG.SIGNED";
                public static readonly string EMPTY = "ESIGNATURE.ERROR_MSG.EMPTY";
            }

            /// <summary>
            /// FYEO_ESIGN is an ESIGNATURE group with five keys, PASSWORD among them. It shares no
            /// value with Message.FYEO or the Message.MESSAGE_FYEO_ keys.
            /// </summary>
            public class FYEO_ESIGN
            {
                public static readonly string CONTENT = "ESIGNATURE.FYEO_ESIGN.CONTENT";
                public static readonly string CANCEL = "ESIGNATURE.FYEO_ESIGN.CANCEL";
                public static readonly string PASSWORD = "ESIGNATURE.FYEO_ESIGN.PASSWORD";
                public static readonly string CONFIRM = "ESIGNATURE.FYEO_ESIGN.CONFIRM";
                public static readonly string TITLE = "ESIGNATURE.FYEO_ESIGN.TITLE";
            }

            /// <summary>
            /// COMPOSE holds the largest group, every value of the form "ESIGNATURE.COMPOSE." +
            /// member name. DRAGADROP_2 is declared before DRAGADROP_1, which has no effect.
            /// SIGN_REQUIRED_LEAST_ONE and SIGN_AT_LEAST_ONE are distinct keys despite the similar
            /// names.
            /// </summary>
            public class COMPOSE
            {
                public static readonly string CONFIRM_NOTICE = "ESIGNATURE.COMPOSE.CONFIRM_NOTICE";
                public static readonly string ESIGNATURE_BODY = "ESIGNATURE.COMPOSE.ESIGNATURE_BODY";
                public static readonly string SIGNATURE_MSG_2 = "ESIGNATURE.COMPOSE.SIGNATURE_MSG_2";
                public static readonly string CC_MSG_1 = "ESIGNATURE.COMPOSE.CC_MSG_1";
                public static readonly string SENT_TITLE = "ESIGNATURE.COMPOSE.SENT_TITLE";
                public static readonly string NEXT = "ESIGNATURE.COMPOSE.NEXT";
                public static readonly string SUPPORT_TYPE_LIST = "ESIGNATURE.COMPOSE.SUPPORT_TYPE_LIST";
                public static readonly string CONFIRM_TITLE = "ESIGNATURE.COMPOSE.CONFIRM_TITLE";
                public static readonly string CLOSE = "ESIGNATURE.COMPOSE.CLOSE";
                public static readonly string SIGNATURE_TITLE = "ESIGNATURE.COMPOSE.SIGNATURE_TITLE";
                public static readonly string DRAGADROP_2 = "ESIGNATURE.COMPOSE.DRAGADROP_2";
                public static readonly string DRAGADROP_1 = "ESIGNATURE.COMPOSE.DRAGADROP_1";
                public static readonly string SUPPORT_TYPE_DETAIL = "ESIGNATURE.COMPOSE.SUPPORT_TYPE_DETAIL";
                public static readonly string SENT_ANOTHER = "ESIGNATURE.COMPOSE.SENT_ANOTHER";
                public static readonly string CANCEL = "ESIGNATURE.COMPOSE.CANCEL";
                public static readonly string CC_TITLE = "ESIGNATURE.COMPOSE.CC_TITLE";
                public static readonly string SIGNATURE_MSG_1 = "ESIGNATURE.COMPOSE.SIGNATURE_MSG_1";
                public static readonly string SEND_ESIGNATURE = "ESIGNATURE.COMPOSE.SEND_ESIGNATURE";
                public static readonly string SIGNATURE_ORDER = "ESIGNATURE.COMPOSE.SIGNATURE_ORDER";
                public static readonly string ESIGNATURE_TITLE = "ESIGNATURE.COMPOSE.ESIGNATURE_TITLE";
                public static readonly string CONFIRM_ORDER = "ESIGNATURE.COMPOSE.CONFIRM_ORDER";
                public static readonly string SIGN_REQUIRED_LEAST_ONE = "ESIGNATURE.COMPOSE.SIGN_REQUIRED_LEAST_ONE";
                public static readonly string CONFIRM_SIGNATURE = "ESIGNATURE.COMPOSE.CONFIRM_SIGNATURE";
                public static readonly string SIGN_AT_LEAST_ONE = "ESIGNATURE.COMPOSE.SIGN_AT_LEAST_ONE";
                /// <summary>
                /// PLACEHOLDER here is the field "ESIGNATURE.COMPOSE.PLACEHOLDER".
                /// DESIGN.PLACEHOLDER is a nested class, a different member on a different path, so
                /// the two never collide.
                /// </summary>
                public static readonly string PLACEHOLDER = "ESIGNATURE.COMPOSE.PLACEHOLDER";
            }

            /// <summary>
            /// This class is named SIGN, and DESIGN also has a field named SIGN. Their values
            /// differ by path: "ESIGNATURE.SIGN.ESIGN_TOOLTIP_TITLE" here and
            /// "ESIGNATURE.DESIGN.SIGN" there.
            /// </summary>
            public class SIGN
            {
                public static readonly string ESIGN_TOOLTIP_TITLE = "ESIGNATURE.SIGN.ESIGN_TOOLTIP_TITLE";
                public static readonly string ESIGN_TOOLTIP_MESSAGE = "ESIGNATURE.SIGN.ESIGN_TOOLTIP_MESSAGE";
            }

            /// <summary>
            /// Four keys in two pairs, IOS_ and BROWSER_, each with a TITLE and a MESSAGE. A caller
            /// picks the pair, and these fields hold only the strings.
            /// </summary>
            public class PREVIEW_LARGE_ESIGNATURE
            {
                public static readonly string IOS_TITLE = "ESIGNATURE.PREVIEW_LARGE_ESIGNATURE.IOS_TITLE";
                public static readonly string BROWSER_MESSAGE = "ESIGNATURE.PREVIEW_LARGE_ESIGNATURE.BROWSER_MESSAGE";
                public static readonly string IOS_MESSAGE = "ESIGNATURE.PREVIEW_LARGE_ESIGNATURE.IOS_MESSAGE";
                public static readonly string BROWSER_TITLE = "ESIGNATURE.PREVIEW_LARGE_ESIGNATURE.BROWSER_TITLE";
            }

            /// <summary>
            /// The group name covers two states with one TITLE and one MESSAGE key. Any choice
            /// between the states happens outside these fields.
            /// </summary>
            public class ESIGN_EXPIRED_OR_RECALLED
            {
                public static readonly string MESSAGE = "ESIGNATURE.ESIGN_EXPIRED_OR_RECALLED.MESSAGE";
                public static readonly string TITLE = "ESIGNATURE.ESIGN_EXPIRED_OR_RECALLED.TITLE";
            }

            public class UPLOADING
            {
                public static readonly string CONTENT = "ESIGNATURE.UPLOADING.CONTENT";
                public static readonly string TITLE = "ESIGNATURE.UPLOADING.TITLE";
            }

            public partial class DESIGN
            {
                /// <summary>
                /// DESIGN fields are three segments deep, so SAVE gives "ESIGNATURE.DESIGN.SAVE".
                /// The nested classes below add a fourth segment.
                /// </summary>
                public static readonly string SIGN_TOOLTIP = "ESIGNATURE.DESIGN.SIGN_TOOLTIP";
                public static readonly string DOCUMENTS = "ESIGNATURE.DESIGN.DOCUMENTS";
                public static readonly string INLINE_DISABLED = "ESIGNATURE.DESIGN.INLINE_DISABLED";
                public static readonly string INITIAL = "ESIGNATURE.DESIGN.INITIAL";
                public static readonly string SIGNATORIES = "ESIGNATURE.DESIGN.SIGNATORIES";
                public static readonly string DEADLINE = "ESIGNATURE.DESIGN.DEADLINE";
                /// <summary>
                /// QRCODE_ENABLE_PLACEMENT is a plain DESIGN key. QRCODE_DS and QRCODE_LOCATION are
                /// nested groups whose keys start with "ESIGNATURE.DESIGN.QRCODE_DS." and
                /// "ESIGNATURE.DESIGN.QRCODE_LOCATION.".
                /// </summary>
                public static readonly string QRCODE_ENABLE_PLACEMENT = "ESIGNATURE.DESIGN.QRCODE_ENABLE_PLACEMENT";
                public static readonly string DELIVERY_OPTIONS = "ESIGNATURE.DESIGN.DELIVERY_OPTIONS";
                public static readonly string SAVE_AND_CLOSE = "ESIGNATURE.DESIGN.SAVE_AND_CLOSE";
                /// <summary>
                /// This field is "ESIGNATURE.DESIGN.SIGN", while SIGN_TOOLTIP is
                /// "ESIGNATURE.DESIGN.SIGN_TOOLTIP". INITIAL and INITIAL_TOOLTIP follow the same
                /// pattern.
                /// </summary>
                public static readonly string SIGN = "ESIGNATURE.DESIGN.SIGN";
                public static readonly string ADD_LEVEL = "ESIGNATURE.DESIGN.ADD_LEVEL";
                public static readonly string SIGNING_PRIORITY = "ESIGNATURE.DESIGN.SIGNING_PRIORITY";
                public static readonly string INITIAL_TOOLTIP = "ESIGNATURE.DESIGN.INITIAL_TOOLTIP";
                public static readonly string ALL_PAGE_TEXT = "ESIGNATURE.DESIGN.ALL_PAGE_TEXT";
                /// <summary>
                /// SAVE and SAVE_AND_CLOSE are two keys, and neither is derived from the other.
                /// </summary>
                public static readonly string SAVE = "ESIGNATURE.DESIGN.SAVE";

                /// <summary>
                /// This is the deepest level here: NO_RECIPIENTS_ERROR.TITLE gives
                /// "ESIGNATURE.DESIGN.NO_RECIPIENTS_ERROR.TITLE", with four segments after
                /// MelraRiaResourceKey is dropped.
                /// </summary>
                public class NO_RECIPIENTS_ERROR
                {
                    public static readonly string MESSAGE = "ESIGNATURE.DESIGN.NO_RECIPIENTS_ERROR.MESSAGE";
                    public static readonly string TITLE = "ESIGNATURE.DESIGN.NO_RECIPIENTS_ERROR.TITLE";
                }

                /// <summary>
                /// CAMPAIGN_UNSUPPORTED, SERVICE_UNSUPPORTED and MOBILE_UNSUPPORTED each hold a
                /// MESSAGE and TITLE pair. Only the group segment sets them apart.
                /// </summary>
                public class CAMPAIGN_UNSUPPORTED
                {
                    public static readonly string MESSAGE = "ESIGNATURE.DESIGN.CAMPAIGN_UNSUPPORTED.MESSAGE";
                    public static readonly string TITLE = "ESIGNATURE.DESIGN.CAMPAIGN_UNSUPPORTED.TITLE";
                }

                public class SERVICE_UNSUPPORTED
                {
                    public static readonly string MESSAGE = "ESIGNATURE.DESIGN.SERVICE_UNSUPPORTED.MESSAGE";
                    public static readonly string TITLE = "ESIGNATURE.DESIGN.SERVICE_UNSUPPORTED.TITLE";
                }

                /// <summary>
                /// QRCODE_DS adds a POSITION key next to MESSAGE and TITLE, so it has three keys
                /// where most DESIGN error groups have two.
                /// </summary>
                public class QRCODE_DS
                {
                    public static readonly string POSITION = "ESIGNATURE.DESIGN.QRCODE_DS.POSITION";
                    public static readonly string MESSAGE = "ESIGNATURE.DESIGN.QRCODE_DS.MESSAGE";
                    public static readonly string TITLE = "ESIGNATURE.DESIGN.QRCODE_DS.TITLE";
                }

                public class MOBILE_UNSUPPORTED
                {
                    public static readonly string MESSAGE = "ESIGNATURE.DESIGN.MOBILE_UNSUPPORTED.MESSAGE";
                    public static readonly string TITLE = "ESIGNATURE.DESIGN.MOBILE_UNSUPPORTED.TITLE";
                }

                /// <summary>
                /// PREFIX_CONTENT and POSTFIX_CONTENT are two separate keys. Anything placed
                /// between their texts is added by callers, not by these fields.
                /// </summary>
                public class UNSUPPORTED_FILE_ERROR
                {
                    public static readonly string POSTFIX_CONTENT = "ESIGNATURE.DESIGN.UNSUPPORTED_FILE_ERROR.POSTFIX_CONTENT";
                    public static readonly string PREFIX_CONTENT = "ESIGNATURE.DESIGN.UNSUPPORTED_FILE_ERROR.PREFIX_CONTENT";
                    public static readonly string TITLE = "ESIGNATURE.DESIGN.UNSUPPORTED_FILE_ERROR.TITLE";
                }

                /// <summary>
                /// QRCODE_LOCATION uses CANCEL, MESSAGE and CONFIRM and has no TITLE key.
                /// </summary>
                public class QRCODE_LOCATION
                {
                    public static readonly string CANCEL = "ESIGNATURE.DESIGN.QRCODE_LOCATION.CANCEL";
                    public static readonly string MESSAGE = "ESIGNATURE.DESIGN.QRCODE_LOCATION.MESSAGE";
                    public static readonly string CONFIRM = "ESIGNATURE.DESIGN.QRCODE_LOCATION.CONFIRM";
                }

                /// <summary>
                /// ATTACHMENT_IN_PROGRESS_ERROR follows the MESSAGE and TITLE pattern under
                /// "ESIGNATURE.DESIGN.ATTACHMENT_IN_PROGRESS_ERROR.". It is separate from the
                /// UPLOADING and STILL_UPLOADING groups one level up.
                /// </summary>
                public class ATTACHMENT_IN_PROGRESS_ERROR
                {
                    public static readonly string MESSAGE = "ESIGNATURE.DESIGN.ATTACHMENT_IN_PROGRESS_ERROR.MESSAGE";
                    public static readonly string TITLE = "ESIGNATURE.DESIGN.ATTACHMENT_IN_PROGRESS_ERROR.TITLE";
                }

                public partial class PLACEHOLDER
                {
                }
            }
        }
    }
}
