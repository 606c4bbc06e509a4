/*
 * Finds an encrypted registration block in a mail body and turns it into a
 * RegistrationConfirmationInfo. It then confirms the matching account binding with the server and
 * pushes result pages onto a message content pane. FindRegistrationConfirmationKey takes an
 * Outlook mail item or raw text and locates the last BEGIN marker. It takes the text up to the END
 * marker, cleans and decrypts it, and hands the plain text to
 * RegistrationConfirmationInfo.FromText. ConfirmRegistration looks up the binding in
 * SecureAccountBinding.All by portal GUID and user; only if that binding is not yet activated does
 * it send the token and update the binding's flags. ShowRegistrationComplete and
 * ShowRegistrationResend only build UI pages, and the resend page sends its request only when its
 * confirm button is used.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using NLog;
using RestSharp;
using ZendaVo.Messaging.API.ServiceModel.Services;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using System.Net.Http;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System.Windows;
using Newtonsoft.Json;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using System.Windows.Threading;
using Outlook = Microsoft.Office.Interop.Outlook;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.Client.COMAddin.OL.Legacy;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Dialogs.Pages;
using torvelia.Client.ToolbarUi.Resources;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace galvadex.Client.COMAddin.OL.Implementation.Activations
{
    public static class RegistrationNotifications
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Uses the plain-text body for plain-format mail and the HTML body for every other format,
        /// so the string search below may see HTML markup.
        /// </summary>
        public static RegistrationConfirmationInfo FindRegistrationConfirmationKey(Outlook._MailItem mailItem)
        {
            string body = null;
            if (mailItem.BodyFormat == Outlook.OlBodyFormat.olFormatPlain)
            {
                body = mailItem.Body;
            }
            else
            {
                body = mailItem.HTMLBody;
            }
            return FindRegistrationConfirmationKey(body);
        }

        /// <summary>
        /// Returns null for every failure and logs the reason: no marker, no END marker, a payload
        /// that is too short, a failed decryption, or any exception. A null sSource makes Regex
        /// throw, which ends in the outer catch.
        /// </summary>
        public static RegistrationConfirmationInfo FindRegistrationConfirmationKey(string sSource)
        {
            string decryptedKeyParsed = String.Empty;
            try
            {
                Regex r;
                MatchCollection m;
                // The \\r\\n groups match a literal backslash-r-backslash-n written in the text,
                // not a line break; real line breaks and spaces are covered by \s*. Only the BEGIN
                // marker is located here.
                r = new Regex("---------------\\s*(\\\\r\\\\n)*\\s*BEGIN\\s*(\\\\r\\\\n)*\\s*GALVADEX\\s*(\\\\r\\\\n)*\\s*REG\\s*(\\\\r\\\\n)*\\s*---------------", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
                m = r.Matches(sSource);
                if (m == null || m.Count == 0)
                {
                    logger.Info("Body does not contain a registration key.");
                    return null;
                }

                // The last BEGIN marker is used, so with two blocks in one body the search below
                // starts at the second.
                int startPos = m[m.Count - 1].Index;

                // The same BEGIN marker, then the payload, then the END marker. Groups 1–4 are the
                // optional escape groups inside BEGIN, so the payload is group 5. [^.]* cannot
                // cross a period, so a payload containing '.' finds no match.
                r = new Regex("---------------\\s*(\\\\r\\\\n)*\\s*BEGIN\\s*(\\\\r\\\\n)*\\s*GALVADEX\\s*(\\\\r\\\\n)*\\s*REG\\s*(\\\\r\\\\n)*\\s*---------------([^.]*)---------------\\s*(\\\\r\\\\n)*\\s*END\\s*(\\\\r\\\\n)*\\s*GALVADEX\\s*(\\\\r\\\\n)*\\s*REG\\s*(\\\\r\\\\n)*\\s*---------------", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
                Match match = r.Match(sSource, startPos);
                if (!match.Success)
                {
                    logger.Info("Body does not contain a registration key.");
                    return null;
                }
                var groupValue = match.Groups[5].Value;
                // Strips any tags an HTML body left inside the payload; the Success check only
                // skips Replace when no tag is present.
                r = new Regex("<[^<>]*>");
                match = r.Match(groupValue);
                if (match.Success)
                {
                    groupValue = r.Replace(groupValue, "");
                }
                // Removing CR, LF and spaces joins a key that was wrapped over several lines. HTML
                // entities are decoded only after this, so whitespace that was written as an
                // entity is not removed.
                var cleaned = groupValue.Replace("\r", "").Replace("\n", "").Replace(" ", "");
                cleaned = CHttpPostRequest.HtmlDecode(cleaned);
                // Two characters or fewer counts as an empty or cut-off block; for example, a
                // payload of only tags and whitespace cleans to an empty string and stops here.
                if (cleaned.Length <= 2)
                {
                    logger.Info("Body does not contain a complete registration key.");
                    return null;
                }

                try
                {
                    var dec = CCryptoEngine.Decrypt(cleaned);
                    decryptedKeyParsed = dec;
                }
                catch (Exception ex)
                {
                    logger.Error(ex, String.Format("Found candidate key but it was invalid: {0}", cleaned));
                    return null;
                }
                // FromText returns null unless the decrypted text has exactly three
                // comma-separated parts; a bad GUID makes it throw, and the outer catch turns that
                // into null.
                return RegistrationConfirmationInfo.FromText(decryptedKeyParsed);
            }
            catch (System.Exception ex)
            {
                logger.Info(ex, "Body does not contain a registration key.");
                return null;
            }
        }
    }

    public static class SecureAccountRegistration
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Extension on the info parsed from the mail. A binding that is already activated is
        /// returned untouched without any server call, so only an unactivated match sends the PUT.
        /// </summary>
        public static async Task<SecureAccountBinding> ConfirmRegistration(this RegistrationConfirmationInfo info)
        {
            // FirstOrDefault can return null when no binding matches the portal and user. Null is
            // then returned.
            SecureAccountBinding binding = SecureAccountBinding.All.FirstOrDefault(b => b.PortalGuid == info.PortalGuid && b.PortalUser == info.PortalUser);
            if (binding != null && binding.IsActivated == false)
            {
                logger.Info("Binding isn't activated. User selected a registration confirmation email.");
                // Registration hasn't been confirmed yet, so confirm it with the token from the email.
                var client = await AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding).GetClient(true);
                var result = await client.ExecuteTaskAsync(
                    new ConfirmRegistration
                    {
                        RegistrationConfirmationToken = info.ConfirmationKey
                    }, Method.PUT, System.Threading.CancellationToken.None);

                // A non-null SessionToken is the success signal. The token is stored on the
                // binding before the auth token is requested, and the registered, activated and
                // unblocked flags are set only after that await completes, so a throwing
                // GetAuthToken leaves the binding unactivated.
                if (result.Response.SessionToken != null)
                {
                    binding.SessionToken = result.Response.SessionToken;
                    await client.GetAuthToken(System.Threading.CancellationToken.None);
                    binding.IsRegistered = true;
                    binding.IsActivated = true;
                    binding.IsBlocked = false;
                }
                else
                {
                    // Without a session token the response status goes to ThrowIfErrors; if that
                    // does not throw, the binding is returned still unactivated.
                    MelraRia.ClientLib.ZendaVoRestClient.ThrowIfErrors(result.Response.ResponseStatus, result.Response, null);
                }
            }
            return binding;

        }

        /// <summary>
        /// Does nothing for a null pane. The resource string gets the portal name as {0} and the
        /// portal user as {1}, and the result is shown as HTML.
        /// </summary>
        public static void ShowRegistrationComplete(MessageContentPaneForm contentPane, string portalName, string portalUser)
        {
            if (contentPane == null) return;
            var message = String.Format(Properties.Toolbar.COlUIHandler_ProcessSpecialActions_RegistrationCompleteMessage, portalName, portalUser);
            var page = new SimpleHtmlMessagePage();
            var vm = new SimpleHtmlPageViewModel();
            vm.Html = message;
            page.DataContext = vm;
            contentPane.Push(page);
        }

        
        public static void ShowRegistrationResend(MessageContentPaneForm contentPane, MelraRia.ClientLib.Session session, RegistrationConfirmationInfo regInfo)
        {
            var page = new MessagePage();
            var msg = new torvelia.Client.ToolbarUi.Message();
            msg.Title = MelraRiaResources.Instance["Registration.ConfirmationExpired.Title"];
            msg.Body = MelraRiaResources.Instance["Registration.ConfirmationExpired.Body"];
            msg.ConfirmButtonText = MelraRiaResources.Instance["Registration.ConfirmationExpired.ButtonText"];
            msg.ConfirmCommand = new ActionCommand(() =>
            {
                // Runs inside the command handler and blocks on .Result until the POST returns,
                // and the response is discarded. Without regInfo the session's email is sent and
                // the token is null.
                _ = session.GetClientSync().ExecuteTaskAsync(
                    new ResendRegistrationConfirmation
                    {
                        EmailAddress = regInfo?.PortalUser ?? session.Email,
                        RegistrationConfirmationToken = regInfo?.ConfirmationKey,
                    }, Method.POST, System.Threading.CancellationToken.None).Result;

                // After the request the body switches to the follow-up text and the confirm button
                // is hidden, so the resend cannot be triggered again from this page.
                msg.Body = MelraRiaResources.Instance["Registration.ConfirmationExpired.Body2"];
                msg.IsConfirmVisible = false;
            });
            // With cancel and alternate hidden, the confirm button is the page's only action.
            msg.IsCancelVisible = false;
            msg.IsAlternateVisible = false;
            page.DataContext = msg;
            contentPane.Push(page);
        }

    }


}
