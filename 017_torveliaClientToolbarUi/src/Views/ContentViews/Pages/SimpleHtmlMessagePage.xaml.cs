using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Views.ContentViews.Pages
{
    /// <summary>
    /// Shows the HTML text of a SimpleHtmlPageViewModel (its DataContext) in a page host.
    /// </summary>
    public partial class SimpleHtmlMessagePage : UserControl
    {
        public SimpleHtmlMessagePage()
        {
            InitializeComponent();
        }
    }
}
