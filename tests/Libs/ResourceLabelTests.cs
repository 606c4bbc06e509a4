/*
 * Looks up labels by resource type, culture and key. It checks three known en-US texts and expects
 * null for a key that is not in the tables.
 */
using System.Globalization;
using quariTia;
using Xunit;

namespace Tests.Libs
{
    public class ResourceLabelTests
    {
        public ResourceLabelTests()
        {
            LibsLog.UseTempFolder();
        }

        [Fact]
        public void LabelsComeFromTheEmbeddedTables()
        {
            CultureInfo en = CultureInfo.GetCultureInfo("en-US");

            Assert.Equal("Access denied", Resources.GetLabel(ResourceType.Common, en, "C2000"));
            Assert.Equal("Invalid username or password.", Resources.GetLabel(ResourceType.ErrorCommon, en, "E3841"));
            Assert.Equal("Failed to generate required http RESTful PATH. Check coded MIME in RESTVerb.",
                Resources.GetLabel(ResourceType.ErrorCommon, en, "E5112"));
            // An unknown key yields null, not the key itself.
            Assert.Null(Resources.GetLabel(ResourceType.Common, en, "NoSuchKey"));
        }
    }
}
