/*
 * Sends service request objects over HTTP with RestSharp, keeps their replies in an optional
 * client cache, and keeps a session alive by re-authenticating when the server reports one
 * expired. A typed call picks up a changed account base URL and checks the cache before handing
 * the request and a completion callback to RunTask. The synchronous ExecuteTask, the raw and
 * upload calls run up to two attempts. Each of these calls HandleResponse, which decides whether
 * to retry, reauthenticate or throw, and then runs ProcessHeaders. ProcessHeaders compares the
 * settings versions in the response headers with Status, refetches whichever settings changed,
 * raises SettingsChanged and persists Status. Account (session and auth tokens), the cache, Status
 * and the static hooks are shared by all of these paths.
 */
using Fasterflect;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using RestSharp.Extensions;
using MelraRia.ClientLib.Extensions;
using MelraRia.ClientLib.Models;
using MelraRia.ClientLib.Utilities;
using ZendaVo.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Services;
using ServiceMq;
using ServiceStack;
using ServiceStack.Text;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Caching;
using System.Threading;
using System.Threading.Tasks;
using Ping = ZendaVo.Messaging.API.ServiceModel.Services.Ping;
using PingResponse = ZendaVo.Messaging.API.ServiceModel.Services.PingResponse;
using GetServiceSettings = ZendaVo.Messaging.API.ServiceModel.Services.GetServiceSettings;

namespace MelraRia.ClientLib
{
    public partial class ZendaVoClient : RestClient
    {
        #region PrivateMembersAndConstructor

        /// <summary>
        /// Sent as the x-sm-client-name header on every request built by CreateRequest, and exposed
        /// as ClientName.
        /// </summary>
        private readonly string appName;

        /// <summary>
        /// Sent as the x-sm-client-version header on every request built by CreateRequest.
        /// </summary>
        private readonly string appVersion;
        /// <summary>
        /// May be null. The cache checks then treat every call as bypassing the cache, and
        /// LookInCache and StoreInCache do nothing.
        /// </summary>
        private ClientCache cache;

        /// <summary>
        /// function to be executed before any request
        /// </summary>
        public Func<ZendaVoClient, ZendaVoClientBeforeExecuteEventArgs, Task> BeforeExecute;

        /// <summary>
        /// function to be executed when an API call fails
        /// </summary>
        public Func<ZendaVoClient, ZendaVoClientErrorEventArgs, Task> ExecuteError;

        /// <summary>
        /// function to be executed when an API call completes
        /// </summary>
        public static Func<ZendaVoClient, AfterExecuteEventArgs, Task> AfterExecuteStatic;
        private TaskCompletionSource<TimeoutEventArgs> connectionTimeoutCompletionSource;

        /// <summary>
        /// event raised if connection timeout
        /// it is the user responsibility to resubscribe after event is raised
        /// </summary>
        public event EventHandler<TimeoutEventArgs> ConnectionTimeout;

        /// <summary>
        /// function to be executed when an API call fails
        /// </summary>
        public static event EventHandler<StaticZendaVoClientErrorEventArgs> ExecuteErrorStatic;
        private static string cacheRootPath;
        public string ClientName => appName;            
        /// <summary>
        /// Awaited by ProcessHeaders after Status has taken the new versions and before
        /// SettingsChanged is raised; its result is discarded.
        /// </summary>
        public static Func<ZendaVoClient, Task<object>> AdditionalUpdateSettingsAction { get; set; }

        /// <summary>
        /// Last settings and user-settings versions seen in response headers. It is seeded from the
        /// cache by the constructor and replaced by ProcessHeaders.
        /// </summary>
        public ZendaVoClientStatus Status { get; private set; }

        /// <summary>
        /// event raised if settings change (either service or user settings)
        /// </summary>
        public event EventHandler<SessionSettingsChangedEventArgs> SettingsChanged;

        public static string LocalCacheRootPath { get; set; }

        public static string RoamingCacheRootPath { get; set; }

        /// <summary>
        /// Server build string from the first ping that returned one; null means IsVersionSupported
        /// must ping again.
        /// </summary>
        private string PortalBuild = null;
        
        public async Task<GetServicePublicSettingsResponse> GetPublicSettings(string servicesURL, string clientName, string clientVersion)
        {
            // Not marked to bypass the cache, so a cached public-settings reply can be returned
            // without a network call; a null result yields null.
            var resp = await ExecuteTaskAsync(new GetServicePublicSettings(), Method.GET, CancellationToken.None);
            return resp?.Response;
        }

        /// <summary>
        /// Blocks the caller until the ping finishes; bypassCache keeps a cached reply from hiding
        /// the server's current build.
        /// </summary>
        public PingResponse Ping() => Extensions.TaskExtensions.Sync(() => ExecuteTaskAsync(new Ping(), Method.GET, CancellationToken.None, bypassCache: true)).Response;
        public async Task<PingResponse> PingAsync() => (await ExecuteTaskAsync(new Ping(), Method.GET, CancellationToken.None, bypassCache: true))?.Response;

        /// <summary>
        /// Builds a separate RestClient on the URL's scheme, host and port, so the resource need
        /// not live under this client's BaseUrl. Any status other than 200 gives null, and so does
        /// a null or empty url.
        /// </summary>
        public static async Task<byte[]> GetResourceAsync(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;

            var uri = new Uri(url);
            var restClient = new RestClient(uri.GetLeftPart(UriPartial.Authority));
            var r = await restClient.ExecuteGetTaskAsync(new RestRequest(uri.PathAndQuery));
            if (r.StatusCode != HttpStatusCode.OK)
                return null;

            return r.RawBytes;
        }

        public static int CompareVersion(string build, Version baseVersion)
        {
            var buildVersion = new Version(build);
            // A build string with fewer than four parts has -1 in its missing parts, so "2.5" ranks
            // below a base of 2.5.0.0 but above 2.4.0.0.
            var baseInts = new[] { baseVersion.Major, baseVersion.Minor, baseVersion.Build, baseVersion.Revision };
            var buildInts = new[] { buildVersion.Major, buildVersion.Minor, buildVersion.Build, buildVersion.Revision };
            for (var i = 0; i < buildInts.Length; i++)
            {
                if (buildInts[i] > baseInts[i])
                    return 1;
                if (buildInts[i] < baseInts[i])
                    return -1;
            }
            return 0;
        }
        readonly ConcurrentDictionary<string, Task<object>> activeTasks = new ConcurrentDictionary<string, Task<object>>();


        /// <summary>
        /// Backing field for ActivationSettings, filled on the first read.
        /// </summary>
        private MelraRia.ClientLib.Models.ActivationSettings activationSettings;

        /// <summary>
        /// A null baseUri returns at once, leaving Account, the names, Status, CacheableErrors and
        /// cache unset; the static constructor builds Dummy this way.
        /// </summary>
        public ZendaVoClient(Uri baseUri, IAccountBinding account, string appName, string appVersion, ClientCache cache): base(baseUri)
        {
            if (baseUri == null)
            {
                return;
            }

            Account = account;

            this.appName = appName;
            this.appVersion = appVersion;
            // Default versions, kept when there is no cache or the cache holds no stored Status.
            Status = new ZendaVoClientStatus("", 0, 0);

            // Starts empty, so no error reply is cached until the caller adds error codes to this
            // set.
            CacheableErrors = new HashSet<string>();

            // RestSharp reads this value in milliseconds, so reads and writes may take up to 15
            // seconds.
            ReadWriteTimeout = 15000;
            this.cache = cache;
            if (cache != null)
            {
                // Restoring the last known versions lets the first response after a restart be
                // compared with them instead of with zero, so unchanged settings are not fetched
                // again.
                Status = this.LookInCache<ZendaVoClientStatus>(new InternalCacheKey<ZendaVoClientStatus>("Status"));
                if (Status == null)
                    Status = new ZendaVoClientStatus("", 0, 0);
            }
        }

        /// <summary>
        /// Verifies minimum supported version contacting server /ping resource
        /// </summary>
        public async Task<bool> IsVersionSupported(int major, int minor, int build, int revision)
        {
            // Pings at most once while a build is known; a ping that returns no build leaves
            // PortalBuild null, so the next call pings again.
            if (PortalBuild == null)
            {
                var ping = await PingAsync();
                logger.Info($" - PING: {ping?.Build}");
                PortalBuild = ping?.Build;
            }
            if (string.IsNullOrEmpty(PortalBuild) || CompareVersion(PortalBuild, new System.Version(major, minor, build, revision)) < 0)
            {
                logger.Info($"Minimum version requirement not met. \nSupported: {major}.{minor}.{build}.{revision}.\nServer: {PortalBuild}");
                return false;
            }
            return true;
        }

        #endregion PrivateMembersAndConstructor

        static ILogger logger;

        static ZendaVoClient()
        {
            cacheRootPath = null;
            logger = LogManager.GetCurrentClassLogger();
            // Built with a null base URI, so the instance constructor returns before setting any
            // instance state.
            Dummy = new ZendaVoClient(null, null, null, null, null);
        }



        public IAccountBinding Account { get; private set; }

        #region * Authentication

        /// <summary>
        /// Without a session token the stored auth token is cleared and false returned; otherwise a
        /// new auth token is fetched, bypassing the cache.
        /// </summary>
        public async Task<bool> GetAuthToken(CancellationToken token)
        {
            if (SessionToken == null)
            {
                Account.AuthToken = null;
                return false;
            }
            var getAuthTokenResponse = await ExecuteTaskAsync(new GetNewAuthenticationToken(), Method.GET, token, bypassCache: true);
            Account.AuthToken = getAuthTokenResponse?.Response.AuthenticationToken;
            return Account.AuthToken != null;
        }

        /// <summary>
        /// Exchanges the stored auth token for a new session token and returns true only if a
        /// non-empty one results. Cancellation is rethrown; any other failure clears both tokens,
        /// so the user must log in again.
        /// </summary>
        public async Task<bool> ReAuthenticate(CancellationToken token)
        {
            if (Account.AuthToken == null)
                return false;
            try
            {
                // Cleared first so a failed attempt leaves no stale session and the return value
                // reflects only the new token.
                Account.SessionToken = null;
                var authResponse = await ExecuteAuthenticateTaskAsync(
                    new Authenticate { AuthenticationToken = Account.AuthToken, Cookieless = true },
                    Method.POST, token, bypassCache: false, cacheResult: true, skipBeforeAndErrorHandlers: true);
                // Set here as well because a reply taken from the cache skips the callback that
                // normally stores the session token.
                Account.SessionToken = authResponse?.Response?.SessionToken;
            }
            catch (ZendaVoServicesException ex)
            {
                logger.Info(ex, "Can't reauthenticate with AuthToken. User needs to log in.");
                Account.AuthToken = null;
                Account.SessionToken = null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Can't authenticate due to unexpected error. Trying log in.");
                Account.AuthToken = null;
                Account.SessionToken = null;
            }
            return !string.IsNullOrEmpty(SessionToken);
        }

        /// <summary>
        /// Sent as POST with the default cache handling; success means the reply carried a
        /// non-empty session token.
        /// </summary>
        public async Task<bool> Login(string user, string password, CancellationToken token)
        {
            var auth = new Login { Username = user, Password = password };
            var result = await ExecuteTaskAsync(auth, Method.POST, token);
            Account.SessionToken = result?.Response?.SessionToken;
            return !string.IsNullOrEmpty(SessionToken);
        }

        #endregion

        #region * Client Api Methods

        /// <summary>
        /// When set, its value is added as the x-sm-outlook-session header to every request built
        /// by CreateRequest.
        /// </summary>
        public static Func<string> GetOutlookSessionFunc { get; set; }

        public string SessionToken => Account.SessionToken;

        /// <summary>
        /// The session header name here must match the one the raw and upload paths overwrite
        /// before each attempt.
        /// </summary>
        public IRestRequest CreateRequest(Uri resourceUri, Method method)
        {
            var request = new RestRequest(resourceUri, method);
            request.AddHeader("X-sm-session-token", SessionToken);
            request.AddHeader("x-sm-client-name", appName);
            request.AddHeader("x-sm-client-version", appVersion);

            if (GetOutlookSessionFunc != null)
            {
                request.AddHeader("x-sm-outlook-session", GetOutlookSessionFunc());
            }

            return request;
        }

        private string GetSessionTokenFromRequest(IRestRequest request)
        {
            return request.Parameters.FirstOrDefault(p => p.Name == "X-sm-session-token")?.Value as string;
        }

        /// <summary>
        /// Blocks the calling thread until the GET finishes; the cache may answer it.
        /// </summary>
        protected TResponse Get<TResponse>(IReturn<TResponse> dto) where TResponse : class, new()
        {
            return Extensions.TaskExtensions.Sync(() => ExecuteTaskAsync(dto, Method.GET, CancellationToken.None)).Response;
        }

        /// <summary>
        /// Blocks until the PUT finishes; the token comes from a source this method never cancels.
        /// </summary>
        public TResponse Put<TResponse>(IReturn<TResponse> dto) where TResponse : class, new()
        {
            var cts = new CancellationTokenSource();
            return Extensions.TaskExtensions.Sync(() =>
                ExecuteTaskAsync(dto, Method.PUT, cts.Token)).Response;
        }

        /// <summary>
        /// Error codes listed here make an error reply cacheable. CacheAnswer stores the reply and
        /// throws, and later reads from the cache rethrow it. Cached errors with codes not listed
        /// are ignored and the request is sent again.
        /// </summary>
        public ISet<string> CacheableErrors { get; private set; }
        public static ZendaVoClient Dummy { get; private set; }

        /// <summary>
        /// Compares the settings versions in the response headers with Status and refetches only
        /// what changed. A -1 in either version means the headers lacked them, and the check is
        /// skipped.
        /// </summary>
        private async Task ProcessHeaders<TRequest>(IRestResponse response, bool throwOnSettingsChange, CancellationToken token)
        {
            var requestType = typeof(TRequest);
            var newStatus = ZendaVoClientStatus.FromHeaders(response.Headers);
            if(newStatus.SettingsVersion == -1 || newStatus.UserSettingsVersion == -1)
            { 
                logger.Info("Didn't get settings version this time. Skipping version check.");
                return;
            }

            // The type argument is the response type. On a settings reply the new versions are
            // simply adopted, since comparing and refetching there would request the same settings
            // again.
            if (requestType == typeof(GetServiceSettingsResponse)
                || requestType == typeof(GetUserSettingsResponse) 
                || requestType == typeof(GetServicePublicSettingsResponse))
            {
                Status = newStatus;
                return;
            }

            // A login reply's session token is taken from the body before any settings fetch, so
            // those fetches carry the new session.
            if(requestType == typeof(LoginResponse))
            {
                var data = response.GetData<LoginResponse>();
                Account.SessionToken = data.SessionToken;
            }
            ZendaVoClientResult<GetServiceSettingsResponse> gss = null;
            ZendaVoClientResult<GetUserSettingsResponse> gus = null;
            // Captured before the awaits; Status is not changed until the fetches below have
            // succeeded.
            var oldStatus = Status;

            try
            {
                // Example: stored versions 4/7 and header versions 5/7 refetch only service
                // settings, so the event carries null user settings.
                if (oldStatus.SettingsVersion != newStatus.SettingsVersion)
                {
                    logger.Info($"Requesting new ServiceSettings. Old version: {Status.SettingsVersion}, new version: {newStatus.SettingsVersion}.");
                    gss = await ExecuteTaskAsync(new GetServiceSettings(), Method.GET, token, bypassCache: true, skipBeforeAndErrorHandlers: true);
                }
                if (oldStatus.UserSettingsVersion != newStatus.UserSettingsVersion)
                {
                    logger.Info($"Requesting new UserSettings. Old version: {Status.UserSettingsVersion}, new version: {newStatus.UserSettingsVersion}.");
                    gus = await ExecuteTaskAsync(new GetUserSettings(), Method.GET, token, bypassCache: true, skipBeforeAndErrorHandlers: true);
                }
            }
            catch (ZendaVoServicesException sme)
            {
                // Code 811 (session expired, per the comment in HandleResponse) ends the check
                // quietly with Status unchanged, so a later response triggers the refetch again.
                if (sme.Response.ErrorCode == "811")
                {
                    return;
                }
                else throw;
            }

            // Status is assigned before the action and the event so their handlers see the new
            // versions; it is persisted last.
            if (gss != null || gus != null)
            {
                Status = newStatus;
                if (AdditionalUpdateSettingsAction != null)
                    await AdditionalUpdateSettingsAction(this);

                SettingsChanged.RaiseEvent(this, new SessionSettingsChangedEventArgs(gss?.Response, gus?.Response));
                this.StoreInCache(new InternalCacheKey<ZendaVoClientStatus>("Status"), Status);
            }
        }

        /// <summary>
        /// Resolves in order: the in-memory field, the cached copy, then a new instance. A new
        /// instance is not stored until SaveActivationSettings is called.
        /// </summary>
        public MelraRia.ClientLib.Models.ActivationSettings ActivationSettings
        {
            get
            {
                if (activationSettings != null)
                    return activationSettings;

                activationSettings = this.LookInCache<MelraRia.ClientLib.Models.ActivationSettings>(new InternalCacheKey<MelraRia.ClientLib.Models.ActivationSettings>("ActivationSettings"))
                    ?? new MelraRia.ClientLib.Models.ActivationSettings();

                return activationSettings;
            }
        }

        /// <summary>
        /// Stores the current field, including any changes made through the object the getter
        /// returned.
        /// </summary>
        public void SaveActivationSettings()
        {
            this.StoreInCache(new InternalCacheKey<MelraRia.ClientLib.Models.ActivationSettings>("ActivationSettings"), this.activationSettings);
        }

        public void RemoveFromCache<TResponse>(IReturn<TResponse> getMessage)
        {
            cache.Remove(getMessage);
        }

        #endregion

        #region * Helper methods

        /// <summary>
        /// Request object used only as a cache key for local values: Name separates entries such as
        /// "Status" and "ActivationSettings", and T ties each key to its stored type.
        /// </summary>
        [CacheSettings]
        class InternalCacheKey<T> : IReturn<T>
        {
            public InternalCacheKey()
            {
            }

            public InternalCacheKey(string name)
            {
                Name = name;
            }

            public string Name { get; set; }
        }

        /// <summary>
        /// Returns default(T), which is null for reference types, when there is no cache or no
        /// entry.
        /// </summary>
        public T LookInCache<T>(IReturn<T> requestDto)
        {
            T value = default(T);
            cache?.TryGet<T>(requestDto, out value);
            return value;
        }

        public void StoreInCache<T>(IReturn<T> requestDto, T responseObj)
        {
            cache?.Insert(requestDto, responseObj);
        }

        #endregion

        #region New Code
        #region Execute
        
        /// <summary>
        /// Keeps the cache enabled and leaves every other option at its default.
        /// </summary>
        public Task<ZendaVoClientResult<T>> ExecuteTaskAsync<T>(IReturn<T> requestDto, Method method, CancellationToken token = default, IEnumerable<Tuple<string,string>> headers = null)
            where T : class, new()
        {
            return ExecuteTaskAsync(requestDto, method, token, false, headers);
        }

        /// <summary>
        /// Derives the HTTP method from the request type's route attribute instead of taking it
        /// from the caller.
        /// </summary>
        public Task<ZendaVoClientResult<T>> ExecuteTaskAsync<T>(IReturn<T> requestDto, CancellationToken token = default,
            IEnumerable<Tuple<string, string>> headers = null)
            where T : class, new()
        {
            return ExecuteTaskAsync(requestDto, token, false, headers);
        }

        public async Task<ZendaVoClientResult<T>> ExecuteTaskAsync<T>(IReturn<T> requestDto,
            CancellationToken token, bool bypassCache, IEnumerable<Tuple<string, string>> headers = null,
            bool cacheResult = true, bool returnCachedOnFail = false, bool ignoreApiErrors = false, bool throwAllErrors = false, bool skipBeforeAndErrorHandlers = false)
            where T : class, new()
        {
            var method = GetMethod(requestDto);
            return await ExecuteTaskAsync(requestDto, method, token, bypassCache, headers, cacheResult, returnCachedOnFail, ignoreApiErrors, throwAllErrors, skipBeforeAndErrorHandlers);
        }

        /// <summary>
        /// Takes the first comma-separated verb of the first RouteAttribute and parses it as a
        /// RestSharp Method. Example: Verbs "POST,PUT" gives POST. Missing verbs or a name that
        /// fails the case-sensitive parse give GET, and a type without a RouteAttribute makes First
        /// throw.
        /// </summary>
        private static Method GetMethod<T>(IReturn<T> requestDto) =>
            (requestDto.GetType().Attributes(typeof(RouteAttribute)).First() as RouteAttribute).Verbs?.Split(',')?.FirstOrDefault() is string methodStr
            && System.Enum.TryParse(methodStr, out Method method) ? method : Method.GET;

        public async Task<ZendaVoClientResult<T>> ExecuteTaskAsync<T>(IReturn<T> requestDto, Method method,
            CancellationToken token, bool bypassCache, IEnumerable<Tuple<string, string>> headers = null,
            bool cacheResult = true, bool returnCachedOnFail = false, bool ignoreApiErrors = false, bool throwAllErrors = false, bool skipBeforeAndErrorHandlers = false)
            where T : class, new()
        {
            // Run before the cache lookup and the request, so a base URL changed on the account
            // applies to this call.
            VerifyBaseUrl();

            var fromCache = TryCache(requestDto, ref bypassCache);
            if (fromCache != null)
                return fromCache;

            // The callback copies the session token from a login reply, then calls
            // AfterExecuteStatic. Its returned Task is not awaited, so only exceptions thrown
            // before it returns are caught and logged.
            return await RunTask(requestDto, method, token, headers, cacheResult, returnCachedOnFail, ignoreApiErrors, throwAllErrors, skipBeforeAndErrorHandlers,
                data =>
                {
                    if (data is LoginResponse)
                    {
                        Account.SessionToken = (data as LoginResponse)?.SessionToken;
                    }

                    try
                    {
                        AfterExecuteStatic?.Invoke(this, new AfterExecuteEventArgs(requestDto, data));
                    }
                    catch(Exception ex)
                    {
                        logger.Info(ex, "AfterExecuteStatic failed.");
                    }
                    return;
                });
        }

        /// <summary>
        /// Same cache-then-run path as the typed call, but the callback only stores the session
        /// token and AfterExecuteStatic is not invoked.
        /// </summary>
        private async Task<ZendaVoClientResult<AuthenticateResponse>> ExecuteAuthenticateTaskAsync(IReturn<AuthenticateResponse> requestDto,
            Method method, CancellationToken token, bool bypassCache, IEnumerable<Tuple<string, string>> headers = null,
            bool cacheResult = true, bool returnCachedOnFail = false, bool ignoreApiErrors = false, bool throwAllErrors = false, bool skipBeforeAndErrorHandlers = false)
        {
            VerifyBaseUrl();

            var fromCache = TryCache(requestDto, ref bypassCache);
            if (fromCache != null)
                return fromCache;

            return await RunTask(requestDto, method, token, headers, cacheResult, returnCachedOnFail, ignoreApiErrors, throwAllErrors, skipBeforeAndErrorHandlers,
                data =>
                {
                    Account.SessionToken = data.SessionToken;
                    return;
                });
        }

        /// <summary>
        /// Switches BaseUrl when the account holds a non-empty URL whose text differs from
        /// BaseUrl's AbsoluteUri. A URL without a trailing slash never matches that text, so
        /// BaseUrl is rebuilt on every call.
        /// </summary>
        private void VerifyBaseUrl()
        {
            if (Account?.BaseUrl != BaseUrl?.AbsoluteUri && !string.IsNullOrEmpty(Account?.BaseUrl))
                BaseUrl = new Uri(Account.BaseUrl);
        }

        /// <summary>
        /// Returns the cached value wrapped as a cache hit, or null to send a real request. A
        /// cached value whose status makes ThrowIfErrors raise a service exception is rethrown if
        /// its code is cacheable, and otherwise ignored. With no cache, bypassCache is forced to
        /// true.
        /// </summary>
        private ZendaVoClientResult<T> TryCache<T>(IReturn<T> requestDto, ref bool bypassCache)
        {
            //check if key in cache
            if (cache == null)
                bypassCache = true; 
            T value;
            if (!bypassCache)
                if (cache.TryGet(requestDto, out value))
                {
                    try
                    {
                        ZendaVoRestClient.ThrowIfErrors(value.GetResponseStatus(), value);
                        return new ZendaVoClientResult<T>(value, true);
                    }
                    catch (ZendaVoServicesException sme)
                    {
                        if (CacheableErrors.Contains(sme.Response?.ErrorCode))
                            throw;
                    }
                }
            return null;

        }

        private ZendaVoClientErrorEventArgs CheckForErrors<T>(IRestResponse response, string sessionToken, string resource)
        {
            var errResponse = TryGetResponse<T>(response);
            if (errResponse == null)
                return null;

            var errorCode = 0;
            var status = errResponse.ResponseStatus;
            if (status != null
                && (!string.IsNullOrEmpty(status.ErrorCode) || status.Errors != null && status.Errors.Count > 0)
                && int.TryParse(status.ErrorCode ?? "", out errorCode))
            {
                return new ZendaVoClientErrorEventArgs
                {
                    RetryImmediately = false,
                    ErrorCode = errorCode,
                    SessionToken = sessionToken,
                    Resource = resource,
                    Message = status.Message
                };
            }
            return null;
        }

        /// <summary>
        /// Synchronous path: the same cache rules as TryCache, then up to two attempts, and finally
        /// caching and return of the last reply, which is marked as not from the cache.
        /// </summary>
        public ZendaVoClientResult<T> ExecuteTask<T>(IReturn<T> requestDto, Method method, bool bypassCache, IEnumerable<Tuple<string, string>> headers = null,
            bool cacheResult = true, bool returnCachedOnFail = false, bool ignoreApiErrors = false)
        {
            T value = default(T);
            if (cache == null)
                bypassCache = true;

            if (!bypassCache && cache.TryGet(requestDto, out value))
            {
                try
                {
                    ZendaVoRestClient.ThrowIfErrors(value.GetResponseStatus(), value);
                    return new ZendaVoClientResult<T>(value, true);
                }
                catch (ZendaVoServicesException sme)
                {
                    if (CacheableErrors.Contains(sme.Response?.ErrorCode))
                        throw;
                }
            }

            var cacheableError = false;
            IRestResponse response = null;
            ServiceStack.ResponseStatus status = null;
            T data = default(T);
            // At most two attempts. Only the first may reset an expired session, which leaves one
            // retry with the new token.
            for (var i = 0; i < 2; i++)
            {
                // Rebuilt on each attempt so the retry carries the session token set during
                // re-authentication.
                var request = ToRequest(requestDto, method);
                if (headers == null)
                    headers = new List<Tuple<string, string>>();
                foreach (var header in headers)
                    request.AddHeader(header.Item1, header.Item2);

                logger.Info("Calling {0}{1}  [{2}]", BaseUrl.ToString(), request.Resource, requestDto.GetType().Name);
                response = Execute(request);
                // On a transport failure with returnCachedOnFail, a valid cached copy is returned
                // instead of the failed reply.
                if (response.ErrorException != null && returnCachedOnFail && cache.TryGet(requestDto, out value))
                {
                    try
                    {
                        ZendaVoRestClient.ThrowIfErrors(value.GetResponseStatus(), value);
                        return new ZendaVoClientResult<T>(value, true);
                    }
                    catch (ZendaVoServicesException sme)
                    {
                        if (CacheableErrors.Contains(sme.Response?.ErrorCode))
                            throw;
                    }
                }
                // Any transport outcome other than Completed becomes a client exception carrying
                // the RestSharp status and the HTTP status code.
                if (response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                    throw new ZendaVoClientException(response.ResponseStatus, response.StatusCode, this, null);

                data = response.GetData<T>();
                // Limits the re-authentication and settings refetches started by HandleResponse to
                // 60 seconds.
                var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                try
                {
                    // HandleResponse returns true when no further attempt is needed. The API errors it
                    // throws go to the caller; other exceptions are logged here, and the loop moves on
                    // to the cacheable-error check.
                    if (HandleResponse<T>(response, i < 1, cts.Token, ignoreApiErrors).GetAwaiter().GetResult())
                        break;
                }
                catch (Exception ex) when (!(ex is ZendaVoServicesException))
                {
                    logger.Error(ex);
                }

                // Reached when another attempt is wanted or HandleResponse failed; a cacheable
                // error code ends the loop so it can be cached and thrown.
                status = data != null ? data.GetResponseStatus() : null;
                if (status != null && !string.IsNullOrEmpty(status.ErrorCode) && CacheableErrors.Contains(status.ErrorCode))
                {
                    cacheableError = true;
                    logger.Info("Error code {0} returned. Caching result.", status.ErrorCode);
                    break;
                }
            }

            CacheAnswer(requestDto, data, status, cacheableError, cacheResult);

            return new ZendaVoClientResult<T>(data, false);
        }

        /// <summary>
        /// Caches data that has no error code, or whose error is cacheable, and then throws for the
        /// cacheable case. Example: with the reply's code listed in CacheableErrors, the reply is
        /// stored and thrown. The next identical request is rethrown by TryCache without a network
        /// call.
        /// </summary>
        private void CacheAnswer<T>(IReturn<T> requestDto, T data, ServiceStack.ResponseStatus status, bool cacheableError, bool cacheResult)
        {
            if (data != null && cacheResult && cache != null
                && (cacheableError || string.IsNullOrEmpty(status?.ErrorCode)))
                cache.Insert(requestDto, data);

            if (cacheableError)
                ZendaVoRestClient.ThrowIfErrors(status, data);
        }

        /// <summary>
        /// Returns true when the caller should stop and false when it should make another attempt.
        /// The order of the branches matters: throwAllErrors is checked first, then the session
        /// codes, then the cacheable codes, then the remaining errors.
        /// </summary>
        private async Task<bool> HandleResponse<T>(IRestResponse response, bool resetSession, 
            CancellationToken token, bool ignoreExpectedErrors = false, bool throwAllErrors = false)
        {
            if (response == null)
                return true;

            var errResponse = TryGetResponse<T>(response);
            if (errResponse?.ResponseStatus?.ErrorCode != null)
                logger.Error($"API Error ({errResponse.ResponseStatus?.ErrorCode}):\r\n{response.Content}\r\n");

            // No error status means success: apply the header versions and stop.
            if (errResponse == null)
            {
                await ProcessHeaders<T>(response, false, token);
                return true;
            }

            if (errResponse?.ResponseStatus != null && throwAllErrors)
            {
                logger.Error($"API Error\r\nHeaders:\r\n{HeadersToString(response.Headers)}");
                ZendaVoRestClient.ThrowIfErrors(errResponse.ResponseStatus, errResponse, response);
            }
            else if (errResponse.ResponseStatus?.ErrorCode == "811" && resetSession)
            {
                //811 - session expired -  need to re-authenticate again
                Account.SessionToken = null;
                // Reauthenticates here only when an auth token exists and no BeforeExecute handler
                // is set.
                if (!string.IsNullOrEmpty(Account.AuthToken) && BeforeExecute == null)
                {
                    await ReAuthenticate(token);
                }
                // Without a new session the 811 error is thrown; with one, false asks the caller
                // to retry.
                if (string.IsNullOrEmpty(SessionToken))
                {
                    ZendaVoRestClient.ThrowIfErrors(errResponse.ResponseStatus, errResponse, response);
                }
                return false;                
            }
            else if (errResponse.ResponseStatus?.ErrorCode == "800" && !response.Request.Resource.Equals("/authenticate") && BeforeExecute == null)
            {
                Account.SessionToken = null;

                //reauthenticate if not trying to reauthenticate
                await ReAuthenticate(token);
                return string.IsNullOrEmpty(SessionToken);

            }
            else if (CacheableErrors.Contains(errResponse?.ResponseStatus?.ErrorCode))
            {
                return false;
            }
            else if (errResponse?.ResponseStatus != null && !ignoreExpectedErrors)
            {
                logger.Error($"API Error\r\nHeaders:\r\n{HeadersToString(response.Headers)}");
                ZendaVoRestClient.ThrowIfErrors(errResponse.ResponseStatus, errResponse, response);
            }
            else if (errResponse?.ResponseStatus != null && ignoreExpectedErrors)
            {
                logger.Error($"API Error\r\nHeaders:\r\n{HeadersToString(response.Headers)}");
            }

            await ProcessHeaders<T>(response, false, token);
            return true;
        }

        /// <summary>
        /// One "Name: Value" line per header, for the error logs.
        /// </summary>
        private string HeadersToString(IList<Parameter> headers) =>
            string.Join("\n", headers.Select(h => $"{h.Name}: {h.Value}"));

        /// <summary>
        /// Returns null when there is no error to inspect. A response type that is IZendaVoResponse
        /// is used directly, and it counts as clean when its status is null. Other types are parsed
        /// as GenericResponse, and a parse failure gives null. A parsed reply with a null status
        /// passes through HandleResponse's branches to the same end as success.
        /// </summary>
        private IZendaVoResponse TryGetResponse<T>(IRestResponse response)
        {
            //first check wether T derives from IZendaVoResponse
            var respOfT = response.GetData<T>() as IZendaVoResponse;
            if (respOfT != null && respOfT.ResponseStatus == null)
                return null;

            if (respOfT != null)
                return respOfT;

            try
            {
                return JsonConvert.DeserializeObject<GenericResponse>(response.Content);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Parallel Processing
        /// <summary>
        /// Starts every request at once and pairs each request with its response; WhenAll keeps the
        /// results in input order, so Zip matches them correctly.
        /// </summary>
        public async Task<IEnumerable<Tuple<IReturn<T>, T>>> ExecuteTasksParallelAsync<T>(IEnumerable<IReturn<T>> requestDtos, Method method, CancellationToken token) where T : class, new()
        {
            var tasks = requestDtos.Select(requestDto => ExecuteTaskAsync(requestDto, method, token));
            var responses = await Task.WhenAll(tasks);
            return requestDtos.Zip(responses, (req, resp) => Tuple.Create(req, resp.Response));
        }

        #endregion
        #region Raw Processing
        public Task<byte[]> ExecuteTaskAsyncRaw<T>(IReturn<T> requestDto) => ExecuteTaskAsyncRaw(requestDto, GetMethod(requestDto), CancellationToken.None);

        /// <summary>
        /// Skips the cache and the typed callbacks, runs up to two attempts through HandleResponse,
        /// and returns the body bytes of the last response.
        /// </summary>
        public async Task<byte[]> ExecuteTaskAsyncRaw<T>(IReturn<T> requestDto, Method method, CancellationToken token)
        {
            var request = ToRequest(requestDto, method);
            IRestResponse response = null;
            for (int i = 0; i < 2; i++)
            {
                // A retry follows a re-authentication, so it carries the new session token.
                request.Parameters.First(p => p.Name == "X-sm-session-token").Value = SessionToken;
                response = await ExecuteTaskAsync(request, token).ConfigureAwait(false);
                
                if (await HandleResponse<T>(response, i < 1, token))
                    break;
            }
            return response.RawBytes;
        }
        #endregion
        #region Stream Processing

        /// <summary>
        /// Writes the response body into outputStream through an 8192-byte buffer. The response is
        /// neither checked for API errors nor returned.
        /// </summary>
        public async Task ExecuteTaskStream<T>(IReturn<T> request, Stream outputStream, CancellationToken token)
        {
            var reqMethod = GetMethod(request);
            var restRq = ToRequest(request, reqMethod);
            restRq.ResponseWriter = (inputStream) =>
            {
                inputStream.CopyTo(outputStream, 8192);
            };

            await ExecuteTaskAsync(restRq, token);
        }

        #endregion

        #region File Upload
        
        /// <summary>
        /// Upload path: a cached value is returned as is. Otherwise up to two attempts are made,
        /// AfterExecuteStatic is awaited with its exceptions logged, and any non-null reply is
        /// cached whatever its status.
        /// </summary>
        public async Task<T> ExecuteTaskAsync<T>(IReturn<T> requestDto, Method method, CancellationToken token, Stream fileStream, string fileName)
        {
            if (cache != null && cache.TryGet<T>(requestDto, out var val))
                return val;

            var reRequest = ToRequest(requestDto, fileStream, fileName, method);
            IRestResponse response = null;

            for (int i = 0; i < 2; i++)
            {
                // A retry follows a re-authentication, so it carries the new session token.
                reRequest.Parameters.First(p => p.Name == "X-sm-session-token").Value = SessionToken;
                response = await ExecuteTaskAsync(reRequest, token).ConfigureAwait(false);
                if (await HandleResponse<T>(response, i < 1, token))
                    break;
            }

            var respData = response.GetData<T>();

            try
            {
                var taskStatic = AfterExecuteStatic?.Invoke(this, new AfterExecuteEventArgs(requestDto, respData));
                if (taskStatic != null)
                {
                    await taskStatic;
                }
            }
            catch (Exception ex)
            {
                logger.Info(ex, "AfterExecuteStatic failed.");
            }

            if (respData != null)
                cache?.Insert(requestDto, respData);

            return respData;
        }

        #endregion

        #endregion

        #region Helpers
        /// <summary>
        /// Picks the route URL matching the method, using the GET form for other methods. It
        /// attaches the file as "upload" when a file name is given and always adds the request
        /// object as the JSON body.
        /// </summary>
        IRestRequest ToRequest(IReturn requestDto, Stream fileStream, string fileName, Method method)
        {
            var url = "";
            switch (method)
            {
                case Method.GET:
                    url = requestDto.ToGetUrl();
                    break;
                case Method.POST:
                    url = requestDto.ToPostUrl();
                    break;
                case Method.PUT:
                    url = requestDto.ToPutUrl();
                    break;
                case Method.DELETE:
                    url = requestDto.ToDeleteUrl();
                    break;
                default:
                    url = requestDto.ToGetUrl();
                    break;
            }

            // Relative URI, so RestSharp resolves it against BaseUrl and CreateRequest adds the
            // session and client headers.
            var reRequest = CreateRequest(new Uri(url, UriKind.Relative), method);
            if (fileName != null)
                reRequest.AddFile("upload", fileStream.ReadAsBytes(), fileName);
            reRequest.AddJsonBody(requestDto);

            return reRequest;
        }

        /// <summary>
        /// Same request without a file attachment.
        /// </summary>
        IRestRequest ToRequest(IReturn requestDto, Method method) => ToRequest(requestDto, null, null, method);

        #endregion

        #region *Local Caching

        public static async Task<IRestResponse> Head(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;

            var uri = new Uri(url);
            var restClient = new RestClient(uri.GetLeftPart(UriPartial.Authority));
            var ret = await restClient.ExecuteTaskAsync(new RestRequest(uri.PathAndQuery) { Method = Method.HEAD }.AddHeader("Accept", "*/*"));
            if (ret.StatusCode != HttpStatusCode.OK)
                return null;

            return ret;

        }
        #endregion
    }
}
