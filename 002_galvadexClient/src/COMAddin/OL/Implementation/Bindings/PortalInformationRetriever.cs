/*
 * Loads portal details from the directory service and, when a client and session are given, the
 * user and service settings, then copies them onto a PenInformation view model through the
 * add-in's runner. RetrievePortalInfo fetches in parallel, logs and rethrows load errors,
 * subscribes to the session client's SettingsChanged event, fills the view model and hooks
 * branding icon updates. It also blocks and saves a binding whose portal is suspended.
 * RetrieveRegistrationViewModel fetches directory data and branding images up front. It returns a
 * callback that fills a RegistrationViewModel later and starts RetrievePortalInfo in the
 * background without a client.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using NLog;
using RestSharp;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using ZendaVo.API.ServiceModel;
using ZendaVo.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using AddinExpress.MSO;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using MelraRia.ClientLib;
using System.Threading;

namespace galvadex.Client.COMAddin.OL.Implementation.Bindings
{
    public static class PortalInformationRetriever
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// An unparsable or missing PenGuid, including a null portalVM, makes the method return at
        /// once with nothing changed. Cancellation through token propagates from the fetches and
        /// from the check after the event subscription.
        /// </summary>
        public static async Task RetrievePortalInfo(this PenInformation portalVM, ZendaVoClient client, SecureAccountBinding binding, Session session, CancellationToken token = default(CancellationToken))
        {
            Guid pg;
            if (!Guid.TryParse(portalVM?.PenGuid, out pg))
            {
                return;
            }

            PublicGetServiceResponse portalInfo = null;
            GetUserSettingsResponse uSettings = null;
            GetServiceSettingsResponse settings = null;

            try
            {
                // The fetches run concurrently and write to the captured locals, which are read
                // only after Task.WhenAll has completed every task.
                List<Task> LoadTaskList = new List<Task>();

                LoadTaskList.Add(Task.Run(async () =>
                {
                    portalInfo = (await DirectoryClient.Instance.GetPortalInformation(pg, token, false)).Item2;
                }));

                // Without a client both settings fetches are skipped, leaving uSettings and
                // settings null; RetrieveRegistrationViewModel calls this method that way.
                if (client != null)
                {
                    LoadTaskList.Add(Task.Run(async () =>
                    {
                        if (session != null)
                        {
                            try
                            {
                                // Any failure other than cancellation is swallowed, so a missing
                                // user-settings response leaves uSettings null instead of failing
                                // the whole load.
                                uSettings = (await client.ExecuteTaskAsync(new GetUserSettings(), Method.GET, token, false, null, true, true, false, false, false)).Response;
                            }
                            catch (OperationCanceledException)
                            {
                                throw;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }));
                    LoadTaskList.Add(Task.Run(async () =>
                    {
                        if (session != null)
                        {
                            try
                            {
                                settings = (await client.ExecuteTaskAsync(new ZendaVo.Messaging.API.ServiceModel.Services.GetServiceSettings(), Method.GET, token, false, null, true, true, false, false, false)).Response;
                            }
                            catch (OperationCanceledException)
                            {
                                throw;
                            }
                            catch (Exception)
                            {
                            }

                            // Branding is created here as well as after the UI update, so it
                            // exists once service settings have been requested for a session.
                            if (binding.Branding == null)
                            {
                                binding.Branding = new PortalBrandingSet(binding.PortalGuid);
                            }
                        }
                    }));
                }

                // Task.WhenAll rethrows a cancellation from any task; the outer catch logs it and
                // rethrows it, along with any ThrowIfErrors failure.
                await Task.WhenAll(LoadTaskList);
                // Only the directory response is checked for errors, because settings failures
                // were already swallowed above.
                MelraRia.ClientLib.ZendaVoRestClient.ThrowIfErrors(portalInfo.ResponseStatus, portalInfo);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }

            // The session's client is fetched off the calling thread; with no session nothing is
            // subscribed. Every call adds one more handler to the client returned by GetClient.
            await Task.Run(async () =>
            {
                if (session == null)
                {
                    return;
                }
                var portalPrimarySession = await session.GetClient(true, false);
                portalPrimarySession.SettingsChanged += (s, e) =>
                {
                    AddinModule.CurrentInstance.Runner.Run(() =>
                    {
                        // Unlike the initial load, the three flags here are assigned directly, so
                        // a settings change can also switch them off.
                        if (e.NewServiceSettings != null || e.NewUserSettings != null)
                        {
                            if (e.NewUserSettings != null)
                            {
                                portalVM.UserSettings = e.NewUserSettings;
                                portalVM.AccountEmailAddress = e.NewUserSettings.EmailAddress;
                            }
                            if (e.NewServiceSettings != null)
                            {
                                portalInfo.ServiceName = e.NewServiceSettings.ServiceName;
                                portalVM.Settings = e.NewServiceSettings;
                                portalVM.IsFyeoEnabled = e.NewServiceSettings?.FYEO?.Enabled == true;
                                portalVM.IsConfidentialEnabled = e.NewServiceSettings?.Confidential?.Enabled == true;
                                portalVM.IsRemindersEnabled = e.NewServiceSettings?.EnableESignatureAutomaticReminders?.Enabled == true;
                                var nDaysBeforeFirstReminder = e.NewServiceSettings?.ReminderAfterNDaysESignatureReceived;
                                var nDaysBetweenReminders = e.NewServiceSettings?.ReminderEveryNDaysESignatureReceived;
                                var totalReminders = e.NewServiceSettings?.ReminderMaxNDaysESignatureReceived;
                                // The tooltip is built the same way as in the initial load below.
                                portalVM.RemindersEnabledTooltip = MelraRiaResources.Instance.GetString("*" + MelraRiaResourceKey.Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_REMINDER.ON_BODY)
                                    .Replace("{1}", (nDaysBeforeFirstReminder ?? 0).ToString())
                                    .Replace("{2}", (nDaysBetweenReminders ?? 0).ToString())
                                    .Replace("{3}", (totalReminders ?? 0).ToString());
                            }
                        }
                    });
                };
            }, token);

            // A cancelled call stops before this method assigns any view-model field, although the
            // settings handler may already be subscribed.
            token.ThrowIfCancellationRequested();

            // All view-model assignments go through the add-in runner and are awaited before
            // branding is wired.
            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                // The name and the web-app URL prefer the directory response and fall back to the
                // service settings.
                portalVM.Name = portalInfo?.ServiceName ?? settings?.ServiceName;
                portalVM.CertificationLevel = (int?) portalInfo?.ServiceStatus ?? 0;
                portalVM.Settings = settings;
                portalVM.UserSettings = uSettings;
                portalVM.AccountEmailAddress = binding.PortalUser;
                portalVM.AccountFirstName = uSettings?.FirstName;
                portalVM.AccountLastName = uSettings?.LastName;
                portalVM.ServicesUrl = portalInfo?.Urls[ServiceUrlType.Webapp] ?? settings?.WebAppLink;
                portalVM.IsDefault = binding?.IsDefault ?? false;
                portalVM.IsBasic = false;
                portalVM.CertificationLevel = 10;
                portalVM.IsSso = portalInfo.SSOEnabled;
                portalVM.UserLevel = uSettings?.UserGroup?.Name;
                // These flags are only ever set to true here, so a view model that already had one
                // on keeps it when the settings report it off.
                if (settings?.FYEO?.Enabled == true)
                {
                    portalVM.IsFyeoEnabled = true;
                }
                if (settings?.Confidential?.Enabled == true)
                {
                    portalVM.IsConfidentialEnabled = true;
                }
                if (settings?.EnableESignatureAutomaticReminders?.Enabled == true)
                {
                    portalVM.IsRemindersEnabled = true;
                    var nDaysBeforeFirstReminder = settings?.ReminderAfterNDaysESignatureReceived;
                    var nDaysBetweenReminders = settings?.ReminderEveryNDaysESignatureReceived;
                    var totalReminders = settings?.ReminderMaxNDaysESignatureReceived;
                    // The localized template has {1}, {2} and {3} replaced by the days before the
                    // first reminder, the days between reminders and the maximum. For values 3, 2
                    // and 5 the placeholders become 3, 2 and 5, and a missing value becomes 0.
                    portalVM.RemindersEnabledTooltip = MelraRiaResources.Instance.GetString("*" + MelraRiaResourceKey.Pellemex.Tooltips.COMPOSE_OPTIONS.ESIGNATURE_REMINDER.ON_BODY)
                        .Replace("{1}", (nDaysBeforeFirstReminder ?? 0).ToString())
                        .Replace("{2}", (nDaysBetweenReminders ?? 0).ToString())
                        .Replace("{3}", (totalReminders ?? 0).ToString());
                }
            });

            // A missing Branding is replaced by a new PortalBrandingSet for the binding's portal.
            // Its 48- and 24-pixel entries supply the large and small icons.
            if (portalVM != null && binding != null)
            {
                if (binding.Branding == null)
                {
                    binding.Branding = new PortalBrandingSet(binding.PortalGuid);
                }
                var b48 = binding.Branding[PortalBrandingSize.Icon48];
                var b24 = binding.Branding[PortalBrandingSize.Icon24];

                // This Run is not awaited, so the status check below can run before the icons are
                // set. The Changed handlers update the icons whenever the branding images change
                // later.
                AddinModule.CurrentInstance.Runner.Run(() =>
                {
                    portalVM.Icon = b48.Image.ToImageSource();
                    portalVM.SmallIcon = b24.Image.ToImageSource();
                    b48.Changed += (sender, args) =>
                    {
                        AddinModule.CurrentInstance.Runner.Run(() =>
                        {
                            portalVM.Icon = args.Image.ToImageSource();
                        });
                    };
                    b24.Changed += (sender, args) =>
                    {
                        AddinModule.CurrentInstance.Runner.Run(() =>
                        {
                            portalVM.SmallIcon = args.Image.ToImageSource();
                        });
                    };
                });
            }
            // A suspended status (the only one ServiceStatus has is AccountSuspended) marks the binding as blocked and persists it before
            // throwing, so the block survives even though the caller only sees the exception.
            switch (portalInfo.ServiceStatus)
            {
                case ServiceStatus.AccountSuspended:
                    logger.Info($"Portal status is {portalInfo.ServiceStatus}. Cannot continue. Blocking account.");
                    await AddinModule.CurrentInstance.Runner.Run(() =>
                    {
                        binding.IsBlocked = true;
                        SecureAccountBinding.Save();
                    });
                    throw new PortalSuspendedException(portalInfo.ServiceStatus);
                // Any other status is only logged, and the method completes normally.
                default:
                    logger.Info($"Portal status is {portalInfo.ServiceStatus}.");
                    break;
            }
        }

        /// <summary>
        /// Returns a deferred initializer rather than a view model: the network work happens now,
        /// and the returned action applies the results and starts a background RetrievePortalInfo
        /// when it is invoked.
        /// </summary>
        public static async Task<Action<RegistrationViewModel>> RetrieveRegistrationViewModel(SecureAccountBinding binding, bool IsRegistration)
        {
            var state = RegistrationState.ActivateWithPassword;
            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

            PublicGetServiceResponse portalInfo = null;
            GetUserSettingsResponse uSettings = null;
            GetServiceSettingsResponse settings = null;

            List<Task> LoadTaskList = new List<Task>();

            LoadTaskList.Add(Task.Run(async () =>
            {
                portalInfo = (await DirectoryClient.Instance.GetPortalInformation(binding.PortalGuid, CancellationToken.None, false)).Item2;
            }));

            // Registered bindings supply cached service and user settings instead of fetching
            // them. Unregistered ones leave both null, so only directory data and its branding
            // links are used.
            if (binding.IsRegistered)
            {
                settings = binding.ServiceSettings;
                uSettings = binding.UserSettings;
            }

            await Task.WhenAll(LoadTaskList);

            byte[] bytes = null;
            byte[] poweredByBytes = null;
            byte[] bannerBytes = null;

            // An exception stops the remaining downloads and leaves their arrays null; the view
            // still opens with whatever was fetched.
            try
            {
                // The three calls form a size fallback: the 64-pixel link is tried first, then 48,
                // then 24, moving on whenever GetResourceAsync yields null. Each link comes from
                // the service settings when present, otherwise from the directory branding map.
                bytes = bytes ?? await ZendaVoClient.GetResourceAsync(settings?.Branding?.ImageLink64x ?? portalInfo?.Branding.TryGet("64x"))
                               ?? await ZendaVoClient.GetResourceAsync(settings?.Branding?.ImageLink48x ?? portalInfo?.Branding.TryGet("48x"))
                               ?? await ZendaVoClient.GetResourceAsync(settings?.Branding?.ImageLink24x ?? portalInfo?.Branding.TryGet("24x"));

                poweredByBytes = poweredByBytes ?? await ZendaVoClient.GetResourceAsync(settings?.Branding?.PoweredBy?.ImageLink ?? portalInfo?.Branding.TryGet("PoweredBy"));
                bannerBytes = bannerBytes ?? await ZendaVoClient.GetResourceAsync(settings?.Branding?.ImageLinkBanner ?? portalInfo?.Branding.TryGet("Banner"));
            }
            catch (Exception e)
            {
                logger.Warn(e, "Failed to get powered by logo.");
            }

            return vm =>
            {
                // PenGuid uses the hyphenated "D" format, which Guid.TryParse in
                // RetrievePortalInfo accepts.
                vm.PenInfo = new PenInformation { AccountEmailAddress = binding.PortalUser, PenGuid = binding.PortalGuid.ToString("D") };
                // With a null client only the directory lookup runs. Its failures, including a
                // suspended portal, are logged here and never reach the caller.
                Task.Run(async () =>
                {
                    try
                    {
                        await RetrievePortalInfo(vm.PenInfo, null, binding, session, CancellationToken.None);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex);
                    }
                });

                vm.EmailAddress = binding.PortalUser;
                vm.FirstName = uSettings?.FirstName ?? string.Empty;
                vm.LastName = uSettings?.LastName ?? string.Empty;
                vm.PortalName = settings?.ServiceName ?? portalInfo.ServiceName;
                // A registration always asks for e-mail and password; in every other case the
                // state is ShowRegistration.
                if (IsRegistration)
                {
                    state = RegistrationState.ActivateWithEmailPassword;
                }
                else
                {
                    if (!binding.IsActivated || binding.IsBlocked)
                    {
                        state = RegistrationState.ShowRegistration;
                    }
                    else
                    {
                        state = RegistrationState.ShowRegistration;
                    }
                }
                vm.State = state;
                vm.Icon = bytes?.ToImage()?.ToImageSource();
                // An explicit PoweredBy.Enabled in the settings decides; without one, the logo
                // shows whenever its bytes were downloaded. ShowPoweredBy stays false if the bytes
                // could not be turned into an image.
                if (settings?.Branding?.PoweredBy?.Enabled ?? (poweredByBytes != null))
                {
                    vm.PoweredByIcon = poweredByBytes?.ToImage()?.ToImageSource();
                    vm.ShowPoweredBy = vm.PoweredByIcon != null;
                }
                vm.BannerIcon = bannerBytes?.ToImage()?.ToImageSource();
            };
        }
    }
}
