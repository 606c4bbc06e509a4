using System.IO;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.Client.Utils;
using Xunit;

namespace Tests.Libs
{
    public class ChunkCountTests
    {
        [Fact]
        public void LastChunkCarriesTheRest()
        {
            Assert.Equal(3, CAttachments.GetChunksCount(2500, 1000));
            Assert.Equal(2, CAttachments.GetChunksCount(2000, 1000));
        }

        [Fact]
        public void MergedPartsReplaceALongerOldFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "doc.00001"), "new ");
            File.WriteAllText(Path.Combine(folder, "doc.00002"), "text");
            string output = Path.Combine(folder, "out", "doc.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(output));
            File.WriteAllText(output, "an older and much longer download");

            CfsHelper.MergeFiles(2, folder, "doc", output, 5, false);

            Assert.Equal("new text", File.ReadAllText(output));
            Directory.Delete(folder, true);
        }
    }
}
