/*
 * Checks that a message-key signature and a registration key written by CMail2Item are found again
 * by the CE2mItem search methods, and that plain text is not reported as signed. The bodies are
 * built through the writers rather than by hand, so a change to either side's format fails these
 * tests.
 */
using System;
using galvadex.Client;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using Xunit;

namespace Tests.Root
{
    public class E2mItemSignatureTests
    {
        [Fact]
        public void SignatureTheCodeWritesIsFoundAndParsed()
        {
            string penGuid = Guid.NewGuid().ToString(), mailGuid = Guid.NewGuid().ToString();
            var key = new CMessageKey("https://pen.mail.example", penGuid, mailGuid, 42, 0, "sender@mail.example");
            string body = "Hello\r\n" + CMail2Item.CreateSignature(key.GetE2K(), EMail2Status.e2sAccessMessage) + "\r\nBye";

            Assert.True(CE2mItem.FindE2K(body, out CMessageKey found, out int begin, out int _, out Ee2mRetrievalStatus status));

            // The reported begin is the offset of the start marker inside the whole body, not
            // zero, because the signature follows the greeting line.
            Assert.Equal(body.IndexOf(CMail2Item.MESSAGE_KEY_START, StringComparison.Ordinal), begin);
            Assert.Equal(mailGuid, found.mailGUID);
            Assert.Equal(42, found.mailID);
            Assert.Equal("sender@mail.example", found.sender);
            Assert.Equal(Ee2mRetrievalStatus.rsPelleMex, status);
        }

        [Fact]
        public void RegistrationKeyTheCodeWritesIsReadBack()
        {
            string body = "Welcome\r\n" + CMail2Item.CreateRegKey("pen-1", "code-7", "user@mail.example");

            Assert.True(CE2mItem.FindE2Reg(body, out int _, out int _, out string regKey));
            Assert.Equal("pen-1,code-7,user@mail.example", regKey);
        }

        [Fact]
        public void BodyWithoutSignatureIsNotSecure()
        {
            Assert.False(CE2mItem.FindE2K("just text", out int _, out int _));
        }
    }
}
