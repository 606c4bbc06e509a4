using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace torvelia.Client.ToolbarUi.ViewModels
{
    /// <summary>
    /// One entry of the New menu: its text, icon, colour bar, tooltip and command. SubItems hold
    /// the same action once per account; an entry without sub-items runs its own command.
    /// </summary>
    public class NewMenuItemViewModel : ViewModelBase
    {
        public NewMenuItemViewModel()
        {
            SubItems = new ObservableCollection<NewMenuItemViewModel>();
        }

        public string Text { get { return Get<string>(); } set { Set(value); } }

        public ImageSource Icon { get { return Get<ImageSource>(); } set { Set(value); } }

        public Brush Colour { get { return Get<Brush>(); } set { Set(value); } }

        public ICommand Command { get { return Get<ICommand>(); } set { Set(value); } }

        public string TooltipHeader { get { return Get<string>(); } set { Set(value); } }

        public string TooltipBody { get { return Get<string>(); } set { Set(value); } }

        public bool IsEnabled { get { return Get(true); } set { Set(value); } }

        public Visibility ItemVisibility { get { return Get(Visibility.Visible); } set { Set(value); } }

        public ObservableCollection<NewMenuItemViewModel> SubItems
        {
            get { return Get<ObservableCollection<NewMenuItemViewModel>>(); }
            set { Set(value); }
        }
    }
}
