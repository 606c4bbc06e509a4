/*
 * Copies an Outlook mail item's recipients, subject and body into a NewMessageDetailsViewModel for
 * sending. ExtractRecipientsInto resolves SMTP recipients, clears and refills the model's names
 * and To/Cc/Bcc lists, and shows a message box when resolution fails. ExtractBodyInto first lets
 * the user cancel over OLE attachments, then strips every E2K block from the body, writes the
 * cleaned body back and saves unless told not to, and fills body, subject and format. Both return
 * false when the caller should stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Resources;
using Microsoft.Office.Interop.Outlook;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Properties;

namespace galvadex.Client.COMAddin.OL.Implementation.Sending {
	public static class MessageExtractor {
		static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The lists are cleared before validation, so a false return leaves To/Cc/Bcc empty,
		/// though names may already have been added.
		/// </summary>
		public static bool ExtractRecipientsInto(this _MailItem mailItem, NewMessageDetailsViewModel message, bool dontSave = false) {
			COlUtils.CSmtpRecipients recipientsList = COlUtils.CSmtpRecipients.ResolveRecipients(mailItem, dontSave);
			ClearRecipients(message);
			if (recipientsList != null) {
				foreach (COlUtils.CSmtpRecipient recipient in recipientsList.Recipients) {
					message.AddName(recipient.Address, recipient.Name);
				}
			}
			return PrepareRecipients(recipientsList, message.To, message.Cc, message.Bcc);
		}

		static void ClearRecipients(NewMessageDetailsViewModel vm) {
			vm.To.Clear();
			vm.Cc.Clear();
			vm.Bcc.Clear();
		}

		static bool PrepareRecipients(COlUtils.CSmtpRecipients recipientsList, List<string> toList, List<string> ccList, List<string> bccList) {
			if (recipientsList == null) {
				COlUtils.Show(MelraRiaResources.Instance["Sending.Errors.UnresolvedSmtpAddressError"],
							  MelraRiaResources.Instance["Sending.Errors.ErrorResolvingRecipientListTitle"], EMail2MsgBoxType.selretecOK);
				return false;
			}
			// Checked before the error code, so an empty result returns true with empty lists even
			// if an error was set.
			if (recipientsList.TotalRecipientsCount == 0) { return true; } // Pbe keys, but not outgoing mail...

			// Either a non-success code or any non-empty error message counts as failure.
			if (recipientsList.ErrorCode != COlUtils.ErrorCodes.SUCCESS || !String.IsNullOrEmpty(recipientsList.ErrorMessage)) {
				logger.Info(String.Format("DoItemSend.ResolveRecipients :: System Error. '{0}'. Error reported to the interactive user.", recipientsList.ErrorMessage));
				COlUtils.Show(recipientsList.ErrorMessage, MelraRiaResources.Instance["Sending.Errors.ErrorResolvingRecipientListTitle"], EMail2MsgBoxType.selretecOK);
				return false;
			}
			toList.AddRange(recipientsList.To);
			ccList.AddRange(recipientsList.Cc);
			bccList.AddRange(recipientsList.Bcc);
			return true;
		}

		public static bool ExtractBodyInto(this _MailItem mailItem, NewMessageDetailsViewModel model, out bool wasSaved) {
			return ExtractBodyInto(mailItem, model, false, out wasSaved);
		}

		/// <summary>
		/// With dontSave true the model still gets the stripped body, but the mail item is not
		/// written and wasSaved stays false.
		/// </summary>
		public static bool ExtractBodyInto(this _MailItem mailItem, NewMessageDetailsViewModel model, bool dontSave, out bool wasSaved) {
			OlBodyFormat mailFormat = COlUtils.GetMailFormat(mailItem);
			String
				body = COlUtils.GetMailItemBody(mailItem, mailFormat),
				subject = mailItem.Subject;
			// Assigned before the attachment check so the out parameter is set on the early false
			// return too.
			wasSaved = false;
			///
			/// Return if the user chose NOT to proceed with the attachments
			///
			if (!ValidateOutlookAttachments(mailItem.Attachments)) {
				return false;
			}

			// Find E2K entities in the body and strip them out (re-sending an already-formed message)
			int bodyOffset, bodyLength;
			bool messageChanged = false;
			// FindE2K runs again on the shortened body until no block remains; two blocks take two
			// passes, each removing one.
			while (CE2mItem.FindE2K(body, out bodyOffset, out bodyLength)) {
				// Remove the block from the body
				body = body.Remove(bodyOffset, bodyLength);
				messageChanged = true;
			}
			// Save it now?
			if (messageChanged && !dontSave) {
				// Plain and unspecified formats are written through Body; HTML and RTF go through
				// HTMLBody.
				if (mailFormat == OlBodyFormat.olFormatPlain || mailFormat == OlBodyFormat.olFormatUnspecified) {
					mailItem.Body = body;
				} else {
					mailItem.HTMLBody = body;
				}
				mailItem.Save();
				wasSaved = true;
			}
			// Throw in the body and subject
			model.Body = body;
			model.Subject = subject;
			// And set the mail format
			if (mailFormat == OlBodyFormat.olFormatPlain) {
				// TXT format;
				model.Format = NewMessageBodyFormat.PlainText;
			} else {
				// RTF or HTML format
				model.Format = NewMessageBodyFormat.Html;
			}
			// Format is PlainText only for olFormatPlain; olFormatUnspecified, though written back
			// through Body, is reported as Html.
			return true;
		}

		/// <summary>
		/// Return true if the user wants to proceed with the OLE attachments or if there are no OLE attachments.
		/// Return false if the user chooses to break.
		/// </summary>
		/// <param name="attachments"></param>
		/// <returns></returns>
		static bool ValidateOutlookAttachments(Attachments attachments) {
			using (var factory = new CComContainer()) {
				// Only the count of OLE-type attachments is used, to decide whether to warn.
				var itemsToRemove = factory.AddRange(attachments.Cast<Attachment>(), "ValidateOutlookAttachments").Where(a => a.Type == OlAttachmentType.olOLE).Select(a => a.Index).ToArray();
				if (itemsToRemove.Length > 0) {
					logger.Warn("Attachments contain {0} OLE attachments. Warning user.", itemsToRemove.Length);
					// Proceeds only when the user picks OK; any other result returns false.
					bool okToProceed = ToolbarMessage.ShowMessage(Properties.Toolbar.SendingWorkFlow_ValidateOutlookAttachments_ContainsOleWarning, Properties.Toolbar.SendingWorkFlow_ValidateOutlookAttachments_ContainsOleWarningCaption, EMail2MsgBoxType.selretecOKCancel) == System.Windows.Forms.DialogResult.OK;
					logger.Warn("Attachments contain {0} OLE attachments. Warned user. User picked {1}.", itemsToRemove.Length, okToProceed ? "OK" : "Cancel");
					return okToProceed;
				}
			}
			return true;
		}
	}
}
