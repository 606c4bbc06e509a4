using System;

namespace galvadex.Client.Utils
{
    /// <summary>
    /// Attachment helpers shared by the chunked uploads (CAttachmentHandling, CClientServices).
    /// </summary>
    public static class CAttachments
    {
        /// <summary>
        /// The number of chunks of iChunkSize bytes a file of lSize bytes is sent in; the last
        /// chunk carries the rest, so 2500 bytes in chunks of 1000 give 3.
        /// </summary>
        public static int GetChunksCount(long lSize, int iChunkSize)
        {
            return (int)((lSize + iChunkSize - 1) / iChunkSize);
        }
    }
}
