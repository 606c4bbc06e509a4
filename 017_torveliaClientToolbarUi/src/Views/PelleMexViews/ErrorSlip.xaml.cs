/*
 * Code-behind for the ErrorSlip view; it only loads its markup content and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews
{
    /// <summary>
    /// Interaction logic for ErrorSlip.xaml
    /// </summary>
    public partial class ErrorSlip : UserControl
    {
        public ErrorSlip()
        {
            InitializeComponent();
        }
    }
}
