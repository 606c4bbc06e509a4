using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace torvelia.Client.ToolbarUi.ViewModels
{
    /// <summary>
    /// The document audit screen (AuditDocumentControl). It shows one of four parts at a time: the
    /// form to pick or drop files, the form to type a hash (advanced), the progress while the
    /// accounts are searched, and the report with one item per document.
    /// </summary>
    public class AuditDocumentViewModel : ViewModelBase
    {
        public AuditDocumentViewModel()
        {
            Items = new ObservableCollection<AuditDocumentItemViewModel>();
        }

        public ObservableCollection<AuditDocumentItemViewModel> Items
        {
            get { return Get<ObservableCollection<AuditDocumentItemViewModel>>(); }
            set { Set(value); }
        }

        /// <summary>The hash typed in the advanced form (hex).</summary>
        public string HashCode { get { return Get<string>(); } set { Set(value); } }

        public string UserName { get { return Get<string>(); } set { Set(value); } }

        public Visibility FormVisibility { get { return Get(Visibility.Visible); } set { Set(value); } }

        public Visibility AdvancedFormVisibility { get { return Get(Visibility.Collapsed); } set { Set(value); } }

        public Visibility ProgressVisibility { get { return Get(Visibility.Collapsed); } set { Set(value); } }

        public Visibility ReportVisibility { get { return Get(Visibility.Collapsed); } set { Set(value); } }

        /// <summary>Audits files: a dropped file's path as parameter, or none to pick files.</summary>
        public ICommand AuditFileCommand { get; set; }

        /// <summary>Audits the typed HashCode.</summary>
        public ICommand AuditHashCodeCommand { get; set; }
    }
}
