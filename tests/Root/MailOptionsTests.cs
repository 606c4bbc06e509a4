/*
 * Sets two mail options, reads them back, and checks that allowReply keeps its value after the
 * options' data is encoded and used to build new options.
 */
using galvadex.Client.COMAddin.OL.Legacy;
using Xunit;

namespace Tests.Root
{
    public class MailOptionsTests
    {
        [Fact]
        public void OptionSetIsReadBackAndSentUnderTheSameKey()
        {
            var options = new CMailOptions();

            options.allowReply = false;
            options.allowForward = true;

            Assert.False(options.allowReply);
            Assert.True(options.allowForward);
            Assert.False(new CMailOptions(options.data.Encode()).allowReply);
        }
    }
}
