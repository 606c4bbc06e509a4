/*
 * Clears the session token on every account binding, and the auth token too when built with
 * includeAuthKeys true. It then saves the bindings and shows a confirmation box on the UI thread.
 */
using System.Windows;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using ZendaVo.API;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace galvadex.Client.COMAddin.OL.Implementation.Commands {
    public class ResetSessionsCommand : AsyncCommand {
        private readonly bool resetAuthKeysToo;

        public ResetSessionsCommand(bool includeAuthKeys = false) {
            this.resetAuthKeysToo = includeAuthKeys;
        }

        public override async System.Threading.Tasks.Task OnExecuteAsync(object arg) {
            foreach (var secureAccountBinding in SecureAccountBinding.All) {
                secureAccountBinding.SessionToken = null;
                if (resetAuthKeysToo) {
                    secureAccountBinding.AuthToken = null;
                }
            }

            // The token changes run on the calling thread. Only saving and the message box are
            // marshalled to the UI thread, and that work is awaited.
            await AddinModule.CurrentInstance.Runner.RunInUIThread(() => {
                SecureAccountBinding.Save();
                MessageBox.Show("Sessions reset.");
            });
        }
    }
}
