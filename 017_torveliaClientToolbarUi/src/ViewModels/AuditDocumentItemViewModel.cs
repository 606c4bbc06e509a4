using System.Windows.Input;
using MelraRia.ClientLib.Utilities;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace torvelia.Client.ToolbarUi.ViewModels
{
    /// <summary>
    /// One audited document: its local file (if any), its hash and the sent attachment found with
    /// that hash, with the account it was found in.
    /// </summary>
    public class AuditDocumentItemViewModel : ViewModelBase
    {
        public string LocalPath { get { return Get<string>(); } set { Set(value); } }

        public string HashCode { get { return Get<string>(); } set { Set(value); } }

        public Attachment Attachment { get { return Get<Attachment>(); } set { Set(value); } }

        public IAccountBinding Binding { get { return Get<IAccountBinding>(); } set { Set(value); } }

        /// <summary>True when a sent attachment with the same hash was found.</summary>
        public bool IsValid { get { return Get(false); } set { Set(value); } }

        public ICommand ViewDocumentCommand { get { return Get<ICommand>(); } set { Set(value); } }

        public ICommand AuditAnotherDocumentCommand { get { return Get<ICommand>(); } set { Set(value); } }
    }
}
