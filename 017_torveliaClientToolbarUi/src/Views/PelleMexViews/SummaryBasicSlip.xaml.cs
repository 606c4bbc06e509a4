using System.Windows;
using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews
{
    /// <summary>
    /// Interaction logic for SummaryBasicSlip.xaml
    /// </summary>
    public partial class SummaryBasicSlip : UserControl
    {
        /// <summary>
        /// The layout and bindings are defined in SummaryBasicSlip.xaml.
        /// </summary>
        public SummaryBasicSlip()
        {
            InitializeComponent();
        }
    }
}
