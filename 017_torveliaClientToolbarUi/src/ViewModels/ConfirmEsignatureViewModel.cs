using System.Collections.Generic;
using System.Windows.Input;

namespace torvelia.Client.ToolbarUi.ViewModels
{
    /// <summary>
    /// Asks the sender to confirm that the listed To recipients will be asked to sign the listed
    /// documents.
    /// </summary>
    public class ConfirmEsignatureViewModel : ViewModelBase
    {
        public IList<PelleMexParticipant> Participants
        {
            get { return Get<IList<PelleMexParticipant>>(); }
            set { Set(value); }
        }

        public IList<ESignatureAttachmentViewModel> Documents
        {
            get { return Get<IList<ESignatureAttachmentViewModel>>(); }
            set { Set(value); }
        }

        public ICommand ConfirmCommand { get { return Get<ICommand>(); } set { Set(value); } }

        public ICommand CancelCommand { get { return Get<ICommand>(); } set { Set(value); } }
    }
}
