namespace torvelia.Client.ToolbarUi.ViewModels
{
    /// <summary>
    /// The state of the secure message module.
    /// </summary>
    public enum SecureMessageModuleState
    {
        Loading,
        Active,
        Disabled
    }
}
