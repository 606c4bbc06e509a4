using torvelia.Client.ToolbarUi.ViewModels;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules.ReadingMessageAttachments
{
    /// <summary>
    /// The attachment an attachment menu command acts on, with the record of its downloaded file
    /// (null when none is kept).
    /// </summary>
    public class MenuInfo
    {
        public MailAttachment attachment;

        public PelleMexAttachmentInformation attachmentInfo;
    }
}
