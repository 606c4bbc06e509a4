/*
 * Lists three tab choices, numbered 0 to 2, Preferences first.
 */
namespace galvadex.Client.Dialogs
{
    public enum EStartupTab
    {
        Preferences, Accounts, Members
    }
}
