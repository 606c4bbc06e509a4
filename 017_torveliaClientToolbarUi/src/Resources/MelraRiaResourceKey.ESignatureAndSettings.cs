/*
 * Defines string keys for e-signature screens and for the settings list as public static readonly
 * fields inside nested classes of MelraRiaResourceKey. Callers reach a key by its class path, for
 * example MelraRiaResourceKey.ESIGNATURE.DEADLINE.DEADLINE_PASSED. Each value repeats that path
 * below MelraRiaResourceKey, joined by dots. The values are hand-written literals, not derived
 * from the class names, so renaming or moving a class or field leaves the old string in place
 * unless it is edited too. No field is written after initialization, and nothing here holds
 * instance state.
 */
namespace torvelia.Client.ToolbarUi.Resources {
    public partial class MelraRiaResourceKey {
        #region ESIGN

        public partial class ESIGNATURE {

            public partial class DESIGN {
                public partial class PLACEHOLDER {
                    /// <summary>
                    /// These four keys sit under three partial classes (ESIGNATURE, DESIGN and
                    /// PLACEHOLDER), so other declarations of the same classes can add sibling
                    /// keys. A new key here should follow the same path rule, for example a field
                    /// FOO would hold "ESIGNATURE.DESIGN.PLACEHOLDER.FOO".
                    /// </summary>
                    public static readonly string INITIAL_HERE = "ESIGNATURE.DESIGN.PLACEHOLDER.INITIAL_HERE";
                    public static readonly string TYPE_NAME = "ESIGNATURE.DESIGN.PLACEHOLDER.TYPE_NAME";
                    public static readonly string SIGN_HERE = "ESIGNATURE.DESIGN.PLACEHOLDER.SIGN_HERE";
                    public static readonly string CHECK_TO_SIGN = "ESIGNATURE.DESIGN.PLACEHOLDER.CHECK_TO_SIGN";
                }
            }

            /// <summary>
            /// Like each nested class from here on, PRINT declares an empty public constructor and
            /// only static fields, so an instance carries no data and all keys are read through the
            /// type name. PRINT is not partial, so its full key set is the three fields below.
            /// </summary>
            public class PRINT {
                public PRINT() { }
                /// <summary>
                /// Inside PRINT, the simple name ESIGNATURE binds to this string field, not to the
                /// enclosing ESIGNATURE class. Code added within PRINT that needs a sibling class
                /// must write MelraRiaResourceKey.ESIGNATURE.X or the lookup of X fails to compile.
                /// </summary>
                public static readonly string ESIGNATURE = "ESIGNATURE.PRINT.ESIGNATURE";
                public static readonly string PELLEMEX = "ESIGNATURE.PRINT.PELLEMEX";
                public static readonly string FILE = "ESIGNATURE.PRINT.FILE";
            }

            /// <summary>
            /// Holds two platform variants, IOS and BROWSER, each as a TITLE and MESSAGE pair,
            /// giving four keys. They are declared out of pair order, which does not matter because
            /// each field is looked up by name.
            /// </summary>
            public class PRINT_LARGE_FILE {
                public PRINT_LARGE_FILE() { }
                public static readonly string IOS_TITLE = "ESIGNATURE.PRINT_LARGE_FILE.IOS_TITLE";
                public static readonly string BROWSER_MESSAGE = "ESIGNATURE.PRINT_LARGE_FILE.BROWSER_MESSAGE";
                public static readonly string IOS_MESSAGE = "ESIGNATURE.PRINT_LARGE_FILE.IOS_MESSAGE";
                public static readonly string BROWSER_TITLE = "ESIGNATURE.PRINT_LARGE_FILE.BROWSER_TITLE";
            }

            public class SIGNED {
                public SIGNED() { }
                public static readonly string ESIGN_TOOLTIP_TITLE = "ESIGNATURE.SIGNED.ESIGN_TOOLTIP_TITLE";
                public static readonly string ESIGN_TOOLTIP_MESSAGE = "ESIGNATURE.SIGNED.ESIGN_TOOLTIP_MESSAGE";
            }

            /// <summary>
            /// Unlike PRINT_LARGE_FILE, this class has only the IOS title and message pair and no
            /// BROWSER keys. Because the class is not partial, a browser variant would have to be
            /// declared here with the value "ESIGNATURE.PREVIEW_LARGE_DOCUMENT.BROWSER_TITLE" and
            /// so on to keep the path rule.
            /// </summary>
            public class PREVIEW_LARGE_DOCUMENT {
                public PREVIEW_LARGE_DOCUMENT() { }
                public static readonly string IOS_TITLE = "ESIGNATURE.PREVIEW_LARGE_DOCUMENT.IOS_TITLE";
                public static readonly string IOS_MESSAGE = "ESIGNATURE.PREVIEW_LARGE_DOCUMENT.IOS_MESSAGE";
            }

            /// <summary>
            /// A TITLE and TEXT pair. The field is named TEXT here, not MESSAGE or CONTENT as in
            /// other classes, so callers cannot assume one body-field name across classes.
            /// </summary>
            public class DISABLED_COMPLETE_ESIGN {
                public DISABLED_COMPLETE_ESIGN() { }
                public static readonly string TEXT = "ESIGNATURE.DISABLED_COMPLETE_ESIGN.TEXT";

                public static readonly string TITLE = "ESIGNATURE.DISABLED_COMPLETE_ESIGN.TITLE";
            }

            /// <summary>
            /// Three keys: a title plus separate PREFIX_CONTENT and POSTFIX_CONTENT entries. Each
            /// resolves to its own string, so a caller that shows both must fetch them one at a
            /// time.
            /// </summary>
            public class ESIGN_NOT_ALLOW {
                public ESIGN_NOT_ALLOW() { }

                public static readonly string POSTFIX_CONTENT = "ESIGNATURE.ESIGN_NOT_ALLOW.POSTFIX_CONTENT";

                public static readonly string PREFIX_CONTENT = "ESIGNATURE.ESIGN_NOT_ALLOW.PREFIX_CONTENT";

                public static readonly string TITLE = "ESIGNATURE.ESIGN_NOT_ALLOW.TITLE";
            }

            /// <summary>
            /// One of five classes sharing the field pair ESIGN_TOOLTIP_TITLE and
            /// ESIGN_TOOLTIP_MESSAGE. Because the names match, swapping which class a caller
            /// references still compiles and yields a valid key, but one that belongs to the other
            /// class.
            /// </summary>
            public class COMPOSE_PELLEMEX_GUEST {
                public COMPOSE_PELLEMEX_GUEST() { }

                /// <summary>
                /// The COMPOSE_PELLEMEX, COMPOSE_PELLEMEX_GUEST,
                /// COMPOSE_PELLEMEX_DISABLED, VIEW_PELLEMEX and
                /// VIEW_PELLEMEX_DISABLED classes all use the same two field names. Only the
                /// class path tells their keys apart.
                /// </summary>
                public static readonly string ESIGN_TOOLTIP_TITLE = "ESIGNATURE.COMPOSE_PELLEMEX_GUEST.ESIGN_TOOLTIP_TITLE";

                /// <summary>
                /// Pairs with ESIGN_TOOLTIP_TITLE above. Its value differs from the same-named
                /// field in COMPOSE_PELLEMEX only by the "_GUEST" segment,
                /// "ESIGNATURE.COMPOSE_PELLEMEX_GUEST.ESIGN_TOOLTIP_MESSAGE" against
                /// "ESIGNATURE.COMPOSE_PELLEMEX.ESIGN_TOOLTIP_MESSAGE".
                /// </summary>
                public static readonly string ESIGN_TOOLTIP_MESSAGE = "ESIGNATURE.COMPOSE_PELLEMEX_GUEST.ESIGN_TOOLTIP_MESSAGE";
            }

            /// <summary>
            /// Five keys: a TITLE, a plain CONTENT and three CONTENT_FOR_OWNER variants (bare,
            /// _CANCEL and _CONFIRM). Each variant has its own full key, so choosing a variant
            /// means choosing a field. No shared prefix is combined with a suffix at run time.
            /// </summary>
            public class DEADLINE_SEND_PASS {
                public DEADLINE_SEND_PASS() { }

                public static readonly string CONTENT = "ESIGNATURE.DEADLINE_SEND_PASS.CONTENT";

                public static readonly string CONTENT_FOR_OWNER_CANCEL = "ESIGNATURE.DEADLINE_SEND_PASS.CONTENT_FOR_OWNER_CANCEL";

                public static readonly string CONTENT_FOR_OWNER = "ESIGNATURE.DEADLINE_SEND_PASS.CONTENT_FOR_OWNER";

                public static readonly string CONTENT_FOR_OWNER_CONFIRM = "ESIGNATURE.DEADLINE_SEND_PASS.CONTENT_FOR_OWNER_CONFIRM";

                public static readonly string TITLE = "ESIGNATURE.DEADLINE_SEND_PASS.TITLE";
            }

            /// <summary>
            /// The base member of the five-class tooltip group described above
            /// COMPOSE_PELLEMEX_GUEST. Its keys end in the same field names, and only the
            /// "COMPOSE_PELLEMEX" path segment sets them apart.
            /// </summary>
            public class COMPOSE_PELLEMEX {
                public COMPOSE_PELLEMEX() { }

                public static readonly string ESIGN_TOOLTIP_TITLE = "ESIGNATURE.COMPOSE_PELLEMEX.ESIGN_TOOLTIP_TITLE";

                public static readonly string ESIGN_TOOLTIP_MESSAGE = "ESIGNATURE.COMPOSE_PELLEMEX.ESIGN_TOOLTIP_MESSAGE";
            }

            /// <summary>
            /// Five keys: TITLE, CONTENT, a separate USER_UNKNOWN_CONTENT, and OK and CLOSE for two
            /// buttons. OK and CLOSE reappear elsewhere in other classes, but with different paths,
            /// so they are different keys.
            /// </summary>
            public class REFRESH_SIGNED {
                public REFRESH_SIGNED() { }
                public static readonly string USER_UNKNOWN_CONTENT = "ESIGNATURE.REFRESH_SIGNED.USER_UNKNOWN_CONTENT";

                public static readonly string CONTENT = "ESIGNATURE.REFRESH_SIGNED.CONTENT";

                public static readonly string OK = "ESIGNATURE.REFRESH_SIGNED.OK";

                public static readonly string CLOSE = "ESIGNATURE.REFRESH_SIGNED.CLOSE";

                public static readonly string TITLE = "ESIGNATURE.REFRESH_SIGNED.TITLE";
            }

            /// <summary>
            /// Part of the five-class tooltip group. It pairs with COMPOSE_PELLEMEX_DISABLED as the
            /// view-side counterpart, and the same two field names map to
            /// "ESIGNATURE.VIEW_PELLEMEX_DISABLED" keys.
            /// </summary>
            public class VIEW_PELLEMEX_DISABLED {
                public VIEW_PELLEMEX_DISABLED() { }

                public static readonly string ESIGN_TOOLTIP_TITLE = "ESIGNATURE.VIEW_PELLEMEX_DISABLED.ESIGN_TOOLTIP_TITLE";

                public static readonly string ESIGN_TOOLTIP_MESSAGE = "ESIGNATURE.VIEW_PELLEMEX_DISABLED.ESIGN_TOOLTIP_MESSAGE";
            }

            /// <summary>
            /// Two keys, EDIT and DEADLINE. The class holds no title or content key of its own.
            /// </summary>
            public class ESIGN_CONFIRM_SEND {
                public ESIGN_CONFIRM_SEND() { }

                public static readonly string EDIT = "ESIGNATURE.ESIGN_CONFIRM_SEND.EDIT";

                /// <summary>
                /// Inside ESIGN_CONFIRM_SEND, the simple name DEADLINE binds to this field and
                /// hides the sibling class ESIGNATURE.DEADLINE. Code placed in this class must
                /// qualify the class, as in ESIGNATURE.DEADLINE.DEADLINE_SET, or the member access
                /// fails to compile.
                /// </summary>
                public static readonly string DEADLINE = "ESIGNATURE.ESIGN_CONFIRM_SEND.DEADLINE";
            }

            /// <summary>
            /// Five keys: TITLE, CONTENT, a PASSWORD field label and the CANCEL and CONFIRM
            /// buttons. CANCEL and CONFIRM here are distinct from the same-named fields under
            /// SettingsList.USER_SIGNATURE.SAVE_CONFIRM because the class path differs.
            /// </summary>
            public class CONFIDENTIAL_ESIGN {
                public CONFIDENTIAL_ESIGN() { }

                public static readonly string CONTENT = "ESIGNATURE.CONFIDENTIAL_ESIGN.CONTENT";

                public static readonly string CANCEL = "ESIGNATURE.CONFIDENTIAL_ESIGN.CANCEL";

                public static readonly string PASSWORD = "ESIGNATURE.CONFIDENTIAL_ESIGN.PASSWORD";

                public static readonly string CONFIRM = "ESIGNATURE.CONFIDENTIAL_ESIGN.CONFIRM";

                public static readonly string TITLE = "ESIGNATURE.CONFIDENTIAL_ESIGN.TITLE";
            }

            public class COMPOSE_PELLEMEX_DISABLED {
                public COMPOSE_PELLEMEX_DISABLED() { }

                public static readonly string ESIGN_TOOLTIP_TITLE = "ESIGNATURE.COMPOSE_PELLEMEX_DISABLED.ESIGN_TOOLTIP_TITLE";

                public static readonly string ESIGN_TOOLTIP_MESSAGE = "ESIGNATURE.COMPOSE_PELLEMEX_DISABLED.ESIGN_TOOLTIP_MESSAGE";
            }

            /// <summary>
            /// Five keys. The class name repeats in two field names, so DEADLINE_PASSED yields
            /// "ESIGNATURE.DEADLINE.DEADLINE_PASSED" with DEADLINE twice. SENDER_ and
            /// WITHIN_ONE_DAY_ prefixes form separate keys, not flags added to a base key.
            /// </summary>
            public class DEADLINE {
                public DEADLINE() { }

                public static readonly string DEADLINE_PASSED = "ESIGNATURE.DEADLINE.DEADLINE_PASSED";

                public static readonly string DEADLINE_SET = "ESIGNATURE.DEADLINE.DEADLINE_SET";

                public static readonly string SENDER_DEADLINE_PASSED = "ESIGNATURE.DEADLINE.SENDER_DEADLINE_PASSED";

                /// <summary>
                /// Combines both prefixes. It is a fifth, separate key, not derived from
                /// SENDER_DEADLINE_PASSED or WITHIN_ONE_DAY_DEADLINE_PASSED.
                /// </summary>
                public static readonly string SENDER_WITHIN_ONE_DAY_DEADLINE_PASSED = "ESIGNATURE.DEADLINE.SENDER_WITHIN_ONE_DAY_DEADLINE_PASSED";

                public static readonly string WITHIN_ONE_DAY_DEADLINE_PASSED = "ESIGNATURE.DEADLINE.WITHIN_ONE_DAY_DEADLINE_PASSED";
            }

            /// <summary>
            /// Holds eight keys, the largest set under ESIGNATURE. Among them are the short
            /// fragments BY and SIGN next to longer ones such as PLEASE_SIGN_BY, and each resolves
            /// on its own.
            /// </summary>
            public class ESIGN_TILE {
                public ESIGN_TILE() { }

                public static readonly string SIGNED_AT = "ESIGNATURE.ESIGN_TILE.SIGNED_AT";

                public static readonly string SIGN_DECLINE = "ESIGNATURE.ESIGN_TILE.SIGN_DECLINE";

                public static readonly string SIGNED_ON = "ESIGNATURE.ESIGN_TILE.SIGNED_ON";

                public static readonly string SIGN = "ESIGNATURE.ESIGN_TILE.SIGN";

                public static readonly string PLEASE_SIGN_BY = "ESIGNATURE.ESIGN_TILE.PLEASE_SIGN_BY";

                /// <summary>
                /// PASSED_SIGN_NOTE and PASSED_SIGN below are two independent keys. Sharing a name
                /// stem does not make one a suffix of the other at lookup time.
                /// </summary>
                public static readonly string PASSED_SIGN_NOTE = "ESIGNATURE.ESIGN_TILE.PASSED_SIGN_NOTE";

                public static readonly string BY = "ESIGNATURE.ESIGN_TILE.BY";

                public static readonly string PASSED_SIGN = "ESIGNATURE.ESIGN_TILE.PASSED_SIGN";
            }

            /// <summary>
            /// Holds a single TITLE key and no content or button keys.
            /// </summary>
            public class AUTO_REMINDER {
                public AUTO_REMINDER() { }

                public static readonly string TITLE = "ESIGNATURE.AUTO_REMINDER.TITLE";
            }

            /// <summary>
            /// The last of the five tooltip classes sharing ESIGN_TOOLTIP_TITLE and
            /// ESIGN_TOOLTIP_MESSAGE. Its keys use the "ESIGNATURE.VIEW_PELLEMEX" path.
            /// </summary>
            public class VIEW_PELLEMEX {
                public VIEW_PELLEMEX() { }

                public static readonly string ESIGN_TOOLTIP_TITLE = "ESIGNATURE.VIEW_PELLEMEX.ESIGN_TOOLTIP_TITLE";

                public static readonly string ESIGN_TOOLTIP_MESSAGE = "ESIGNATURE.VIEW_PELLEMEX.ESIGN_TOOLTIP_MESSAGE";
            }
        }

        #endregion
        /// <summary>
        /// Sits outside the ESIGN region and is not partial, so all its keys are declared below.
        /// Its key prefix is the mixed-case "SettingsList" rather than upper case, and several
        /// nested classes below use mixed case too. Any lookup that compares key strings must match
        /// that case exactly.
        /// </summary>
        public class SettingsList {
            public SettingsList() { }
            
            /// <summary>
            /// The only key declared directly on SettingsList. Every other key sits at least one
            /// class deeper.
            /// </summary>
            public static readonly string HELP_ME_CHOOSE = "SettingsList.HELP_ME_CHOOSE";

            /// <summary>
            /// Follows the *_INFO shape used by several siblings: a TITLE plus a nested TOOLTIP
            /// class with TEXT and TITLE. The two TITLE keys differ by one segment,
            /// "SettingsList.HELP_INFO.TITLE" against "SettingsList.HELP_INFO.TOOLTIP.TITLE".
            /// </summary>
            public class HELP_INFO {
                public HELP_INFO() { }
                public static readonly string TITLE = "SettingsList.HELP_INFO.TITLE";

                /// <summary>
                /// Each *_INFO class declares its own nested TOOLTIP. A bare TOOLTIP reference
                /// therefore resolves to the nearest enclosing one, so code outside these classes
                /// must name the full path to pick the right pair.
                /// </summary>
                public class TOOLTIP {
                    public TOOLTIP() { }
                    public static readonly string TEXT = "SettingsList.HELP_INFO.TOOLTIP.TEXT";

                    public static readonly string TITLE = "SettingsList.HELP_INFO.TOOLTIP.TITLE";
                }
            }

            /// <summary>
            /// Same TITLE plus TOOLTIP shape as HELP_INFO, with keys under
            /// "SettingsList.ALERTS_SETTINGS_INFO"'s sibling path
            /// "SettingsList.ALIAS_MANAGEMENT_INFO".
            /// </summary>
            public class ALIAS_MANAGEMENT_INFO {
                public ALIAS_MANAGEMENT_INFO() { }
                public static readonly string TITLE = "SettingsList.ALIAS_MANAGEMENT_INFO.TITLE";

                public class TOOLTIP {
                    public TOOLTIP() { }
                    public static readonly string TEXT = "SettingsList.ALIAS_MANAGEMENT_INFO.TOOLTIP.TEXT";

                    public static readonly string TITLE = "SettingsList.ALIAS_MANAGEMENT_INFO.TOOLTIP.TITLE";
                }
            }

            /// <summary>
            /// Holds a TITLE, one TOOLTIP pair and twelve event classes with six keys each, 72 keys
            /// in all. Every event class repeats the same field names, so the event class named in
            /// the path selects which set of strings a caller gets.
            /// </summary>
            public class ALERTS_SETTINGS_INFO {
                public ALERTS_SETTINGS_INFO() { }
                public static readonly string TITLE = "SettingsList.ALERTS_SETTINGS_INFO.TITLE";

                /// <summary>
                /// Event class fields come in three variants, GUEST, DISABLED and PRO, each with a
                /// TITLE and a BODY. The mixed-case class name passes into the key, as in
                /// "SettingsList.ALERTS_SETTINGS_INFO.MessageSent.PRO_TITLE".
                /// </summary>
                public class MessageSent {
                    public MessageSent() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageSent.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageSent.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageSent.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageSent.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageSent.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageSent.PRO_TITLE";
                }

                public class MessagePrinted {
                    public MessagePrinted() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessagePrinted.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessagePrinted.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessagePrinted.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessagePrinted.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessagePrinted.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessagePrinted.PRO_TITLE";
                }

                public class AttachmentPreviewed {
                    public AttachmentPreviewed() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPreviewed.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPreviewed.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPreviewed.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPreviewed.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPreviewed.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPreviewed.PRO_TITLE";
                }

                /// <summary>
                /// Same six-field layout as MessageSent. Its name differs from AttachmentEsigned
                /// further down by one word, and the two produce distinct keys.
                /// </summary>
                public class AttachmentEsignSent {
                    public AttachmentEsignSent() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsignSent.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsignSent.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsignSent.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsignSent.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsignSent.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsignSent.PRO_TITLE";
                }

                public class MessageReceived {
                    public MessageReceived() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageReceived.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageReceived.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageReceived.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageReceived.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageReceived.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageReceived.PRO_TITLE";
                }

                public class AttachmentDownloaded {
                    public AttachmentDownloaded() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentDownloaded.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentDownloaded.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentDownloaded.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentDownloaded.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentDownloaded.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentDownloaded.PRO_TITLE";
                }

                /// <summary>
                /// Six keys in the shared GUEST, DISABLED and PRO by TITLE and BODY layout, under
                /// the MessageRecalled path segment.
                /// </summary>
                public class MessageRecalled {
                    public MessageRecalled() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageRecalled.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageRecalled.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageRecalled.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageRecalled.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageRecalled.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageRecalled.PRO_TITLE";
                }

                public class AttachmentEsigned {
                    public AttachmentEsigned() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsigned.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsigned.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsigned.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsigned.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsigned.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentEsigned.PRO_TITLE";
                }

                /// <summary>
                /// This TOOLTIP pair sits among the event classes but follows the *_INFO shape. Its
                /// keys have TEXT and TITLE rather than the event classes' six variant fields.
                /// </summary>
                public class TOOLTIP {
                    public TOOLTIP() { }
                    public static readonly string TEXT = "SettingsList.ALERTS_SETTINGS_INFO.TOOLTIP.TEXT";

                    public static readonly string TITLE = "SettingsList.ALERTS_SETTINGS_INFO.TOOLTIP.TITLE";
                }

                public class MessageReplied {
                    public MessageReplied() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageReplied.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageReplied.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageReplied.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageReplied.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageReplied.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageReplied.PRO_TITLE";
                }

                public class MessageForwarded {
                    public MessageForwarded() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageForwarded.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageForwarded.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageForwarded.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageForwarded.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MessageForwarded.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MessageForwarded.PRO_TITLE";
                }

                /// <summary>
                /// MyMessageSent and MessageSent are separate classes with separate keys. Their
                /// paths differ only by the "My" prefix in the class segment.
                /// </summary>
                public class MyMessageSent {
                    public MyMessageSent() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MyMessageSent.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MyMessageSent.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MyMessageSent.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MyMessageSent.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.MyMessageSent.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.MyMessageSent.PRO_TITLE";
                }

                /// <summary>
                /// The last of the twelve event classes. A new event would copy this six-field
                /// block and change the class segment in every value.
                /// </summary>
                public class AttachmentPrinted {
                    public AttachmentPrinted() { }
                    public static readonly string GUEST_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPrinted.GUEST_TITLE";

                    public static readonly string GUEST_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPrinted.GUEST_BODY";

                    public static readonly string DISABLED_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPrinted.DISABLED_BODY";

                    public static readonly string DISABLED_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPrinted.DISABLED_TITLE";

                    public static readonly string PRO_BODY = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPrinted.PRO_BODY";

                    public static readonly string PRO_TITLE = "SettingsList.ALERTS_SETTINGS_INFO.AttachmentPrinted.PRO_TITLE";
                }
            }

            public class OUT_OF_OFFICE_INFO {
                public OUT_OF_OFFICE_INFO() { }
                public static readonly string TITLE = "SettingsList.OUT_OF_OFFICE_INFO.TITLE";

                public class TOOLTIP {
                    public TOOLTIP() { }
                    public static readonly string TEXT = "SettingsList.OUT_OF_OFFICE_INFO.TOOLTIP.TEXT";

                    public static readonly string TITLE = "SettingsList.OUT_OF_OFFICE_INFO.TOOLTIP.TITLE";
                }
            }

            public class CHANGE_PASSWORD_INFO {
                public CHANGE_PASSWORD_INFO() { }
                public static readonly string TITLE = "SettingsList.CHANGE_PASSWORD_INFO.TITLE";

                public class TOOLTIP {
                    public TOOLTIP() { }
                    public static readonly string TEXT = "SettingsList.CHANGE_PASSWORD_INFO.TOOLTIP.TEXT";

                    public static readonly string TITLE = "SettingsList.CHANGE_PASSWORD_INFO.TOOLTIP.TITLE";
                }
            }

            /// <summary>
            /// The deepest group under SettingsList. Besides its own TITLE and TOOLTIP it holds
            /// CANVAS, MANAGE, SAVE_CONFIRM and EMPTY, so its keys run to four segments, as in
            /// "SettingsList.USER_SIGNATURE.CANVAS.SAVE".
            /// </summary>
            public class USER_SIGNATURE {
                public USER_SIGNATURE() { }
                public static readonly string TITLE = "SettingsList.USER_SIGNATURE.TITLE";

                /// <summary>
                /// Six keys: DRAW, DEFAULT, CLEAR, UPLOAD, CANCEL and SAVE. CANCEL and SAVE here
                /// are separate from SAVE_CONFIRM's CANCEL and CONFIRM below because the class
                /// segment differs.
                /// </summary>
                public class CANVAS {
                    public CANVAS() { }
                    public static readonly string DRAW = "SettingsList.USER_SIGNATURE.CANVAS.DRAW";

                    public static readonly string DEFAULT = "SettingsList.USER_SIGNATURE.CANVAS.DEFAULT";

                    public static readonly string CLEAR = "SettingsList.USER_SIGNATURE.CANVAS.CLEAR";

                    public static readonly string UPLOAD = "SettingsList.USER_SIGNATURE.CANVAS.UPLOAD";

                    public static readonly string CANCEL = "SettingsList.USER_SIGNATURE.CANVAS.CANCEL";

                    public static readonly string SAVE = "SettingsList.USER_SIGNATURE.CANVAS.SAVE";
                }

                /// <summary>
                /// Eight keys. Two have a _MOBILE twin (REPLACE_ADVICE and DRAW_MY_OWN), and each
                /// twin is its own full key. A caller must pick the field itself, since nothing
                /// here appends "_MOBILE".
                /// </summary>
                public class MANAGE {
                    public MANAGE() { }
                    public static readonly string REPLACE_ADVICE_MOBILE = "SettingsList.USER_SIGNATURE.MANAGE.REPLACE_ADVICE_MOBILE";

                    public static readonly string REPLACE_ADVICE = "SettingsList.USER_SIGNATURE.MANAGE.REPLACE_ADVICE";

                    public static readonly string TITLE = "SettingsList.USER_SIGNATURE.MANAGE.TITLE";

                    public static readonly string DRAW_MY_OWN = "SettingsList.USER_SIGNATURE.MANAGE.DRAW_MY_OWN";

                    public static readonly string SIGNATURE = "SettingsList.USER_SIGNATURE.MANAGE.SIGNATURE";

                    public static readonly string CLOSE = "SettingsList.USER_SIGNATURE.MANAGE.CLOSE";

                    public static readonly string DRAW_MY_OWN_MOBILE = "SettingsList.USER_SIGNATURE.MANAGE.DRAW_MY_OWN_MOBILE";

                    public static readonly string INITIALS = "SettingsList.USER_SIGNATURE.MANAGE.INITIALS";
                }

                public class TOOLTIP {
                    public TOOLTIP() { }
                    public static readonly string TEXT = "SettingsList.USER_SIGNATURE.TOOLTIP.TEXT";

                    public static readonly string TITLE = "SettingsList.USER_SIGNATURE.TOOLTIP.TITLE";
                }

                /// <summary>
                /// A four-key dialog set: TITLE, MESSAGE, CONFIRM and CANCEL.
                /// </summary>
                public class SAVE_CONFIRM {
                    public SAVE_CONFIRM() { }
                    public static readonly string CANCEL = "SettingsList.USER_SIGNATURE.SAVE_CONFIRM.CANCEL";

                    public static readonly string MESSAGE = "SettingsList.USER_SIGNATURE.SAVE_CONFIRM.MESSAGE";

                    public static readonly string CONFIRM = "SettingsList.USER_SIGNATURE.SAVE_CONFIRM.CONFIRM";

                    public static readonly string TITLE = "SettingsList.USER_SIGNATURE.SAVE_CONFIRM.TITLE";
                }

                /// <summary>
                /// A TITLE and MESSAGE pair. EMPTY is only the class name and the key path segment
                /// here, not an empty value, since both fields hold non-empty literals.
                /// </summary>
                public class EMPTY {
                    public EMPTY() { }
                    public static readonly string MESSAGE = "SettingsList.USER_SIGNATURE.EMPTY.MESSAGE";

                    public static readonly string TITLE = "SettingsList.USER_SIGNATURE.EMPTY.TITLE";
                }
            }

            /// <summary>
            /// Same *_INFO shape of TITLE plus TOOLTIP with TEXT and TITLE, under the
            /// USER_PROFILE_INFO segment.
            /// </summary>
            public class USER_PROFILE_INFO {
                public USER_PROFILE_INFO() { }
                public static readonly string TITLE = "SettingsList.USER_PROFILE_INFO.TITLE";

                public class TOOLTIP {
                    public TOOLTIP() { }
                    public static readonly string TEXT = "SettingsList.USER_PROFILE_INFO.TOOLTIP.TEXT";

                    public static readonly string TITLE = "SettingsList.USER_PROFILE_INFO.TOOLTIP.TITLE";
                }
            }

            /// <summary>
            /// Another TITLE plus TOOLTIP group. It is separate from USER_SIGNATURE, and its keys
            /// use the SIGNATURE_MESSAGE_INFO segment.
            /// </summary>
            public class SIGNATURE_MESSAGE_INFO {
                public SIGNATURE_MESSAGE_INFO() { }
                public static readonly string TITLE = "SettingsList.SIGNATURE_MESSAGE_INFO.TITLE";

                public class TOOLTIP {
                    public TOOLTIP() { }
                    public static readonly string TEXT = "SettingsList.SIGNATURE_MESSAGE_INFO.TOOLTIP.TEXT";

                    public static readonly string TITLE = "SettingsList.SIGNATURE_MESSAGE_INFO.TOOLTIP.TITLE";
                }
            }

            /// <summary>
            /// Four keys: TITLE, TEXT and two button texts, CANCEL_TEXT and CONFIRM_TEXT. Their
            /// suffixes differ from the bare CANCEL and CONFIRM used in other dialog classes, so a
            /// caller cannot reuse one class's field names on another.
            /// </summary>
            public class UPDATING {
                public UPDATING() { }
                public static readonly string TEXT = "SettingsList.UPDATING.TEXT";

                public static readonly string CANCEL_TEXT = "SettingsList.UPDATING.CANCEL_TEXT";

                public static readonly string CONFIRM_TEXT = "SettingsList.UPDATING.CONFIRM_TEXT";

                /// <summary>
                /// Because these fields are static readonly and not const, callers in other
                /// assemblies read the value at run time. Changing a string here takes effect
                /// without recompiling them, but the fields cannot appear in switch case labels or
                /// attribute arguments.
                /// </summary>
                public static readonly string TITLE = "SettingsList.UPDATING.TITLE";
            }
        }
    }
}
