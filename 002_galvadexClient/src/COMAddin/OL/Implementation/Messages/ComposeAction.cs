namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    /// <summary>
    /// Reply, forward and reply-all exist only as secure variants. None is 0.
    /// </summary>
    public enum ComposeAction
    {
        None,
        New, // Message type New
        NewSecure, // Message type New secured
        ReplySecure,
        ForwardSecure,
        ReplyAllSecure
    }
}
