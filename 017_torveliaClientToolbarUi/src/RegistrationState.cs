/*
 * Lists registration and activation steps, numbered implicitly from zero in declaration order.
 */
namespace torvelia.Client.ToolbarUi
{
    public enum RegistrationState
    {
        ShowRegistration,
        ActivateWithEmailPassword,
        ActivateWithPassword,
        AssistedActivation,
        FullRegistration,
        PendingRegistration
    }
}
