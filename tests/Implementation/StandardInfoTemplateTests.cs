using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using Microsoft.Office.Interop.Outlook;
using Tests.Libs;
using torvelia.Client.ToolbarUi.Resources;
using Xunit;

namespace Tests.Implementation
{
    /// <summary>The standard-template icon mark that Apply writes on a mail item and HasIcon reads.</summary>
    public class StandardInfoTemplateTests
    {
        [Fact]
        public void IconIsFoundUnderTheHeaderNameThatApplyWrites()
        {
            LibsLog.UseTempFolder();
            var item = (MailItem)new ApplicationClass("Tests", "Ann", "ann@example.test").CreateItem(OlItemType.olMailItem);

            item.SetXHeader("X-Secure-Message-Standard-Template", "Lock");

            Assert.True(StandardInfoTemplate.HasIcon(item, "Lock"));
            Assert.False(StandardInfoTemplate.HasIcon(item, "Unlock"));
        }

        /// <summary>Apply formats this text with colour, content id, content and key (WPF brush and icon keep Apply itself off Mono).</summary>
        [Fact]
        public void TemplateKeepsColourIconContentAndKey()
        {
            var body = string.Format(MelraRiaResources.Instance.GetString("*Message.StandardInfoTemplate"), "rgb(1,2,3)", "embd_recall.png", "Recalled by the sender", "BEGIN KEY");

            foreach (var part in new[] { "rgb(1,2,3)", "cid:embd_recall.png", "Recalled by the sender", "BEGIN KEY" })
                Assert.Contains(part, body);
        }
    }
}
