using System;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using Microsoft.Office.Interop.Outlook;
using Tests.Libs;
using Xunit;

namespace Tests.Implementation
{
    /// <summary>X-headers kept as named properties of a stand-in Outlook mail item.</summary>
    public class MailItemExtensionTests
    {
        private readonly MailItem item;

        public MailItemExtensionTests()
        {
            LibsLog.UseTempFolder();
            var outlook = new ApplicationClass("Tests", "Ann", "ann@example.test");
            item = (MailItem)outlook.CreateItem(OlItemType.olMailItem);
            item.Body = "plain text";
        }

        [Fact]
        public void SetXHeaderIsReadBackAndTheMessageIdMarksTheItemSecure()
        {
            Assert.False(item.IsSecureMessage());
            var id = Guid.NewGuid().ToString();

            item.SetXHeader("X-Secure-Message-Id", id);

            Assert.Equal(id, item.GetXHeader("X-Secure-Message-Id"));
            Assert.True(item.IsSecureMessage());
        }

        [Fact]
        public void MissingXHeaderIsNull()
        {
            Assert.Null(item.GetXHeader("X-Secure-Message-PortalId"));
        }
    }
}
