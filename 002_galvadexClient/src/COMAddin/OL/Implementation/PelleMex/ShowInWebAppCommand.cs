/*
 * Opens the message in the web app through COlUtils.OpenBrowser. It takes the view model's
 * binding, asks that binding's session for a fresh session GUID and builds the message URI from
 * the webmail link in the binding's service settings. With no binding it only logs an error and
 * returns.
 */
using MelraRia.ClientLib.Utilities;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System.Threading;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Properties;

namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    public class ShowInWebAppCommand : AsyncCommand
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly SecureMessageViewModel vm;

        public ShowInWebAppCommand(SecureMessageViewModel vm)
        {
            this.vm = vm;
        }

        public override async Task OnExecuteAsync(object arg)
        {
            // The null-conditional makes a null view model take the same path as a missing
            // binding.
            IAccountBinding binding = vm?.Binding;

            if (binding == null)
            {
                logger.Error("SecureMessage does not have a binding. Can't show in web app.");
                return;
            }

            Session session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

            try
            {
                var guid = await session.GetNewSessionGuid(CancellationToken.None);

                var settings = binding.ServiceSettings;

                COlUtils.OpenBrowser(vm.GetMessageUri(settings.WebmailLink, guid.ToString("D")), null);
            }
            catch (ZendaVoServicesException e) when (e.Response.ErrorCode == "811")
            {
                var reauth = await AccountAuthentication.AuthenticateUser(vm, null, vm.Token, null);
                if (reauth)
                {
                    await OnExecuteAsync(arg);
                }
                else 
                {
                    logger.Info("Attempted to re-authenticate for show in web but user either switched messages or didn't log in.");
                }
            }
        }
    }
}
