namespace torvelia.Client.ToolbarUi
{
    /// <summary>
    /// The FYEO access state of a message.
    /// </summary>
    public enum FyeoStatus
    {
        NotRequired,
        Required,
        BadPassword,
        Ok
    }
}
