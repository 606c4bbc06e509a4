/*
 * Keeps one Session per portal and user, and builds the ZendaVoClient each session uses.
 * GetSessionFromBinding finds a session by portal Guid and user email or creates one with a
 * per-user ClientCache and raises SessionCreated. NewClient fills the binding's base URL from
 * DirectoryClient portal information, blocks the binding when the portal is unknown, and refreshes
 * the binding on settings changes. The sessions list is shared state guarded by locking the list
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using MelraRia.ClientLib.Extensions;
using MelraRia.ClientLib.Utilities;
using ZendaVo.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using ServiceStack;

namespace MelraRia.ClientLib
{
    /// <summary>
    /// Passed to Timeout handlers; Retry starts false and a handler may set it to true.
    /// </summary>
    public class TimeoutEventArgs : EventArgs
    {
        public Boolean Retry { get; set; }

        public TimeoutEventArgs()
        {
            Retry = false;
        }
    }


    public class SessionManager
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public class SessionCreatedEventArgs : EventArgs
        {
            public Session Session { get; private set; }

            public SessionCreatedEventArgs(Session s)
            {
                Session = s;
            }
        }

        public String AppName { get; set; }

        public String AppVersion { get; set; }

        /// <summary>
        /// Added to each new client's ConnectionTimeout inside NewClient, so it must be set before
        /// clients are built; assigning it later does not reach existing clients.
        /// </summary>
        public EventHandler<TimeoutEventArgs> Timeout { get; set; }


        private readonly List<Session> sessions = new List<Session>();
        /// <summary>
        /// Creates and registers a session without looking for an existing one with the same portal
        /// and user; GetSessionFromBinding does that check before calling here.
        /// </summary>
        public Session NewSession(IAccountBinding binding, Func<Task<ZendaVoClient>> newClientTask, Func<ZendaVoClient> syncMethod, Guid activationGuid, Guid portalGuid, string email, ClientCache cache)
        {
            var s = new Session(binding, newClientTask, syncMethod, activationGuid, portalGuid, email, cache);

            lock (sessions)
            {
                sessions.Add(s);
                return s;
            }         
        }


        public IEnumerable<Session> Sessions
        {
            get
            {
                lock (sessions)
                {
                    // Returns a copy taken under the lock, so callers can enumerate it while other
                    // threads add or remove sessions.
                    return sessions.ToArray();
                }
            }
        }



        public Session GetSessionFromBinding(Func<IAccountBinding> bindingFunc)
        {
            if (bindingFunc == null)
            {
                logger.Warn("Binding is null.");
                return null;
            }

            // Lookup, creation and the SessionCreated raise all run under one lock, so two callers
            // for the same portal and user cannot create two sessions; SessionCreated handlers run
            // while the lock is held.
            lock (sessions)
            {
                var binding = bindingFunc();
                if (binding == null)
                {
                    return null;
                }

                var s = sessions.FirstOrDefault(s2 => s2.PortalGuid == binding.PortalGuid && s2.Email == binding.PortalUser);

                if (s != null)
                {
                    return s;
                }

                // For example, portal Guid G and user u@x give a cache folder named "G-u@x" under
                // LocalCacheRootPath.
                var cacheFolderName = string.Format("{0}-{1}", binding.PortalGuid, binding.PortalUser);
                var path = System.IO.Path.Combine(ZendaVoClient.LocalCacheRootPath, cacheFolderName);
                var cache = new ClientCache(path);



                // Both factories call bindingFunc again on each use, so every client is built from
                // the binding as it is at that moment; the synchronous one blocks on the
                // asynchronous one.
                s = NewSession(
                    binding, 
                    () => NewClient(bindingFunc, cache), 
                    () => NewClient(bindingFunc, cache).Result, 
                    default(System.Guid), 
                    binding.PortalGuid, 
                    binding.PortalUser, 
                    cache);

                
                SessionCreated.RaiseEvent(this, new SessionCreatedEventArgs(s));

                return s;
            }
        }

        public event EventHandler<SessionCreatedEventArgs> SessionCreated;

        private async Task<ZendaVoClient> NewClient(Func<IAccountBinding> bindingFunc, ClientCache cache)
        {
            var binding = bindingFunc();
            // Portal information is fetched only when the binding lacks it; after a failed lookup
            // the binding is committed as blocked and PublicServiceInfo stays null, so the next
            // call looks again.
            if (binding.PublicServiceInfo == null)
            {
                var publicInfo = await DirectoryClient.Instance.GetPortalInformation(binding.PortalGuid, CancellationToken.None, true);
                if (publicInfo == null || publicInfo.Item2 == null)
                {
                    logger.Info("Can't find portal {0} in CCC. Blocking portal.", binding.PortalGuid);
                    binding.IsBlocked = true;
                    binding.CommitChanges();
                }
                if (publicInfo != null && publicInfo.Item2 != null)
                {
                    // BaseUrl is replaced only when the portal information lists a messaging API
                    // URL; otherwise any existing value is kept.
                    if (publicInfo.Item2?.Urls?.ContainsKey(ServiceUrlType.MessagingApi) == true)
                    {
                        binding.BaseUrl = publicInfo.Item2.Urls[ServiceUrlType.MessagingApi];
                    }
                }
                binding.PublicServiceInfo = publicInfo == null ? null : publicInfo.Item2;
            }

            // Without a base URL the shared Dummy client is returned in place of a real one, and
            // callers must treat it as failure.
            if (string.IsNullOrEmpty(binding.BaseUrl) && string.IsNullOrEmpty(binding.BaseUrl))
            {
                logger.Info("Binding missing BaseUrl. PortalGuid: {0}, User: {1}.", binding.PortalGuid,binding.PortalUser);
                //signal failure with dummy client
                return ZendaVoClient.Dummy;
            }

            var client = new ZendaVoClient(new Uri(binding.BaseUrl), binding, AppName, AppVersion, cache);            
            client.CacheableErrors.Add(915.ToString());
            client.CacheableErrors.Add(53.ToString());
            client.ConnectionTimeout += Timeout;
            // On a settings change the portal information is fetched again; unlike the first
            // lookup, a missing messaging URL clears BaseUrl and then blocks the binding and drops
            // its session and auth tokens.
            client.SettingsChanged += async (sender, args) =>
            {
                try
                {
                    var publicInfo = await DirectoryClient.Instance.GetPortalInformation(binding.PortalGuid, CancellationToken.None, true);
                    if (publicInfo != null && publicInfo.Item2?.Urls?.ContainsKey(ServiceUrlType.MessagingApi) == true)
                    {
                        binding.BaseUrl = publicInfo.Item2.Urls[ServiceUrlType.MessagingApi];
                    }
                    else
                    {
                        binding.BaseUrl = null;
                    }
                    binding.PublicServiceInfo = publicInfo == null ? null : publicInfo.Item2;

                    // A null new setting keeps the current value.
                    binding.ServiceSettings = args.NewServiceSettings ?? binding.ServiceSettings;
                    binding.UserSettings = args.NewUserSettings ?? binding.UserSettings;
                    var ccs = new CancellationTokenSource(TimeSpan.FromSeconds(15));
                    if (binding.BaseUrl == null)
                    {
                        logger.Error(string.Format("Invalid portal. Cannot find in CCC. {0}", binding.PortalGuid));
                        binding.IsBlocked = true;
                        binding.SessionToken = null;
                        binding.AuthToken = null;
                        binding.CommitChanges();

                        return;
                    }

                    // An alias failure is only logged so the other changes still get committed,
                    // while an error anywhere else ends the handler before CommitChanges.
                    try
                    {
                        var r = await client.ExecuteTaskAsync(new GetUserAliases(), RestSharp.Method.GET, ccs.Token);
                        var emails = r?.Response?.Results.Select(a => a.EmailAddress).ToList();
                        if (emails != null)
                        {
                            binding.Aliases = emails;
                        }
                    }
                    catch (Exception x)
                    {
                        logger.Warn(x, "Can't get aliases, skipping.");
                    }

                    binding.CommitChanges();
                }
                catch (Exception x)
                {
                    logger.Error(x, "Can't update settings.");
                }
            };

            return client;
        }

        public void RemoveAll()
        {
            lock (sessions)
            {
                sessions.Clear();
            }
        }

        public void RemoveSession(IAccountBinding binding)
        {
            // The match is found in the copied Sessions snapshot and the lock is taken only for
            // the removal; a binding without a session changes nothing.
            var s = this.Sessions.FirstOrDefault(s2 => s2.PortalGuid == binding.PortalGuid && s2.Email ==binding.PortalUser);
            if (s != null)
            {
                lock (sessions)
                {
                    sessions.Remove(s);
                }
            }
        }
    }
}
