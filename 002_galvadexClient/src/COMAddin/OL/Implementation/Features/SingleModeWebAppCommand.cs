/*
 * Opens a web app page in a browser window, authenticated with a fresh session GUID from the
 * account's session. Any failure is logged together with the URI built so far and is not rethrown.
 */
using System;
using System.Threading.Tasks;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    public class SingleModeWebAppCommand : AsyncCommand
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public string Path { get; set; }

        public string Title { get; set; }

        public Accounts.SecureAccountBinding Binding { get; set; }

        public override async Task OnExecuteAsync(object arg)
        {
            var uri = "";
            try
            {
                // A null Binding falls back to the default account binding.
                var binding = Binding ?? Accounts.SecureAccountBinding.Default;
                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

                var sessionGuid = await session.GetNewSessionGuid(System.Threading.CancellationToken.None);
                
                var regionalUrl = binding.ServiceSettings.WebAppLink;
                var client = await session.GetClient();
                // With Path "inbox", the URI is WebAppLink followed by "?t=", the GUID in
                // hyphenated D form, and "&sm=1#inbox"; Path sits in the fragment.
                if (client.Status.TestApiVersion(6, 5, 0))
                    uri = $"{regionalUrl}?t={sessionGuid:D}&sm=1#{Path}";
                else
                    uri = $"{regionalUrl}?t={sessionGuid:D}&sm=1#{Path}";

                await COlUtils.OpenBrowser(uri, Title);
            }
            catch (Exception ex)
            {
                // uri is still empty if the failure happened before the URI was built.
                logger.Error(ex, $"Link failed: {uri}. Path:{Path}");
            }
        }
    }
}
