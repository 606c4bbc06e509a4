using galvadex.Client.COMAddin.OL.Legacy.Utils;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities
{
    /// <summary>
    /// Folder helpers of the REST-era code; the work is done by the legacy <see cref="CfsHelper"/>.
    /// </summary>
    public static class FolderUtils
    {
        /// <summary>
        /// Creates a new, empty folder %TEMP%\{guid} and returns its path.
        /// </summary>
        public static string CreateTempFolder()
        {
            return CfsHelper.CreateTempFolder();
        }
    }
}
