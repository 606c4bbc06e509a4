/*
 * Names the panel states as thirteen distinct values; every member after RegistrationReady is an
 * alias that shares one of those values.
 */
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
        Override,
        Previewing,
        Authn,
        MaximumRecipients,
        RegistrationReady,
        /// <summary>
        /// An alias equals its target, so Busy == Loading is true. A switch cannot have both as
        /// case labels, and ToString on a shared value may print either name.
        /// </summary>
        Unset = Hidden, Default = Hidden, Undefined = Hidden, Neutral = Hidden, NotAvailable = Hidden, Empty = Hidden,
        Busy = Loading,
        MinimumSecure = ReadingMinimized,
        MaximumSecure = ReadingMaximized, SecureDelivered = ReadingMaximized, Available = ReadingMaximized, Delivered = ReadingMaximized,
        MinimumNonSecure = EditingMinimized,
        MaximumNonSecure = EditingMaximized, Draft = EditingMaximized, create = EditingMaximized,
        Minimum2Line = ErrorMaximized, Exception = ErrorMaximized, ERROR = ErrorMaximized
    }
}
