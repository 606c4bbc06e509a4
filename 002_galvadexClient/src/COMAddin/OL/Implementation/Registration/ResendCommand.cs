/*
 * Command that hands the current view model to the registration workflow to resend the
 * registration; it ignores the command parameter and raises no close request.
 */
using System.Windows;

using galvadex.Client.COMAddin.OL.Implementation.Workflow.Registration;

using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;

namespace galvadex.Client.COMAddin.OL.Implementation.Registration
{
	public class ResendCommand : galvadex.client.OL.OutlookToolbar.Wpf.BasicCommand
	{
		private readonly RegistrationViewModel vm;

		public ResendCommand(RegistrationViewModel vm)
		{
			this.vm = vm;
		}

		public override void OnExecute(object parameter)
		{
			RegistrationWorkFlow.Instance.ResendRegistration(vm);
		}
	}
}
