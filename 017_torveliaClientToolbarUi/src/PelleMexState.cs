namespace torvelia.Client.ToolbarUi
{
    /// <summary>
    /// States of the pellemex panel.
    /// </summary>
    public enum PelleMexState
    {
        Hidden,
        Loading,
        ReadingMinimized,
        ReadingMaximized,
        EditingMinimized,
        EditingMaximized,
        ErrorMaximized,
        Collapsed
    }
}
