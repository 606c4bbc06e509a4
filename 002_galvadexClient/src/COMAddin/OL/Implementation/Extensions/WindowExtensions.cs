using System.Resources;
using System.Windows;
using System.Windows.Input;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace torvelia.Client.ToolbarUi.Extensions
{
    /// <summary>
    /// Helpers binding view-model commands and resources to a WPF window.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// When the command asks to close (a <see cref="BasicCommand"/> raising CloseRequested),
        /// the form closes with the requested result.
        /// </summary>
        public static void ClosesForm(this ICommand command, Window form)
        {
            if (command is BasicCommand basicCommand)
            {
                basicCommand.CloseRequested += BasicCommand.CreateCloseHandler(form);
            }
        }

        /// <summary>
        /// The resources named after the window's class, in the window's assembly.
        /// </summary>
        public static ResourceManager GetResourceManager(this Window form)
        {
            var type = form.GetType();
            return new ResourceManager(type.FullName, type.Assembly);
        }
    }
}
