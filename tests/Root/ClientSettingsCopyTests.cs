/*
 * Checks CClientSettings copying and parsing. The copy constructor carries the values across, yet
 * changing the copy's flags leaves the source's flags alone. Initialize, given half of the text
 * that ReturnData produced, still leaves the switches that default to true set to true.
 */
using galvadex.Client;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using Xunit;

namespace Tests.Root
{
    public class ClientSettingsCopyTests
    {
        [Fact]
        public void CopyCarriesTheValuesAndHasItsOwnStore()
        {
            var source = new CClientSettings { LoggingLevel = "Debug", firstActionsFlags = EFirstActionTutorial.fatSelSelretec };

            var copy = new CClientSettings(source);
            copy.firstActionsFlags |= EFirstActionTutorial.fatOpenSelretec;

            Assert.Equal("Debug", copy.LoggingLevel);
            Assert.Equal(EFirstActionTutorial.fatSelSelretec | EFirstActionTutorial.fatOpenSelretec, copy.firstActionsFlags);
            Assert.Equal(EFirstActionTutorial.fatSelSelretec, source.firstActionsFlags);
        }

        [Fact]
        public void CutSettingsTextKeepsTheDefaults()
        {
            var settings = new CClientSettings();
            string text = settings.ReturnData();

            // Half the length cuts the text partway, which parsing must survive without losing the
            // defaults.
            settings.Initialize(text.Substring(0, text.Length / 2));

            Assert.True(settings.autoConvertE2IM);
            Assert.True(settings.useQueueMonitor);
        }
    }
}
