/*
 * Command that confirms a pending registration by marking the activation pending, recording the
 * pen guid and email address, then raising a close request.
 */
using System.Windows;

using torvelia.Client.ToolbarUi;



namespace galvadex.Client.COMAddin.OL.Implementation.Registration
{
	public class PendingConfirmCommand : galvadex.client.OL.OutlookToolbar.Wpf.BasicCommand
	{
		private readonly RegistrationViewModel vm;

		public PendingConfirmCommand(RegistrationViewModel vm)
		{
			this.vm = vm;
		}

		public override void OnExecute(object parameter) {
			// Only a CActivation gets the status change; the pending record is written regardless.
			CActivation a = this.vm.Activation as CActivation;
			if (a != null)
				a.status = galvadex.Client.COMAddin.OL.Legacy.EMail2ActStatus.e2asPendingRegistration;

			COlState.RegisterPendingRegistration(vm.PenInfo.PenGuid, vm.EmailAddress);
			RaiseCloseRequested(true);
		}
	}
}
