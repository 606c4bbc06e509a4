using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Views.ContentViews.Pages
{
    /// <summary>
    /// A dialog shown inside a page host (a pane or PageDialog); its DataContext is a
    /// DialogViewModel, whose commands do the work and pop the page.
    /// </summary>
    public partial class DialogPage : UserControl
    {
        public DialogPage()
        {
            InitializeComponent();
        }
    }
}
