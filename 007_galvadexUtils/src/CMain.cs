/*
 * Declares enums for a sent-items action, supported languages, message expiry grouping, period
 * types and metric intervals. Each member carries a Description string.
 */
namespace galvadex.Utils
{
    using galvadex.Utils;
    using System.ComponentModel;

    public enum SentItemsCustomAction
    {
        [Description("")]
        None = 0,

        [Description("ams360")]
        Ams360 = 1
    }

    /// <summary>
    /// Default is 0 with an empty Description. The other members take 1 to 7 and carry two-letter
    /// language codes.
    /// </summary>
    public enum SupportedLanguages
    {
        [Description("")]
        Default,
        [Description("en")]
        English,
        [Description("fr")]
        French,
        [Description("de")]
        German,
        [Description("es")]
        Spanish,
        [Description("ja")]
        Japanese,
        [Description("nl")]
        Dutch,
        [Description("zh")]
        Chinese
    }

    public enum MessageExpiryGroup
    {
        [Description("Always")]
        Always = 0,
        [Description("AtLeastOnce")]
        AtLeastOnce = 1,
        [Description("OnceOnly")]
        OnceOnly = 2
    }

    public enum PeriodType
    {
        [Description("H")]
        Hour,
        [Description("D")]
        Day,
        [Description("W")]
        Week,
        [Description("M")]
        Month,
        [Description("Y")]
        Year,
    }

    /// <summary>
    /// rsUnknown is 3 here. It shares its name, but not its value, with the member of
    /// Ee2mRetrievalStatus, where it is 5.
    /// </summary>
    public enum EMetricInterval
    {

        [Description("D")]
        miDaily,

        [Description("M")]
        miMonthly,

        [Description("I")]
        miNoInterval,

        [Description("UK")]
        rsUnknown
    }
}
