/*
 * Keeps per-account state for calls to the messaging API. It hands out clients from the injected
 * factory delegates and subscribes each async client to SettingsChanged so that pushed settings
 * replace the cached copies. User settings, public settings, contacts and the authentication token
 * are fetched on first use and then reused until they are replaced, bypassed or expired. The
 * shared ClientCache is exposed through typed helpers that wrap each key, plus raw string helpers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZendaVo.Messaging.API.ServiceModel.Services;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using NLog;
using MelraRia.ClientLib.Utilities;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using Newtonsoft.Json.Linq;
using System.Runtime.Caching;
using RestSharp;
using System.Runtime.Caching.Hosting;
using Newtonsoft.Json;
using Authenticate = ZendaVo.Messaging.API.ServiceModel.Services.Authenticate;

namespace MelraRia.ClientLib
{
    public class Session
    {
        Func<Task<ZendaVoClient>> newClientFunc;
        /// <summary>
        /// Holds the running or finished contact fetch, so every caller shares one request until
        /// bypassCache starts a new one.
        /// </summary>
        Task<List<Contact>> _getContacts;

        string authenticationToken;
        /// <summary>
        /// Set locally to 14 days after the request time, matching the AuthenticationTokenMaxDays
        /// sent with the request.
        /// </summary>
        DateTime authenticationTokenExpiry;

        GetServiceSettingsResponse settings;
        GetUserSettingsResponse userSettings;
        GetServicePublicSettingsResponse publicSettings;

        [CacheSettings()]
        private class CacheWrapper<T,U> : IReturn<U>
        {
            public T Key { get; set; }

            public CacheWrapper(T key)
            {
                Key = key;
            }
        }

        ClientCache cache;

        public Guid ActivationGuid { get; private set; }
        public string Email { get; private set; }

        public Guid PortalGuid { get; private set; }
        public Guid PortalUserServiceGuid { get; set; }

        public void Store<T,U>(T key, U value)
        {
            cache.Insert(new CacheWrapper<T,U>(key), value);
        }

        /// <summary>
        /// String keys go to the cache unwrapped, so they live apart from the entries written by
        /// the typed Store.
        /// </summary>
        public void StoreString(string key, string value)
        {
            cache.Insert(key, value);
        }

        public string LoadString(string key)
        {
            // Starts as null, so the method returns whatever TryGet writes out.
            string value = null;
            cache.TryGet(key, out value);
            return value;
        }

        public bool Contains<T,U>(T key)
        {
            return cache.Contains(new CacheWrapper<T,U>(key));
        }

        public bool TryGet<T,U>(T key, out U value)
        {
            return cache.TryGet(new CacheWrapper<T,U>(key), out value);
        }

        public void Remove<T, U>(T key)
        {
            cache.Remove(new CacheWrapper<T, U>(key));
        }

        /// <summary>
        /// Neither parameter is read. Each call awaits the factory and attaches
        /// Client_SettingsChanged to the returned client, once per call.
        /// </summary>
        public async Task<ZendaVoClient> GetClient(bool allowRefreshSessionToken = true, bool canAskUserForCredentials = false)
        {
            var client = await newClientFunc();
            client.SettingsChanged += Client_SettingsChanged;

            return client;
        }

        Func<ZendaVoClient> syncMethod;

        /// <summary>
        /// Unlike GetClient, this does not attach the SettingsChanged handler.
        /// </summary>
        public ZendaVoClient GetClientSync()
        {
            return syncMethod();
        }

        /// <summary>
        /// The true flag makes any call to this method a compile error. It fills the settings field
        /// that Client_SettingsChanged also updates.
        /// </summary>
        [Obsolete("Don't use me!", true)]
        public async Task<GetServiceSettingsResponse> GetSettingsAsync(CancellationToken token)
        {
            if (settings == null)
            {
                var client = await GetClient();
                var response = await client.ExecuteTaskAsync(new GetServiceSettings(), Method.GET, token, false, null, true, true, false, false, false);
                settings = response.Response;
            }

            return settings;
        }

        public Task<List<Contact>> GetContacts(CancellationToken token, bool bypassCache)
        {
            // A new fetch starts only when none has run or the caller bypasses the cache.
            // Otherwise the stored task, which may still be running, is returned.
            if (_getContacts == null || bypassCache)
            {
                _getContacts = Task.Run(async () =>
                {
                    List<Contact> contacts = new List<Contact>();
                    var client = await GetClient();

                    // This value only lets the loop make its first pass. The first response
                    // replaces it with TotalPages, and each response also moves page to
                    // CurrentPage. If the first reply reports CurrentPage 1 of 2, the next request
                    // asks for page 2, page then becomes 3 and the loop ends.
                    int pageCount = 999;
                    for (int page = 0; page <= pageCount; page++)
                    {
                        var response = await client.ExecuteTaskAsync(new GetUserContacts()
                        { 
                            Page = page == 0 ? (int?)null : page,
                        }, Method.GET, token, bypassCache, null, true, false, false, false, false);

                        contacts.AddRange(response.Response.Results);
                        pageCount = response.Response.TotalPages;
                        page = response.Response.CurrentPage;
                    }
                     
                    return contacts;
                });
            }

            return _getContacts;
        }

        public async Task<Guid> GetNewSessionGuid(CancellationToken token)
        {
            // Guid.Parse throws if the session token is null or is not GUID text.
            var result = await Authenticate(token);
            return Guid.Parse(result);
        }

        private async Task<string> Authenticate(CancellationToken token)
        {
            var client = await GetClient();
            var result = await client.ExecuteTaskAsync(new Authenticate()
            {
                AuthenticationToken = client.Account.AuthToken,
                Cookieless = true,
            }, Method.POST, token, true, null, true, false, false, false, false);

            // A null result yields a null token, which makes GetNewSessionGuid throw.
            return result == null ? null : result.Response.SessionToken;
        }

        private async Task<string> GetAuthToken(CancellationToken token)
        {
            // Uses local time both for the expiry check and for the stored expiry.
            var now = DateTime.Now;

            if (authenticationToken == null || now > authenticationTokenExpiry)
            {
                var client = await GetClient();
                var result = await client.ExecuteTaskAsync(new GetNewAuthenticationToken()
                {
                    AuthenticationTokenMaxDays = 14
                }, Method.GET, token, true, null, true, false, false, false, false);

                authenticationToken = result.Response.AuthenticationToken;
                authenticationTokenExpiry = now.AddDays(14);
            }

            return authenticationToken;
        }

        public async Task<GetUserSettingsResponse> GetUserSettingsAsync(CancellationToken token)
        {
            // The client is fetched even when settings are already cached, so the factory runs and
            // the handler is attached on every call.
            var client = await GetClient();

            if (userSettings == null)
            {
                var response = await client.ExecuteTaskAsync(new GetUserSettings(), Method.GET, token, false, null, true, true, false, false, false);
                userSettings = response.Response;
            }

            return userSettings;
        }

        public async Task<GetServicePublicSettingsResponse> GetPublicSettings(CancellationToken token)
        {
            var client = await GetClient();

            if (publicSettings == null)
            {
                // Uses the shorter overload, unlike the other settings requests.
                var response = await client.ExecuteTaskAsync(new GetServicePublicSettings(), Method.GET, token, null);
                publicSettings = response.Response;
            }

            return publicSettings;
        }

        public Session(IAccountBinding binding, Func<Task<ZendaVoClient>> newClientFunc, Func<ZendaVoClient> syncMethod, Guid activationGuid, Guid portalGuid, string email, ClientCache cache)
        {
            this.binding = binding;
            this.newClientFunc = newClientFunc;
            this.syncMethod = syncMethod;

            ActivationGuid = activationGuid;
            PortalGuid = portalGuid;
            Email = email;

            this.cache = cache;
        }

        private void Client_SettingsChanged(object sender, SessionSettingsChangedEventArgs e)
        {
            // Null parts of the event keep the cached value, so an event carrying only user
            // settings leaves the service settings unchanged.
            if (e.NewServiceSettings != null)
                settings = e.NewServiceSettings;

            if (e.NewUserSettings != null)
                userSettings = e.NewUserSettings;
        }

        IAccountBinding binding;

        public bool IsEmailAddress(string emailAddress)
        {
            // The match with the primary address is exact and case-sensitive. Only if it fails are
            // the binding's aliases checked.
            if (emailAddress == Email)
                return true;

            return binding.Aliases.Contains(emailAddress);
        }
    }
}
