namespace ZendaVo.Messaging.API.ServiceModel.Enumerations
{
    /// <summary>
    /// Life of an attachment from the add-in's first sight of it to the server's last word. None,
    /// Uploading and Populated, what the add-in's callers hand to the upload, are aliases of New.
    /// </summary>
    public enum AttachmentStatusEnum
    {
        None,
        New = None,
        Created,
        Pending,
        Uploading = New,
        Uploaded = Pending + 1,
        Processing,
        Populated = New,
        Ready = Processing + 1,
        Attached,
        Completed,
        Error,
        Deleted
    }

    public enum AttachmentTypeEnum
    {
        Attached,
        ESign
    }

    /// <summary>
    /// Sent as text in the DownloadType field of the download requests.
    /// </summary>
    public enum AttachmentDownloadType
    {
        Attachment,
        Esignature,
        Secure,
        Full,
        OriginalFile,
        PDF,
        ForPreview,
        ForSave
    }

    public enum AttachmentDownloadFileType
    {
        Original,
        Pdf
    }

    /// <summary>
    /// N new, R reply, S reply to all, F forward; NEW is sent for a message started from the
    /// pane. Sent as text in PreCreateMessage.ActionCode.
    /// </summary>
    public enum MessageActionEnum
    {
        N,
        R,
        S,
        F,
        NEW
    }

    /// <summary>
    /// Status text of a message as the server sends it. The mixed-case names are aliases of the
    /// upper-case ones, so a status parsed without regard to case compares equal to either.
    /// </summary>
    public enum MessageStatusEnum
    {
        N,
        PRECREATE,
        DRAFT,
        UPLOADING,
        ACTIVE,
        MESSAGE_SENT,
        OPENED,
        RECALLED,
        EXPIRED,
        Opened = OPENED,
        Recalled = RECALLED
    }

    public enum MessageBodyFormatEnum
    {
        HTML,
        TEXT,
        Html = HTML,
        Text = TEXT
    }

    /// <summary>
    /// Professional users may change message options; pro is the short name the settings may
    /// carry.
    /// </summary>
    public enum UserGroupEnum
    {
        Guest = 0,
        Professional = 1,
        pro = Professional
    }

    public enum MessageExpiryGroupEnum
    {
        Always = 0,
        AtLeastOnce = 1,
        OnceOnly = 2
    }
}
