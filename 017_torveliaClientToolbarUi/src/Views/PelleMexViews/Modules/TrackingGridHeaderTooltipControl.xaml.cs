/*
 * Supplies an image, the brush painted behind it and a caption text for a tracking grid header
 * tooltip. Each property only wraps GetValue and SetValue on its registered dependency property,
 * so the XAML part can bind to all three.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules
{
    /// <summary>
    /// Interaction logic for TrackingGridHeaderTooltipControl.xaml
    /// </summary>
    public partial class TrackingGridHeaderTooltipControl : UserControl
    {
        public TrackingGridHeaderTooltipControl()
        {
            // Builds the visual tree declared in the matching XAML; bindings to the properties
            // below resolve once it exists.
            InitializeComponent();
        }

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public Brush IconBackground
        {
            get { return (Brush)GetValue(IconBackgroundProperty); }
            set { SetValue(IconBackgroundProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(TrackingGridHeaderTooltipControl));
        /// <summary>
        /// A green solid brush is the fallback for every instance that never sets IconBackground,
        /// while Icon and Caption stay null until set.
        /// </summary>
        public static readonly DependencyProperty IconBackgroundProperty = DependencyProperty.Register("IconBackground", typeof(Brush), typeof(TrackingGridHeaderTooltipControl), new PropertyMetadata(new SolidColorBrush(Colors.Green)));
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(TrackingGridHeaderTooltipControl));
    }
}
