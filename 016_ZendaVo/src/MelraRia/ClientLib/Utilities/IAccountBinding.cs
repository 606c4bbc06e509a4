using System;
using System.Collections.Generic;
using ZendaVo.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace MelraRia.ClientLib.Utilities
{
    /// <summary>
    /// One user's account on one portal: where the service is, the tokens that open it, and the
    /// settings last read from it. The add-in stores it; the client library reads and updates it
    /// and calls CommitChanges to have it saved.
    /// </summary>
    public interface IAccountBinding
    {
        Guid PortalGuid { get; set; }

        string PortalUser { get; set; }

        string BaseUrl { get; set; }

        string SessionToken { get; set; }

        string AuthToken { get; set; }

        bool IsBlocked { get; set; }

        bool IsDefault { get; set; }

        bool IsActivated { get; set; }

        bool IsRegistered { get; set; }

        bool? IsSso { get; set; }

        bool IsUserDrivenSso { get; }

        string SsoIdProxyUrl { get; set; }

        PublicGetServiceResponse PublicServiceInfo { get; set; }

        GetServiceSettingsResponse ServiceSettings { get; set; }

        GetUserSettingsResponse UserSettings { get; set; }

        List<string> Aliases { get; set; }

        void CommitChanges();
    }
}
