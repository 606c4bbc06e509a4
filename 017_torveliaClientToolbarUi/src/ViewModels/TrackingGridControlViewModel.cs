/*
 * Holds display values for the current entry of a tracking grid, namely participant name, time
 * text, icon and message, along with a row and column.
 */
using System.Windows.Media;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace torvelia.Client.ToolbarUi.ViewModels {
  public class TrackingGridControlViewModel : ViewModelBase {
    /// <summary>
    /// Row and column start at -1, outside any valid index, to mark that no cell is set. They are
    /// plain public fields, so changing them goes through no Set call.
    /// </summary>
    public int row = -1;
    public int col = -1;

    public string CurrentParticipantName {
      get { return Get<string>((string)null, @"CurrentParticipantName"); }
      set { Set(value, @"CurrentParticipantName"); }
    }

    public string CurrentWhen {
      get { return Get<string>((string)null, @"CurrentWhen"); }
      set { Set(value, @"CurrentWhen"); }
    }

    public ImageSource CurrentIcon {
      get { return Get<ImageSource>((ImageSource)null, @"CurrentIcon"); }
      set { Set(value, @"CurrentIcon"); }
    }

    public string Message {
      get { return Get<string>((string)null, @"Message"); }
      set { Set(value, @"Message"); }
    }

  }
}
