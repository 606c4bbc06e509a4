// Stand-in for Hardcodet.Wpf.TaskbarNotification.TaskbarIcon: a tray icon declared in XAML (the real
// library is not available here). The icon is a WinForms NotifyIcon; a left click runs
// LeftClickCommand, a right click opens the ContextMenu, and a custom balloon is a WPF Popup.
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Forms = System.Windows.Forms;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register(
            nameof(ToolTipText), typeof(string), typeof(TaskbarIcon),
            new PropertyMetadata(string.Empty, (d, e) => ((TaskbarIcon)d).SetText((string)e.NewValue)));

        public static readonly DependencyProperty LeftClickCommandProperty = DependencyProperty.Register(
            nameof(LeftClickCommand), typeof(ICommand), typeof(TaskbarIcon));

        private readonly Forms.NotifyIcon icon;
        private Popup balloon;
        private DispatcherTimer balloonTimer;

        public TaskbarIcon()
        {
            icon = new Forms.NotifyIcon { Icon = SystemIcons.Application, Visible = true };
            icon.MouseClick += OnMouseClick;
        }

        /// <summary>The icon's tool tip (the notification area keeps only its first 63 characters).</summary>
        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        public ICommand LeftClickCommand
        {
            get { return (ICommand)GetValue(LeftClickCommandProperty); }
            set { SetValue(LeftClickCommandProperty, value); }
        }

        private void SetText(string text)
        {
            text = text ?? string.Empty;
            icon.Text = text.Length > 63 ? text.Substring(0, 63) : text;
        }

        private void OnMouseClick(object sender, Forms.MouseEventArgs e)
        {
            if (e.Button == Forms.MouseButtons.Left)
            {
                var command = LeftClickCommand;
                if (command != null && command.CanExecute(null))
                    command.Execute(null);
            }
            else if (e.Button == Forms.MouseButtons.Right && ContextMenu != null)
            {
                ContextMenu.DataContext = DataContext;
                ContextMenu.Placement = PlacementMode.MousePoint;
                ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Shows the element in a popup at the mouse (the tray), closing any balloon already shown.
        /// With a timeout the popup closes by itself after that many milliseconds.
        /// </summary>
        public void ShowCustomBalloon(UIElement balloon, PopupAnimation animation, int? timeout)
        {
            CloseBalloon();

            if (balloon is FrameworkElement element && element.DataContext == null)
                element.DataContext = DataContext;

            this.balloon = new Popup
            {
                AllowsTransparency = true,
                PopupAnimation = animation,
                Placement = PlacementMode.Mouse,
                StaysOpen = true,
                Child = balloon
            };
            this.balloon.IsOpen = true;

            if (timeout.HasValue)
            {
                balloonTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(timeout.Value) };
                balloonTimer.Tick += (s, e) => CloseBalloon();
                balloonTimer.Start();
            }
        }

        public void CloseBalloon()
        {
            balloonTimer?.Stop();
            balloonTimer = null;

            if (balloon != null)
            {
                balloon.IsOpen = false;
                // The element may be shown again in a new popup.
                balloon.Child = null;
                balloon = null;
            }
        }

        /// <summary>Removes the icon from the notification area.</summary>
        public void Dispose()
        {
            CloseBalloon();
            icon.Visible = false;
            icon.Dispose();
        }
    }
}
