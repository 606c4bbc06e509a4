using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules
{
    /// <summary>
    /// The message's tracking record and its participants in the secure-message panel. The two
    /// tooltip texts come from the resx named after this class.
    /// </summary>
    public partial class ReadingMessageDetails : UserControl
    {
        public ReadingMessageDetails()
        {
            InitializeComponent();
        }

        public string TrackingDisabledTooltip => ViewModelResourceLoader.GetString<ReadingMessageDetails>(nameof(TrackingDisabledTooltip));

        public string TrackingRecalledTooltip => ViewModelResourceLoader.GetString<ReadingMessageDetails>(nameof(TrackingRecalledTooltip));
    }
}
