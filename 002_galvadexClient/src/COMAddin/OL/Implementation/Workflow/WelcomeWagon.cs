/*
 * Shows the welcome dialog once per process on a new install, retrying on later calls until
 * CheckFirstAction reports it was shown.
 */
using NLog;
using System.Windows.Forms;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Utils;

namespace galvadex.Client.COMAddin.OL.Implementation.Workflow
{
    public class WelcomeWagon
    {
        private static readonly Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so it is shared by all instances; it stays false when CheckFirstAction returns
        /// false, which allows the next call to try again.
        /// </summary>
        static bool welcomeShown = false;

        public void Welcome()
        {
            if (!welcomeShown && CConfig.isNewInstall)
            {
                logger.Trace("New install so trying to show welcome dialog.");
                welcomeShown = CConfig.CheckFirstAction(EFirstActionTutorial.fatWelcome);
            }
        }
    }
}
