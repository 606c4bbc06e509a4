namespace galvadex.Client.COMAddin.OL
{
	using System.ComponentModel;
	using AddinExpress.MSO;

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CODeploy : ADXClickOnceModule
	{
		private IContainer components;

		public CODeploy()
		{
			this.InitializeComponent();
		}

		private void InitializeComponent()
		{
			base.ModuleName = "CODeploy";
			base.OnClickOnceAction += new ADXClickOnceAction_EventHandler(this.CODeploy_OnClickOnceAction);
		}

		private void CODeploy_OnClickOnceAction(object sender, ADXClickOnceAction action)
		{
		}
	}
}
