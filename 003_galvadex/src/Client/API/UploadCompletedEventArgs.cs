/*
 * Handler signatures for upload-completed and upload-progress events, each taking the sender and
 * its own arguments type.
 */
namespace galvadex.Client.API
{
    public delegate void UploadCompletedEventHandler(object sender, UploadCompletedEventArgs e);

    public delegate void UploadProgressEventHandler(object sender, UploadProgressEventArgs e);
}
