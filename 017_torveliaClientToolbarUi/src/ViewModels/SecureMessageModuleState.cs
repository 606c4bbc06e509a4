/*
 * Lists module states numbered from zero in order; Hide and HIDDEN are separate values, not
 * aliases.
 */
namespace torvelia.Client.ToolbarUi.ViewModels
{
    public enum SecureMessageModuleState
    {
        Loading,
        Active,
        Disabled,
        // members the add-in sets and compares
        Activated,
        NotActivated,
        BUSY_INFINITE,
        HIDDEN,
        Show,
        Hide,
        Default,
        Private
    }
}
