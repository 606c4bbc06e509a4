/*
 * Gives the toolbar client one string constant for each translatable text. The constants sit in
 * nested classes, so code names a text by its path, such as
 * MelraRiaResourceKey.ViewCompose.CRA.TITLE, and hands the dotted key to whatever looks up the
 * translation. No method runs here: each field is a static readonly string set once when its
 * declaring class is initialized, and no field reads another, so the order of declarations has no
 * effect. The outer class, Pellemex and the first Tooltips levels are partial, so other
 * declarations can add keys to them, while Message contributes no keys in this file.
 */
namespace torvelia.Client.ToolbarUi.Resources
{
    public partial class MelraRiaResourceKey
    {
        public partial class Pellemex
        {
            public partial class Tooltips
            {
                public partial class FILE_TRACKING
                {
                    public partial class RECALLED
                    {
                        /// <summary>
                        /// The value of every key is the chain of nested class names below
                        /// MelraRiaResourceKey, joined with dots, followed by the field name. Here
                        /// that gives "Pellemex.Tooltips.FILE_TRACKING.RECALLED.CONTENT". A
                        /// renamed or moved class must have its key strings changed to match, and
                        /// the translation files must then be updated to the new path as well.
                        /// </summary>
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.RECALLED.CONTENT";
                        /// <summary>
                        /// TITLE and CONTENT are separate keys for the same tracking state, so a
                        /// caller that shows both a heading and a body looks up two strings. Adding
                        /// a third text for this state needs both a new field here and a matching
                        /// entry in the translation data.
                        /// </summary>
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.RECALLED.TITLE";
                    }
                    /// <summary>
                    /// PRINTED, SHARED and PREVIEWED are not partial, unlike RECALLED above, so
                    /// each key they hold must be declared in this one body. A second declaration
                    /// of PRINTED elsewhere would not compile unless this one were also marked
                    /// partial.
                    /// </summary>
                    public class PRINTED
                    {
                        /// <summary>
                        /// The fields are static readonly rather than const, so other assemblies
                        /// read the value when they run instead of copying it in at build time. A
                        /// changed key string therefore reaches them without their being
                        /// recompiled.
                        /// </summary>
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.PRINTED.CONTENT";
                        /// <summary>
                        /// Only PRINTED, SHARED and PREVIEWED carry a DISABLED key, and RECALLED
                        /// has none. A reference to FILE_TRACKING.RECALLED.DISABLED therefore fails
                        /// to compile rather than failing at lookup.
                        /// </summary>
                        public static readonly string DISABLED = "Pellemex.Tooltips.FILE_TRACKING.PRINTED.DISABLED";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.PRINTED.TITLE";
                    }
                    public class SHARED
                    {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.SHARED.CONTENT";
                        public static readonly string DISABLED = "Pellemex.Tooltips.FILE_TRACKING.SHARED.DISABLED";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.SHARED.TITLE";
                    }
                    public class PREVIEWED
                    {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.PREVIEWED.CONTENT";
                        public static readonly string DISABLED = "Pellemex.Tooltips.FILE_TRACKING.PREVIEWED.DISABLED";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.PREVIEWED.TITLE";
                    }
                }
            }
            /// <summary>
            /// From here on the keys sit directly under "Pellemex" with no "Tooltips" segment,
            /// because these classes are nested in Pellemex and not in Tooltips. Moving one
            /// into Tooltips would change its path.
            /// </summary>
            public class ESIGN_DECLINED
            {
                /// <summary>
                /// Because these fields are static readonly and not const, they cannot be used as
                /// switch case labels or attribute arguments. Code that needs that must compare
                /// with == instead, or the field must become const, which the compiler then copies
                /// into each assembly that uses it.
                /// </summary>
                public static readonly string RECIPIENTS = "Pellemex.ESIGN_DECLINED.RECIPIENTS";
                public static readonly string ACTOR = "Pellemex.ESIGN_DECLINED.ACTOR";
            }
            public class ATTACHMENTS_SECURE_EMAIL_DISABLE
            {
                /// <summary>
                /// ATTACHMENTS_SECURE_EMAIL_DISABLE pairs MESSAGE with TITLE, while the
                /// FILE_TRACKING groups pair CONTENT with TITLE. The field name is the last segment
                /// of the key, so the translation data must use exactly the name each class
                /// declares.
                /// </summary>
                public static readonly string MESSAGE = "Pellemex.ATTACHMENTS_SECURE_EMAIL_DISABLE.MESSAGE";
                public static readonly string TITLE = "Pellemex.ATTACHMENTS_SECURE_EMAIL_DISABLE.TITLE";
            }
            public class ESIGNATURE_AUTO_REMINDER
            {
                /// <summary>
                /// ESIGNATURE_AUTO_REMINDER holds only the TOOLTIP_ON key, and this class declares
                /// no matching key for the off state.
                /// </summary>
                public static readonly string TOOLTIP_ON = "Pellemex.ESIGNATURE_AUTO_REMINDER.TOOLTIP_ON";
            }
            /// <summary>
            /// GUEST_TRACKING lives at "Pellemex.GUEST_TRACKING", not under "Tooltips" as
            /// FILE_TRACKING does. The two tracking groups therefore resolve against different
            /// branches of the translation data.
            /// </summary>
            public class GUEST_TRACKING
            {
                /// <summary>
                /// REPLIED, FORWARD, DOC_PRINTED and FILE_PRINTED each pair CONTENT with TITLE and
                /// declare no DISABLED key, unlike three of the FILE_TRACKING classes under
                /// Tooltips.
                /// </summary>
                public class REPLIED
                {
                    public static readonly string CONTENT = "Pellemex.GUEST_TRACKING.REPLIED.CONTENT";
                    public static readonly string TITLE = "Pellemex.GUEST_TRACKING.REPLIED.TITLE";
                }
                public class FORWARD
                {
                    public static readonly string CONTENT = "Pellemex.GUEST_TRACKING.FORWARD.CONTENT";
                    public static readonly string TITLE = "Pellemex.GUEST_TRACKING.FORWARD.TITLE";
                }
                public class DOC_PRINTED
                {
                    public static readonly string CONTENT = "Pellemex.GUEST_TRACKING.DOC_PRINTED.CONTENT";
                    public static readonly string TITLE = "Pellemex.GUEST_TRACKING.DOC_PRINTED.TITLE";
                }
                public class FILE_PRINTED
                {
                    /// <summary>
                    /// This key, "Pellemex.GUEST_TRACKING.FILE_PRINTED.CONTENT", shares no path
                    /// with "Pellemex.Tooltips.FILE_TRACKING.PRINTED.CONTENT". Editing the
                    /// translation of one printed text leaves the other unchanged.
                    /// </summary>
                    public static readonly string CONTENT = "Pellemex.GUEST_TRACKING.FILE_PRINTED.CONTENT";
                    public static readonly string TITLE = "Pellemex.GUEST_TRACKING.FILE_PRINTED.TITLE";
                }
            }
            public class SET_DEADLINE_PASS
            {
                /// <summary>
                /// SET_DEADLINE_PASS and MESSAGE_EXPIRY_SEND_PASS end in the same suffix but name
                /// their body field differently, MESSAGE here and CONTENT in the next class.
                /// Callers must use the name each class declares.
                /// </summary>
                public static readonly string MESSAGE = "Pellemex.SET_DEADLINE_PASS.MESSAGE";
                public static readonly string TITLE = "Pellemex.SET_DEADLINE_PASS.TITLE";
            }
            public class MESSAGE_EXPIRY_SEND_PASS
            {
                public static readonly string CONTENT = "Pellemex.MESSAGE_EXPIRY_SEND_PASS.CONTENT";
                public static readonly string TITLE = "Pellemex.MESSAGE_EXPIRY_SEND_PASS.TITLE";
            }
            public class DISABLED_FEATURE
            {
                /// <summary>
                /// DISABLED_FEATURE has no TITLE key. Its three fields are separate entries at
                /// "Pellemex.DISABLED_FEATURE.&lt;field&gt;", such as
                /// "Pellemex.DISABLED_FEATURE.BODY_NOTE".
                /// </summary>
                public static readonly string BODY_NOTE = "Pellemex.DISABLED_FEATURE.BODY_NOTE";
                public static readonly string SECURE_FILE_TOOLTIP = "Pellemex.DISABLED_FEATURE.SECURE_FILE_TOOLTIP";
                public static readonly string ESIGNATURE_TOOLTIP = "Pellemex.DISABLED_FEATURE.ESIGNATURE_TOOLTIP";
            }
        }
        public class ViewLogin
        {
            /// <summary>
            /// ViewLogin and the classes after it are nested directly in MelraRiaResourceKey, so
            /// their keys begin with their own name and have no "Pellemex" prefix. Moving one of
            /// them into Pellemex would add that segment to each key inside it.
            /// </summary>
            public static readonly string INCORRECT_EMAIL = "ViewLogin.INCORRECT_EMAIL";
            public static readonly string FORGOT_PASSWORD_SUCCESS = "ViewLogin.FORGOT_PASSWORD_SUCCESS";
            public static readonly string FORGOT_PASSWORD_FAILED = "ViewLogin.FORGOT_PASSWORD_FAILED";
            public static readonly string FORGOT_PASSWORD = "ViewLogin.FORGOT_PASSWORD";
            public static readonly string PASSWORD_INCORRECT_MESSAGE = "ViewLogin.PASSWORD_INCORRECT_MESSAGE";
            public static readonly string LOGIN_UNSUCCESSFUL = "ViewLogin.LOGIN_UNSUCCESSFUL";
            public static readonly string ATTEMPT_FAILED = "ViewLogin.ATTEMPT_FAILED";
            public static readonly string LOGIN_FAIL = "ViewLogin.LOGIN_FAIL";
            /// <summary>
            /// The flat ViewLogin fields and the nested PASSWORD_THROTTLED group share the
            /// "ViewLogin." prefix. A key such as "ViewLogin.PASSWORD_THROTTLED.MESSAGE" therefore
            /// sits one level deeper in the translation data than "ViewLogin.EMPTY_PASSWORD".
            /// </summary>
            public static readonly string EMPTY_PASSWORD = "ViewLogin.EMPTY_PASSWORD";
            public static readonly string LOAD_PORTAL_FAIL = "ViewLogin.LOAD_PORTAL_FAIL";
            public static readonly string INITIALIZING = "ViewLogin.INITIALIZING";
            public static readonly string ACCOUNT_DISABLED = "ViewLogin.ACCOUNT_DISABLED";
            public static readonly string AUTHENTICATING = "ViewLogin.AUTHENTICATING";
            /// <summary>
            /// INCORRECT_PASSWORD and PASSWORD_INCORRECT_MESSAGE, like LOGIN_FAIL and
            /// LOGIN_UNSUCCESSFUL, are different strings and therefore different entries. A
            /// translation added under one name is not found through the other.
            /// </summary>
            public static readonly string INCORRECT_PASSWORD = "ViewLogin.INCORRECT_PASSWORD";
            public class PASSWORD_THROTTLED
            {
                public static readonly string MESSAGE = "ViewLogin.PASSWORD_THROTTLED.MESSAGE";
                public static readonly string TITLE = "ViewLogin.PASSWORD_THROTTLED.TITLE";
            }
        }
        public class SMART_BANNER
        {
            public static readonly string WINDOWS = "SMART_BANNER.WINDOWS";
            public static readonly string BUTTON = "SMART_BANNER.BUTTON";
            public static readonly string ANDROID = "SMART_BANNER.ANDROID";
            public static readonly string IOS = "SMART_BANNER.IOS";
            /// <summary>
            /// PRICE is nested one level below SMART_BANNER, which gives the three-part key
            /// "SMART_BANNER.PRICE.FREE", while the other SMART_BANNER keys have two parts.
            /// </summary>
            public class PRICE
            {
                public static readonly string FREE = "SMART_BANNER.PRICE.FREE";
            }
        }
        public class Session
        {
            /// <summary>
            /// Session mixes a direct key, "Session.LOGIN", with two nested groups, so its keys are
            /// two or three segments long depending on where the field sits.
            /// </summary>
            public static readonly string LOGIN = "Session.LOGIN";
            public class EXPIRED
            {
                public static readonly string MESSAGE = "Session.EXPIRED.MESSAGE";
            }
            public class INVALID_SESSION
            {
                public static readonly string TEXT = "Session.INVALID_SESSION.TEXT";
                public static readonly string TITLE = "Session.INVALID_SESSION.TITLE";
            }
        }
        public class ViewCompose
        {
            /// <summary>
            /// The same field names, such as CONFIRM, TITLE and TEXT, recur in many classes nested
            /// in ViewCompose. Each occurrence is a distinct key because the class path is part of
            /// the string, for example "ViewCompose.CONFIRM" against "ViewCompose.CRA.CONFIRM".
            /// </summary>
            public static readonly string AUTO_RECALL_MESSAGE = "ViewCompose.AUTO_RECALL_MESSAGE";
            public static readonly string SEND_SECURE_MESSAGE = "ViewCompose.SEND_SECURE_MESSAGE";
            public static readonly string ATTACH_SECURE_FILE_MESSAGE = "ViewCompose.ATTACH_SECURE_FILE_MESSAGE";
            public static readonly string COMPOSE_NEW_SECURE_MESSAGE = "ViewCompose.COMPOSE_NEW_SECURE_MESSAGE";
            public static readonly string RECREATE_DRAFT_MESSAGE = "ViewCompose.RECREATE_DRAFT_MESSAGE";
            public static readonly string CONFIRM = "ViewCompose.CONFIRM";
            public static readonly string SEND_SECURE_MESSAGE_SUCCESSFUL = "ViewCompose.SEND_SECURE_MESSAGE_SUCCESSFUL";
            public static readonly string ERROR = "ViewCompose.ERROR";
            public static readonly string MESSAGE_SENT = "ViewCompose.MESSAGE_SENT";
            public static readonly string DISCARD_SECURE_DRAFT = "ViewCompose.DISCARD_SECURE_DRAFT";
            public static readonly string SAVE_SECURE_MESSAGE = "ViewCompose.SAVE_SECURE_MESSAGE";
            public class CONFIDENTIAL
            {
                /// <summary>
                /// CONFIDENTIAL and SHREDDED declare only TEXT and TITLE, with no CONFIRM key,
                /// unlike several of the classes that follow.
                /// </summary>
                public static readonly string TEXT = "ViewCompose.CONFIDENTIAL.TEXT";
                public static readonly string TITLE = "ViewCompose.CONFIDENTIAL.TITLE";
            }
            public class SHREDDED
            {
                public static readonly string TEXT = "ViewCompose.SHREDDED.TEXT";
                public static readonly string TITLE = "ViewCompose.SHREDDED.TITLE";
            }
            public class DISABLED_RECIPIENT
            {
                public static readonly string CONTENT = "ViewCompose.DISABLED_RECIPIENT.CONTENT";
                public static readonly string CONFIRM = "ViewCompose.DISABLED_RECIPIENT.CONFIRM";
                public static readonly string TITLE = "ViewCompose.DISABLED_RECIPIENT.TITLE";
            }
            public class CRA
            {
                public static readonly string MESSAGE_1 = "ViewCompose.CRA.MESSAGE_1";
                /// <summary>
                /// MESSAGE_3 is declared before MESSAGE_2. Each field is an independent literal, so
                /// declaration order changes nothing, and a caller that wants these messages in
                /// sequence must name them by number.
                /// </summary>
                public static readonly string MESSAGE_3 = "ViewCompose.CRA.MESSAGE_3";
                public static readonly string MESSAGE_2 = "ViewCompose.CRA.MESSAGE_2";
                public static readonly string PASS_EMPTY = "ViewCompose.CRA.PASS_EMPTY";
                public static readonly string INVITE = "ViewCompose.CRA.INVITE";
                public static readonly string CONFIRM = "ViewCompose.CRA.CONFIRM";
                public static readonly string TITLE = "ViewCompose.CRA.TITLE";
                public static readonly string NO_MULTIPLE_INVITES = "ViewCompose.CRA.NO_MULTIPLE_INVITES";
                public static readonly string ENTER = "ViewCompose.CRA.ENTER";
                public static readonly string CANCEL = "ViewCompose.CRA.CANCEL";
                public static readonly string ERROR_TEXT = "ViewCompose.CRA.ERROR_TEXT";
                public static readonly string PASS_MISMATCH = "ViewCompose.CRA.PASS_MISMATCH";
            }
            /// <summary>
            /// This maps to "ViewCompose.RECALLED", which is separate from
            /// "Pellemex.Tooltips.FILE_TRACKING.RECALLED" even though the class names are the
            /// same.
            /// </summary>
            public class RECALLED
            {
                public static readonly string TEXT = "ViewCompose.RECALLED.TEXT";
                public static readonly string CONFIRM = "ViewCompose.RECALLED.CONFIRM";
                public static readonly string TITLE = "ViewCompose.RECALLED.TITLE";
            }
            public class GENERAL_ERROR
            {
                /// <summary>
                /// GENERAL_ERROR, REPLY_DISABLED, FORWARD_DISABLED and several later classes share
                /// the TEXT, CONFIRM and TITLE shape. Where a class adds a field, such as CORRECT
                /// in REPLY_DISABLED, that extra key exists only in that class.
                /// </summary>
                public static readonly string TEXT = "ViewCompose.GENERAL_ERROR.TEXT";
                public static readonly string CONFIRM = "ViewCompose.GENERAL_ERROR.CONFIRM";
                public static readonly string TITLE = "ViewCompose.GENERAL_ERROR.TITLE";
            }
            public class REPLY_DISABLED
            {
                public static readonly string TEXT = "ViewCompose.REPLY_DISABLED.TEXT";
                public static readonly string CONFIRM = "ViewCompose.REPLY_DISABLED.CONFIRM";
                public static readonly string CORRECT = "ViewCompose.REPLY_DISABLED.CORRECT";
                public static readonly string TITLE = "ViewCompose.REPLY_DISABLED.TITLE";
            }
            public class FYEO
            {
                /// <summary>
                /// FYEO groups related texts by prefixes in the field name, such as ERROR_, ALERT_
                /// and FEATURE_UNABLE_, rather than by nested classes. Its keys therefore stay at
                /// "ViewCompose.FYEO.&lt;field&gt;", as in "ViewCompose.FYEO.ERROR_TITLE" and not
                /// "ViewCompose.FYEO.ERROR.TITLE".
                /// </summary>
                public static readonly string ERROR_TITLE = "ViewCompose.FYEO.ERROR_TITLE";
                public static readonly string ERROR_MESSAGE = "ViewCompose.FYEO.ERROR_MESSAGE";
                public static readonly string CONFIRM = "ViewCompose.FYEO.CONFIRM";
                public static readonly string TEXT = "ViewCompose.FYEO.TEXT";
                public static readonly string TITLE = "ViewCompose.FYEO.TITLE";
                public static readonly string ERROR_CONFIRM = "ViewCompose.FYEO.ERROR_CONFIRM";
                public static readonly string ALERT = "ViewCompose.FYEO.ALERT";
                public static readonly string FEATURE_UNABLE_TITLE = "ViewCompose.FYEO.FEATURE_UNABLE_TITLE";
                public static readonly string FEATURE_UNABLE_TEXT = "ViewCompose.FYEO.FEATURE_UNABLE_TEXT";
                public static readonly string PASSWORD_BLANK = "ViewCompose.FYEO.PASSWORD_BLANK";
                public static readonly string CANCEL = "ViewCompose.FYEO.CANCEL";
                public static readonly string ALERT_TITLE = "ViewCompose.FYEO.ALERT_TITLE";
                public static readonly string POPUP_TEXT = "ViewCompose.FYEO.POPUP_TEXT";
            }
            public class UPLOAD_BEFORE_SEND
            {
                /// <summary>
                /// UPLOAD_BEFORE_SEND holds no keys of its own. Its nested classes give
                /// four-segment keys, and ESIGNATURE and ATTACHMENT declare the same three field
                /// names, so only their third segment tells their entries apart.
                /// </summary>
                public class ESIGNATURE
                {
                    public static readonly string YES_TEXT = "ViewCompose.UPLOAD_BEFORE_SEND.ESIGNATURE.YES_TEXT";
                    public static readonly string NO_TEXT = "ViewCompose.UPLOAD_BEFORE_SEND.ESIGNATURE.NO_TEXT";
                    public static readonly string TITLE = "ViewCompose.UPLOAD_BEFORE_SEND.ESIGNATURE.TITLE";
                }
                public class ATTACHMENT
                {
                    public static readonly string YES_TEXT = "ViewCompose.UPLOAD_BEFORE_SEND.ATTACHMENT.YES_TEXT";
                    public static readonly string NO_TEXT = "ViewCompose.UPLOAD_BEFORE_SEND.ATTACHMENT.NO_TEXT";
                    public static readonly string TITLE = "ViewCompose.UPLOAD_BEFORE_SEND.ATTACHMENT.TITLE";
                }
            }
            public class FORWARD_DISABLED
            {
                public static readonly string TEXT = "ViewCompose.FORWARD_DISABLED.TEXT";
                public static readonly string CONFIRM = "ViewCompose.FORWARD_DISABLED.CONFIRM";
                public static readonly string TITLE = "ViewCompose.FORWARD_DISABLED.TITLE";
            }
            public class NAVIGATE_AWAY
            {
                /// <summary>
                /// NAVIGATE_AWAY declares CANCEL alongside CONFIRM, while classes such as RECALLED
                /// or BLOCKED declare only CONFIRM and have no CANCEL key to look up.
                /// </summary>
                public static readonly string CANCEL = "ViewCompose.NAVIGATE_AWAY.CANCEL";
                public static readonly string TEXT = "ViewCompose.NAVIGATE_AWAY.TEXT";
                public static readonly string CONFIRM = "ViewCompose.NAVIGATE_AWAY.CONFIRM";
                public static readonly string TITLE = "ViewCompose.NAVIGATE_AWAY.TITLE";
            }
            public class BLACKLIST_WORD
            {
                /// <summary>
                /// BLACKLIST_WORD has CONFIRM and TITLE but no TEXT or CONTENT key, so
                /// "ViewCompose.BLACKLIST_WORD.TEXT" does not exist as a field.
                /// </summary>
                public static readonly string CONFIRM = "ViewCompose.BLACKLIST_WORD.CONFIRM";
                public static readonly string TITLE = "ViewCompose.BLACKLIST_WORD.TITLE";
            }
            public class UNINVITE_MEMBER
            {
                /// <summary>
                /// UNINVITE_MEMBER and UNINVITE_CONSUMER_MODE_MEMBER declare the same four field
                /// names at different paths, so their translations are entirely independent of each
                /// other.
                /// </summary>
                public static readonly string CONTENT = "ViewCompose.UNINVITE_MEMBER.CONTENT";
                public static readonly string CANCEL = "ViewCompose.UNINVITE_MEMBER.CANCEL";
                public static readonly string CONFIRM = "ViewCompose.UNINVITE_MEMBER.CONFIRM";
                public static readonly string TITLE = "ViewCompose.UNINVITE_MEMBER.TITLE";
            }
            public class FORWARD_RECIPIENT
            {
                public static readonly string TEXT = "ViewCompose.FORWARD_RECIPIENT.TEXT";
                public static readonly string CONFIRM = "ViewCompose.FORWARD_RECIPIENT.CONFIRM";
                public static readonly string TITLE = "ViewCompose.FORWARD_RECIPIENT.TITLE";
            }
            public class PASSWORD_REQUIRED
            {
                public static readonly string TEXT = "ViewCompose.PASSWORD_REQUIRED.TEXT";
                public static readonly string CONFIRM = "ViewCompose.PASSWORD_REQUIRED.CONFIRM";
                public static readonly string TITLE = "ViewCompose.PASSWORD_REQUIRED.TITLE";
            }
            public class UNABLE_FORWARD
            {
                /// <summary>
                /// UNABLE_FORWARD names its body field BODY where most neighbouring classes use
                /// TEXT, which gives the key "ViewCompose.UNABLE_FORWARD.BODY".
                /// </summary>
                public static readonly string BODY = "ViewCompose.UNABLE_FORWARD.BODY";
                public static readonly string TITLE = "ViewCompose.UNABLE_FORWARD.TITLE";
            }
            public class CANCEL_FAILED
            {
                public static readonly string TEXT = "ViewCompose.CANCEL_FAILED.TEXT";
                public static readonly string CONFIRM = "ViewCompose.CANCEL_FAILED.CONFIRM";
                public static readonly string TITLE = "ViewCompose.CANCEL_FAILED.TITLE";
            }
            public class NO_RECIPIENT
            {
                public static readonly string TEXT = "ViewCompose.NO_RECIPIENT.TEXT";
                public static readonly string CONFIRM = "ViewCompose.NO_RECIPIENT.CONFIRM";
                public static readonly string TITLE = "ViewCompose.NO_RECIPIENT.TITLE";
            }
            public class CORRECT_RECIPIENT
            {
                public static readonly string CONFIRM = "ViewCompose.CORRECT_RECIPIENT.CONFIRM";
                public static readonly string TITLE = "ViewCompose.CORRECT_RECIPIENT.TITLE";
            }
            public class UNINVITE_CONSUMER_MODE_MEMBER
            {
                public static readonly string CONTENT = "ViewCompose.UNINVITE_CONSUMER_MODE_MEMBER.CONTENT";
                public static readonly string CANCEL = "ViewCompose.UNINVITE_CONSUMER_MODE_MEMBER.CANCEL";
                public static readonly string CONFIRM = "ViewCompose.UNINVITE_CONSUMER_MODE_MEMBER.CONFIRM";
                public static readonly string TITLE = "ViewCompose.UNINVITE_CONSUMER_MODE_MEMBER.TITLE";
            }
            public class Draft
            {
                /// <summary>
                /// Draft is the only mixed-case class name under ViewCompose, and the key keeps
                /// that casing, as in "ViewCompose.Draft.TEXT". Renaming the class to DRAFT would,
                /// under the path rule, mean changing each of these strings to
                /// "ViewCompose.DRAFT.&lt;field&gt;" and updating the translation data to match.
                /// </summary>
                public static readonly string TEXT = "ViewCompose.Draft.TEXT";
                public static readonly string CANCEL_TEXT = "ViewCompose.Draft.CANCEL_TEXT";
                public static readonly string CONFIRM_TEXT = "ViewCompose.Draft.CONFIRM_TEXT";
                public static readonly string TITLE = "ViewCompose.Draft.TITLE";
            }
            public class BLOCKED
            {
                public static readonly string TEXT = "ViewCompose.BLOCKED.TEXT";
                public static readonly string CONFIRM = "ViewCompose.BLOCKED.CONFIRM";
                public static readonly string TITLE = "ViewCompose.BLOCKED.TITLE";
            }
        }
        public class Registration
        {
            public class Confirmation
            {
                /// <summary>
                /// Registration holds no keys of its own, only the nested Confirmation class, so
                /// every key here has the three-part form
                /// "Registration.Confirmation.&lt;field&gt;".
                /// </summary>
                public static readonly string CODE_PLACE_HOLDER = "Registration.Confirmation.CODE_PLACE_HOLDER";
                public static readonly string ERROR_TITLE = "Registration.Confirmation.ERROR_TITLE";
                public static readonly string CONFIRM_SUCCESS_MESSAGE = "Registration.Confirmation.CONFIRM_SUCCESS_MESSAGE";
                public static readonly string BACK_TO_LOGIN = "Registration.Confirmation.BACK_TO_LOGIN";
                public static readonly string CONFIRM_TITLE = "Registration.Confirmation.CONFIRM_TITLE";
                public static readonly string ACTIVATION_SUCCESS_MESSAGE = "Registration.Confirmation.ACTIVATION_SUCCESS_MESSAGE";
                public static readonly string SEND_EMAIL_AGAIN_TITLE = "Registration.Confirmation.SEND_EMAIL_AGAIN_TITLE";
                public static readonly string REGISTRATION_PENDING_TITLE = "Registration.Confirmation.REGISTRATION_PENDING_TITLE";
                public static readonly string CONFIRM_MESSAGE = "Registration.Confirmation.CONFIRM_MESSAGE";
                public static readonly string ERROR_EMPTY_CODE = "Registration.Confirmation.ERROR_EMPTY_CODE";
                public static readonly string SEND_EMAIL_AGAIN_MESSAGE = "Registration.Confirmation.SEND_EMAIL_AGAIN_MESSAGE";
                public static readonly string SEND_EMAIL_AGAIN = "Registration.Confirmation.SEND_EMAIL_AGAIN";
                public static readonly string COMPLETE_REGISTRATION = "Registration.Confirmation.COMPLETE_REGISTRATION";
                public static readonly string ERROR_INCORRECT_FORMAT_CODE = "Registration.Confirmation.ERROR_INCORRECT_FORMAT_CODE";
                public static readonly string CONFIRM_SUCCESS_TITLE = "Registration.Confirmation.CONFIRM_SUCCESS_TITLE";
                public static readonly string REGISTRATION_PENDING_MESSAGE = "Registration.Confirmation.REGISTRATION_PENDING_MESSAGE";
                public static readonly string ACTIVATION_SUCCESS_TITLE = "Registration.Confirmation.ACTIVATION_SUCCESS_TITLE";
                public static readonly string REGISTRATION_CODE_TITLE = "Registration.Confirmation.REGISTRATION_CODE_TITLE";
                /// <summary>
                /// CONFIRM_MSG and CONFIRM_MESSAGE differ only in the spelling of their suffix, yet
                /// they are separate keys, and each needs its own translation entry.
                /// </summary>
                public static readonly string CONFIRM_MSG = "Registration.Confirmation.CONFIRM_MSG";
            }
        }
        public class TOUCHID
        {
            /// <summary>
            /// TOUCHID is nested directly in MelraRiaResourceKey and contains no nested classes, so
            /// each of its four keys has two segments, such as "TOUCHID.ERROR_MSG".
            /// </summary>
            public static readonly string ESIGN_MSG = "TOUCHID.ESIGN_MSG";
            public static readonly string ERROR_TITLE = "TOUCHID.ERROR_TITLE";
            public static readonly string ERROR_MSG = "TOUCHID.ERROR_MSG";
            public static readonly string SCANNER_MSG = "TOUCHID.SCANNER_MSG";
        }
        public partial class Message
        {
        }
    }
}
