/*
 * Provides a panel with left and right content slots and a command. It computes two widths that it
 * publishes as dependency properties. IconAreaWidth is the largest multiple of 56 that fits in the
 * control's width minus 25, capped at the right grid's width once that grid has a width.
 * ExtraWidth is what remains of the control's width after IconAreaWidth and the 25. RecalcWidths
 * recomputes both when the panel or the right grid changes width, and once unconditionally when
 * the grid loads.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews.Controls
{
    /// <summary>
    /// Interaction logic for TrayPanel.xaml
    /// </summary>
    public partial class TrayPanel : UserControl
    {

        #region AttachedProperties

        public static readonly DependencyProperty LeftContentProperty =
            DependencyProperty.Register("LeftContent", typeof(Control), typeof(TrayPanel),
            new UIPropertyMetadata(null));
        public Control LeftContent
        {
            get { return (Control)GetValue(LeftContentProperty); }
            set { SetValue(LeftContentProperty, value); }
        }

        public static readonly DependencyProperty RightContentProperty =
            DependencyProperty.Register("RightContent", typeof(Control), typeof(TrayPanel),
            new UIPropertyMetadata(null));
        public Control RightContent
        {
            get { return (Control)GetValue(RightContentProperty); }
            set { SetValue(RightContentProperty, value); }
        }

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(TrayPanel), new PropertyMetadata(null));
        public ICommand Command
        {
            get { return GetValue(CommandProperty) as ICommand; }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly DependencyProperty IconAreaWidthProperty =
            DependencyProperty.Register("IconAreaWidth", typeof(double), typeof(TrayPanel), new PropertyMetadata(0.0));
        public double IconAreaWidth
        {
            get { return (double)GetValue(IconAreaWidthProperty); }
            // The private setter means that, among the shown code, only RecalcWidths assigns this
            // width, while XAML can still bind to read it.
            private set { SetValue(IconAreaWidthProperty, value); }
        }

        public static readonly DependencyProperty ExtraWidthProperty =
            DependencyProperty.Register("ExtraWidth", typeof(double), typeof(TrayPanel), new PropertyMetadata(0.0));
        public double ExtraWidth
        {
            get { return (double)GetValue(ExtraWidthProperty); }
            private set { SetValue(ExtraWidthProperty, value); }
        }

        #endregion

        CancellationTokenSource tokenSource = new CancellationTokenSource();

        public TrayPanel()
        {
            this.InitializeComponent();
            // Height-only size changes are filtered out inside RecalcWidths by the WidthChanged
            // check.
            this.SizeChanged += (s, a) => { RecalcWidths(a); };
            RightContentControlGrid.SizeChanged += (s, a) => { RecalcWidths(a); };
            // Loaded passes null, which forces a recalculation even though no size change
            // occurred.
            RightContentControlGrid.Loaded += (s, a) => { RecalcWidths(null); };
        }

        private void RecalcWidths(SizeChangedEventArgs a)
        {
            if(a == null || a.WidthChanged)
            {
                // Tracing width 300: (300 - 25) / 56 = 4.91, which floors to 4 slots, or 224.
                // Below 25 the result goes negative: width 0 gives -1 slot, or -56.
                var maxIconWidth = Math.Floor((this.ActualWidth - 25) / 56.0);
                var rightWidth = RightContentControlGrid.ActualWidth;

                // The right grid reports width 0 before it is laid out, and in that case the cap
                // is skipped. Otherwise, with width 300 and a 180-wide grid, IconAreaWidth is
                // min(224, 180) = 180.
                if(rightWidth > 0)
                {
                    IconAreaWidth = Math.Min(maxIconWidth * 56.0, rightWidth);
                }
                else
                {
                    IconAreaWidth = maxIconWidth * 56.0;
                }
                // Continuing that trace, ExtraWidth is 300 - 180 - 25 = 95. It is computed from
                // the IconAreaWidth value just stored, so this assignment must come after it.
                ExtraWidth = (this.ActualWidth - IconAreaWidth) - 25;
            }
        }
    }
}
