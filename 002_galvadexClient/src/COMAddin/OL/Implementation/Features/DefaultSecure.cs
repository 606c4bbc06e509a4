/*
 * Decides at send time whether a plain message should be converted to a secure one, using the
 * default secure account's DefaultSecureSettings. CheckDefaultSecure reads the Outlook mail item
 * and tries checks in a fixed order, the Always setting, attachments, content keywords, then
 * recipient domains, stopping at the first that gives a result other than NotApplicable. The
 * attachment, content and domain checks may show a message box and return the user's choice as an
 * EDefaultSecureUserSelection. A UseSecure result converts the view model through ConvertToSecure;
 * Cancel clears continueSending so the send stops.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Properties;
using Microsoft.Office.Interop.Outlook;
using NLog;
using ZendaVo.Messaging.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    public static class DefaultSecure
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the converted view model only when the message is made secure; null means send
        /// it as is. continueSending is false only on Cancel or when a recipient is a distribution
        /// list.
        /// </summary>
        internal static SecureMessageViewModel CheckDefaultSecure(SecureMessageViewModel message, out bool continueSending)
        {
            // With no default account no check runs and sending continues.
            var sa = SecureAccountBinding.Default;
            if (sa == null)
            {
                logger.Debug("Skipping Default Secure. There's no default account.");
                continueSending = true;
                return null;
            }

            using (var container = new CComContainer())
            {
                // The subject, plain body and attachments are read once here and shared by the
                // checks below.
                var item = (MailItem) message.GetMailItem(container);
                var act = SecureAccountBinding.Default;

                COlUtils.CSmtpRecipients outRecips = COlUtils.CSmtpRecipients.ResolveRecipients(item, false);
                var subj = item.Subject;
                var body = item.Body;
                var hBody = item.HTMLBody;
                var olAttachmentsList = container.Add<Attachments>(item.Attachments);

                continueSending = true;


                var defActSettings = act?.ServiceSettings?.DefaultSecureSettings;
                if (defActSettings == null)
                {
                    logger.Debug("Skipping Default Secure. No default secure settings for default account.");
                    return null; //current default account does not require default secure
                }

                // These two values skip every check and prompt; any other value, such as Mandatory
                // or Enabled, falls through to the ordered checks.
                if (defActSettings.DefaultSecure == "Disabled" || defActSettings.DefaultSecure == "Never")
                    return null; // Not needed

                var res = EDefaultSecureUserSelection.NotApplicable;
                // With Always the result is UseSecure at once, so none of the checks below run and
                // no prompt is shown.
                if (defActSettings.DefaultSecure == "Always")
                    res = EDefaultSecureUserSelection.UseSecure;
                // Each later check runs only while the result is still NotApplicable, so the first
                // check that applies decides.
                if (res == EDefaultSecureUserSelection.NotApplicable)
                    res = CheckDefaultSecureAttachments(act, olAttachmentsList);
                if (res == EDefaultSecureUserSelection.NotApplicable)
                    res = CheckDefaultSecureContent(act, subj, body);
                if (res == EDefaultSecureUserSelection.NotApplicable)
                {
                    var defSecL = defActSettings.DefaultSecureDomainList;
                    // Domain matching is skipped when the list is missing or empty, leaving the
                    // message basic with sending allowed.
                    if ((defSecL?.Count ?? 0) == 0)
                        return null;
                    outRecips = COlUtils.CSmtpRecipients.ResolveRecipients(item, false);
                    // A resolution failure falls back to a basic message; only a distribution-list
                    // recipient also shows the error message and blocks sending.
                    if (outRecips == null || outRecips.ErrorCode != COlUtils.CSmtpRecipients.EErrorCondition.NoError)
                    {
                        logger.Info(string.Format("DoItemSend.ResolveRecipients :: System Error. '{0}'. Defaulting to basic email.",
                            outRecips == null ? "" : outRecips.ErrorMessage));
                        if (outRecips != null && outRecips.ErrorCode == COlUtils.CSmtpRecipients.EErrorCondition.RecipientIsDistributionList)
                        {
                            continueSending = false;
                            COlUtils.Show(outRecips.ErrorMessage,
                                MelraRiaResources.Instance["Sending.Errors.ErrorResolvingRecipientListTitle"],
                                EMail2MsgBoxType.selretecOK);
                        }
                        return null;
                    }
                    // Recipients reach the domain check as one CSV string each for the To, CC and
                    // BCC fields.
                    var sTos = outRecips.GetCsvList(OlMailRecipientType.olTo);
                    var cCs = outRecips.GetCsvList(OlMailRecipientType.olCC);
                    var bCcs = outRecips.GetCsvList(OlMailRecipientType.olBCC);
                    res = CheckDefaultSecureDomains(sa, sTos, cCs, bCcs);
                }

                if (res == EDefaultSecureUserSelection.Cancel)
                {
                    continueSending = false;
                    return null;
                }

                // NotApplicable here means no check matched, and UseBasic means the user ignored a
                // prompt; both leave the message unchanged.
                if (res == EDefaultSecureUserSelection.UseBasic || res == EDefaultSecureUserSelection.NotApplicable)
                    return null;

                // ConvertToSecure pushes a NewSecure compose action; the Pop below removes it
                // again once conversion is done, and the binding it returns is discarded.
                var vm = ConvertToSecure(message, item, sa);

                SecureAccountBinding _;
                ComposeActionRegistry.Pop(out _);


                return vm;
            }
        }

        internal static bool CheckBlacklistContent(string subject, string hTMLBody, string body, SecureMessageViewModel message, out bool continueSending)
        {
            var act = SecureAccountBinding.Default;
            continueSending = true;
            return false;
        }

        /// <summary>
        /// Marks the existing view model secure with the default account and saves the Outlook
        /// item. When message is null no model is made, so CheckDefaultSecure returns null even
        /// though UseSecure was chosen, but the item is still saved.
        /// </summary>
        private static SecureMessageViewModel ConvertToSecure(SecureMessageViewModel message, MailItem e1mItem, SecureAccountBinding defAct)
        {
            SecureMessageViewModel vm = null;
            ComposeActionRegistry.Push(ComposeAction.NewSecure, string.Empty);
            if (message != null)
            {
                vm = message;
                vm.MakeSecureUsingDefault();
            }
            e1mItem.Save();
            return vm;
        }

        internal static bool CheckDefaultSecureCompose()
        {
            return false;
        }

        /// <summary>
        /// Maps the setting to a tri-state: Mandatory gives true, Enabled gives null, and Disabled,
        /// a missing setting or any other value gives false.
        /// </summary>
        internal static bool? CheckDefaultSecureSend()
        {
            var defSec = SecureAccountBinding.Default?.ServiceSettings?.DefaultSecureSettings?.DefaultSecure;
            if (defSec == "Mandatory") return true;
            if (defSec == "Enabled") return null;
            if (defSec == "Disabled") return false;
            return false;
        }

        public static bool MakeSecureIfDefaultSecure(SecureMessageViewModel message, ref EInspectorAction action)
        {
            if (message == null) return false;
            if (!message.IsEditing) return false;
            if (message.IsSecure) return false;
            if (action != EInspectorAction.iaNewMail && action != EInspectorAction.iaForwardMail &&
                action != EInspectorAction.iaReplayMail && action != EInspectorAction.iaReplyAllMail) return false;
            var act = SecureAccountBinding.Default;
            if (act == null || act.IsBlocked || !act.IsActivated) return false;
            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(act);
            return false;
        }

        /// <summary>
        /// Outcome of one check: NotApplicable lets the next check run, UseSecure converts the
        /// message, UseBasic sends it unchanged, Cancel stops sending.
        /// </summary>
        public enum EDefaultSecureUserSelection
        {
            NotApplicable,
            UseSecure,
            UseBasic,
            Cancel
        }

        /// <summary>
        /// Returns NotApplicable unless a To, CC or BCC address matches an entry of
        /// DefaultSecureDomainList; on a match it prompts and maps the user's button to a
        /// selection.
        /// </summary>
        public static EDefaultSecureUserSelection CheckDefaultSecureDomains(SecureAccountBinding defAct, string sTo, string sCc, string sBcc)
        {
            var defSecSettings = defAct?.ServiceSettings?.DefaultSecureSettings;

            if (defSecSettings == null) // no settings, no action
                return EDefaultSecureUserSelection.NotApplicable;

            if (defSecSettings.DefaultSecure == "Disabled" || (defSecSettings.DefaultSecureDomainList?.Count ?? 0) == 0)
                return EDefaultSecureUserSelection.NotApplicable; // No action

            CUtils.NormalizeCSVList(ref sTo);
            CUtils.NormalizeCSVList(ref sCc);
            CUtils.NormalizeCSVList(ref sBcc);

            //Split them all into lists
            var sToEmails = CUtils.ConvertCSVToList(sTo);
            var sCcEmails = CUtils.ConvertCSVToList(sCc);
            var sBccEmails = CUtils.ConvertCSVToList(sBcc);

            List<string> matches;
            if (!CUtils.RecipientContainsEmailOrDomains(sToEmails, sCcEmails, sBccEmails, defSecSettings.DefaultSecureDomainList, out matches) ||
                matches == null || matches.Count == 0)
                return EDefaultSecureUserSelection.NotApplicable;

            // Mandatory picks the always-secure message box and any other value the confirmation
            // box; all three checks map the button the same way: Cancel gives Cancel, Ignore gives
            // UseBasic, anything else UseSecure.
            var msgBoxType = defSecSettings.DefaultSecure == "Mandatory"
                ? EMail2MsgBoxType.selretecDefaultSelretecAlways
                : EMail2MsgBoxType.selretecDefaultSelretecConfirmation;

            //Show this person is in our defaultSecure
            var matchedRecipientsList = "<li>" + String.Join("</li><li>", matches.ToArray()) + "</li>";
            // Matches are shown as HTML list items, e.g. [a.com, b.com] becomes
            // <li>a.com</li><li>b.com</li>, together with the service name and portal user.
            var msgBoxRes = ToolbarMessage.ShowMessage(
                string.Format(MelraRiaResources.Instance["Sending.DefaultSecure.DomainRecipientKeywordsMessage"],
                defAct.ServiceSettings.ServiceName, defAct.PortalUser, matchedRecipientsList),
                MelraRiaResources.Instance["Sending.DefaultSecure.DomainRecipientKeywordsTitle"], msgBoxType);
            if (msgBoxRes == DialogResult.Cancel)
                return EDefaultSecureUserSelection.Cancel;
            if (msgBoxRes == DialogResult.Ignore)
            {
                logger.Info(
                    $"Warning. User chose sending basic message even though these keywords match the domains/emails of the recipients: {matchedRecipientsList}");
                return EDefaultSecureUserSelection.UseBasic;
            }
            return EDefaultSecureUserSelection.UseSecure;
        }

        /// <summary>
        /// Unlike the domain and content checks, this dereferences
        /// defAct.ServiceSettings.DefaultSecureSettings without null checks, so callers must pass
        /// an account whose settings exist, as CheckDefaultSecure ensures by checking them first.
        /// </summary>
        public static EDefaultSecureUserSelection CheckDefaultSecureAttachments(SecureAccountBinding defAct, Attachments olAttachmentsList)
        {
            if (olAttachmentsList == null) // no attachments, no action
                return EDefaultSecureUserSelection.NotApplicable;

            var defActSettings = defAct.ServiceSettings.DefaultSecureSettings;
            var nAttach = olAttachmentsList.Count;
            // No prompt unless the setting is not Disabled, the attachment rule is enabled and the
            // collection holds at least one item.
            if (defActSettings.DefaultSecure == "Disabled" || defActSettings.DefaultSecureListAttach?.Enabled != true ||
                nAttach <= 0)
                return EDefaultSecureUserSelection.NotApplicable; // No action

            using (var container = new CComContainer())
            {
                var bSecureAttachNeeded = false;
                // Without the embedded-image exclusion any attachment triggers the prompt; with
                // it, only an attachment that is not by value or a non-image file does.
                if (defActSettings.DefaultSecureAttachExcludeEmbedImg?.Enabled != true)
                {
                    bSecureAttachNeeded = true; //dft sec on all attachments
                }
                else
                {
                    Microsoft.Office.Interop.Outlook.Attachment olItemAttach = null;
                    // Outlook collections are 1-based, so the loop runs from 1 to Count inclusive.
                    for (var i = 1; i <= nAttach; i++)
                    {
                        olItemAttach = container.Add<Microsoft.Office.Interop.Outlook.Attachment>(olAttachmentsList[i]);
                        if (olItemAttach.Type != OlAttachmentType.olByValue)
                        {
                            bSecureAttachNeeded = true; // User has deliberately chosen not to send that attachment
                            break;
                        }
                        //Not excluding linked bmps etc 
                        var ext = System.IO.Path.GetExtension(olItemAttach.FileName);
                        // The lowercased extension is searched for in the list string, e.g.
                        // photo.PNG gives .png, which is found, so the loop moves on; a file with
                        // no extension is also passed over.
                        if (!string.IsNullOrEmpty(ext) && !".gif.jpg.jpeg.wmf.bmp.png.".Contains(ext.ToLower()))
                        {
                            bSecureAttachNeeded = true; // Attaching a non Image mean defSec needs to kick in.
                            break;
                        }
                    }
                }
                if (!bSecureAttachNeeded)
                    return EDefaultSecureUserSelection.NotApplicable;

                // Always returns UseSecure without a prompt; CheckDefaultSecure already handles
                // Always before calling here, so this branch matters only for other callers.
                if (defActSettings.DefaultSecure == "Always")
                    return EDefaultSecureUserSelection.UseSecure;

                var msgBoxType = defActSettings.DefaultSecure == "Mandatory"
                    ? EMail2MsgBoxType.selretecDefaultSelretecAlways
                    : EMail2MsgBoxType.selretecDefaultSelretecConfirmation;
                var msgBoxRes = ToolbarMessage.ShowMessage(
                        string.Format(Properties.Toolbar.SendingWorkflow_CheckDefaultSecureAttachments_SecureAttachmentsRequiredMessage, defAct.ServiceSettings.ServiceName, defAct.PortalUser),
                        Properties.Toolbar.SendingWorkflow_CheckDefaultSecureAttachments_UnsecureAttachmentsDetectedTitle, msgBoxType);

                if (msgBoxRes == DialogResult.Cancel)
                    return EDefaultSecureUserSelection.Cancel;
                if (msgBoxRes == DialogResult.Ignore)
                {
                    logger.Info(
                        $"Warning. User chose send basic message even though it contained {nAttach} MelraRiaAttachment(s)");
                    return EDefaultSecureUserSelection.UseBasic;
                }
                return EDefaultSecureUserSelection.UseSecure;
            }
        }

        /// <summary>
        /// Searches both the subject and the plain-text body with DefaultSecureListRegex,
        /// collecting every matched keyword into one shared list; returns NotApplicable when
        /// neither matches.
        /// </summary>
        public static EDefaultSecureUserSelection CheckDefaultSecureContent(SecureAccountBinding defAct, string sSubject, string sTxtBody)
        {
            var defSecSettings = defAct?.ServiceSettings?.DefaultSecureSettings;

            if (defSecSettings == null) // no settings, no action
                return EDefaultSecureUserSelection.NotApplicable;

            if (defSecSettings.DefaultSecure == "Disabled")
                return EDefaultSecureUserSelection.NotApplicable; // No action

            if (defSecSettings.DefaultSecureListRegex == null)
                return EDefaultSecureUserSelection.NotApplicable;

            var matched = new List<string>();
            var bMatchedSubject = CUtils.MessageContainsKeywords(defSecSettings.DefaultSecureListRegex, sSubject, matched);
            var bMatchedBody = CUtils.MessageContainsKeywords(defSecSettings.DefaultSecureListRegex, sTxtBody, matched);

            if (!bMatchedSubject && !bMatchedBody)
                return EDefaultSecureUserSelection.NotApplicable;

            var msgBoxType = defSecSettings.DefaultSecure == "Mandatory"
                ? EMail2MsgBoxType.selretecDefaultSelretecAlways
                : EMail2MsgBoxType.selretecDefaultSelretecConfirmation;

            // Matches are joined with a line break and dash, e.g. [x, y] gives x followed by a new
            // line " - y"; the prompt names the subject whenever it matched, even if the body
            // matched too.
            var errTxt = string.Join("\r\n - ", matched.ToArray());
            var msgBoxRes = ToolbarMessage.ShowMessage(string.Format(Properties.Toolbar.SendingWorkflow_CheckDefaultSecureContent_KeywordConvertToSecureMessage, defAct.ServiceSettings.ServiceName, defAct.PortalUser, errTxt,
                    bMatchedSubject ? Properties.Toolbar.SendingWorkflow_CheckDefaultSecureContent_SubjectText : Properties.Toolbar.SendingWorkflow_CheckDefaultSecureContent_ContentText), 
                    Properties.Toolbar.SendingWorkflow_CheckDefaultSecureContent_ContentKeywordsDetectedTitle, msgBoxType);

            if (msgBoxRes == DialogResult.Cancel)
                return EDefaultSecureUserSelection.Cancel;
            if (msgBoxRes == DialogResult.Ignore)
            {
                logger.Info(
                    $"Warning. User chose sending basic message even though these keywords match the {(bMatchedSubject ? "subject" : "content")} field: {errTxt}");
                return EDefaultSecureUserSelection.UseBasic;
            }
            return EDefaultSecureUserSelection.UseSecure;
        }
    }
}
