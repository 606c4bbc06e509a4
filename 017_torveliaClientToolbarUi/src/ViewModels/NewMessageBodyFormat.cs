namespace torvelia.Client.ToolbarUi.ViewModels
{
    /// <summary>
    /// The body format of a new message.
    /// </summary>
    public enum NewMessageBodyFormat
    {
        Text,
        Html,
        // members the add-in uses
        PlainText,
        HTML
    }
}
