/*
 * Checks how DraftKey.ToMailItem stores a key as a user property on a new mail. A key with a
 * portal message guid is written to the draft-key property as "mse" plus the guid, the service and
 * the user, joined by '|', and the mail is saved. With Guid.Empty and the arguments used here, a
 * generated "kse" key goes to the sent-key property and the mail stays unsaved.
 */
using System;
using galvadex.Client.COMAddin.OL.Implementation.Drafts;
using Microsoft.Office.Interop.Outlook;
using Tests.Libs;
using Xunit;

namespace Tests.Implementation
{
    /// <summary>
    /// The draft key as ToMailItem writes it on a stand-in mail. Reading it back (FromMessage) takes
    /// a SecureMessageViewModel, whose WPF fields Mono cannot load.
    /// </summary>
    public class DraftKeyTests
    {
        private readonly MailItem mail = (MailItem)new ApplicationClass("Tests", "Ann", "ann@example.test").CreateItem(OlItemType.olMailItem);

        public DraftKeyTests() => LibsLog.UseTempFolder();

        [Fact]
        public void KeyWithPortalMessageIsWrittenAsItsGuidAndSaved()
        {
            var messageGuid = Guid.NewGuid();

            Assert.True(new DraftKey(messageGuid, "svc-1", "ann@example.test").ToMailItem(mail, false));

            Assert.Equal($"mse{messageGuid}|svc-1|ann@example.test", mail.UserProperties["melraRiaDraftKey"].Value);
            // A non-null EntryID shows that the call saved the mail.
            Assert.NotNull(mail.EntryID);
        }

        [Fact]
        public void KeyWithoutPortalMessageGetsALocalKeyInTheSentProperty()
        {
            Assert.True(new DraftKey(Guid.Empty, "svc-1", "ann@example.test").ToMailItem(mail, true, false));

            var parts = ((string)mail.UserProperties["melraRiaSentKey"].Value).Split('|');
            Assert.StartsWith("kse", parts[0]);
            // The text after the three-letter prefix must parse as a guid, one generated because
            // the key was built with Guid.Empty.
            Assert.True(Guid.TryParse(parts[0].Substring(3), out _));
            Assert.Equal(new[] { "svc-1", "ann@example.test" }, new[] { parts[1], parts[2] });
            Assert.Null(mail.UserProperties["melraRiaDraftKey"]);
            Assert.Null(mail.EntryID);
        }
    }
}
