/*
 * Writes a placeholder text file into the given folder and returns its full path. The file holds a
 * localized message filled in with a URL, followed by an attachments manifest. The folder is
 * prepared first, and the writer is closed in a finally block even when writing fails.
 */
using System.IO;
using torvelia.Client.ToolbarUi.Resources;
using galvadex.Client.COMAddin.OL.Legacy.Utils;

namespace galvadex.Client.COMAddin.OL.Legacy
{
    internal class CAttachments
    {
        private static string ATTACH_CONTENT
        {
            get { return MelraRiaResources.Instance["Message.PlaceholderContent"]; }
        }

        internal static string CreateBlankEmail2Attach(string sPENurl, string sAttachmentsManifest,
            string sFolderName, string sFileName, int iType)
        {
            CfsHelper.CreateFolder(sFolderName, false);
            var sFile = Path.Combine(sFolderName, sFileName);

            string sContent = string.Format(ATTACH_CONTENT, sPENurl);
            StreamWriter writer = null;
            try
            {
                // Passing false for append replaces any existing file of the same name instead of
                // adding to it.
                writer = new StreamWriter(sFile, false);

                //write the content explaining how to get the inner message
                writer.WriteLine(string.Format(sContent, sPENurl));

                writer.WriteLine(sAttachmentsManifest);

                writer.Flush();
            }
            finally
            {
                if (writer != null) writer.Close();
            }

            return sFile;
        }
    }
}
