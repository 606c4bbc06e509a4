/*
 * Supplies the string keys for tooltip resources, each written out as the dotted path of the
 * nested classes that lead to it, starting at Pellemex. Nested classes group the keys by area
 * (compose options, attachments, tracking status, document and file tracking) and then by feature,
 * and most leaves hold a TITLE and a CONTENT or BODY pair. Every field is a static readonly string
 * set once by its class's static initializer, so there is no shared mutable state and no required
 * call order. Callers pick a key through the class path, for example
 * Pellemex.Tooltips.MSG_ID.TITLE.
 */
using Infralution.Localization.Wpf;
using System.Resources;

using System.Windows.Markup;

namespace torvelia.Client.ToolbarUi.Resources
{
    public partial class MelraRiaResourceKey
    {
        public partial class Pellemex {
            public partial class Tooltips {
                /// <summary>
                /// Each key is the dotted path of its nesting, from Pellemex down to the member
                /// name. Every key in this file follows that rule, so a new entry's path can be
                /// read straight from the class it sits in.
                /// </summary>
                public class DOCUMENT_METHOD {
                    /// <summary>
                    /// These are static readonly rather than const, so callers read the value from
                    /// this class at run time instead of having it copied in at compile time. It
                    /// also means they cannot be used as switch case labels or attribute arguments.
                    /// </summary>
                    public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_METHOD.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_METHOD.TITLE";
                }
                /// <summary>
                /// This shares its simple name with COMPOSE_OPTIONS.MESSAGE_EXPIRY further down,
                /// but the paths keep the keys apart: "Pellemex.Tooltips.MESSAGE_EXPIRY.TITLE" here
                /// against "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_EXPIRY.ON_TITLE" there.
                /// Inside COMPOSE_OPTIONS, an unqualified MESSAGE_EXPIRY binds to the nested class,
                /// not to this one.
                /// </summary>
                public class MESSAGE_EXPIRY {
                    public static readonly string CONTENT = "Pellemex.Tooltips.MESSAGE_EXPIRY.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.MESSAGE_EXPIRY.TITLE";
                }
                /// <summary>
                /// A plain TITLE and CONTENT pair, distinct from COMPOSE_OPTIONS.TRACKING, whose
                /// keys carry ON, OFF or SECURE_EMAIL_OFF prefixes.
                /// </summary>
                public class TRACKING_SENT {
                    public static readonly string CONTENT = "Pellemex.Tooltips.TRACKING_SENT.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.TRACKING_SENT.TITLE";
                }
                /// <summary>
                /// Compose-option keys end in TITLE or BODY, never CONTENT, and each is prefixed by
                /// a state. Three layouts appear: ON, OFF and SECURE_EMAIL_OFF; ON and OFF only; or
                /// ON, OFF and DISABLE. A caller choosing a state and a part joins them with an
                /// underscore to find the field name.
                /// </summary>
                public class COMPOSE_OPTIONS {
                    /// <summary>
                    /// This uses the three-state layout, giving six keys. For example, state
                    /// SECURE_EMAIL_OFF with part TITLE gives the field SECURE_EMAIL_OFF_TITLE,
                    /// whose value is
                    /// "Pellemex.Tooltips.COMPOSE_OPTIONS.FORWARD_FREEZE.SECURE_EMAIL_OFF_TITLE".
                    /// </summary>
                    public class FORWARD_FREEZE {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.FORWARD_FREEZE.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.FORWARD_FREEZE.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.FORWARD_FREEZE.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.FORWARD_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.FORWARD_FREEZE.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.FORWARD_FREEZE.SECURE_EMAIL_OFF_TITLE";
                    }
                    /// <summary>
                    /// This has the same six-key layout as FORWARD_FREEZE. SHARED_TRACKING below
                    /// also has a TRACKING_OFF_BODY key, and that key is not part of this class.
                    /// </summary>
                    public class TRACKING {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.TRACKING.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.TRACKING.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.TRACKING.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.TRACKING.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.TRACKING.SECURE_EMAIL_OFF_TITLE";
                    }
                    /// <summary>
                    /// This follows the six-key ON, OFF and SECURE_EMAIL_OFF layout, like
                    /// FORWARD_FREEZE.
                    /// </summary>
                    public class REPLY_FREEZE {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.REPLY_FREEZE.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.REPLY_FREEZE.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.REPLY_FREEZE.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.REPLY_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.REPLY_FREEZE.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.REPLY_FREEZE.SECURE_EMAIL_OFF_TITLE";
                    }
                    /// <summary>
                    /// This has only ON and OFF keys, four in all, with no SECURE_EMAIL_OFF pair,
                    /// so a lookup that expects the three-state layout finds no such field here.
                    /// Fields are listed title first, but order has no effect because each field is
                    /// initialized independently.
                    /// </summary>
                    public class REPLYALL_FREEZE {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.REPLYALL_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.REPLYALL_FREEZE.ON_TITLE";
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.REPLYALL_FREEZE.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.REPLYALL_FREEZE.OFF_BODY";
                    }
                    /// <summary>
                    /// This follows the six-key layout, and its key path uses the class name FYEO
                    /// exactly as written.
                    /// </summary>
                    public class FYEO {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.FYEO.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.FYEO.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.FYEO.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.FYEO.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.FYEO.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.FYEO.SECURE_EMAIL_OFF_TITLE";
                    }
                    /// <summary>
                    /// This has the four-key ON and OFF layout, like REPLYALL_FREEZE.
                    /// </summary>
                    public class CAMPAIGN_SHARED_TRACKING {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.CAMPAIGN_SHARED_TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.CAMPAIGN_SHARED_TRACKING.ON_TITLE";
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.CAMPAIGN_SHARED_TRACKING.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.CAMPAIGN_SHARED_TRACKING.OFF_BODY";
                    }
                    /// <summary>
                    /// This is the compose-side deadline option, with the six-key layout. It is
                    /// separate from Tooltips.DOCUMENT_DEADLINE, which is a single TITLE and
                    /// CONTENT pair.
                    /// </summary>
                    public class ESIGNATURE_DEADLINE {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.SECURE_EMAIL_OFF_TITLE";
                    }
                    /// <summary>
                    /// The third state here is DISABLE rather than SECURE_EMAIL_OFF, so this class
                    /// has ON, OFF and DISABLE, each with a TITLE and a BODY. For example,
                    /// DISABLE_BODY is
                    /// "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_EXPIRY.DISABLE_BODY".
                    /// </summary>
                    public class MESSAGE_EXPIRY {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_EXPIRY.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_EXPIRY.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_EXPIRY.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_EXPIRY.ON_TITLE";
                        public static readonly string DISABLE_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_EXPIRY.DISABLE_TITLE";
                        public static readonly string DISABLE_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_EXPIRY.DISABLE_BODY";
                    }
                    /// <summary>
                    /// This uses the same ON, OFF and DISABLE layout as MESSAGE_EXPIRY.
                    /// </summary>
                    public class SELF_DESTRUCT {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.SELF_DESTRUCT.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.SELF_DESTRUCT.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.SELF_DESTRUCT.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.SELF_DESTRUCT.ON_TITLE";
                        public static readonly string DISABLE_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.SELF_DESTRUCT.DISABLE_TITLE";
                        public static readonly string DISABLE_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.SELF_DESTRUCT.DISABLE_BODY";
                    }
                    /// <summary>
                    /// This follows the six-key ON, OFF and SECURE_EMAIL_OFF layout.
                    /// </summary>
                    public class CONFIDENTIAL {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.CONFIDENTIAL.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.CONFIDENTIAL.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.CONFIDENTIAL.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.CONFIDENTIAL.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.CONFIDENTIAL.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.CONFIDENTIAL.SECURE_EMAIL_OFF_TITLE";
                    }
                    /// <summary>
                    /// This has the four-key ON and OFF layout, like CAMPAIGN_SHARED_TRACKING, but
                    /// its path has no SHARED segment, so the two sets of keys never collide.
                    /// </summary>
                    public class CAMPAIGN_TRACKING {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.CAMPAIGN_TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.CAMPAIGN_TRACKING.ON_TITLE";
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.CAMPAIGN_TRACKING.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.CAMPAIGN_TRACKING.OFF_BODY";
                    }
                    /// <summary>
                    /// This holds seven keys: the six-key layout plus TRACKING_OFF_BODY.
                    /// </summary>
                    public class SHARED_TRACKING {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.SHARED_TRACKING.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.SHARED_TRACKING.SECURE_EMAIL_OFF_BODY";
                        /// <summary>
                        /// This body key has no TRACKING_OFF_TITLE partner in this class, so
                        /// whatever title is shown beside it has to come from another field.
                        /// </summary>
                        public static readonly string TRACKING_OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.SHARED_TRACKING.TRACKING_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.SHARED_TRACKING.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.SHARED_TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.SHARED_TRACKING.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.SHARED_TRACKING.SECURE_EMAIL_OFF_TITLE";
                    }
                    /// <summary>
                    /// This uses the ON, OFF and DISABLE layout, like MESSAGE_EXPIRY and
                    /// SELF_DESTRUCT.
                    /// </summary>
                    public class MESSAGE_FREEZE {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_FREEZE.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_FREEZE.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_FREEZE.ON_TITLE";
                        public static readonly string DISABLE_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_FREEZE.DISABLE_TITLE";
                        public static readonly string DISABLE_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.MESSAGE_FREEZE.DISABLE_BODY";
                    }
                    /// <summary>
                    /// This follows the six-key ON, OFF and SECURE_EMAIL_OFF layout, the last of
                    /// the COMPOSE_OPTIONS features.
                    /// </summary>
                    public class ESIGNATURE_REMINDER {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_REMINDER.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_REMINDER.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_REMINDER.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_REMINDER.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_REMINDER.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_REMINDER.SECURE_EMAIL_OFF_TITLE";
                    }
                }
                /// <summary>
                /// ATTACHMENTS groups its three tooltips under one more path segment. Their keys
                /// read "Pellemex.Tooltips.ATTACHMENTS.&lt;name&gt;.TITLE" and the same with
                /// CONTENT.
                /// </summary>
                public class ATTACHMENTS {
                    /// <summary>
                    /// This pair sits one segment deeper than
                    /// DOCUMENT_TRACKING.SECURE_EMAIL_DISABLED_DOCUMENT and
                    /// FILE_TRACKING.SECURE_EMAIL_DISABLED_FILE, which are single keys with no
                    /// TITLE.
                    /// </summary>
                    public class SECURE_EMAIL_DISABLED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.ATTACHMENTS.SECURE_EMAIL_DISABLED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.ATTACHMENTS.SECURE_EMAIL_DISABLED.TITLE";
                    }
                    /// <summary>
                    /// The key path is "Pellemex.Tooltips.ATTACHMENTS.LIMIT.CONTENT" for the
                    /// content and the same ending in TITLE for the title.
                    /// </summary>
                    public class LIMIT {
                        public static readonly string CONTENT = "Pellemex.Tooltips.ATTACHMENTS.LIMIT.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.ATTACHMENTS.LIMIT.TITLE";
                    }
                    /// <summary>
                    /// This is the third ATTACHMENTS pair, with the same CONTENT and TITLE shape.
                    /// </summary>
                    public class VIEW {
                        public static readonly string CONTENT = "Pellemex.Tooltips.ATTACHMENTS.VIEW.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.ATTACHMENTS.VIEW.TITLE";
                    }
                }
                /// <summary>
                /// This is a top-level pair kept apart from DOCUMENT_FORMAT further down by its
                /// first segment below Tooltips.
                /// </summary>
                public class FILE_FORMAT {
                    public static readonly string CONTENT = "Pellemex.Tooltips.FILE_FORMAT.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.FILE_FORMAT.TITLE";
                }
                /// <summary>
                /// The class name MSG_ID is used in the key exactly as written:
                /// "Pellemex.Tooltips.MSG_ID.TITLE".
                /// </summary>
                public class MSG_ID {
                    public static readonly string CONTENT = "Pellemex.Tooltips.MSG_ID.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.MSG_ID.TITLE";
                }
                /// <summary>
                /// This is a plain CONTENT and TITLE pair directly under Tooltips.
                /// </summary>
                public class FILE_DATE {
                    public static readonly string CONTENT = "Pellemex.Tooltips.FILE_DATE.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.FILE_DATE.TITLE";
                }
                /// <summary>
                /// These keys are single strings, not TITLE and CONTENT pairs, so each field names
                /// one complete tooltip. READ splits them by SECURE and UNSECURE, and COMPOSE by
                /// platform prefix and state.
                /// </summary>
                public class SECURE_MESSAGE_TOGGLE {
                    public class READ {
                        public static readonly string SECURE = "Pellemex.Tooltips.SECURE_MESSAGE_TOGGLE.READ.SECURE";
                        public static readonly string UNSECURE = "Pellemex.Tooltips.SECURE_MESSAGE_TOGGLE.READ.UNSECURE";
                    }
                    /// <summary>
                    /// This holds five keys: two platform prefixes, each with a SECURE and an
                    /// UNSECURE form, plus MESSAGE, which has no prefix. For example,
                    /// "Pellemex.Tooltips.SECURE_MESSAGE_TOGGLE.COMPOSE.MESSAGE".
                    /// </summary>
                    public class COMPOSE {
                        public static readonly string GOOGLE_UNSECURE = "Pellemex.Tooltips.SECURE_MESSAGE_TOGGLE.COMPOSE.GOOGLE_UNSECURE";
                        public static readonly string MESSAGE = "Pellemex.Tooltips.SECURE_MESSAGE_TOGGLE.COMPOSE.MESSAGE";
                        public static readonly string GOOGLE_SECURE = "Pellemex.Tooltips.SECURE_MESSAGE_TOGGLE.COMPOSE.GOOGLE_SECURE";
                        public static readonly string OUTLOOK_SECURE = "Pellemex.Tooltips.SECURE_MESSAGE_TOGGLE.COMPOSE.OUTLOOK_SECURE";
                        public static readonly string OUTLOOK_UNSECURE = "Pellemex.Tooltips.SECURE_MESSAGE_TOGGLE.COMPOSE.OUTLOOK_UNSECURE";
                    }
                }
                /// <summary>
                /// Each status class already starts with STATUS_, so the word appears twice in the
                /// path, as in "Pellemex.Tooltips.TRACKING_STATUS.STATUS_ACTIVE.TITLE". A new
                /// status class written without that prefix would break the pattern of the other
                /// five.
                /// </summary>
                public class TRACKING_STATUS {
                    public class STATUS_RECALLED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.TRACKING_STATUS.STATUS_RECALLED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.TRACKING_STATUS.STATUS_RECALLED.TITLE";
                    }
                    public class STATUS_DRAFT {
                        public static readonly string CONTENT = "Pellemex.Tooltips.TRACKING_STATUS.STATUS_DRAFT.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.TRACKING_STATUS.STATUS_DRAFT.TITLE";
                    }
                    public class STATUS_SHREDDED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.TRACKING_STATUS.STATUS_SHREDDED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.TRACKING_STATUS.STATUS_SHREDDED.TITLE";
                    }
                    public class STATUS_EXPIRED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.TRACKING_STATUS.STATUS_EXPIRED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.TRACKING_STATUS.STATUS_EXPIRED.TITLE";
                    }
                    public class STATUS_ACTIVE {
                        public static readonly string CONTENT = "Pellemex.Tooltips.TRACKING_STATUS.STATUS_ACTIVE.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.TRACKING_STATUS.STATUS_ACTIVE.TITLE";
                    }
                }

                /// <summary>
                /// This mixes a single key held directly on the class with nested classes, most of
                /// which are TITLE and CONTENT pairs. UNSIGNED and DISABLEDTRACKINGS instead hold
                /// several standalone keys.
                /// </summary>
                public class DOCUMENT_TRACKING {
                    /// <summary>
                    /// This is a standalone key with no TITLE or CONTENT suffix, and its value ends
                    /// in SECURE_EMAIL_DISABLED_DOCUMENT.
                    /// </summary>
                    public static readonly string SECURE_EMAIL_DISABLED_DOCUMENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.SECURE_EMAIL_DISABLED_DOCUMENT";
                    /// <summary>
                    /// This name differs from DISABLEDTRACKINGS further down only by the final S.
                    /// The two hold different keys, so reaching for the wrong one silently picks
                    /// the other tooltip.
                    /// </summary>
                    public class DISABLEDTRACKING {
                        public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.DISABLEDTRACKING.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.DISABLEDTRACKING.TITLE";
                    }
                    /// <summary>
                    /// Inside GUEST, the name DELETED binds to GUEST.DELETED, whose key is
                    /// "Pellemex.Tooltips.DOCUMENT_TRACKING.GUEST.DELETED.TITLE". Code elsewhere in
                    /// DOCUMENT_TRACKING gets DOCUMENT_TRACKING.DELETED instead, whose key has no
                    /// GUEST segment. PRINTED works the same way.
                    /// </summary>
                    public class GUEST {
                        public class DELETED {
                            public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.GUEST.DELETED.CONTENT";
                            public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.GUEST.DELETED.TITLE";
                        }
                        public class PRINTED {
                            public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.GUEST.PRINTED.CONTENT";
                            public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.GUEST.PRINTED.TITLE";
                        }
                    }
                    /// <summary>
                    /// This is a TITLE and CONTENT pair, with the class name written as one word in
                    /// the key.
                    /// </summary>
                    public class NOSHARETRACKING {
                        public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.NOSHARETRACKING.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.NOSHARETRACKING.TITLE";
                    }
                    /// <summary>
                    /// This is the non-guest counterpart of GUEST.DELETED.
                    /// </summary>
                    public class DELETED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.DELETED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.DELETED.TITLE";
                    }
                    /// <summary>
                    /// This pair exists only under DOCUMENT_TRACKING and has no counterpart under
                    /// FILE_TRACKING.
                    /// </summary>
                    public class PREVIEWED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.PREVIEWED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.PREVIEWED.TITLE";
                    }
                    /// <summary>
                    /// This is another pair found only on the document side, next to the UNSIGNED
                    /// group's reminder keys.
                    /// </summary>
                    public class REMINDED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.REMINDED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.REMINDED.TITLE";
                    }
                    /// <summary>
                    /// This holds five standalone keys rather than a pair. UNABLE_FOR_REMINDER and
                    /// UNABLE_FOR_REMINDER_DEADLINE differ only by the suffix, and RESEND and
                    /// RESEND_ALL by the ALL suffix, so each pair gives two separate tooltips.
                    /// </summary>
                    public class UNSIGNED {
                        public static readonly string UNABLE_FOR_REMINDER = "Pellemex.Tooltips.DOCUMENT_TRACKING.UNSIGNED.UNABLE_FOR_REMINDER";
                        public static readonly string MESSAGE = "Pellemex.Tooltips.DOCUMENT_TRACKING.UNSIGNED.MESSAGE";
                        public static readonly string RESEND_ALL = "Pellemex.Tooltips.DOCUMENT_TRACKING.UNSIGNED.RESEND_ALL";
                        public static readonly string UNABLE_FOR_REMINDER_DEADLINE = "Pellemex.Tooltips.DOCUMENT_TRACKING.UNSIGNED.UNABLE_FOR_REMINDER_DEADLINE";
                        public static readonly string RESEND = "Pellemex.Tooltips.DOCUMENT_TRACKING.UNSIGNED.RESEND";
                    }
                    /// <summary>
                    /// This follows the same CONTENT and TITLE shape as FILE_TRACKING.REVIEWED,
                    /// with DOCUMENT_TRACKING in its path instead.
                    /// </summary>
                    public class REVIEWED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.REVIEWED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.REVIEWED.TITLE";
                    }
                    /// <summary>
                    /// The key path is "Pellemex.Tooltips.DOCUMENT_TRACKING.DOWNLOADED.CONTENT" for
                    /// the content and the same ending in TITLE for the title.
                    /// </summary>
                    public class DOWNLOADED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.DOWNLOADED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.DOWNLOADED.TITLE";
                    }
                    /// <summary>
                    /// This is a TITLE and CONTENT pair whose path goes through DOCUMENT_TRACKING.
                    /// </summary>
                    public class RECALLED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.RECALLED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.RECALLED.TITLE";
                    }
                    /// <summary>
                    /// This is the non-guest counterpart of GUEST.PRINTED.
                    /// </summary>
                    public class PRINTED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.PRINTED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.PRINTED.TITLE";
                    }
                    /// <summary>
                    /// This holds four standalone keys, each prefixed ESIGNATURE_. It is separate
                    /// from DISABLEDTRACKING above, which is a TITLE and CONTENT pair.
                    /// </summary>
                    public class DISABLEDTRACKINGS {
                        public static readonly string ESIGNATURE_DEADLINE_PASSED = "Pellemex.Tooltips.DOCUMENT_TRACKING.DISABLEDTRACKINGS.ESIGNATURE_DEADLINE_PASSED";
                        public static readonly string ESIGNATURE_VIEWER = "Pellemex.Tooltips.DOCUMENT_TRACKING.DISABLEDTRACKINGS.ESIGNATURE_VIEWER";
                        public static readonly string ESIGNATURE_SIGNED = "Pellemex.Tooltips.DOCUMENT_TRACKING.DISABLEDTRACKINGS.ESIGNATURE_SIGNED";
                        public static readonly string ESIGNATURE_DECLINED = "Pellemex.Tooltips.DOCUMENT_TRACKING.DISABLEDTRACKINGS.ESIGNATURE_DECLINED";
                    }
                    /// <summary>
                    /// This is the last DOCUMENT_TRACKING pair, with the class name written as one
                    /// word in the key.
                    /// </summary>
                    public class ESIGNED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_TRACKING.ESIGNED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_TRACKING.ESIGNED.TITLE";
                    }
                }
                /// <summary>
                /// This is a top-level pair, separate from COMPOSE_OPTIONS.ESIGNATURE_DEADLINE and
                /// its state-prefixed keys.
                /// </summary>
                public class DOCUMENT_DEADLINE {
                    public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_DEADLINE.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_DEADLINE.TITLE";
                }
                /// <summary>
                /// This is a top-level pair that sits alongside FILE_FORMAT, with DOCUMENT in place
                /// of FILE.
                /// </summary>
                public class DOCUMENT_FORMAT {
                    public static readonly string CONTENT = "Pellemex.Tooltips.DOCUMENT_FORMAT.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.DOCUMENT_FORMAT.TITLE";
                }
                public partial class FILE_TRACKING {

                    /// <summary>
                    /// FILE_TRACKING follows the layout of DOCUMENT_TRACKING, using FILE in the
                    /// paths and values, such as this standalone key. It shares DISABLEDTRACKING,
                    /// GUEST, NOSHARETRACKING, DELETED, REVIEWED and DOWNLOADED, and adds
                    /// GUEST.SHARED.
                    /// </summary>
                    public static readonly string SECURE_EMAIL_DISABLED_FILE = "Pellemex.Tooltips.FILE_TRACKING.SECURE_EMAIL_DISABLED_FILE";
                    /// <summary>
                    /// This has the same shape as DOCUMENT_TRACKING.DISABLEDTRACKING, with a
                    /// FILE_TRACKING path.
                    /// </summary>
                    public class DISABLEDTRACKING {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.DISABLEDTRACKING.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.DISABLEDTRACKING.TITLE";
                    }
                    /// <summary>
                    /// Like the document side, the inner DELETED and PRINTED classes here hide the
                    /// outer classes of the same name for code written inside GUEST.
                    /// </summary>
                    public class GUEST {
                        public class DELETED {
                            public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.GUEST.DELETED.CONTENT";
                            public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.GUEST.DELETED.TITLE";
                        }
                        /// <summary>
                        /// This guest pair has no document-side counterpart. Its key is
                        /// "Pellemex.Tooltips.FILE_TRACKING.GUEST.SHARED.TITLE".
                        /// </summary>
                        public class SHARED {
                            public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.GUEST.SHARED.CONTENT";
                            public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.GUEST.SHARED.TITLE";
                        }
                        public class PRINTED {
                            public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.GUEST.PRINTED.CONTENT";
                            public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.GUEST.PRINTED.TITLE";
                        }
                    }
                    /// <summary>
                    /// This matches DOCUMENT_TRACKING.NOSHARETRACKING apart from the FILE_TRACKING
                    /// segment in its path.
                    /// </summary>
                    public class NOSHARETRACKING {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.NOSHARETRACKING.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.NOSHARETRACKING.TITLE";
                    }
                    /// <summary>
                    /// This is the non-guest DELETED pair for files, distinct from
                    /// FILE_TRACKING.GUEST.DELETED.
                    /// </summary>
                    public class DELETED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.DELETED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.DELETED.TITLE";
                    }
                    /// <summary>
                    /// This is a CONTENT and TITLE pair, like the document-side REVIEWED.
                    /// </summary>
                    public class REVIEWED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.REVIEWED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.REVIEWED.TITLE";
                    }
                    /// <summary>
                    /// The key path is "Pellemex.Tooltips.FILE_TRACKING.DOWNLOADED.CONTENT" for the
                    /// content and the same ending in TITLE for the title.
                    /// </summary>
                    public class DOWNLOADED {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_TRACKING.DOWNLOADED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_TRACKING.DOWNLOADED.TITLE";
                    }
                    public partial class RECALLED {
                    }
                }
            }
        }
    }
}
