// Stand-in for the product's directory service: the routes of ZendaVo.API.ServiceModel (011) that the add-in
// calls (JsonServiceClient in CAuthorityServices and DirectoryClient). It tells the portals this server
// holds, with service URLs that point back at this server, and their users and settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZendaVo.API.ServiceModel;
using ZendaVo.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace Server
{
    public class DirectoryService
    {
        private readonly BackendServer server;
        private readonly RequestContext rc;

        public DirectoryService(BackendServer server, RequestContext rc)
        {
            this.server = server;
            this.rc = rc;
        }

        private Portal FindPortal(Guid? guid, string code = null) =>
            server.Store.Portals.FirstOrDefault(p => guid != null ? p.Guid == guid : string.Equals(p.Code, code, StringComparison.OrdinalIgnoreCase))
            ?? throw new ApiException(404, "404", $"No service {(object)guid ?? code}.");

        /// <summary>The messaging API of the portal on this server; the other URLs are pages beside it.</summary>
        private Dictionary<ServiceUrlType, string> Urls(Portal portal)
        {
            var api = server.ServiceUrl(portal.Guid);
            return Enum.GetValues(typeof(ServiceUrlType)).Cast<ServiceUrlType>().ToDictionary(t => t,
                t => t == ServiceUrlType.MessagingApi ? api : api.Replace("/api", "/" + t.ToString().ToLowerInvariant()));
        }

        public object Any(PublicGetService request)
        {
            var portal = FindPortal(request.ServiceGuid, request.ServiceCode);
            return new PublicGetServiceResponse
            {
                ServiceGuid = portal.Guid,
                ServiceName = portal.Name,
                ServiceCode = portal.Code,
                ServiceStatus = portal.Status,
                PrimaryDomain = portal.Users.Select(u => u.Email.Split('@').Last()).FirstOrDefault(),
                Branding = new Dictionary<string, string> { ["24x"] = portal.Settings.Branding?.ImageLink24x, ["48x"] = portal.Settings.Branding?.ImageLink48x, ["64x"] = portal.Settings.Branding?.ImageLink64x }
                    .Where(b => b.Value != null).ToDictionary(b => b.Key, b => b.Value),
                Urls = Urls(portal),
                Connectors = new List<Connector>(),
                Authenticators = new List<Authenticator>(),
            };
        }

        /// <summary>The portals where the address has an account; this server signs nobody in through SSO.</summary>
        public object Any(PublicGetSSOUser request)
        {
            if (string.IsNullOrEmpty(request.EmailAddress))
                throw new ApiException(400, "400", "EmailAddress is required.");
            var results = server.Store.Portals
                .Where(p => (request.ServiceGuid == null || p.Guid == request.ServiceGuid) && p.FindUser(request.EmailAddress) != null)
                .Select(p => new SSOUser
                {
                    ServiceGuid = p.Guid,
                    ServiceName = p.Name,
                    ServiceCode = p.Code,
                    ServiceStatus = p.Status,
                    SsoEnabled = false,
                    Urls = Urls(p),
                    EmailAddress = request.EmailAddress,
                })
                .ToList();
            return new PublicGetSSOUserResponse { Results = results, Count = results.Count };
        }

        public object Any(GetServiceUser request)
        {
            var portal = FindPortal(request.ServiceGuid);
            var user = (request.ServiceUserGuid != null ? portal.Users.FirstOrDefault(u => u.Guid == request.ServiceUserGuid) : portal.FindUser(request.EmailAddress))
                ?? throw new ApiException(404, "404", $"No user {request.EmailAddress ?? request.ServiceUserGuid.ToString()}.");
            return new ServiceUserResponse
            {
                ServiceUserGuid = user.Guid,
                EmailAddress = user.Email,
                CreatedOn = user.RegistrationDate,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Status = user.State,
                RegisteredOn = user.State == "Active" ? user.RegistrationDate : (DateTime?)null,
                Language = user.Language,
                EmailAliases = user.Aliases.ToDictionary(a => a, a => "Confirmed"),
            };
        }

        /// <summary>The portal's settings as name and text value pairs (those asked for, or all).</summary>
        public object Any(TempGetServiceSettings request)
        {
            var portal = FindPortal(request.ServiceGuid);
            var settings = typeof(ZendaVo.Messaging.API.ServiceModel.Services.GetServiceSettingsResponse).GetProperties()
                .Where(p => p.Name != "ResponseStatus" && (request.Names == null || request.Names.Count == 0 || request.Names.Contains(p.Name, StringComparer.OrdinalIgnoreCase)))
                .Select(p => new ServiceSetting { ServiceGuid = portal.Guid, Name = p.Name, Value = Text(p.GetValue(portal.Settings)) })
                .ToList();
            return new ServiceSettingsResponse { ServiceSettings = settings };
        }

        private static string Text(object value)
        {
            switch (value)
            {
                case null: return null;
                case BoolFeature b: return b.Enabled ? "true" : "false";
                case string s: return s;
                case IEnumerable list: return string.Join(",", list.Cast<object>());
                case bool b: return b ? "true" : "false";
                default: return value.GetType().IsPrimitive ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : Newtonsoft.Json.JsonConvert.SerializeObject(value);
            }
        }
    }
}
