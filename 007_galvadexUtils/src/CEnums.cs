/*
 * Declares enums for attachment download kinds, message list tabs, message direction, download
 * file kinds and alert sessions. All but AlertSessionType carry Description strings.
 */
namespace galvadex.Utils
{
    using System.ComponentModel;

    public enum EAttachmentDownloadType
    {
        [Description("normal")]
        Normal,

        [Description("preview")]
        Preview,

        [Description("original")]
        Original,

        [Description("eSignatureBase")]
        ESignatureBase
    }

    /// <summary>
    /// Values are explicit and not contiguous: 5 has no member, System is 6 and Trash is 7. An
    /// unset field holds 0, which is no tab.
    /// </summary>
    public enum MessageListTab
    {
        [Description("Inbox")]
        Inbox = 1,

        [Description("Sent")]
        Sent = 2,

        [Description("Draft")]
        Draft = 3,

        [Description("Archive")]
        Archive = 4,

        [Description("Trash")]
        Trash = 7,

        [Description("System")]
        System = 6,
    }

    public enum MessageMethod
    {
        [Description("Received")]
        received = 0,

        [Description("Sent")]
        sent = 1
    }

    public enum EAttachmentDownloadFileType
    {
        [Description("pdf")]
        Pdf,

        [Description("image")]
        Image
    }

    public enum AlertSessionType
    {
        User = 1,
        Message = 2
    }
}
