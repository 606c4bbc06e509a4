using System;
using System.IO;
using System.Linq;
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

        private string TempFile(string name, string text)
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void RemovedAttachmentsWithTheSameNameKeepBothContents()
        {
            item.Attachments.Add(TempFile("report.txt", "first"));
            item.Attachments.Add(TempFile("report.txt", "second"));

            var saved = item.RemoveAttachments(null).ToList();

            Assert.Equal(0, item.Attachments.Count);
            Assert.Equal(new[] { "first", "second" }, saved.Select(File.ReadAllText).OrderBy(t => t));
            Assert.All(saved, p => Assert.Equal("report.txt", Path.GetFileName(p)));
        }

        [Fact]
        public void AttachmentWithUpperCaseNameReferencedByCidIsEmbedded()
        {
            item.HTMLBody = "<html><body><img src=\"cid:Logo.PNG\"></body></html>";
            var logo = item.Attachments.Add(TempFile("Logo.PNG", "png"));

            Assert.True(item.IsEmbeddedAttachment(logo));
        }
    }
}
