namespace galvadex.Client
{
    /// <summary>
    /// Account kinds that sign-in discovery can report.
    /// </summary>
    public enum DiscoveryUserKind
    {
        DoesntExist,

        /// <summary>
        /// Enterprise user can authenticate with password and/or Windows authentication
        /// </summary>
        SSOMixedMode,
        SSOFullMode,

    }
}
