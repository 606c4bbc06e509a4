/*
 * Pairs a test on a message's raw header text with a setup step that receives the mail item, the
 * view model and the same header text.
 */
using torvelia.Client.ToolbarUi;
using Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    interface IDlpReadModeFeature
    {
        bool IsMatch(string allHeaders);
        void SetupMessage(_MailItem mailItem, SecureMessageViewModel message, string allHeaders);
    }
}
