/*
 * Checks string lookup in MelraRiaResources and in ResXCustomProvider, the provider registered
 * with the WPF ResxExtension. Key prefixes change the result. A * wraps the text in an html body
 * paragraph, and ^^ gives it in upper case. Missing keys give null, except the * form on the
 * provider, which returns text with a visible marker.
 */
using System.Globalization;
using torvelia.Client.ToolbarUi.Resources;
using Xunit;

namespace Tests.ToolbarUi
{
    public class MelraRiaResourcesTests
    {
        [Fact]
        public void Lookup_IsCaseInsensitive_AndStarWrapsHtml()
        {
            var res = MelraRiaResources.Instance;
            Assert.Equal("Show more", res[MelraRiaResourceKey.Pellemex.SHOW_MORE]);
            Assert.Equal("Show more", res["pellemex.show_more"]);
            Assert.Equal("<html><body><p>Show more</p></body></html>", res["*Pellemex.SHOW_MORE"]);
            // add-in keys come from the second table (toolbar_en.json)
            Assert.False(string.IsNullOrEmpty(res[MelraRiaAddinResourceKey.Ribbon.About]));
            Assert.Null(res["No.Such.Key"]);
            Assert.Null(res["*No.Such.Key"]);
        }

        [Fact]
        public void UnknownLanguage_FallsBackToEnglish()
        {
            var before = MelraRiaResources.Culture;
            try
            {
                MelraRiaResources.Culture = new CultureInfo("en-US");
                // fr-FR is switched to after en-US, and a lookup under it must still give the
                // English string.
                MelraRiaResources.Culture = new CultureInfo("fr-FR");
                Assert.Equal("Show more", MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.SHOW_MORE]);
            }
            finally
            {
                // Culture is static, so the earlier value is put back, with en-US used when it was
                // null.
                MelraRiaResources.Culture = before ?? new CultureInfo("en-US");
            }
        }

        [Fact]
        public void ResXCustomProvider_Markers()
        {
            var provider = new ResXCustomProvider();
            Assert.Equal("!", provider.Prefix);
            Assert.Equal("SHOW MORE", provider.Get("^^Pellemex.SHOW_MORE"));
            Assert.Equal("Regular", provider.Get("^Pellemex.BASIC_EMAIL_INFO_COMPOSE_TYPE.NORMAL"));
            Assert.Equal("<html><body><p>Show more</p></body></html>", provider.Get("*Pellemex.SHOW_MORE"));
            // a missing HTML string shows a visible marker instead of failing
            Assert.Contains("!Removed!", provider.Get("*No.Such.Key"));
        }

        [Fact]
        public void ResXCustomProvider_MissingKeyInUpperCase_GivesNullAsOtherPlainKeys()
        {
            var provider = new ResXCustomProvider();
            Assert.Null(provider.Get("No.Such.Key"));
            Assert.Null(provider.Get("^No.Such.Key"));
            Assert.Null(provider.Get("^^No.Such.Key"));
        }

        [Fact]
        public void ResXCustomProvider_Load_RegistersOnce()
        {
            ResXCustomProvider.Load();
            var first = Infralution.Localization.Wpf.ResxExtension.CustomProvider;
            // A second Load must leave the provider registered by the first one in place.
            ResXCustomProvider.Load();
            Assert.IsType<ResXCustomProvider>(first);
            Assert.Same(first, Infralution.Localization.Wpf.ResxExtension.CustomProvider);
        }
    }
}
