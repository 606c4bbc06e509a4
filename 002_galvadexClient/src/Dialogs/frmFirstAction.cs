/*
 * Shows a first-use tutorial dialog that displays a help page in a web browser control, chosen by
 * the tutorial action it is given. ShowFirstAction starts a background STA thread, and that thread
 * takes a static mutex, so only one dialog is open at a time. Configure maps the action to a page,
 * and the dialog is shown only when the action is recognized. OK stores the user's opt-out in the
 * settings, and closing the dialog after the Welcome action resets the new-install flag.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using NLog;

using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Properties;

namespace galvadex.Client.Dialogs
{
    using Toolbar = galvadex.Client.COMAddin.OL.Properties.Toolbar;
    public partial class frmFirstAction : Form
    {
		private Logger logger = LogManager.GetCurrentClassLogger();

		// Avoids displaying the same form multiple times.
		private static readonly Mutex formLock = new Mutex();

		public frmFirstAction()
        {
            InitializeComponent();
			this.action = EFirstActionTutorial.fatNone;
		}

		public EFirstActionTutorial action
		{ get; set; }

		private static void ShowForm(object oArgs)
		{
			// WaitOne(0) returns at once, so a request made while another dialog is open is
			// dropped, not queued.
			if (formLock.WaitOne(0))
			{
				try
				{
					using (frmFirstAction frm = new frmFirstAction())
					{
						frm.SetOwnerToMainWindow();
						frm.StartPosition = FormStartPosition.CenterParent;
						// An action with no page mapping returns false, and the form is disposed
						// without ever being shown.
						if (frm.Configure((EFirstActionTutorial)oArgs))
						{
							frm.ShowDialog(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle.ToIWin32Window());
						}
					}
				}
				finally
				{
					// A Mutex belongs to the thread that acquired it, so it is released in finally
					// on this same thread, even when showing the form throws.
					formLock.ReleaseMutex();
				}
			}
		}

		public static void ShowFirstAction(EFirstActionTutorial eAction)
		{
			// The STA apartment lets the form and its WebBrowser control run on this thread, and
			// IsBackground keeps the thread from holding the process open at exit.
			Thread oThread = new Thread(ShowForm);
			oThread.IsBackground = true;
			oThread.SetApartmentState(ApartmentState.STA);
			oThread.Start(eAction);
		}

		private bool Configure(EFirstActionTutorial eAction)
		{
			this.logger.Info($"FirstAction.Configure :: Action: {eAction}");

			this.action = eAction;

			bool bDoAction = true;

			// Both video actions open the same page; an action not listed here, fatNone among
			// them, shows nothing.
			if (eAction == EFirstActionTutorial.fatWelcome)
					SafeUpdateControls("?page_id=139", Toolbar.firstTitleWelcome);
			else if (eAction == EFirstActionTutorial.fatOpenSelretec)
					SafeUpdateControls("?page_id=236", Toolbar.firstTitle1ste2M);
			else if (eAction == EFirstActionTutorial.fatReplySelretec)
					SafeUpdateControls("?page_id=155", Toolbar.firstTitle1ste2mreply);
			else if (eAction == EFirstActionTutorial.fatNewSelretec)
					SafeUpdateControls("?page_id=162", Toolbar.firstTitlee2mNew);
			else if (eAction == EFirstActionTutorial.fatReplyE1m)
					SafeUpdateControls("?page_id=165", Toolbar.firstTitlee1mReply);
			else if (eAction == EFirstActionTutorial.fatNewE1m)
					SafeUpdateControls("?page_id=167", Toolbar.firstTitlee1mNew);
			else if (eAction == EFirstActionTutorial.fatFirstVideoCreate)
					SafeUpdateControls("?page_id=169", Toolbar.firstTitleVideo);
			else if (eAction == EFirstActionTutorial.fatFirstVideoView)
					SafeUpdateControls("?page_id=169", Toolbar.firstTitleVideoWatch);
			else if (eAction == EFirstActionTutorial.fatRecallMessage)
					SafeUpdateControls("?page_id=171", Toolbar.firstTitleRecall);
			else
					bDoAction = false;

			return bDoAction;
		}

		private void SafeUpdateControls(string sUrl, string sTitle)
		{
			// When called from another thread, Invoke re-runs this method on the form's thread and
			// waits for it to finish.
			if (this.InvokeRequired)
			{
				this.Invoke((MethodInvoker)delegate
				{
					SafeUpdateControls(sUrl, sTitle);
				});
			}
			else
			{
				// The page query, such as "?page_id=139", is appended to a fixed help-site base
				// address.
				sUrl = "http://help.vendor.example/" + sUrl;

				wbrActions.Navigate(sUrl);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
        {
			// Only a checked box changes the setting; leaving it unchecked never sets it back to
			// false.
			if (this.chkDisableFirstActions.Checked)
			{
				CConfig.settings.disableFirstTimeActions = true;
				CConfig.SaveSettings(null);
			}
		}

		private void frmFirstAction_FormClosed(object sender, FormClosedEventArgs e)
		{
			// FormClosed fires for every way of closing, so the flag is reset even when the
			// Welcome dialog is dismissed without OK.
			if (this.action == EFirstActionTutorial.fatWelcome)
			{
				CConfig.ResetNewInstallFlag();
			}
		}
	}
}
