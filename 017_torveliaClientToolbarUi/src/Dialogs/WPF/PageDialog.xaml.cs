using System;
using System.Linq;
using System.Windows;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// A window that hosts pages the way the Outlook panes do: its ViewPanel keeps a stack of
    /// pages and shows the top one. The window is itself a page host (IContentViewPage) and passes
    /// every call to its ViewPanel.
    /// </summary>
    public partial class PageDialog : Window, IContentViewPage
    {
        public PageDialog()
        {
            InitializeComponent();
        }

        public FrameworkElement CurrentPage => ViewPanel.CurrentPage;

        public void Push(FrameworkElement page, bool preserve = false)
        {
            ViewPanel.Push(page, preserve);
        }

        public void Pop(ref FrameworkElement page)
        {
            ViewPanel.Pop(ref page);
        }

        public void Pop()
        {
            ViewPanel.Pop();
        }

        public void Clear()
        {
            ViewPanel.Clear();
        }

        public void Invoke(Action action)
        {
            Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Makes the application's active window the owner; without one (inside Outlook there is
        /// no WPF application) the process's main window is used.
        /// </summary>
        public void SetOwnerToActiveWindow()
        {
            var active = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != this);
            if (active != null)
            {
                Owner = active;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                this.SetOwnerToMainWindow();
            }
        }
    }
}
