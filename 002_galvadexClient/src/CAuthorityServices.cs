/*
 * Queries a remote directory service over JSON for SSO discovery, service-user lookup and public
 * service details, and merges those details into the locally stored PEN list. The directory base
 * address comes from the runtime configuration's cccUrl when that is set. Otherwise it comes from
 * a static default that SetDirectoryUrlKey replaces only for one of two recognised keys; SetE2CAS
 * does the same for the authority address that GetAuthorityBaseUri returns. Each lookup creates a
 * new JsonServiceClient per call, turns a 404 into a null or default result and lets other service
 * errors propagate. GetPenDetails goes through GetPublicServiceDetails and the generic Get helper,
 * then updates and saves the stored PEN entry when it is missing or changed.
 */
using System;
using System.Net;

using NLog;
using RestSharp;

using MelraRia.ClientLib;
using ServiceStack;
using galvadex.Utils;
using ZendaVo.API.ServiceModel;
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack.Text;

namespace galvadex.Client
{
    /// <summary>
    /// Result of SSO discovery for one service and email address; the constructor starts with no
    /// SSO and an empty URL, and PublicGetSSOUser sets both from the directory reply.
    /// </summary>
    public class DiscoveryUser
    {
        public DiscoveryUser(Guid serviceGuid, string emailAddress)
        {
            ServiceGuid = serviceGuid;
            EmailAddress = emailAddress;
            RequiresIDPXLogin = false;
            IDPXUrl = String.Empty;
        }

        public Guid ServiceGuid { get; }

        public string EmailAddress { get; }

        /// <summary>Indicates some sign of SSO being present for email address</summary>
        /// <remarks>This does not necessarily mean the person is SSO enabled.</remarks>
        public bool RequiresIDPXLogin { get; set; }

        /// <summary>SS0 URL that should be used for active directory authentication</summary>
        public string IDPXUrl { get; set; }
    }

    public class CAuthorityServices : CWebServices
    {
        /// <summary>
        /// Fallback directory base, used only while the configured cccUrl is null or empty.
        /// </summary>
        static string _directoryUrl = "https://api.mailhub.example/api";
        static Logger logger = LogManager.GetCurrentClassLogger();

        public delegate void GuidHandler(string sCPGuid);

        public static event GuidHandler SetCPGuid;

        public CAuthorityServices()
        {
        }

        /// <summary>
        /// The key is upper-cased before comparison, so lower-case GUID text matches too; an
        /// unrecognised key leaves the current address unchanged and only logs a warning.
        /// </summary>
        public static void SetDirectoryUrlKey(string sID)
        {
            sID = sID.ToUpper();

            if (sID == "27A11344-CFD4-4D31-8C91-A60F9E397C43")
            {
                _directoryUrl = "https://staging-api.mailhub.example/api";
            }
            else if (sID == "E0BA7C82-0D1E-4C19-998E-EA0D9881E3FC")
            {
                _directoryUrl = "https://devlab-api.testlab.example/api";
            }
            else
            {
                CLog.Log("System Warning. Attempt to reset the CCC (Directory) URL to a non-authorized location. Key: "
                         + sID);
            }
        }

        protected static string DirectoryUrl
        {
            // The configured value always wins: with cccUrl "" the static default is used, but any
            // non-empty cccUrl overrides whatever SetDirectoryUrlKey chose.
            get { return string.IsNullOrEmpty(CConfig.settings.rtOps.cccUrl) ? _directoryUrl : CConfig.settings.rtOps.cccUrl; }
        }

        #region GetSSOUser

        /// <summary>
        /// Returns null on a connection failure (WebException) or a 404; any other service error
        /// status is rethrown to the caller.
        /// </summary>
        public static DiscoveryUser PublicGetSSOUser(Guid serviceGuid, string emailAddress)
        {
            PublicGetSSOUserResponse result = null;

            // With a single candidate address, a 404 continues past the end of the loop and leaves
            // result null, while success breaks out with the reply.
            var directoryUrlTemplates = new[] { CAuthorityServices.DirectoryUrl };

            foreach (var urlTemplate in directoryUrlTemplates)
            {
                try
                {
                    result = new JsonServiceClient(urlTemplate).Get(
                        new PublicGetSSOUser { ServiceGuid = serviceGuid, EmailAddress = emailAddress });
                }
                catch (WebException exType)
                {
                    logger.Error(exType, " > Warning. Couldn't get PublicGetSSOUser (COMM ERROR)");
                    return null;
                }
                catch (WebServiceException exType)
                {
                    if (exType.StatusCode != 404)
                    {
                        throw;
                    }
                    continue;
                }
                break;
            }

            if (result == null)
            {
                return null;
            }

            // Only the first result is consulted; a null or empty list is treated the same as a
            // user without SSO.
            var ssoUser = (result.Results != null && result.Results.Count > 0) ? result.Results[0] : null;

            // The flag needs both SsoEnabled and a non-empty proxy URL, but the URL is copied
            // regardless, e.g. SsoEnabled false with a proxy URL gives RequiresIDPXLogin false and
            // IDPXUrl still set.
            return new DiscoveryUser(serviceGuid, emailAddress)
                        {
                            RequiresIDPXLogin = ssoUser != null && ssoUser.SsoEnabled && !String.IsNullOrEmpty(ssoUser.SsoProxyUrl),
                            IDPXUrl = ssoUser == null ? "" : ssoUser.SsoProxyUrl
                        };
        }
        #endregion

        #region GetServiceUser
        /// <summary>
        /// Returns the directory reply directly; a 404 yields null, other service errors are
        /// rethrown, and connection failures are not caught here.
        /// </summary>
        public static ServiceUserResponse GetServiceUser(Guid serviceGuid, string emailAddress, Guid? userGuid)
        {
            var urlTemplates = new[] { CAuthorityServices.DirectoryUrl};

            foreach (var urlTemplate in urlTemplates)
            {
                try
                {
                    return new JsonServiceClient(urlTemplate)
                        .Get(new GetServiceUser
                        {
                            ServiceGuid = serviceGuid,
                            EmailAddress = emailAddress,
                            ServiceUserGuid = userGuid
                        });
                }
                catch (WebServiceException exType)
                {
                    if (exType.StatusCode != 404)
                    {
                        throw;
                    }
                }
            }

            return null;
        }
        #endregion

        #region Generic

        /// <summary>
        /// Shared lookup with a 30-second client timeout; on a 404 it returns default(T), which is
        /// null for reference-type responses.
        /// </summary>
        private static T Get<T>(IReturn<T> request)
        {
            var urlTemplates = new[] { CAuthorityServices.DirectoryUrl };

            var result = default(T);

            foreach (var urlTemplate in urlTemplates)
            {
                try
                {
                    var client = new JsonServiceClient(urlTemplate);
                    client.Timeout = TimeSpan.FromSeconds(30);
                    result = client.Get(request);
                }
                catch (WebServiceException exType)
                {
                    if (exType.StatusCode != 404)
                    {
                        throw;
                    }
                    continue;
                }
                break;
            }

            return result;
        }


        #endregion

        #region GetPublicServiceDetails

        public static PublicGetServiceResponse GetPublicServiceDetails(string sPenGuid)
        {
            // new Guid throws for null or malformed text; GetPenDetails turns that into a logged
            // null result through its general catch.
            return Get(new PublicGetService{ServiceGuid = new Guid(sPenGuid)});
        }
        #endregion

        #region GetPenDetails

        /// <summary>
        /// Returns a Complete CAuthPenInfo when the toolbar-services URL is present and an Unknown
        /// one carrying only the requested GUID when it is empty. Connection failures are rethrown
        /// as a client exception, and any other exception is logged and returns null.
        /// </summary>
        public static CAuthPenInfo GetPenDetails(string sPenGuid, string sPenUrl, string sContext)
        {
            PublicGetServiceResponse publicServiceResp = null;

            try
            {
                publicServiceResp = GetPublicServiceDetails(sPenGuid);

                logger.Info(" > Response data: '{0}'", publicServiceResp.Dump());

                if (publicServiceResp == null)
                {
                    logger.Info(" > Warning. PEN Details doesn't have SPInfo (PENDir issue?)", sPenGuid);
                    return null;
                }

                // An empty toolbar-services URL is taken to mean the directory has no usable
                // record for this GUID, so no local PEN entry is touched.
                if (String.IsNullOrEmpty(publicServiceResp.Urls[ServiceUrlType.ToolbarServices]))
                {
                    logger.Info(
                        " > Warning. PEN Details doesn't have servicesUrl (PENDir doesn't know about this PEN GUID)");
                    return new CAuthPenInfo(sPenGuid, CAuthPenInfo.AuthPenInfoState.Unknown);
                }

                // The service status enum is passed as its integer value and becomes the
                // certification level compared against the stored entry below.
                var curAuthInfo = new CAuthPenInfo(
                    publicServiceResp.ServiceGuid.ToString(),
                    publicServiceResp.ServiceName,
                    publicServiceResp.Urls[ServiceUrlType.ToolbarServices],
                    publicServiceResp.Urls[ServiceUrlType.Webmail],
                    (int)publicServiceResp.ServiceStatus,
                    CAuthPenInfo.AuthPenInfoState.Complete
                );

                // Keeps the full directory reply available to callers beside the extracted fields.
                curAuthInfo.Service = publicServiceResp;

                // A missing entry is created and saved. An existing entry is rewritten only when
                // name, services URL, certification or home URL differ; penCode is not compared
                // but is overwritten along with them.
                var pens = CConfig.pens;
                var pen = pens.GetPEN(sPenGuid);

                if (pen == null)
                {
                    logger.Info(
                            " > Info. Found new PEN? (Name: '{0}', ServicesUrl: '{1}', Certification: {2})",
                            curAuthInfo.penName, curAuthInfo.servicesUrl, curAuthInfo.certLevel);

                    pen = new CPEN();
                    pen.penName = curAuthInfo.penName;
                    pen.penCode = curAuthInfo.penCode;
                    pen.servicesURL = curAuthInfo.servicesUrl;
                    pen.certLevel = curAuthInfo.certLevel;
                    pen.wciUrl = curAuthInfo.homeUrl;
                    pens.Add(pen);
                    CConfig.SavePENs();
                }
                else if (pen.penName != curAuthInfo.penName || pen.servicesURL != curAuthInfo.servicesUrl ||
                        pen.certLevel != curAuthInfo.certLevel || pen.wciUrl != curAuthInfo.homeUrl)
                {
                    logger.Info(
                        " > Info. PEN info updated: Name: '{0}' -> '{1}', ServicesUrl: '{2}' -> '{3}', HomeUrl: '{4}' -> '{5}', Certification: {6} -> {7}",
                        pen.penName, curAuthInfo.penName, pen.servicesURL, curAuthInfo.servicesUrl,
                        pen.wciUrl, curAuthInfo.homeUrl, pen.certLevel, curAuthInfo.certLevel);

                    pen.penName = curAuthInfo.penName;
                    pen.penCode = curAuthInfo.penCode;
                    pen.servicesURL = curAuthInfo.servicesUrl;
                    pen.certLevel = curAuthInfo.certLevel;
                    pen.wciUrl = curAuthInfo.homeUrl;
                    CConfig.SavePENs();

                    // Only a changed existing entry invalidates the local cache for this GUID, so
                    // data cached under the old values is not reused; a newly added entry does not
                    // trigger this.
                    CConfig.activations.InvalidateLocalPENCache(sPenGuid);
                }

                return curAuthInfo;
            }
            catch (WebException)
            {
                // Only connection failures escape as an exception, reported as ServiceUnavailable;
                // failures from saving or other steps fall to the general catch below and return
                // null.
                throw new ZendaVoClientException(RestSharp.ResponseStatus.Error, HttpStatusCode.ServiceUnavailable, null, "Cannot connect to server to retrieve PEN details.");
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Default authority address; unlike the directory address it has no configuration
        /// override.
        /// </summary>
        static string _e2casURL = "https://secure.postbox.example/e2cas";

        /// <summary>
        /// Same pattern as SetDirectoryUrlKey, with five recognised keys; an unknown key keeps the
        /// current address and logs a warning.
        /// </summary>
        public static void SetE2CAS(string sID)
        {
            sID = sID.ToUpper();

            if (sID == "A80FB73C-D5BB-4C60-8598-BFCF7EAAE098") // e2CASProxy
            {
                _e2casURL = "https://secure.postbox.example/e2casproxy";
            }
            else if (sID == "CE673A0C-BAF7-490E-B928-5236F3713568") // preprod
            {
                _e2casURL = "https://www.authority.example/preprod";
            }
            else if (sID == "2057344B-AE15-4161-B203-595D658FE0E9") // prod
            {
                _e2casURL = "https://www.authority.example";
            }
            else if (sID == "E7396144-A0FF-4B5C-B0FE-89002C72DC74")
            {
                _e2casURL = "https://directory.mailhub.example/api/peninfo";
            }
            else if (sID == "C064A353-C723-443F-86A4-5CA673A4B921")
            {
                _e2casURL = "https://secure.postbox.example/e2cas";
            }
            else
            {
                CLog.Log("System Warning. Attempt to reset the e2CAS URL to a non-authorized location. Key: " + sID);
            }
        }

        protected static string e2casURL
        {
            get { return _e2casURL; }
        }

        /// <summary>
        /// Return the endpoint to GetPenInfo from.
        /// </summary>
        /// <returns></returns>
        public static string GetAuthorityBaseUri()
        {
            return e2casURL;
        }
    }
}
