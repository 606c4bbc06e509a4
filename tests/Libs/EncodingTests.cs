/*
 * Checks that CEncoding keeps typed keys, nested children and long values through Encode and its
 * string constructor. It also checks that text holding a bare ampersand still parses.
 */
using galvadex.Utils;
using Xunit;

namespace Tests.Libs
{
    public class EncodingTests
    {
        public EncodingTests()
        {
            LibsLog.UseTempFolder();
        }

        [Fact]
        public void KeysAndValuesSurviveEncodeAndDecode()
        {
            var attach = new CEncoding();
            attach.SetValue("str-basename", "report <final>.pdf");
            // This value is above int.MaxValue (2147483647), so reading it back with
            // GetValueAsLong shows it was not cut to 32 bits.
            attach.SetValue("int-fileSize", 5000000000L);
            var data = new CEncoding();
            data.SetValue("enc-attach1", attach);
            data.SetValue("bool-syncAll", true);

            var decoded = new CEncoding(data.Encode());

            Assert.True(decoded.GetValueAsBool("bool-syncAll"));
            CEncoding child = decoded.GetValueAsChild("enc-attach1");
            Assert.Equal("report <final>.pdf", child.GetValue("str-basename"));
            Assert.Equal(5000000000L, child.GetValueAsLong("int-fileSize"));
        }

        [Fact]
        public void TextWithBareAmpersandStillDecodes()
        {
            // The unescaped "&" is not well-formed XML, yet the decoder must still return the text
            // as written.
            var decoded = new CEncoding("<data><str-name>Smith & Sons</str-name></data>");

            Assert.Equal("Smith & Sons", decoded.GetValue("str-name"));
        }
    }
}
