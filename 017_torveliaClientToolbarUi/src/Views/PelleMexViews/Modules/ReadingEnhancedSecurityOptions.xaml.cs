using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules
{
    /// <summary>
    /// The message's envelope options (forward, reply, tracking, FYEO, confidential, expiry) in the
    /// secure-message panel.
    /// </summary>
    public partial class ReadingEnhancedSecurityOptions : UserControl
    {
        public ReadingEnhancedSecurityOptions()
        {
            InitializeComponent();
        }
    }
}
