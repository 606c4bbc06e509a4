/*
 * WPF code-behind for a header control: the constructor loads the markup and subscribes to the
 * control's own DataContextChanged event, and two visibility handlers write NLog trace entries
 * with the new visibility of the make-secure button and of the grid that contains it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NLog;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules
{
    /// <summary>
    /// Interaction logic for PelleMexHeader.xaml
    /// </summary>
    public partial class PelleMexHeader : UserControl
    {
        /// <summary>
        /// Static, so every instance of the header writes through one logger named after this
        /// class.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public PelleMexHeader()
        {
            InitializeComponent();
            this.DataContextChanged += PelleMexHeader_DataContextChanged;
        }

        private void PelleMexHeader_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void IsSecureCheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckBox_PreviewMouseUp(object sender, MouseButtonEventArgs e) {
        }

        private void UIElement_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // For IsVisibleChanged, e.NewValue holds the boxed bool for the new visibility, so the
            // entry reads True or False.
            logger.Trace($"Visibility of make secure buton is now {e.NewValue}.");
        }

        private void Grid_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            logger.Trace($"Visibility of Grid containing make secure buton is now {e.NewValue}.");
        }
    }
}
