/*
 * Grades an update check: no action, a suggestion, or a requirement.
 */
namespace galvadex.Client.COMAddin.OL.Implementation.Update
{
    public enum UpdateAction
    {
        None,
        Suggest,
        Require
    }
}
