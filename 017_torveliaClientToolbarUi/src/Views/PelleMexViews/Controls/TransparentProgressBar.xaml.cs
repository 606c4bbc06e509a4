/*
 * Exposes dependency properties for the progress bar's content and values. These are a message
 * element, a right-side brush, a show-progress flag, and a Progress/TotalValue pair that defaults
 * to 450 and 1000. Assigning TotalValue or Progress through their CLR setters raises the
 * ProgressChanged routed event after the value is stored. WPF bindings, styles and animations call
 * SetValue directly and skip those setters, so such changes update the value without raising
 * ProgressChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews.Controls
{
    /// <summary>
    /// Interaction logic for TransparentProgressBar.xaml
    /// </summary>
    public partial class TransparentProgressBar : UserControl
    {

        #region Attached Properties
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(FrameworkElement),
            typeof(TransparentProgressBar), new UIPropertyMetadata(null));

        public FrameworkElement Message
        {
            get { return GetValue(MessageProperty) as FrameworkElement; }
            set { SetValue(MessageProperty, value); }
        }

        public static readonly DependencyProperty RightBackgroundProperty =
            DependencyProperty.Register("RightBackground", typeof(Brush),
                typeof(TransparentProgressBar), new UIPropertyMetadata(null));

        public Brush RightBackground
        {
            get { return GetValue(RightBackgroundProperty) as Brush; }
            set { SetValue(RightBackgroundProperty, value); }
        }

        /// <summary>
        /// ShowProgress defaults to false; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty ShowProgressProperty =
            DependencyProperty.Register("ShowProgress", typeof(bool),
            typeof(TransparentProgressBar), new UIPropertyMetadata(false));

        public bool ShowProgress
        {
            get { return (bool)GetValue(ShowProgressProperty); }
            set { SetValue(ShowProgressProperty, value); }
        }

        #endregion

        #region Events and Methods

        /// <summary>
        /// With the Tunnel strategy, the event travels from the root of the element tree down to
        /// this control, so handlers on ancestors run before handlers attached here.
        /// </summary>
        public static readonly RoutedEvent ProgressChangedEvent =
            EventManager.RegisterRoutedEvent("ProgressChanged",
                RoutingStrategy.Tunnel, typeof(RoutedEventHandler),
                typeof(TransparentProgressBar));

        public event RoutedEventHandler ProgressChanged
        {
            add { AddHandler(ProgressChangedEvent, value); }
            remove { RemoveHandler(ProgressChangedEvent, value); }
        }

        /// <summary>
        /// RaiseEvent sets the event source to this control, so handlers can identify which bar
        /// changed.
        /// </summary>
        private void RaiseProgressChanged()
        {
            RoutedEventArgs args = new RoutedEventArgs(ProgressChangedEvent);
            RaiseEvent(args);
        }
        #endregion

        private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        public TransparentProgressBar()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Neither TotalValue nor Progress is validated or coerced here. Progress may exceed
        /// TotalValue, and TotalValue may be zero or negative.
        /// </summary>
        public static readonly DependencyProperty TotalValueProperty =
            DependencyProperty.Register("TotalValue", typeof(double), typeof(TransparentProgressBar),
            new UIPropertyMetadata(1000.0));

        public double TotalValue
        {
            get { return (double)GetValue(TotalValueProperty); }
            set
            {
                // The event is raised after SetValue so handlers see the new value. It is raised
                // on every setter call, even when the value is unchanged.
                SetValue(TotalValueProperty, value);
                RaiseProgressChanged();
            }
        }

        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register("Progress", typeof(double), typeof(TransparentProgressBar),
            new UIPropertyMetadata(450.0));

        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set
            {
                SetValue(ProgressProperty, value);
                RaiseProgressChanged();
            }
        }
    }
}
