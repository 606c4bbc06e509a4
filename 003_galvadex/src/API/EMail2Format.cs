/*
 * Defines mail body formats, with a Description tag giving the text form of each value.
 */
using System.ComponentModel;

using galvadex.Utils;

namespace galvadex.API
{
    public enum EMail2Format
    {
        [Description("HTML")]
        mfHtml = 0,
        [Description("TEXT")]
        mfText = 1,
        [Description("Unespecified")]
        mfUnespecified = 2,
    }
}
