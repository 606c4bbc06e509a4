/*
 * Lists FYEO states. With no explicit values, members are numbered from zero in order, so
 * inserting one shifts every later number.
 */
namespace torvelia.Client.ToolbarUi
{
    public enum FyeoStatus
    {
        NotRequired,
        Required,
        BadPassword,
        Ok,
        // members the add-in sets and compares
        Unknown,
        IncorrectPassword,
        Cancelled,
        Off,
        OnClaimed,
        PasswordValidated,
        PasswordRequired,
        None,
        OpenInOL,
        WasOpenInOL
    }
}
