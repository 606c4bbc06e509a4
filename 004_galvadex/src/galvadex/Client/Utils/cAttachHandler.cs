/*
 * Declares delegate signatures for attachment download, upload-progress and upload-completed
 * events, each taking a sender and its matching event-args type.
 */
using galvadex.Client;
using System.Windows.Forms;
using galvadex.Utils;

namespace galvadex.Client.Utils
{
    public delegate void AttachDownloadedEventHandler(object sender, AttachDownloadedEventArgs e);
    public delegate void AttachUploadProgressEventHandler(object sender, AttachUploadProgressEventArgs e);
    public delegate void AttachUploadedEventHandler(object sender, AttachUploadedEventArgs e);
}
