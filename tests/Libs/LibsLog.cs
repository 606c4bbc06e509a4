using System.IO;
using galvadex.Utils;

namespace Tests.Libs
{
    /// <summary>
    /// Points CLog at a temporary folder: its default root is a Windows path, which Mono would
    /// create as a folder of that name in the working directory.
    /// </summary>
    internal static class LibsLog
    {
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "galvadex-tests-logs");

        internal static void UseTempFolder()
        {
            CLog.SetLogSettings(Folder, "tests.log");
        }
    }
}
