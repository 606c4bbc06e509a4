using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class NumberExtensions
    {
        /// <summary>
        /// Byte count as text (bytes, KB, MB...), as the legacy <see cref="CUtils.FormatBytes(long)"/> writes it.
        /// </summary>
        public static string FormatBytes(this long sizeInBytes)
        {
            return CUtils.FormatBytes(sizeInBytes);
        }
    }
}
