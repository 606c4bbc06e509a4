/*
 * Command that submits registration from the dialog. It validates only in the full registration
 * state, then hands the view model to the registration workflow. On success it either keeps the
 * dialog open in the pending state or closes it; on failure it shows an error.
 */
using System;
using System.Windows;


using galvadex.Client.COMAddin.OL.Implementation.Workflow.Registration;

using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;

namespace galvadex.Client.COMAddin.OL.Implementation.Registration
{
	public class RegisterCommand : galvadex.client.OL.OutlookToolbar.Wpf.BasicCommand
	{
		private readonly RegistrationViewModel vm;

		public RegisterCommand(RegistrationViewModel vm)
		{
			this.vm = vm;
		}

		public override void OnExecute(object parameter)
		{
			// Password match and name checks run only for full registration; other states go
			// straight to the workflow.
			if (vm.State == RegistrationState.FullRegistration)
			{
				if (vm.Password != vm.ConfirmPassword)
				{
					vm.ErrorMessage = String.Format(MelraRiaResources.Instance["Registration.ErrorMessageHtmlTemplate"], MelraRiaResources.Instance["Registration.PasswordMismatch"]);
					// Both password fields are cleared on a mismatch, so the user must type them
					// again.
					vm.Password = "";
					vm.ConfirmPassword = "";
					return;
				}
				if (string.IsNullOrWhiteSpace (vm.FirstName) || string.IsNullOrWhiteSpace (vm.LastName)) {
					vm.ErrorMessage = String.Format(MelraRiaResources.Instance["Registration.ErrorMessageHtmlTemplate"], MelraRiaResources.Instance["Registration.NameMissing"]);
					return;
				}

			}
			if (RegistrationWorkFlow.Instance.DoActivate(vm))
			{
				// A successful activation that leaves the view model pending keeps the dialog open
				// and only updates the activation status.
				if (vm.State == RegistrationState.PendingRegistration)
				{
					CActivation a = this.vm.Activation as CActivation;
					if (a != null)
						a.status = galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asPendingRegistration;
					return;
				}

				RaiseCloseRequested(true);
			}
			else
			{
				// An error message already set by the workflow is kept; the generic failure text
				// fills in only when none was set.
				if (string.IsNullOrEmpty(vm.ErrorMessage))
				{
					vm.ErrorMessage = String.Format(MelraRiaResources.Instance["Registration.ErrorMessageHtmlTemplate"], MelraRiaResources.Instance["Registration.Failed"]);
				}
			}

		}
	}
}
