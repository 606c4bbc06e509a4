/*
 * Calls the three DefaultSecure checks directly: attachments, content keywords and recipient
 * domains. Each check gets an account whose service settings hold only the DefaultSecureSettings
 * under test. Each test expects either UseSecure or NotApplicable, the outcomes that need no
 * answer from the user.
 */
using System.Collections.Generic;
using System.IO;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using Microsoft.Office.Interop.Outlook;
using Tests.Libs;
using Xunit;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Services;
using static galvadex.Client.COMAddin.OL.Implementation.Features.DefaultSecure;

namespace Tests.Implementation
{
    /// <summary>
    /// The default-secure checks CheckDefaultSecure runs before a send, on a stand-in mail. Only the
    /// outcomes decided without asking the user run here: the question is a WPF dialog.
    /// </summary>
    public class DefaultSecureTests
    {
        /// <summary>
        /// One application object per test instance, and every mail in a test is created from it.
        /// </summary>
        private readonly ApplicationClass outlook = new ApplicationClass("Tests", "Ann", "ann@example.test");

        public DefaultSecureTests() => LibsLog.UseTempFolder();

        /// <summary>
        /// Builds a binding whose service settings carry only the given DefaultSecureSettings and
        /// leave everything else at its default.
        /// </summary>
        private static SecureAccountBinding Account(DefaultSecureSettings settings) => new SecureAccountBinding
        {
            PortalUser = "ann@example.test",
            ServiceSettings = new GetServiceSettingsResponse { ServiceName = "Portal", DefaultSecureSettings = settings }
        };

        private Attachments MailWith(string fileName)
        {
            // Each call gets its own folder, so the attachment keeps exactly the file name asked
            // for and never clashes with another test's file.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ds-" + System.Guid.NewGuid().ToString("N"))).FullName;
            var path = Path.Combine(folder, fileName);
            File.WriteAllText(path, "content");
            var mail = (MailItem)outlook.CreateItem(OlItemType.olMailItem);
            mail.Attachments.Add(path);
            return mail.Attachments;
        }

        [Fact]
        public void AlwaysPolicyMakesAMailWithADocumentSecureWithoutAsking()
        {
            // With "Always" and attachment listing on, a PDF attachment gives UseSecure straight
            // away.
            var account = Account(new DefaultSecureSettings { DefaultSecure = "Always", DefaultSecureListAttach = new BoolFeature { Enabled = true } });

            Assert.Equal(EDefaultSecureUserSelection.UseSecure, CheckDefaultSecureAttachments(account, MailWith("report.pdf")));
        }

        [Fact]
        public void EmbeddedImagesAloneDoNotCallForSecure()
        {
            var account = Account(new DefaultSecureSettings
            {
                DefaultSecure = "Mandatory",
                DefaultSecureListAttach = new BoolFeature { Enabled = true },
                DefaultSecureAttachExcludeEmbedImg = new BoolFeature { Enabled = true }
            });

            // The upper-case extension still counts as an image. With embedded images excluded, a
            // lone PNG leaves nothing that calls for secure, even under "Mandatory".
            Assert.Equal(EDefaultSecureUserSelection.NotApplicable, CheckDefaultSecureAttachments(account, MailWith("logo.PNG")));
        }

        [Fact]
        public void KeywordRegexThatFindsNothingLeavesTheMailBasic()
        {
            var account = Account(new DefaultSecureSettings { DefaultSecure = "Mandatory", DefaultSecureListRegex = @"confidential|\bssn\b" });

            // Neither the subject nor the body contains "confidential" or "ssn" as a whole word,
            // so the pattern finds no match.
            Assert.Equal(EDefaultSecureUserSelection.NotApplicable, CheckDefaultSecureContent(account, "Lunch on Friday", "The lessons are on me."));
        }

        [Fact]
        public void DomainListMatchesNeitherSubdomainsNorOtherUsersOfAListedAddress()
        {
            // The list mixes a bare domain with one full address.
            var account = Account(new DefaultSecureSettings { DefaultSecure = "Mandatory", DefaultSecureDomainList = new List<string> { "bank.test", "ceo@example.test" } });

            // bob sits under a subdomain of the listed bank.test, and eve shares only the domain
            // of the listed address. Neither counts as a match. The trailing "; " in the first
            // recipient list and the null third list are both accepted.
            Assert.Equal(EDefaultSecureUserSelection.NotApplicable,
                CheckDefaultSecureDomains(account, "bob@mail.bank.test; ", "eve@example.test", null));
        }
    }
}
