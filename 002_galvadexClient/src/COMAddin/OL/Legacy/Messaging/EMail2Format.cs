/*
 * Lists message body formats, each with a Description text; mfUnespecified is numbered 2.
 */
using System.ComponentModel;
namespace galvadex.Client.COMAddin.OL.Legacy.Messaging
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
