/*
 * Two completion handlers for the legacy attachment transfers. The upload handler clears the
 * shared in-progress flag and reports each failed part. The download handler reopens the Outlook
 * item by its entry and store ids, attaches every downloaded file that exists, and saves the item.
 * All COM objects it touches are added to one CComContainer, which the using block disposes on
 * every exit path.
 */
using System;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.Client.Utils;
using Exception = System.Exception;

namespace galvadex.Client.COMAddin.OL
{
    /// <summary>
    /// Completion handlers of the legacy attachment transfers (CClientServices).
    /// </summary>
    public partial class COlUIHandler
    {
        /// <summary>
        /// End of an attachment upload (or its hand-over to the queue): the upload is no longer in
        /// progress; failed parts are reported.
        /// </summary>
        public static void OnAllAttachUploadedComplete(object sender, AttachUploadedEventArgs e)
        {
            // The flag is cleared before any early return, so a null or cancelled result still
            // ends the in-progress state.
            COlState.uploadAttachsInProgress = false;
            if (e == null || e.cancelled || e.attachList == null) return;
            foreach (var attach in e.attachList)
            {
                // An errCode of 0 marks a part as uploaded; every other part gets its own log line
                // and its own Show call.
                if (attach.errCode == 0) continue;
                logger.Warn($"OnAllAttachUploadedComplete :: '{attach.fileName}' failed: {attach.errCode} {attach.errDesc}");
                COlUtils.Show(attach.errDesc, Properties.Toolbar.serviceMsgErrUploadAttachPart);
            }
        }

        /// <summary>
        /// Attachments downloaded to the temp folder are added to the Outlook item they came from,
        /// which is then saved.
        /// </summary>
        public static void OnAttachCompleteSaveInOL(object sender, AttachDownloadedEventArgs e)
        {
            // The title is read before the early returns because both the embedded-error path and
            // the per-file errors use it.
            string sTitle = Properties.Toolbar.COlUIHandler_OnAttachCompleteSaveInOL_ErrorDownloadingAttachmentsTitle;
            if (e == null || e.cancelled) return;
            // A non-empty embedded error message wins over the rest: it is shown and nothing is
            // added to the item.
            if (!string.IsNullOrEmpty(e.embeddedErrorMessage))
            {
                COlUtils.Show(e.embeddedErrorMessage, sTitle);
                return;
            }
            using (var container = new CComContainer())
            {
                try
                {
                    var session = container.Add(COlState.adxModule.outlookApp.Session);
                    // The "as" cast turns an item that is not a _MailItem into null. The method
                    // then returns without saving, and the container is still disposed.
                    var mailItem = container.Add(session.GetItemFromID(e.olEntryID, e.olStoreID)) as _MailItem;
                    if (mailItem == null) return;
                    var attachments = container.Add(mailItem.Attachments);
                    foreach (var attach in e.attachList)
                    {
                        // A part with an error code, or whose file is gone from disk, is reported
                        // and skipped while the other parts are still added.
                        if (attach.errCode != 0 || !File.Exists(attach.fullPath))
                        {
                            COlUtils.Show(string.Format(Properties.Toolbar.COlUIHandler_SaveAttachInOL_FileAttachmentDownloadError, attach.fileName), sTitle);
                            continue;
                        }
                        // This inner try keeps one rejected file from stopping the loop. The outer
                        // catch handles failures of the session, the item lookup and Save.
                        try
                        {
                            container.Add(attachments.Add(attach.fullPath, OlAttachmentType.olByValue, Type.Missing, attach.fileName));
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex, "OnAttachCompleteSaveInOL");
                            COlUtils.Show(string.Format(Properties.Toolbar.COlUIHandler_SaveAttachInOL_MSOutlookAddFileAttachmentError, attach.fileName), sTitle);
                        }
                    }
                    // Save runs even when some or all of the files failed to attach.
                    mailItem.Save();
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "OnAttachCompleteSaveInOL");
                    COlUtils.Show(Properties.Toolbar.COlUIHandler_SaveAttachInOL_UnexpectedErrorAddingFileAttachment, sTitle);
                }
            }
        }
    }
}
