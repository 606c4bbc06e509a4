using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelraRia.ClientLib;
using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities
{
    /// <summary>
    /// File and folder helpers of the add-in.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// True when a file can be created (and removed again) in the folder.
        /// </summary>
        public static bool CanWriteToFolder(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path) || !Directory.Exists(path)) return false;
                var probe = Path.Combine(path, Path.GetRandomFileName());
                using (File.Create(probe, 1, FileOptions.DeleteOnClose))
                {
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Keeps the paths that name existing files; folders and missing paths are dropped.
        /// </summary>
        public static IEnumerable<string> FilterFiles(IEnumerable<string> paths)
        {
            return (paths ?? Enumerable.Empty<string>()).Where(p => !string.IsNullOrEmpty(p) && File.Exists(p));
        }

        /// <summary>
        /// A path for an attachment under its own name, in a new folder of its own below the temp
        /// folder, so attachments with the same name do not overwrite each other.
        /// </summary>
        public static string GetTempAttachmentPath(string tempFolder, string fileName)
        {
            var folder = Path.Combine(tempFolder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Path.GetFileName(fileName));
        }

        public static string GetTempAttachmentPath(string fileName)
        {
            return GetTempAttachmentPath(Path.GetTempPath(), fileName);
        }
    }

    public static class GarbageCollection
    {
        /// <summary>
        /// Collects twice around the finalizers, so COM wrappers freed by finalizers are released
        /// as well.
        /// </summary>
        public static void SuperCollect()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    public static class ClientTimeouts
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A service call timed out: the user is asked (on Outlook's thread) whether to try again.
        /// </summary>
        public static void HandleTimeout(object sender, TimeoutEventArgs e)
        {
            logger.Warn("Service call timed out.");
            var runner = AddinModule.CurrentInstance?.Runner;
            if (runner == null) return;
            e.Retry = runner.RunAndWait(() =>
                COlUtils.Show("The secure message service did not answer in time. Do you want to try again?", "Connection timed out", EMail2MsgBoxType.selretecYesNo) == DialogResult.Yes);
        }
    }
}

namespace galvadex.Client.COMAddin.OL
{
    public static class COlInspector
    {
        /// <summary>
        /// Outlook 2013's major version; from it on replies can be written inline in the explorer.
        /// </summary>
        public const int Win32VersionNumberForOutlook2013 = 15;
    }

    /// <summary>
    /// Default CSS properties (name, value) given to the elements of HTML turned into XAML.
    /// </summary>
    public static class HtmlToXamlConverter
    {
        public static readonly Dictionary<string, string> DefaultElementProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
