/*
 * Mirrors edits made on a secure-message view model back onto its Outlook mail item.
 * PropertyChanged picks an action by property name, then runs it on the UI thread against a mail
 * item fetched through a COM container that releases it afterwards. A subject edit is copied
 * directly. To and Cc edits work out which addresses were added and removed compared with the
 * message's stored details, then ask the message to accept them; if it refuses, both the mail item
 * and the stored lists are rolled back. A shared static flag stops a change made by this code from
 * starting another round while one is running.
 */
using System;
using torvelia.Client.ToolbarUi;
using NLog;
using System.Linq;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using System.Collections.Generic;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    public static class ExtraMailItemEvents
    {
        public static Logger logger = LogManager.GetCurrentClassLogger();

        public static void PropertyChanged(SecureMessageViewModel message, string propertyName)
        {
            try
            {
                // Null messages and messages flagged basic are left alone, so nothing is written
                // back to their mail items.
                if (message == null)
                {
                    logger.Trace("Message is null, ignoring property change.");
                    return;
                }

                if (message?.PenInfo?.IsBasic == true) // Ignore basic messages.
                {
                    logger.Trace("Ignoring property change because message is basic.");
                    return;
                }

                // Only "Subject", "To" and "Cc" produce an action. Any other property name leaves
                // it null, and the method returns without touching the mail item.
                Action<Microsoft.Office.Interop.Outlook._MailItem> action = null;
                switch (propertyName)
                {
                    case "Subject":
                        action = mail =>
                        {
                            mail.Subject = message.Subject;
                        };
                        break;
                    case "To":
                        action = mail =>
                        {
                            ToRecipientsChanged(mail, message);
                        };
                        break;
                    case "Cc":
                        action = mail =>
                        {
                            CcRecipientsChanged(mail, message);
                        };
                        break;
                }
                // blockChanges is set before the UI-thread call and cleared in finally. A property
                // change raised while the action edits the mail item therefore finds the flag set
                // and is skipped. The finally also clears the flag if the call throws.
                if (action != null && !blockChanges)
                {
                    try
                    {
                        blockChanges = true;
                        // The method waits here until the action has run on the UI thread, so the
                        // flag stays set for the whole edit.
                        AddinModule.CurrentInstance.Runner.RunAndWaitForUIThread(() =>
                        {
                            using (var cContainer = new CComContainer())
                            {
                                try
                                {
                                    // Errors from fetching or editing the mail item are logged
                                    // here, so they do not escape the UI-thread call.
                                    var mailItem = message.GetMailItem(cContainer) ;
                                    action(mailItem);
                                }
                                catch (Exception exc) { logger.Error(exc); }
                            }
                        });
                    }
                    finally
                    {
                        blockChanges = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged as a warning and swallowed, so a property change
                // never throws to its caller.
                logger.Warn(ex, "Ignoring error. E-Sig design may have issues.");
            }
        }

        // Block changes events from Handle MailInspector changes. Only set to true when changing MailInspector.
        private static bool blockChanges = false;

        /// <summary>
        /// Holds the addresses added to and removed from a recipient field. Both lists start empty
        /// rather than null.
        /// </summary>
        public class RecipientsChangeEventArgs
        {
            public IList<string> AddedRecipients { get; private set; }
            public IList<string> DeletedRecipients { get; private set; }

            public RecipientsChangeEventArgs()
            {
                AddedRecipients = new List<string>();
                DeletedRecipients = new List<string>();
            }
        }

        /// <summary>
        /// Maps an Outlook recipient type to a short field label; for example, olCC gives "CC:".
        /// Any other value gives an empty string.
        /// </summary>
        internal static string OlToRecipientType(Microsoft.Office.Interop.Outlook.OlMailRecipientType olType)
        {
            switch (olType)
            {
                case Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo:
                    return "TO:";
                case Microsoft.Office.Interop.Outlook.OlMailRecipientType.olCC:
                    return "CC:";
                case Microsoft.Office.Interop.Outlook.OlMailRecipientType.olBCC:
                    return "BCC:";
                case Microsoft.Office.Interop.Outlook.OlMailRecipientType.olOriginator:
                    return "FR:";
                default:
                    return "";
            }
        }


        /// <summary>
        /// Removes the first recipient whose Address matches email, ignoring case under the current
        /// culture. If none matches, nothing is removed.
        /// </summary>
        private static void removeByEmail(Microsoft.Office.Interop.Outlook._MailItem item, string email)
        {
            using (var ccontainer = new CComContainer())
            {
                var recps = ccontainer.Add(item.Recipients);
                Microsoft.Office.Interop.Outlook.Recipient rcp = null;
                // Outlook recipient collections are indexed from 1, so the loop runs from 1 to
                // Count inclusive.
                for (int i = 1; i <= recps.Count; i++)
                {
                    rcp = ccontainer.Add(recps[i]);
                    if (rcp.Address.Equals(email, StringComparison.CurrentCultureIgnoreCase))
                        break;
                    // Resetting rcp after each non-match means that if the loop ends without a
                    // break, rcp is null and no recipient is removed.
                    rcp = null;
                }

                if (rcp != null)
                {
                    var index = rcp.Index;
                    recps.Remove(index);
                }
            }
        }

        #region Recipient Changed

        /// <summary>
        /// Compares the mail item's resolved To recipients with the addresses stored in
        /// NewMessageDetails.To, ignoring case. For example, stored {a@x} and current {a@x, b@x}
        /// give added {b@x} and no deletions.
        /// </summary>
        private static void ToRecipientsChanged(Microsoft.Office.Interop.Outlook._MailItem mail, SecureMessageViewModel message)
        {
            var recipients = COlUtils.CSmtpRecipients.ResolveRecipients(mail, true);
            var currentRecipients = recipients.Recipients.Where(r => r.RecipientType == Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo).ToArray();
            string[] added = null;
            string[] deleted = null;
            // Without stored details there is nothing to compare against, so both lists are empty
            // and no change is reported.
            if (message.NewMessageDetails == null)
            {
                added = new string[0];
                deleted = new string[0];
            }
            else
            {
                added = currentRecipients.Where(r => !message.NewMessageDetails.To.Any(e => e.Equals(r.Address, StringComparison.InvariantCultureIgnoreCase))).Select(r => r.Address).ToArray();
                deleted = message.NewMessageDetails.To.Where(e => !currentRecipients.Any(r => r.Address.Equals(e, StringComparison.InvariantCultureIgnoreCase))).ToArray();
            }

            if (added.Any()) logger.Info("Recipients added to TO: " + string.Join(",", added));
            if (deleted.Any()) logger.Info("Recipients removed from TO: " + string.Join(",", deleted));

            // If ChangeParticipants returns false, the change is undone. Added addresses are
            // removed from the mail item and the stored list, and deleted ones are added back to
            // both.
            if (!message.ChangeParticipants(added, deleted, "To"))
            {
                foreach (var add in added)
                {
                    removeByEmail(mail, add);
                    message.NewMessageDetails.To.Remove(add);
                }
                foreach (var del in deleted)
                {
                    mail.Recipients.Add(del).Type = (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo;
                    message.NewMessageDetails.To.Add(del);
                }
            }
        }

        /// <summary>
        /// Applies the same compare-and-roll-back steps as ToRecipientsChanged, but to Cc
        /// recipients and NewMessageDetails.Cc.
        /// </summary>
        private static void CcRecipientsChanged(Microsoft.Office.Interop.Outlook._MailItem mail, SecureMessageViewModel message)
        {
            var recipients = COlUtils.CSmtpRecipients.ResolveRecipients(mail, true);
            var currentRecipients = recipients.Recipients.Where(r => r.RecipientType == Microsoft.Office.Interop.Outlook.OlMailRecipientType.olCC).ToArray();
            var added = currentRecipients.Where(r => !message.NewMessageDetails.Cc.Any(e => e.Equals(r.Address, StringComparison.InvariantCultureIgnoreCase))).Select(r => r.Address).ToArray();
            var deleted = message.NewMessageDetails.Cc.Where(e => !currentRecipients.Any(r => r.Address.Equals(e, StringComparison.InvariantCultureIgnoreCase))).ToArray();

            if (added.Any()) logger.Info("Recipients added to CC: " + string.Join(",", added));
            if (deleted.Any()) logger.Info("Recipients removed from CC: " + string.Join(",", deleted));

            if (!message.ChangeParticipants(added, deleted, "Cc"))
            {
                foreach (var add in added)
                {
                    removeByEmail(mail, add);
                    message.NewMessageDetails.Cc.Remove(add);
                }
                foreach (var del in deleted)
                {
                    // The re-added recipient's Type is set to olCC so it returns to the Cc field.
                    mail.Recipients.Add(del).Type = (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olCC;
                    message.NewMessageDetails.Cc.Add(del);
                }
            }
        }
        #endregion Recipient Changed
    }
}
