/*
 * Writes a copy of an outgoing secure message straight into the account's Sent Items folder
 * through Redemption and returns an id for it; SendItem only awaits SendItemEx. The copy gets the
 * body, the subject, all recipients and X-Secure-Message headers naming the message, portal and
 * user. Each real attachment is replaced by a text placeholder carrying the attachment's name. COM
 * objects are collected in a CComContainer that is disposed when the block ends. Any failure is
 * logged and yields null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Sending;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using Microsoft.Office.Interop.Outlook;
using NLog;
using Redemption;

namespace galvadex.Client.COMAddin.OL.Implementation.HideEmailAddresses
{
    

  public class EmailAddressConcealer
  {
      private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    public async Task<string> SendItem(_MailItem mailItem, SecureMessageViewModel message)
    {
        return await SendItemEx(mailItem, message);
    }

    /// <summary>
    /// Adds To, then Cc, then Bcc addresses as SMTP recipients, with display names from
    /// NewMessageDetails.GetName; each recipient object goes into cc for disposal. Duplicates are
    /// not filtered here.
    /// </summary>
    private static void AddRecipients(SecureMessageViewModel message, CComContainer cc, RDOMail rdoMail)
    {
        foreach (var recip in message.NewMessageDetails.To.Select(e => new {Name = message.NewMessageDetails.GetName(e), Email = e})) {
            cc.Add(rdoMail.Recipients.AddEx(recip.Name, recip.Email, "SMTP", rdoRecipientType.olTo));
        }
        
        foreach(var recip in message.NewMessageDetails.Cc.Select(e => new {Name = message.NewMessageDetails.GetName(e), Email = e})) {
            cc.Add(rdoMail.Recipients.AddEx(recip.Name, recip.Email, "SMTP", rdoRecipientType.olCC));
        }
        
        foreach (var recip in message.NewMessageDetails.Bcc.Select(e => new { Name = message.NewMessageDetails.GetName(e), Email = e }))
        {
            cc.Add(
                rdoMail.Recipients.AddEx(recip.Name, recip.Email, "SMTP", rdoRecipientType.olBCC));
        }
    }

    /// <summary>
    /// Saves a copy of the message in the Sent folder and returns its item id.
    /// </summary>
    /// <param name="mailItem">The mail item.</param>
    /// <param name="message">The message.</param>
    /// <returns></returns>
    public async Task<string> SendItemEx(_MailItem mailItem, SecureMessageViewModel message)
    {
            // id stays null on every early return or exception, and that null is what the caller
            // receives.
            string id = null;
            try {
                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(message.PenInfo.Binding);
                // The returns inside the lambda end only the lambda; the awaited Run then
                // completes and null is returned.
                await AddinModule.CurrentInstance.Runner.Run(() =>
                {
                    using (var cc = new CComContainer()) {
                        RDOSession newSession = null;



                        var nameSpace = cc.Add(mailItem.Session);
                        RDOFolder2 rdoSentFolder = null;
                        // The new RDO session shares the Outlook namespace's MAPI object, so
                        // Redemption works on the same profile.
                        newSession = RedemptionLoader.NewRdoSession();
                        newSession.MAPIOBJECT = nameSpace.MAPIOBJECT;
                        // The Sent folder is resolved through the message's account session, not
                        // through the default store.
                        rdoSentFolder = session.GetFolder(newSession, rdoDefaultFolders.olFolderSentMail);

                        if (rdoSentFolder == null) {
                            logger.Error($"Cannot find Sent folder for {session.Email}."); return;
                        }

                        // Aborts unless Outlook can also reach the folder by its path.
                        if (nameSpace.GetFolderFromPath(rdoSentFolder.FolderPath) == null) {
                            logger.Error("NameSpace.GetFolderFromPath(sentFolder) returned null."); return;
                        }

                        cc.Add(rdoSentFolder);

                        RDOMail newMIMiEMAIL = null;

                        // "IPM.Note" is the message class of an ordinary mail item.
                        newMIMiEMAIL = cc.Add(rdoSentFolder.Items.Add("IPM.Note"));

                        if (newMIMiEMAIL != null) {
                            // Only a plain-text body is copied as Body; every other format goes
                            // over as HTMLBody.
                            if (mailItem.BodyFormat == OlBodyFormat.olFormatPlain) {
                                newMIMiEMAIL.Body = mailItem.Body;
                            }
                            else {
                                newMIMiEMAIL.HTMLBody = mailItem.HTMLBody;
                            }
                            newMIMiEMAIL.Sent = true; //this will affect how OutLook saves the item, without re-translating the subject
                            newMIMiEMAIL.Sender = newSession.CurrentUser;//this is needed as receiver somehow isn't able to obtain sender email address
                            newMIMiEMAIL.SetXHeader("X-Secure-Message-Id", message.NewMessageDetails.MessageGuid.ToString("D"));
                            newMIMiEMAIL.SetXHeader("X-Secure-Message-PortalId", session.PortalGuid.ToString("D"));
                            newMIMiEMAIL.SetXHeader("X-Secure-Message-PortalUser", session.Email);
                            // Falls back to message.Subject when NewMessageDetails.Subject is
                            // null.
                            newMIMiEMAIL.Subject = message.NewMessageDetails?.Subject ?? message.Subject;
                            newMIMiEMAIL.SentOn = DateTime.Now; //prevent outlook add response/forward prefix (Outlook is trying to be "smart" here)
                        }
                        else {
                            logger.Error("Cannot create mail item.");
                            return;
                        }

                        AddRecipients(message, cc, newMIMiEMAIL);
                        // Ordinary attachments and e-signature documents are placed in one list,
                        // and each one gets a placeholder.
                        var allAtts = message.Attachments.Concat(message.ESignatureDocuments.Cast<MailAttachment>()).ToList();
                        if (allAtts.Any())
                        {
                            // The placeholder files live in a fresh temporary folder, which is
                            // deleted with its contents once they are attached.
                            var tempFolder = CfsHelper.CreateTempFolder();
                            AddPlaceholderAttachments(allAtts.Select(a => a.DisplayName), tempFolder, newMIMiEMAIL.Attachments);
                            Directory.Delete(tempFolder, true);
                        }

                        // The id is read only after Save, once the item exists in the store.
                        newMIMiEMAIL.Save();

                        id = newMIMiEMAIL.GetTorveliaItemId();
                    }
                });
            }
            catch (System.Exception e) {
                logger.Error(e);
            }

            return id;
    }

    /// <summary>
    /// Adds a temporary text file to the attachment list for each given file name
    /// </summary>
    /// <param name="oTxtFilenamesToBeAdded">The o txt filenames to be added.</param>
    /// <param name="sTempFolder">The s temporary folder.</param>
    /// <param name="olAttachmentsList"></param>
    public static void AddPlaceholderAttachments(IEnumerable<string> oTxtFilenamesToBeAdded, string sTempFolder, RDOAttachments olAttachmentsList)
    {
        var sTempFilePathList = new List<string>();
        foreach (var s in oTxtFilenamesToBeAdded)
        {
            var sFilename = s;
            // The placeholder file name is the given name plus ".txt", so "report.pdf" gives
            // "report.pdf.txt", while the attachment's display name stays "report.pdf".
            var sTempPlaceholderTxtFile = SecureMessageSendUsingRest.CreateAttachmentPlaceholder(string.Empty, sTempFolder, sFilename + ".txt");
            sTempFilePathList.Add(sTempPlaceholderTxtFile);
            // A failure on one placeholder is logged and the remaining names are still processed.
            try
            {
                olAttachmentsList.Add(sTempPlaceholderTxtFile, OlAttachmentType.olByValue, 1, Path.GetFileName(s));
            }
            catch (System.Exception ex)
            {
                logger.Error(ex);
            }
        }


    }
}
}
