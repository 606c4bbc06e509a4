using System;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Workflow.Registration
{
    /// <summary>
    /// The legacy registration dialog's steps, done through the legacy services
    /// (<see cref="CClientServices"/>): register (full registration form), then activate with
    /// e-mail and password; resend the registration confirmation.
    /// The dialog's view model carries the portal in <c>AuthPenInfo</c> (a <see cref="CAuthPenInfo"/>)
    /// and gets the activation in <c>Activation</c>.
    /// </summary>
    public class RegistrationWorkFlow
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public static RegistrationWorkFlow Instance { get; } = new RegistrationWorkFlow();

        /// <summary>
        /// Registers the user first when the form is the full registration, then activates. True
        /// when an activation came back; a pending one moves the form to PendingRegistration.
        /// On failure the service's error text is put in the form's ErrorMessage.
        /// </summary>
        public bool DoActivate(RegistrationViewModel vm)
        {
            var authPenInfo = vm.AuthPenInfo as CAuthPenInfo;
            if (authPenInfo == null)
            {
                logger.Error("Registration form has no portal information.");
                return false;
            }

            if (vm.State == RegistrationState.FullRegistration
                && !CClientServices.Register(authPenInfo, vm.EmailAddress, vm.Password, vm.FirstName, vm.LastName))
            {
                SetError(vm);
                return false;
            }

            var activation = CClientServices.Activate(authPenInfo, vm.EmailAddress, vm.Password);
            if (activation == null)
            {
                SetError(vm);
                return false;
            }

            vm.Activation = activation;
            if (activation.status == galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asPendingRegistration)
            {
                vm.State = RegistrationState.PendingRegistration;
            }

            return true;
        }

        /// <summary>
        /// Asks the portal to send the registration confirmation e-mail again.
        /// </summary>
        public void ResendRegistration(RegistrationViewModel vm)
        {
            var authPenInfo = vm.AuthPenInfo as CAuthPenInfo;
            if (authPenInfo == null || !CClientServices.ResendRegistrationConfirmation(authPenInfo, vm.EmailAddress))
            {
                SetError(vm);
            }
        }

        private static void SetError(RegistrationViewModel vm)
        {
            if (!string.IsNullOrEmpty(CClientServices.lastErrDesc))
            {
                vm.ErrorMessage = String.Format(MelraRiaResources.Instance["Registration.ErrorMessageHtmlTemplate"], CClientServices.lastErrDesc);
            }
        }
    }
}
