using System;
using System.IO;
using System.Threading;
using galvadex.Client;
using galvadex.Client.COMAddin.OL;
using Xunit;

namespace Tests.Root
{
    /// <summary>The browser chosen in the preferences is the one that opens a url.</summary>
    [Collection("CConfig")]
    public class BrowserPreferenceTests
    {
        [Fact]
        public void SpecifiedBrowserIsStartedWithTheUrl()
        {
            // "touch" stands for the chosen browser: it creates the file the url names.
            var url = Path.Combine(Path.GetTempPath(), "Tests.Browser." + Guid.NewGuid().ToString("N"));
            CConfig.settings.useDefaultBrowser = false;
            CConfig.settings.specifiedBrowserEXELocation = "touch";
            try
            {
                COlUtils.OpenBrowser(url);
                for (int i = 0; i < 50 && !File.Exists(url); i++) Thread.Sleep(100);
                Assert.True(File.Exists(url));
            }
            finally
            {
                CConfig.settings.specifiedBrowserEXELocation = "";
                File.Delete(url);
            }
        }
    }
}
