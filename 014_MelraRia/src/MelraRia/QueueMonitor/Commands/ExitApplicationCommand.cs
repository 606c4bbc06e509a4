/*
 * Command that shuts the application down when executed, ignoring its parameter.
 */
using galvadex.client.OL.OutlookToolbar.Wpf;


namespace MelraRia.QueueMonitor.Commands
{
    public class ExitApplicationCommand : BasicCommand
    {
        public override void OnExecute(object parameter)
        {
            App.CurrentApp.Shutdown();
        }
    }
}
