using ZendaVo.Messaging.API.ServiceModel.Enumerations;

namespace torvelia.Client.ToolbarUi
{
    /// <summary>
    /// What the server holds of a secure message besides its envelope: the sender and the body
    /// (and the instant-message body some messages carry).
    /// </summary>
    public class MessageDetails : ViewModelBase
    {
        public string Sender { get => Get<string>(); set => Set(value); }

        public string Body { get => Get<string>(); set => Set(value); }

        public MessageBodyFormatEnum BodyFormat { get => Get(default(MessageBodyFormatEnum)); set => Set(value); }

        public bool ContainsImBody { get => Get(false); set => Set(value); }

        public string ImBody { get => Get<string>(); set => Set(value); }

        public string ImBodyFormat { get => Get<string>(); set => Set(value); }

        public bool IsSharedSentItemsEnabled { get => Get(false); set => Set(value); }
    }
}
