using System;

namespace torvelia.Client.ToolbarUi
{
    /// <summary>
    /// The envelope of a secure message: what recipients may do with it (forward, reply, reply
    /// all), tracking, FYEO and confidential protection, and expiry.
    /// </summary>
    public class MailOptions : ViewModelBase
    {
        public MailOptions() : this(false)
        {
        }

        /// <param name="isCompose">True for a message being written, false for one being read.</param>
        public MailOptions(bool isCompose)
        {
            IsCompose = isCompose;
        }

        public bool IsCompose { get => Get(false); set => Set(value); }

        public bool IsValid { get => Get(false); set => Set(value); }

        public bool IsGuest { get => Get(false); set => Set(value); }

        public bool AllowForward { get => Get(true); set => Set(value); }

        public bool AllowReply { get => Get(true); set => Set(value); }

        public bool AllowReplyAll { get => Get(true); set => Set(value); }

        public bool AllowTracking { get => Get(true); set => Set(value); }

        /// <summary>Whether recipients see the tracking too.</summary>
        public bool ShareTracking { get => Get(true); set => Set(value); }

        public bool AllowMessageRecall { get => Get(true); set => Set(value); }

        /// <summary>For your eyes only: the recipient needs a password to open the message.</summary>
        public bool IsFYEO { get => Get(false); set => Set(value); }

        public FyeoStatus FYEOStatus { get => Get(FyeoStatus.NotRequired); set => Set(value); }

        /// <summary>The FYEO kind as the service names it, for example "disabled".</summary>
        public string ForYourEyesOnlyType { get => Get<string>(); set => Set(value); }

        /// <summary>The FYEO password the user entered, kept encrypted by the add-in.</summary>
        public string FyeoUnlockPassword { get => Get<string>(); set => Set(value); }

        /// <summary>The message's own FYEO password (plain), used while sending.</summary>
        public string FYEOUniquePassword { get => Get<string>(); set => Set(value); }

        public bool IsConfidential { get => Get(false); set => Set(value); }

        public bool CanUserSetExpiry { get => Get(false); set => Set(value); }

        public bool IsExpirySet { get => Get(false); set => Set(value); }

        public DateTime? ExpiryDate { get => Get<DateTime?>(); set => Set(value); }
    }
}
