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
        Collapsed,
        // members the add-in sets and compares
        Draft,
        Exception,
        Undefined,
        Override,
        Default,
        Previewing,
        create,
        NotAvailable,
        Neutral,
        Busy,
        Authn,
        Empty,
        SecureDelivered,
        Available,
        Delivered,
        Unset,
        ERROR,
        MinimumNonSecure,
        MinimumSecure,
        Minimum2Line,
        MaximumNonSecure,
        MaximumSecure,
        MaximumRecipients,
        RegistrationReady
    }
}
