/*
 * Converts legacy CConfig activations into SecureAccountBinding records. Each activation is
 * matched to an existing binding by portal guid and email. An unmatched activation with an allowed
 * or blocked status gets a new binding, and a background task adds and saves it through
 * AddinModule's Runner. A continuation re-authenticates bindings that lack an auth token, then
 * loads settings, aliases and branding for every binding and reloads the ribbon icons. A matched
 * binding only receives a missing base URL.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using galvadex.Client.COMAddin.OL.Legacy;
using DialogResult = System.Windows.Forms.DialogResult;
using torvelia.Client.ToolbarUi.Resources;
using Redemption;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;


namespace galvadex.Client.COMAddin.OL.Implementation.Accounts
{
    public static class SecureAccountBindingCActivationConversions
    {
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Upgrades Activations to bindings.
        /// </summary>
        public static void UpgradeActivationsToBindings()
        {
            var plistActivations = CConfig.activations.activationsList;
            var knownBindings = SecureAccountBinding.All;

            foreach (var activation in plistActivations)
            {
                // Guid.Parse throws for a malformed penGuid, which ends the whole loop; the email
                // test uses ==, so A@x and a@x count as different users.
                var foundBinding = knownBindings.FirstOrDefault(b =>
                    b.PortalGuid == Guid.Parse(activation.Value.penGuid)
                    && b.PortalUser == activation.Value.email);

                if (foundBinding == null)
                {
                    var newBinding = new SecureAccountBinding();
                    var act = activation.Value;

                    //Activation entryID
                    if (!String.IsNullOrEmpty(act.EntryId))
                    {
                        newBinding.OutlookAccountEntryId = act.EntryId;
                    }
                    else
                    {
                        // Without a stored entry id, the activation email is mapped to its Outlook
                        // source address, and the entry id comes from the matching Redemption
                        // account or stays null when none matches.
                        string srcemail = COlState.GetOlAccountFromEmailAddress(act.email).srcEmail;
                        using (var cc = new CComContainer())
                        {
                            var rdoAccount = GetOutlookAccount(srcemail, cc);
                            newBinding.OutlookAccountEntryId = rdoAccount?.CurrentUser?.EntryID;
                        }
                    }

                    newBinding.PortalUser = act.email;
                    newBinding.ActivationGuid = act.guid;
                    newBinding.PortalGuid = Guid.Parse(activation.Value.penGuid);
                    newBinding.BaseUrl = act.penUrl;
                    newBinding.SessionToken = act.sessionToken;
                    newBinding.AuthToken = act.authenticationKey;

                    // Only allowed and blocked activations are converted; any other status moves
                    // to the next activation without adding a binding.
                    switch (act.status)
                    {
                        case EMail2ActStatus.e2asAllowed:
                            newBinding.IsRegistered = true;
                            newBinding.IsActivated = true;
                            break;

                        case EMail2ActStatus.e2asBlocked:
                            newBinding.IsRegistered = true;
                            newBinding.IsActivated = true;
                            newBinding.IsBlocked = true;
                            break;

                        default:
                            continue;
                    }


                    if (act.emailsList != null)
                    {
                        // The primary address is dropped ignoring case, so a list of A@x and B@y
                        // for the email a@x adds only B@y.
                        newBinding.Aliases.AddRange(act.emailsList.Where(e => String.Compare(e, act.email, true) != 0));
                    }

                    // The task is not awaited, so the method returns before any binding is added.
                    // With no continuation options given, ContinueWith runs even when this task
                    // faults.
                    Task.Run(async () =>
                    {
                        await AddinModule.CurrentInstance.Runner.Run(() =>
                        {
                            SecureAccountBinding.Add(newBinding);
                            SecureAccountBinding.Save();

                            if (act.isDefault)
                                SecureAccountBinding.MakeDefault(newBinding, true);
                        });
                    }).ContinueWith(t =>
                    {
                        // Only bindings that have a session token but no auth token are
                        // re-authenticated, and these calls block the continuation's thread.
                        if (String.IsNullOrEmpty(newBinding.AuthToken) && !String.IsNullOrEmpty(newBinding.SessionToken))
                        {
                            //Some activations don't have auth tokens. Grab it here!!!
                            try
                            {
                                var client = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(newBinding).GetClient(true).GetAwaiter().GetResult();

                                //If the client is a Dummy, there was an error getting the URL of the user. Remove him.
                                if (client == MelraRia.ClientLib.ZendaVoClient.Dummy)
                                {
                                    logger.Info($"Not upgrading {act?.pen?.penName}/{act?.email} CCC returned null url.");
                                    SecureAccountBinding.Remove(newBinding);
                                    return;
                                }

                                // ReAuthenticate gets 30 seconds before its token is cancelled;
                                // any failure, cancellation included, is logged and the loading
                                // pass below still starts.
                                var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));

                                client.ReAuthenticate(cancel.Token).GetAwaiter().GetResult();
                            }
                            catch (Exception ex)
                            {
                                logger.Error(ex, "Cannot re-authenticate.");
                            }
                        }

                        // Each new binding schedules its own pass over every binding, so three
                        // upgraded activations load settings and images for all bindings three
                        // times.
                        Task.Run(async () =>
                        {
                            try
                            {
                                foreach (SecureAccountBinding b in SecureAccountBinding.All)
                                {
                                    await SecureAccountBinding.LoadSettingsAndAliases(b);
                                    await b.Branding.RetrieveAllImageAsync();
                                }

                                // An exception from any binding ends the loop and skips this
                                // reload.
                                await AddinModule.CurrentInstance.Runner.Run(AddinModule.CurrentInstance.LoadPenIconsAndActivateRibbonButtons);
                            }
                            catch (Exception ex)
                            {
                                logger.Warn(ex, "Issue loading account icons and ribbon buttons.");
                            }
                        });
                    });
                }
                else if (foundBinding.BaseUrl == null)
                {
                    // BaseUrl is null here, so the test fails only when penUrl is null too, and
                    // then nothing is saved.
                    if (foundBinding.BaseUrl != activation.Value.penUrl)
                    {
                        foundBinding.BaseUrl = activation.Value.penUrl;
                        SecureAccountBinding.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Attaches a new Redemption session to Outlook's MAPI object and returns the first account
        /// whose current user's SMTP address equals srcEmail, ignoring case under the current
        /// culture, or null; the namespace and accounts are registered with cc.
        /// </summary>
        private static RDOAccount GetOutlookAccount(string srcEmail, CComContainer cc)
        {
            var ns = cc.Add(AddinModule.CurrentInstance.outlookApp.GetNamespace("MAPI"));
            var session = RedemptionLoader.NewRdoSession();
            session.MAPIOBJECT = ((dynamic)ns).MAPIOBJECT;

            foreach (RDOAccount account in cc.AddRange<RDOAccount>(session.Accounts))
            {
                string smtpAddress = account?.CurrentUser?.SMTPAddress;
                if (smtpAddress != null && String.Compare(smtpAddress, srcEmail, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    return account;
                }
            }

            return null;
        }
    }
}
