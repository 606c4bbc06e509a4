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
    }
}
