using System;
using System.Windows.Media;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Utilities;
using Newtonsoft.Json;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace torvelia.Client.ToolbarUi
{
    /// <summary>
    /// One account (activation) a message can be sent from, as the pane shows it: the portal,
    /// the user, the account's settings and branding. The basic (non-secure) pen stands for
    /// plain Outlook mail.
    /// </summary>
    public class PenInformation : ViewModelBase
    {
        public static readonly PenInformation BasicNonSecure = new PenInformation { IsBasic = true };

        public string PenGuid { get => Get<string>(); set => Set(value); }

        public Guid PortalUserServiceGuid { get => Get(default(Guid)); set => Set(value); }

        public string ActivationGuid { get => Get<string>(); set => Set(value); }

        [JsonIgnore]
        public IAccountBinding Binding { get => Get<IAccountBinding>(); set => Set(value); }

        [JsonIgnore]
        public GetServiceSettingsResponse Settings { get => Get<GetServiceSettingsResponse>(); set => Set(value); }

        [JsonIgnore]
        public GetUserSettingsResponse UserSettings { get => Get<GetUserSettingsResponse>(); set => Set(value); }

        /// <summary>The portal's name.</summary>
        public string Name { get => Get<string>(); set => Set(value); }

        public string AccountEmailAddress { get => Get<string>(); set => Set(value); }

        /// <summary>The portal's name with the account's address, as one line.</summary>
        public string LongDisplayText => $"{Name} <{AccountEmailAddress}>";

        public void RecalcLongDisplayText()
        {
            RaisePropertyChangedEvent(nameof(LongDisplayText));
        }

        public string AccountFirstName { get => Get<string>(); set => Set(value); }

        public string AccountLastName { get => Get<string>(); set => Set(value); }

        /// <summary>The user's group on the portal, for example "Guest" or "Professional User".</summary>
        public string UserLevel { get => Get<string>(); set => Set(value); }

        /// <summary>A user whose level names a guest.</summary>
        public bool IsGuest => UserLevel != null && UserLevel.ToLower().Contains("guest");

        /// <summary>"e2asBlocked" or "e2asAllowed".</summary>
        public string Status { get => Get<string>(); set => Set(value); }

        public int CertificationLevel { get => Get(0); set => Set(value); }

        public string ServicesUrl { get => Get<string>(); set => Set(value); }

        public string PoweredByImageUrl { get => Get<string>(); set => Set(value); }

        [JsonIgnore]
        public ImageSource Icon { get => Get<ImageSource>(); set => Set(value); }

        [JsonIgnore]
        public ImageSource SmallIcon { get => Get<ImageSource>(); set => Set(value); }

        public string TrustLevel { get => Get<string>(); set => Set(value); }

        [JsonIgnore]
        public Brush TrustLevelColor { get => Get<Brush>(); set => Set(value); }

        /// <summary>A description of the connection to the portal.</summary>
        public string Connection { get => Get<string>(); set => Set(value); }

        /// <summary>A description of the portal's access control.</summary>
        public string AccessControl { get => Get<string>(); set => Set(value); }

        public bool IsBasic { get => Get(false); set => Set(value); }

        public bool IsDefault { get => Get(false); set => Set(value); }

        public bool IsConnected { get => Get(false); set => Set(value); }

        public bool IsSso { get => Get(false); set => Set(value); }

        public bool IsFyeoEnabled { get => Get(false); set => Set(value); }

        public bool IsConfidentialEnabled { get => Get(false); set => Set(value); }

        public bool IsRemindersEnabled { get => Get(false); set => Set(value); }

        public string RemindersEnabledTooltip { get => Get<string>(); set => Set(value); }
    }
}
