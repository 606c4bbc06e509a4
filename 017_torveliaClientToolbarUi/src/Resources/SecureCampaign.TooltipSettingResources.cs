/*
 * Defines static readonly string keys for localized tooltip text, nested under
 * MelraRiaResourceKey.Pellemex.Tooltips so callers can name a tooltip by a typed path instead of a
 * loose literal. Nothing here reads or changes the keys; each field gets a fixed literal when its
 * class is first initialized, and no field refers to another. The groups cover file details,
 * per-option keys in two parallel sets, labels, file statuses and a two-key toggle. Most groups
 * pair a TITLE with a CONTENT or BODY key, and the option classes further split their keys by
 * state: ON, OFF, and in some classes DISABLED, DISABLE or SECURE_EMAIL_OFF.
 */
using Infralution.Localization.Wpf;
using torvelia.Client.ToolbarUi.Resources;

namespace torvelia.Client.ToolbarUi.Resources
{
    public partial class MelraRiaResourceKey
    {
        public partial class Pellemex
        {
            public partial class Tooltips
            {
                #region File

                public partial class FILE_BY
                {
                    /// <summary>
                    /// Each key is the class path below MelraRiaResourceKey joined with dots, ending
                    /// in the field name. Renaming a class or field does not change the string, so
                    /// the string must be edited by hand to keep the two in step. Changing the
                    /// string alone breaks the lookup for every locale.
                    /// </summary>
                    public static readonly string CONTENT = "Pellemex.Tooltips.FILE_BY.CONTENT";
                    /// <summary>
                    /// Pairs with CONTENT above; only the last segment differs. Because FILE_BY is
                    /// partial, another declaration of it in Tooltips can add keys, but reusing the
                    /// name TITLE or CONTENT there is a duplicate member and fails to compile.
                    /// </summary>
                    public static readonly string TITLE = "Pellemex.Tooltips.FILE_BY.TITLE";
                }
                /// <summary>
                /// Declared without partial, unlike FILE_BY, so all of this tooltip's keys must sit
                /// in this one declaration; a partial MESSAGE_RETENTION elsewhere in Tooltips would
                /// be a duplicate type definition.
                /// </summary>
                public class MESSAGE_RETENTION
                {
                    /// <summary>
                    /// These fields are static readonly, not const. Callers in other assemblies
                    /// therefore read the string at run time rather than a copy compiled into them.
                    /// It also means these fields cannot be used as attribute arguments or switch
                    /// case labels, which need constants.
                    /// </summary>
                    public static readonly string CONTENT = "Pellemex.Tooltips.MESSAGE_RETENTION.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.MESSAGE_RETENTION.TITLE";
                }
                /// <summary>
                /// Sits directly under Tooltips, so its keys have four segments, for example
                /// Pellemex, Tooltips, FILE_ARCHIVE and TITLE for the field two lines below.
                /// </summary>
                public class FILE_ARCHIVE
                {
                    public static readonly string CONTENT = "Pellemex.Tooltips.FILE_ARCHIVE.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.FILE_ARCHIVE.TITLE";
                }

                #region GUEST_COMPOSE_OPTIONS

                /// <summary>
                /// Each of its fourteen nested classes has a namesake under READ_OPTIONS, and each
                /// pair are distinct types. Their strings differ in the GUEST_COMPOSE_OPTIONS
                /// versus READ_OPTIONS segment, so a reference must name the outer class to get the
                /// right text. Five pairs expose identical field names and nine do not.
                /// </summary>
                public class GUEST_COMPOSE_OPTIONS
                {
                    /// <summary>
                    /// Uses the four-key shape most option classes share: a title and a body for ON
                    /// and for OFF. The ON fields go together and the OFF fields go together,
                    /// matched by their prefix.
                    /// </summary>
                    public class FORWARD_FREEZE
                    {
                        /// <summary>
                        /// Field order within a class carries no meaning. Each initializer is an
                        /// independent literal, so reordering these lines changes no value.
                        /// </summary>
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.FORWARD_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.FORWARD_FREEZE.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.FORWARD_FREEZE.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.FORWARD_FREEZE.OFF_BODY";
                    }

                    /// <summary>
                    /// Adds a third state beyond ON and OFF. In this group only TRACKING and
                    /// SHARED_TRACKING carry the DISABLED_TITLE and DISABLED_BODY pair.
                    /// </summary>
                    public class TRACKING
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.TRACKING.ON_BODY";
                        /// <summary>
                        /// The segment here is DISABLED, while READ_OPTIONS.MESSAGE_EXPIRY and
                        /// READ_OPTIONS.MESSAGE_FREEZE use DISABLE. Field names match their strings
                        /// in both, so each class has to be used through its own field names.
                        /// </summary>
                        public static readonly string DISABLED_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.TRACKING.DISABLED_BODY";
                        public static readonly string DISABLED_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.TRACKING.DISABLED_TITLE";
                        
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.TRACKING.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.TRACKING.ON_TITLE";
                    }

                    /// <summary>
                    /// Holds only the ON and OFF pairs, while its READ_OPTIONS namesake adds a
                    /// SECURE_EMAIL_OFF pair. Code using those extra fields will not compile
                    /// against this class.
                    /// </summary>
                    public class REPLY_FREEZE
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.REPLY_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.REPLY_FREEZE.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.REPLY_FREEZE.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.REPLY_FREEZE.OFF_BODY";
                    }

                    /// <summary>
                    /// Has the same four fields as its READ_OPTIONS namesake. It is one of the five
                    /// option names whose two classes match field for field.
                    /// </summary>
                    public class REPLYALL_FREEZE
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.REPLYALL_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.REPLYALL_FREEZE.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.REPLYALL_FREEZE.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.REPLYALL_FREEZE.OFF_BODY";
                    }

                    /// <summary>
                    /// Holds the four ON and OFF keys here; its READ_OPTIONS namesake has six.
                    /// </summary>
                    public class FYEO
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.FYEO.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.FYEO.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.FYEO.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.FYEO.OFF_BODY";
                    }

                    /// <summary>
                    /// Kept apart from SHARED_TRACKING below. The full class name is a segment of
                    /// every key, so the two groups never share a string even though one name
                    /// contains the other.
                    /// </summary>
                    public class CAMPAIGN_SHARED_TRACKING
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CAMPAIGN_SHARED_TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CAMPAIGN_SHARED_TRACKING.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CAMPAIGN_SHARED_TRACKING.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CAMPAIGN_SHARED_TRACKING.OFF_BODY";

                    }

                    /// <summary>
                    /// Together with ESIGNATURE_REMINDER, the only class in this group with a
                    /// SECURE_EMAIL_OFF title and body pair beside ON and OFF, giving six keys.
                    /// </summary>
                    public class ESIGNATURE_DEADLINE
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.ON_BODY";
                        /// <summary>
                        /// Traced through the key rule, Pellemex, Tooltips, GUEST_COMPOSE_OPTIONS,
                        /// ESIGNATURE_DEADLINE and SECURE_EMAIL_OFF_BODY give five dot-separated
                        /// segments. Underscores stay inside a segment and never act as separators.
                        /// </summary>
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.SECURE_EMAIL_OFF_TITLE";
                    }
                    /// <summary>
                    /// Holds only ON and OFF pairs here, while the READ_OPTIONS class of the same
                    /// name adds DISABLE_TITLE and DISABLE_BODY.
                    /// </summary>
                    public class MESSAGE_EXPIRY
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.MESSAGE_EXPIRY.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.MESSAGE_EXPIRY.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.MESSAGE_EXPIRY.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.MESSAGE_EXPIRY.OFF_BODY";
                    }

                    /// <summary>
                    /// Holds four keys here against six in its READ_OPTIONS namesake, which adds
                    /// SECURE_EMAIL_OFF.
                    /// </summary>
                    public class SELF_DESTRUCT
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.SELF_DESTRUCT.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.SELF_DESTRUCT.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.SELF_DESTRUCT.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.SELF_DESTRUCT.OFF_BODY";
                    }

                    /// <summary>
                    /// Holds the ON and OFF title and body keys. Its READ_OPTIONS namesake has two
                    /// more.
                    /// </summary>
                    public class CONFIDENTIAL
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CONFIDENTIAL.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CONFIDENTIAL.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CONFIDENTIAL.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CONFIDENTIAL.OFF_BODY";
                    }

                    /// <summary>
                    /// Matches its READ_OPTIONS namesake field for field, with no third state in
                    /// either.
                    /// </summary>
                    public class CAMPAIGN_TRACKING
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CAMPAIGN_TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CAMPAIGN_TRACKING.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CAMPAIGN_TRACKING.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.CAMPAIGN_TRACKING.OFF_BODY";
                    }

                    /// <summary>
                    /// Exposes the same six field names as TRACKING, including the DISABLED pair,
                    /// in the same order. Only the class segment of each string differs.
                    /// </summary>
                    public class SHARED_TRACKING
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.SHARED_TRACKING.ON_BODY";
                        public static readonly string DISABLED_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.SHARED_TRACKING.DISABLED_BODY";
                        public static readonly string DISABLED_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.SHARED_TRACKING.DISABLED_TITLE";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.SHARED_TRACKING.OFF_BODY";
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.SHARED_TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.SHARED_TRACKING.ON_TITLE";
                    }

                    /// <summary>
                    /// Holds four keys here, while READ_OPTIONS.MESSAGE_FREEZE adds a DISABLE pair.
                    /// </summary>
                    public class MESSAGE_FREEZE
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.MESSAGE_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.MESSAGE_FREEZE.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.MESSAGE_FREEZE.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.MESSAGE_FREEZE.OFF_BODY";
                    }

                    /// <summary>
                    /// Has the same six fields, SECURE_EMAIL_OFF included, as ESIGNATURE_DEADLINE
                    /// above and as its own READ_OPTIONS namesake.
                    /// </summary>
                    public class ESIGNATURE_REMINDER
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_REMINDER.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_REMINDER.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_REMINDER.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_REMINDER.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_REMINDER.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_REMINDER.SECURE_EMAIL_OFF_TITLE";
                    }
                }
                #endregion

                /// <summary>
                /// Comes after GUEST_COMPOSE_OPTIONS closes and sits back at the Tooltips level.
                /// Its keys have no option segment, like FILE_BY, MESSAGE_RETENTION and
                /// FILE_ARCHIVE.
                /// </summary>
                public class FILE_METHOD
                {
                    public static readonly string CONTENT = "Pellemex.Tooltips.FILE_METHOD.CONTENT";
                    public static readonly string TITLE = "Pellemex.Tooltips.FILE_METHOD.TITLE";
                }
                #endregion

                #region LABELS
                /// <summary>
                /// One level deeper than FILE_BY, so its keys have five segments. Both nested
                /// classes use TITLE and CONTENT rather than the TITLE and BODY names of the option
                /// classes.
                /// </summary>
                public class LABELS
                {
                    /// <summary>
                    /// This class named DISABLED has no link to the DISABLED_ fields in the option
                    /// classes. Its strings run through LABELS, so none of them matches those keys.
                    /// </summary>
                    public class DISABLED
                    {
                        public static readonly string CONTENT = "Pellemex.Tooltips.LABELS.DISABLED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.LABELS.DISABLED.TITLE";
                    }

                    /// <summary>
                    /// Holds the same TITLE and CONTENT pair as DISABLED above, differing only in
                    /// the class segment.
                    /// </summary>
                    public class VIEW
                    {
                        public static readonly string CONTENT = "Pellemex.Tooltips.LABELS.VIEW.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.LABELS.VIEW.TITLE";
                    }
                }
                #endregion

                #region READ_OPTIONS
                /// <summary>
                /// Matches GUEST_COMPOSE_OPTIONS name for name, but nine of its fourteen classes
                /// expose different fields. Seven have a SECURE_EMAIL_OFF pair their namesakes
                /// lack, and MESSAGE_EXPIRY and MESSAGE_FREEZE have DISABLE pairs instead.
                /// </summary>
                public class READ_OPTIONS
                {
                    /// <summary>
                    /// Six keys: ON, OFF and SECURE_EMAIL_OFF, each with a title and a body. That
                    /// is two more than its GUEST_COMPOSE_OPTIONS namesake.
                    /// </summary>
                    public class FORWARD_FREEZE
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.FORWARD_FREEZE.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.FORWARD_FREEZE.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.FORWARD_FREEZE.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.FORWARD_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.FORWARD_FREEZE.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.FORWARD_FREEZE.SECURE_EMAIL_OFF_TITLE";
                    }

                    /// <summary>
                    /// Swaps the DISABLED pair of its GUEST_COMPOSE_OPTIONS namesake for a
                    /// SECURE_EMAIL_OFF pair. A reference to READ_OPTIONS.TRACKING.DISABLED_TITLE
                    /// does not compile.
                    /// </summary>
                    public class TRACKING
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.TRACKING.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.TRACKING.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.TRACKING.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.TRACKING.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.TRACKING.SECURE_EMAIL_OFF_TITLE";
                    }

                    /// <summary>
                    /// Adds the SECURE_EMAIL_OFF pair that its GUEST_COMPOSE_OPTIONS namesake
                    /// lacks.
                    /// </summary>
                    public class REPLY_FREEZE
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.REPLY_FREEZE.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.REPLY_FREEZE.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.REPLY_FREEZE.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.REPLY_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.REPLY_FREEZE.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.REPLY_FREEZE.SECURE_EMAIL_OFF_TITLE";
                    }

                    /// <summary>
                    /// Has no SECURE_EMAIL_OFF pair, unlike REPLY_FREEZE above, and keeps the same
                    /// four fields as its namesake.
                    /// </summary>
                    public class REPLYALL_FREEZE
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.REPLYALL_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.REPLYALL_FREEZE.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.REPLYALL_FREEZE.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.REPLYALL_FREEZE.OFF_BODY";
                    }

                    /// <summary>
                    /// Holds six keys where its GUEST_COMPOSE_OPTIONS namesake holds four; the
                    /// difference is the SECURE_EMAIL_OFF pair.
                    /// </summary>
                    public class FYEO
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.FYEO.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.FYEO.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.FYEO.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.FYEO.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.FYEO.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.FYEO.SECURE_EMAIL_OFF_TITLE";
                    }

                    /// <summary>
                    /// Four keys, the same field names as its namesake; no SECURE_EMAIL_OFF pair
                    /// here.
                    /// </summary>
                    public class CAMPAIGN_SHARED_TRACKING
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.CAMPAIGN_SHARED_TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.CAMPAIGN_SHARED_TRACKING.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.CAMPAIGN_SHARED_TRACKING.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.CAMPAIGN_SHARED_TRACKING.OFF_BODY";

                    }

                    /// <summary>
                    /// Identical in field names to GUEST_COMPOSE_OPTIONS.ESIGNATURE_DEADLINE; only
                    /// the group segment of each string differs.
                    /// </summary>
                    public class ESIGNATURE_DEADLINE
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_DEADLINE.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_DEADLINE.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_DEADLINE.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_DEADLINE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_DEADLINE.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_DEADLINE.SECURE_EMAIL_OFF_TITLE";
                    }
                    /// <summary>
                    /// Carries DISABLE_TITLE and DISABLE_BODY after the ON and OFF pairs, and no
                    /// SECURE_EMAIL_OFF pair.
                    /// </summary>
                    public class MESSAGE_EXPIRY
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_EXPIRY.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_EXPIRY.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_EXPIRY.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_EXPIRY.ON_TITLE";

                        /// <summary>
                        /// The segment is DISABLE, not DISABLED as in the TRACKING classes. Field
                        /// and string agree, so the field must be referenced exactly as written.
                        /// </summary>
                        public static readonly string DISABLE_TITLE = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_EXPIRY.DISABLE_TITLE";
                        public static readonly string DISABLE_BODY = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_EXPIRY.DISABLE_BODY";
                    }

                    /// <summary>
                    /// Six keys, with SECURE_EMAIL_OFF, against four in its GUEST_COMPOSE_OPTIONS
                    /// namesake.
                    /// </summary>
                    public class SELF_DESTRUCT
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.SELF_DESTRUCT.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.SELF_DESTRUCT.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.SELF_DESTRUCT.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.SELF_DESTRUCT.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.SELF_DESTRUCT.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.SELF_DESTRUCT.SECURE_EMAIL_OFF_TITLE";
                    }

                    /// <summary>
                    /// Adds SECURE_EMAIL_OFF title and body keys to the ON and OFF pairs.
                    /// </summary>
                    public class CONFIDENTIAL
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.CONFIDENTIAL.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.CONFIDENTIAL.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.CONFIDENTIAL.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.CONFIDENTIAL.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.CONFIDENTIAL.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.CONFIDENTIAL.SECURE_EMAIL_OFF_TITLE";
                    }

                    /// <summary>
                    /// Four keys, matching its GUEST_COMPOSE_OPTIONS namesake exactly.
                    /// </summary>
                    public class CAMPAIGN_TRACKING
                    {
                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.CAMPAIGN_TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.CAMPAIGN_TRACKING.ON_TITLE";

                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.CAMPAIGN_TRACKING.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.CAMPAIGN_TRACKING.OFF_BODY";
                    }

                    /// <summary>
                    /// Carries a SECURE_EMAIL_OFF pair where its GUEST_COMPOSE_OPTIONS namesake has
                    /// DISABLED, so the two share only their four ON and OFF field names.
                    /// </summary>
                    public class SHARED_TRACKING
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.SHARED_TRACKING.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.SHARED_TRACKING.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.SHARED_TRACKING.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.SHARED_TRACKING.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.SHARED_TRACKING.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.SHARED_TRACKING.SECURE_EMAIL_OFF_TITLE";
                    }

                    /// <summary>
                    /// Has the same six-field shape as MESSAGE_EXPIRY above, with a DISABLE pair
                    /// beside ON and OFF.
                    /// </summary>
                    public class MESSAGE_FREEZE
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_FREEZE.ON_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_FREEZE.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_FREEZE.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_FREEZE.ON_TITLE";

                        public static readonly string DISABLE_TITLE = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_FREEZE.DISABLE_TITLE";
                        public static readonly string DISABLE_BODY = "Pellemex.Tooltips.READ_OPTIONS.MESSAGE_FREEZE.DISABLE_BODY";
                    }

                    /// <summary>
                    /// Matches its GUEST_COMPOSE_OPTIONS namesake field for field, SECURE_EMAIL_OFF
                    /// included.
                    /// </summary>
                    public class ESIGNATURE_REMINDER
                    {
                        public static readonly string ON_BODY = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_REMINDER.ON_BODY";
                        public static readonly string SECURE_EMAIL_OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_REMINDER.SECURE_EMAIL_OFF_BODY";
                        public static readonly string OFF_BODY = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_REMINDER.OFF_BODY";

                        public static readonly string OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_REMINDER.OFF_TITLE";
                        public static readonly string ON_TITLE = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_REMINDER.ON_TITLE";
                        public static readonly string SECURE_EMAIL_OFF_TITLE = "Pellemex.Tooltips.READ_OPTIONS.ESIGNATURE_REMINDER.SECURE_EMAIL_OFF_TITLE";
                    }
                }
                #endregion

                #region FILE_STATUS
                /// <summary>
                /// Six status classes, each with a TITLE and CONTENT pair. The STATUS_ prefix is
                /// part of both the class name and the key segment.
                /// </summary>
                public class FILE_STATUS
                {
                    /// <summary>
                    /// Its keys, like every key in FILE_STATUS, have five segments: Pellemex,
                    /// Tooltips, FILE_STATUS, this class and the field.
                    /// </summary>
                    public class STATUS_SHREDDED
                    {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_STATUS.STATUS_SHREDDED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_STATUS.STATUS_SHREDDED.TITLE";
                    }

                    public class STATUS_EXPIRED
                    {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_STATUS.STATUS_EXPIRED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_STATUS.STATUS_EXPIRED.TITLE";
                    }

                    public class STATUS_DELETED
                    {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_STATUS.STATUS_DELETED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_STATUS.STATUS_DELETED.TITLE";
                    }

                    public class STATUS_ACTIVE
                    {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_STATUS.STATUS_ACTIVE.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_STATUS.STATUS_ACTIVE.TITLE";
                    }

                    public class STATUS_DRAFT
                    {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_STATUS.STATUS_DRAFT.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_STATUS.STATUS_DRAFT.TITLE";
                    }

                    /// <summary>
                    /// Follows the same two-key shape as the other status classes, with its own
                    /// class segment.
                    /// </summary>
                    public class STATUS_RECALLED
                    {
                        public static readonly string CONTENT = "Pellemex.Tooltips.FILE_STATUS.STATUS_RECALLED.CONTENT";
                        public static readonly string TITLE = "Pellemex.Tooltips.FILE_STATUS.STATUS_RECALLED.TITLE";
                    }
                }
                #endregion

                #region SECURE_CAMPAIGN_TOGGLE
                /// <summary>
                /// Breaks the title and body pattern. READ and COMPOSE each hold a single key, so
                /// no key in this group serves as a separate title.
                /// </summary>
                public class SECURE_CAMPAIGN_TOGGLE
                {
                    public class READ
                    {
                        /// <summary>
                        /// Its only key ends in SECURE, a segment no other class here uses as a
                        /// field name.
                        /// </summary>
                        public static readonly string SECURE = "Pellemex.Tooltips.SECURE_CAMPAIGN_TOGGLE.READ.SECURE";
                    }

                    public class COMPOSE
                    {
                        /// <summary>
                        /// Its only key ends in CAMPAIGN, which is the field name itself, not a
                        /// class segment. It shares no string with the CAMPAIGN_ option classes.
                        /// </summary>
                        public static readonly string CAMPAIGN = "Pellemex.Tooltips.SECURE_CAMPAIGN_TOGGLE.COMPOSE.CAMPAIGN";
                    }
                }
                #endregion
            }
        }
    }
}
