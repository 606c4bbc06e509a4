using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Views.ContentViews.Pages
{
    /// <summary>
    /// Asks the sender to confirm a send for signature; its DataContext is a
    /// ConfirmEsignatureViewModel whose commands give the answer.
    /// </summary>
    public partial class EsignatureConfirmPage : UserControl
    {
        public EsignatureConfirmPage()
        {
            InitializeComponent();
        }
    }
}
