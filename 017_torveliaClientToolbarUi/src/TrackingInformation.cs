using System;
using torvelia.Client.ToolbarUi.Resources;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;

namespace torvelia.Client.ToolbarUi
{
    /// <summary>
    /// The tracking record of a secure message: its id, how and when it was sent, its status and
    /// expiry.
    /// </summary>
    public class TrackingInformation : ViewModelBase
    {
        public string MessageId { get => Get<string>(); set => Set(value); }

        /// <summary>How the message went out, for example "Secure Message".</summary>
        public string Method { get => Get<string>(); set => Set(value); }

        public DateTime DateCreated { get => Get(default(DateTime)); set => Set(value); }

        public DateTime? ExpiryDate { get => Get<DateTime?>(); set => Set(value); }

        public MessageStatusEnum StatusEnum
        {
            get => Get(default(MessageStatusEnum));
            set
            {
                Set(value);
                RaisePropertyChangedEvent(nameof(Status));
            }
        }

        /// <summary>
        /// The status as text, from the table UniversalConverter.Initialize registers; the enum
        /// name when the table has no text for it.
        /// </summary>
        public string Status => UniversalConverter.ConvertToString(StatusEnum) ?? StatusEnum.ToString();
    }
}
