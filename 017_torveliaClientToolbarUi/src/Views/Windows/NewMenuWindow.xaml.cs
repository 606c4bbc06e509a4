/*
 * Pop-up menu window that places itself just below the mouse pointer when it loads and closes as
 * soon as the pointer leaves it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace torvelia.Client.ToolbarUi.Views.Windows
{
    /// <summary>
    /// Interaction logic for NewMenuWindow.xaml
    /// </summary>
    public partial class NewMenuWindow : Window
    {
        public NewMenuWindow()
        {
            InitializeComponent();
        }

        private void NewMenuWindow_OnMouseLeave(object sender, MouseEventArgs e)
        {
            Close();
        }

        private Point GetMousePosition()
        {
            var mouse = System.Windows.Forms.Control.MousePosition;
            return new Point(mouse.X, mouse.Y);
        }

        /// <summary>
        /// MousePosition is in device pixels, so TransformFromDevice converts it to WPF units
        /// before the window is placed. At 150% scaling, a cursor at (300, 600) gives Left 200 and
        /// Top 400 + 20 = 420.
        /// </summary>
        private void NewMenuWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            var m = System.Windows.PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;

            var w = m.Transform(GetMousePosition());
            this.Top = (w.Y + 20);
            this.Left = (w.X);
        }

        private void SubItem_OnMouseEnter(object sender, MouseEventArgs e)
        {
            var dataContext = (sender as Button).DataContext;
        }

        private void SubItem_OnMouseLeave(object sender, MouseEventArgs e)
        {
            var dataContext = (sender as Button).DataContext;
        }
    }
}
