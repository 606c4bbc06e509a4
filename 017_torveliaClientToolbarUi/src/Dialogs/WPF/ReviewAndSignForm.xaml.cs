using System;
using System.Threading.Tasks;
using System.Windows;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// The review-and-sign page in its own modal window, for callers without a page host.
    /// </summary>
    public partial class ReviewAndSignForm : Window
    {
        public ReviewAndSignForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the document's preview address modally; the window closes with the page's close
        /// button, or after signed has run once the portal page ended the signing.
        /// </summary>
        public static void ShowModal(string url, string stateId, string title, bool? isSigned, Func<Task> signed)
        {
            var form = new ReviewAndSignForm { Title = title };
            form.SetOwnerToMainWindow();
            form.Page.CloseCommand = new ActionCommand(form.Close);
            form.Page.Start(url, stateId, title, isSigned, async () =>
            {
                if (signed != null)
                {
                    await signed();
                }

                form.Dispatcher.Invoke(form.Close);
            });
            form.ShowDialog();
        }
    }
}
