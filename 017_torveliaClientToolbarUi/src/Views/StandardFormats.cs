namespace torvelia.Client.ToolbarUi.Views
{
    /// <summary>Date formats the views share.</summary>
    public static class StandardFormats
    {
        /// <summary>Short month, day and time, for example "Mar 4 3:05 PM".</summary>
        public const string ShortMonthDateTime = "MMM d h:mm tt";
    }
}
