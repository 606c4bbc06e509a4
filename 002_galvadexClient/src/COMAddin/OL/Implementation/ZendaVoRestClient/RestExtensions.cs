using torvelia.Client.ToolbarUi;
using MelraRia.ClientLib;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using System;
using System.Threading.Tasks;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.ZendaVoRestClient
{
    /// <summary>
    /// Extensions that add behavior to a view model that allow it to manage
    /// secure message object via the zendavo rest client.
    /// </summary>
    public static class RestExtensions
    {
        /// <summary>
        /// Returns the client cached on the message if present; otherwise resolves it through the
        /// session bound to the message, or null when no session matches the binding, so callers
        /// must handle null.
        /// </summary>
        public static async Task<ZendaVoClient> GetClient(this SecureMessageViewModel message)
        {
            if (message.Client != null)
            {
                return message.Client;
            }
            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(message.Binding);
            if (session == null)
            {
                return null;
            }
            return await session.GetClient();
        }
        
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private static Task<string> GetSessionToken(galvadex.Client.CActivation activation)
        {
            // Runs the synchronous lookup on a pool thread so callers can await it.
            return Task.Factory.StartNew(() => GetSessionTokenSync(activation));
        }

        /// <summary>
        /// Get the session token of an activation, or null if it has no valid session.
        /// </summary>
        /// <param name="activation">activation to get the token for</param>
        /// <returns>the session token</returns>
        private static string GetSessionTokenSync(galvadex.Client.CActivation activation)
        {
            if (!activation.hasValidSession)
            {
                return null;
            }
            return activation.sessionToken;
        }
    }
}
