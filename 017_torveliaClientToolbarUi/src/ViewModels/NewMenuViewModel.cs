using System.Collections.ObjectModel;

namespace torvelia.Client.ToolbarUi.ViewModels
{
    /// <summary>
    /// The New menu (NewMenuWindow): one entry per action, in the order they are added.
    /// </summary>
    public class NewMenuViewModel : ViewModelBase
    {
        public NewMenuViewModel()
        {
            Items = new ObservableCollection<NewMenuItemViewModel>();
        }

        public ObservableCollection<NewMenuItemViewModel> Items
        {
            get { return Get<ObservableCollection<NewMenuItemViewModel>>(); }
            set { Set(value); }
        }
    }
}
