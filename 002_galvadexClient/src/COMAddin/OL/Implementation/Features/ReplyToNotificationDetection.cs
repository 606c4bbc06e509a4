using torvelia.Client.ToolbarUi;
using NLog;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using System;
using System.Linq;
using System.Collections.Generic;
using galvadex.Client.COMAddin.OL.Implementation.AddressResolution;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Services;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    /// <summary>
    /// Reply to notification detection.
    /// Checks the message sender and the X-Secure-Message-Id header for End to End messages to see if they are
    /// reply-to-notifications. If yes, we should NOT open that message in an End-To-End fashion.
    /// </summary>
    public static class ReplyToNotificationDetection
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Test the X-Secure-Message-Id header against the Outlook sender address to see if we should give special treatment to this message during retreival.
        /// A reply-to-notification causes a MessageRetrieverException to be thrown that is then mapped to a unique error code.
        /// Messages load as normal unless they come from reply-to notification.
        /// </summary>
        /// <param name="olSender">Outlook message sender object.</param>
        /// <param name="gmr">Secure message GetMessageResponse object.</param>
        /// <param name="message">Secure message view model.</param>
        /// <param name="binding">Secure Account. For contact retrieval.</param>
        /// <exception cref="MessageRetrieverException">thrown if message is a reply-to-notification.</exception>
        internal static void TestMessage(ResolvedAddress olSender, GetMessageResponse gmr, SecureMessageViewModel message, SecureAccountBinding binding)
        {
            using (var cContainer = new CComContainer())
            {
                try
                {
                    var olMailItem = message.GetMailItem(cContainer) as Microsoft.Office.Interop.Outlook.MailItem;

                    // The header is looked up in the view model's cached X-headers first and only
                    // read from the mail item when that lookup leaves it null.
                    string xSecureMessageIdHeader = null;
                    message.XHeaders.TryGetValue("X-Secure-Message-Id", out xSecureMessageIdHeader);
                    xSecureMessageIdHeader = xSecureMessageIdHeader ?? message.GetXHeader(olMailItem, "X-Secure-Message-Id");

                    // If secure message Id header does not exist, test the sender.
                    if (string.IsNullOrEmpty(xSecureMessageIdHeader))
                    {
                        logger.Debug("X-Secure-Message-Id header not found. Testing recipients.");
                        try
                        {
                            // A failure here, including the reply-to-notification exception, is
                            // retried once below for Exchange, HTTP and IMAP accounts after the
                            // aliases are refreshed; every other account type rethrows.
                            TestSender(olSender, gmr, message, binding);
                        }
                        catch (Exception)
                        {
                            var account = COlState.GetOlAccountFromEmailAddress(message.PenInfo.AccountEmailAddress);
                            if (account != null)
                            {
                                if (account.accType == Legacy.EOlAccountType.EX || account.accType == Legacy.EOlAccountType.HTTP ||
                                    account.accType == Legacy.EOlAccountType.IMAP)
                                {
                                    // Refresh Exchange aliases just in case do to message loading faster than COlAccount.
                                    logger.Debug("Refreshing Exchange aliases.");
                                    // Stale aliases can make a genuine sender look foreign, so
                                    // they are refreshed before the second and final attempt.
                                    COlState.RefreshExchangeAliases();
                                    logger.Debug("Testing message again.");
                                    TestSender(olSender, gmr, message, binding);
                                }
                                else
                                    throw;
                            }
                            else throw;
                        }
                    }
                    else
                    {
                        logger.Debug("Found X-Secure-Message-Id header. Message is not a reply-to-notification.");
                    }
                }
                catch (MessageRetrieverException)
                {
                    // The reply-to-notification signal must reach the caller, so it is rethrown
                    // before the general handler below can swallow it.
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other failure is logged and the message loads as normal.
                    logger.Warn(ex, "TestMessage failed. Ignoring and continuing.");
                }
            }
        }

        /// <summary>
        /// Returns normally when the sender is accepted and throws MessageRetrieverException(33)
        /// when it is a reply-to-notification.
        /// </summary>
        internal static void TestSender(ResolvedAddress olSender, GetMessageResponse gmr, SecureMessageViewModel message, SecureAccountBinding binding)
        {
            // Determine if the Message has either c.Sender or any of their email aliases in the OlSenderEmail header.
            string senderEmail = null;
            var _extensions = message.Extensions;
            // A stored OlSenderEmail that equals the Outlook sender's primary address or one of
            // its aliases (case-sensitive) accepts the sender with no service call.
            if (_extensions != null &&
                    _extensions.TryGetValue("OlSenderEmail", out senderEmail) &&
                    !string.IsNullOrEmpty(senderEmail) &&
                    ( olSender.PrimarySmtpAddress == senderEmail || (olSender.Aliases?.Any(a => a == senderEmail) ?? false) )
                )
            {
                logger.Debug(string.Format("Message contains OlSenderEmail. {0} == {1}.", olSender.PrimarySmtpAddress, senderEmail));
            }
            else
            {
                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

                logger.Debug("Getting contacts from service.");
                var contacts = TaskExtensions.Sync(() => session.GetContacts(System.Threading.CancellationToken.None, false));
                // The cached contact list is tried first; only when it rejects the sender is the
                // list downloaded again, and only a second rejection throws.
                if (!IsSenderEmailAddressAllowed(olSender, gmr, binding, contacts))
                {
                    contacts = TaskExtensions.Sync(() => session.GetContacts(System.Threading.CancellationToken.None, bypassCache: true));
                    if (!IsSenderEmailAddressAllowed(olSender, gmr, binding, contacts))
                        throw new MessageRetrieverException(33);
                }
            }
        }

        /// <summary>
        /// Returns every address of the first contact whose primary address or alias matches
        /// olEmail, ignoring case, or just olEmail when no contact matches.
        /// </summary>
        private static IEnumerable<string> AllAliases(string olEmail, List<Contact> contacts)
        {
            var contact = contacts.Where(c => c.EmailAddress.Equals(olEmail, StringComparison.InvariantCultureIgnoreCase) ||
                            c.EmailAliases.Any(a => a.EmailAddress.Equals(olEmail, StringComparison.InvariantCultureIgnoreCase)))
                            .FirstOrDefault();
            if (contact == null)
                yield return olEmail;
            else
            {
                yield return contact.EmailAddress;
                foreach (var alias in contact.EmailAliases)
                    yield return alias.EmailAddress;
            }
        }

        /// <summary>
        /// True when the Outlook sender is a notification address or any of its known addresses
        /// equals the secure message's sender, ignoring case.
        /// </summary>
        private static bool IsSenderEmailAddressAllowed(ResolvedAddress olSender, GetMessageResponse gmr, SecureAccountBinding binding, List<Contact> contacts)
        {
            // Do primary and original email address exist in the notification list? If yes, the message is not a reply on a notification.
            if (binding.IsInNotificationEmailsList(olSender.PrimarySmtpAddress) || binding.IsInNotificationEmailsList(olSender.OriginalAddress))
            {
                logger.Debug("Message is not a reply to notification.\n\nMessage is from notification email address.");
                return true;
            }

            // Get all aliases for the OL email address.
            var olEmails = AllAliases(olSender.PrimarySmtpAddress, contacts).ToList();

            // Get all aliases for the OriginalAddress OL email address if different than the PrimarySmtpAddress.
            if (olSender.PrimarySmtpAddress != olSender.OriginalAddress)
                olEmails.AddRange(AllAliases(olSender.OriginalAddress, contacts));

            // Get Aliases any from Outlook's resolved sender object.
            if (olSender.Aliases?.Any() ?? false)
                olEmails.AddRange(olSender.Aliases);

            // Test if sender email is in Outlook's email address list.
            if (olEmails.Any(ea => gmr.Sender.Email.Equals(ea, StringComparison.InvariantCultureIgnoreCase)))
            {
                logger.Debug("Message is not a reply to notification.\n\nSender matches OL Sender/Alias.");
                return true;
            }

            // At this point, if the message has our expected header of X-Secure-Message-Id
            // and the From/Sender don't match anything in the notification list or Outlook's address
            // book, then we should assume this is a reply to notification and abort rendering the message,
            // providing the proper service callback for downloaded the message as native e-mail.
            if (logger.IsDebugEnabled)
            {
                logger.Debug(string.Format("Reply To notifcation detected.\n\nSender {0} does not match any of the following Outlook addresses:\n",
                        gmr.Sender.Email) + string.Join("\n", olEmails.ToArray()));
            }
            return false;
        }
    }
}
