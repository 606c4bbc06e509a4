/*
 * Holds four true/false flags that the indicator's XAML can bind to when drawing a grid row's
 * tracking state. None of the registrations passes metadata, so each flag starts at false and has
 * no change callback, and any reaction to a change must come from bindings or triggers in the
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules
{
    /// <summary>
    /// Interaction logic for TrackingGridIndicator.xaml
    /// </summary>
    public partial class TrackingGridIndicator : UserControl
    {
        public TrackingGridIndicator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// WPF bindings and XAML set values through the dependency property directly and skip this
        /// wrapper, so logic added to any of these setters would not run for them.
        /// </summary>
        public bool IsTracked
        {
            get { return (bool)GetValue(IsTrackedProperty); }
            set { SetValue(IsTrackedProperty, value); }
        }

        public bool IsSolid
        {
            get { return (bool)GetValue(IsSolidProperty); }
            set { SetValue(IsSolidProperty, value); }
        }

        public bool AllowTracking
        {
            get { return (bool)GetValue(AllowTrackingProperty); }
            set { SetValue(AllowTrackingProperty, value); }
        }

        public bool IsRecalled
        {
            get { return (bool)GetValue(IsRecalledProperty); }
            set { SetValue(IsRecalledProperty, value); }
        }

        public static readonly DependencyProperty IsTrackedProperty = DependencyProperty.Register("IsTracked", typeof(bool), typeof(TrackingGridIndicator));
        public static readonly DependencyProperty IsSolidProperty = DependencyProperty.Register("IsSolid", typeof(bool), typeof(TrackingGridIndicator));
        public static readonly DependencyProperty AllowTrackingProperty = DependencyProperty.Register("AllowTracking", typeof(bool), typeof(TrackingGridIndicator));
        public static readonly DependencyProperty IsRecalledProperty = DependencyProperty.Register("IsRecalled", typeof(bool), typeof(TrackingGridIndicator));
    }
}
