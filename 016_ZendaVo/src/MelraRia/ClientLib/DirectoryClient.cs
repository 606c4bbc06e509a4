using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using ServiceStack;
using MelraRia.ClientLib.Utilities;
using ZendaVo.API.ServiceModel;
using ZendaVo.API.ServiceModel.Enumerations;

namespace MelraRia.ClientLib
{
    /// <summary>
    /// Looks portals (services) up in the directory: their public information with the URLs of
    /// their services, and whether a user signs in through SSO. One instance per process, made by
    /// CreateInstance for the directory chosen by SetDirectoryUrlKey.
    /// </summary>
    public class DirectoryClient
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private const string StagingDirectoryId = "27A11344-CFD4-4D31-8C91-A60F9E397C43";
        private const string DevlabDirectoryId = "E0BA7C82-0D1E-4C19-998E-EA0D9881E3FC";
        private const string ProductionDirectoryUri = "https://api.mailhub.example/api";

        private static readonly Dictionary<string, string> directoryUris = new Dictionary<string, string>
        {
            { StagingDirectoryId, "https://staging-api.mailhub.example/api" },
            { DevlabDirectoryId, "https://devlab-api.testlab.example/api" },
        };

        private readonly ConcurrentDictionary<Guid, PublicGetServiceResponse> portals = new ConcurrentDictionary<Guid, PublicGetServiceResponse>();
        private readonly ConcurrentDictionary<string, PublicGetSSOUserResponse> ssoUsers = new ConcurrentDictionary<string, PublicGetSSOUserResponse>();

        /// <summary>
        /// The id of the directory in use (GUID text); the empty GUID stands for the production
        /// directory.
        /// </summary>
        public static string DirectoryId { get; private set; } = Guid.Empty.ToString("D");

        public static DirectoryClient Instance { get; private set; }

        /// <summary>
        /// A directory URL from the add-in's settings (a directory with no key, such as a local
        /// one); when set, CreateInstance takes it in place of the one DirectoryId chooses.
        /// </summary>
        public static string DirectoryUrl { get; set; }

        public string AppName { get; private set; }

        public string AppVersion { get; private set; }

        public string DirectoryUri { get; private set; }

        private DirectoryClient(string appName, string appVersion, string directoryUri)
        {
            AppName = appName;
            AppVersion = appVersion;
            DirectoryUri = directoryUri;
        }

        /// <summary>
        /// Only the known directory ids are taken; any other key leaves the directory as it is.
        /// Must be called before CreateInstance to take effect.
        /// </summary>
        public static void SetDirectoryUrlKey(string id)
        {
            var key = id?.ToUpperInvariant();
            if (key != null && directoryUris.ContainsKey(key))
                DirectoryId = key;
            else
                logger.Warn("Attempt to set the directory to an unknown key: {0}.", id);
        }

        public static DirectoryClient CreateInstance(string appName, string appVersion)
        {
            var client = new DirectoryClient(appName, appVersion, null);
            client.DirectoryUri = DirectoryUrl ?? client.GetDirectoryUriFromId(DirectoryId);
            Instance = client;
            return client;
        }

        /// <summary>
        /// The base URI of the directory with that id; the production directory for any id not
        /// known.
        /// </summary>
        public string GetDirectoryUriFromId(string id)
        {
            string uri;
            return id != null && directoryUris.TryGetValue(id.ToUpperInvariant(), out uri) ? uri : ProductionDirectoryUri;
        }

        private Guid CurrentDirectoryGuid => Guid.TryParse(DirectoryId, out var g) ? g : Guid.Empty;

        /// <summary>
        /// Sends a GET request to the directory. Item1 is the id of the directory that answered.
        /// </summary>
        public async Task<Tuple<Guid, T>> Get<T>(IReturn<T> request)
        {
            var response = await Task.Run(() => NewServiceClient().Get(request));
            return Tuple.Create(CurrentDirectoryGuid, response);
        }

        /// <summary>
        /// The portal's public information (name, status, service URLs). Item2 is null when the
        /// directory does not know the portal; other failures are thrown. Answers are kept, and
        /// reused when useCache is set.
        /// </summary>
        public async Task<Tuple<Guid, PublicGetServiceResponse>> GetPortalInformation(Guid portalGuid, CancellationToken token, bool useCache = true)
        {
            PublicGetServiceResponse info;
            if (useCache && portals.TryGetValue(portalGuid, out info))
                return Tuple.Create(CurrentDirectoryGuid, info);

            info = await Task.Run(() => GetOrNull(new PublicGetService { ServiceGuid = portalGuid }), token);
            if (info != null)
                portals[portalGuid] = info;
            else
                portals.TryRemove(portalGuid, out _);

            return Tuple.Create(CurrentDirectoryGuid, info);
        }

        /// <summary>
        /// The directory's SSO entries for the user on that portal; null when the directory has
        /// none for it.
        /// </summary>
        public async Task<PublicGetSSOUserResponse> GetSsoUser(Guid portalGuid, string emailAddress, CancellationToken token, bool useCache)
        {
            var key = $"{portalGuid:D}|{emailAddress}";
            PublicGetSSOUserResponse ssoUser;
            if (useCache && ssoUsers.TryGetValue(key, out ssoUser))
                return ssoUser;

            ssoUser = await Task.Run(() => GetOrNull(new PublicGetSSOUser { ServiceGuid = portalGuid, EmailAddress = emailAddress }), token);
            if (ssoUser != null)
                ssoUsers[key] = ssoUser;

            return ssoUser;
        }

        /// <summary>
        /// Reads the portal again and points the binding at its messaging service. False when the
        /// directory no longer has the portal or gives it no messaging URL; the binding is then
        /// left as it was.
        /// </summary>
        public async Task<bool> UpdateBinding(IAccountBinding binding)
        {
            var info = (await GetPortalInformation(binding.PortalGuid, CancellationToken.None, false)).Item2;
            string url = null;
            if (info?.Urls?.TryGetValue(ServiceUrlType.MessagingApi, out url) != true || string.IsNullOrEmpty(url))
            {
                logger.Info("Portal {0} has no messaging URL in the directory.", binding.PortalGuid);
                return false;
            }

            binding.BaseUrl = url;
            binding.PublicServiceInfo = info;
            binding.CommitChanges();
            return true;
        }

        private JsonServiceClient NewServiceClient() => new JsonServiceClient(DirectoryUri) { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// Null when the directory answers 404 (unknown entry); other errors are thrown.
        /// </summary>
        private T GetOrNull<T>(IReturn<T> request) where T : class
        {
            try
            {
                return NewServiceClient().Get(request);
            }
            catch (WebServiceException ex) when (ex.StatusCode == 404)
            {
                return null;
            }
        }
    }
}
