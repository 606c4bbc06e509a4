using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using Microsoft.Office.Interop.Outlook;
using Tests.Libs;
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
    }
}
