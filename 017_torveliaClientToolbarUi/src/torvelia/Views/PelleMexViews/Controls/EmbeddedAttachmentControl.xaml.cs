/*
 * Shows an attachment's download progress as a bar sized to the control. When a MailAttachment
 * becomes the DataContext, the control resets its downloaded flag, routes its progress into a
 * private EmbeddedProgressViewModel through EchoTo, and swaps the DataContext to that view model.
 * The swap raises DataContextChanged again, but the cast then yields null, so the handler does
 * nothing.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using torvelia.Client.ToolbarUi;
using NLog;

namespace torvelia.Views.PelleMexViews.Controls
{
    public partial class EmbeddedProgressControl : UserControl
    {
        readonly EmbeddedProgressViewModel vm = new EmbeddedProgressViewModel();

        public EmbeddedProgressControl()
        {
            SizeChanged += (sender, args) => { vm.ControlWidth = this.ActualWidth; };
            InitializeComponent();
            DataContextChanged += (sender, args) =>
            {
                var a = this.DataContext as MailAttachment;
                if (a != null)
                {
                    // Clamps the width to at least 230, since ActualWidth can still be 0 before
                    // layout.
                    vm.ControlWidth = Math.Max(this.ActualWidth, 230);
                    a.IsDownloaded = false;
                    a.DownloadProgress.EchoTo(vm);
                    this.DataContext = vm;
                }
            };
        }
    }

    public class EmbeddedProgressViewModel : ProgressViewModel
    {
        public double BarWidth
        {
            get { return Get(0.0); }
            set
            {
                // Stores 50 less than the given width, never below 0, while visibility follows the
                // raw value. For example, ControlWidth 300 and Progress 0.77 give 231, which is
                // stored as 181 and shown; Progress 0 gives 0 and collapses the bar.
                Set(Math.Max(0, value - 50));
                if (value > 0)
                {
                    BarVisibility = Visibility.Visible;
                }
                else
                {
                    BarVisibility = Visibility.Collapsed;
                }
            }
        }

        public Visibility BarVisibility
        {
            get { return Get(Visibility.Visible); }
            set { Set(value); }
        }


        public double ControlWidth
        {
            get { return Get(0.0); }
            set { Set(value); }
        }


        public EmbeddedProgressViewModel()
        {
            // The bar width is recomputed only when Progress changes, not when ControlWidth does.
            React(() => Progress, () =>
            {
                BarWidth = ControlWidth*Progress;
            });
            if (IsInDesignModeStatic)
            {
                Progress = 0.77;
                ControlWidth = 300;
                BarWidth = ControlWidth*Progress;
            }
        }
    }
}
