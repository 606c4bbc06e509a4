/*
 * Code-behind for the DlpSlip view. Its collapse-all button asks the bound SecureMessageViewModel
 * to minimize, and does nothing when DataContext is null or another type.
 */
using System.Windows;
using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews
{
    /// <summary>
    /// Interaction logic for DlpSlip.xaml
    /// </summary>
    public partial class DlpSlip : UserControl
    {
        public DlpSlip()
        {
            InitializeComponent();
        }

        private void CollapseAll_OnClick(object sender, RoutedEventArgs e)
        {
            (DataContext as SecureMessageViewModel)?.Minimize();
        }
    }
}
