/*
 * Downloads the attachments of one secure message as numbered part files. The constructor turns
 * each CEncoding attachment description into a CAttachXferInfo and creates a fresh temp folder.
 * Download first asks the messaging service for the session data of those attachment ids. It then
 * runs DownloadAttachments either on a pool thread that reports into an embedded progress view
 * model, or under ProgressForm. DownloadAttachments walks the attachments and their parts in
 * order, downloading each part synchronously through a DownloadMonitor. The result holds one array
 * of part file paths per attachment, in attachment-list order, and Completed fires when Download
 * ends either way.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.Utils;
using galvadex.Utils;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Extensions;
using galvadex.client.OL.OutlookToolbar.Wpf;
using EMail2Service = galvadex.Client.COMAddin.OL.Legacy.EMail2Service;

namespace galvadex.Client.COMAddin.OL.Implementation.Workflow
{
    public class AttachmentDownloadWorkflow
    {
        /// <summary>
        /// Transfer info per attachment, in constructor order; this position is the index used both
        /// in the service request and when reading attachmentInfo{index} from the session data.
        /// </summary>
        private readonly List<CAttachXferInfo> attachList;
        private _MailItem mailItem;
        private readonly CActivation activation;
        private readonly string messageGuid;
        private readonly string downloadPath;
        private readonly List<CEncoding> _encAttachs;
        /// <summary>
        /// Filled by Download from the service response; DownloadAttachments reads it without a
        /// null check, so it must only run after GetSessionKey has completed.
        /// </summary>
        private CEncoding _sessionData;
        /// <summary>
        /// When non-null, Download reports progress into this view model instead of opening
        /// ProgressForm.
        /// </summary>
        private torvelia.Client.ToolbarUi.ProgressViewModel embeddedViewModel;
        private readonly string _sTempFolderName;

        public delegate void CompleteHandler(AttachmentDownloadWorkflow workflow, EventArgs args);

        public event CompleteHandler Completed;

        public string MessageGuid { get; private set; }

        public int[] AttachmentIds { get; private set; }

        /// <summary>
        /// Same as the five-argument constructor, plus a view model that makes Download report
        /// progress into it.
        /// </summary>
        public AttachmentDownloadWorkflow(CActivation activation, string messageGuid, IEnumerable<CEncoding> encAttachs, _MailItem mailItem, string downloadPath, torvelia.Client.ToolbarUi.ProgressViewModel vm)
            : this(activation, messageGuid, encAttachs, mailItem, downloadPath)
        {
            embeddedViewModel = vm;
            MessageGuid = messageGuid;
        }
        readonly MessagingServiceClient client = new MessagingServiceClient();
        public AttachmentDownloadWorkflow(CActivation activation, string messageGuid, IEnumerable<CEncoding> encAttachs, _MailItem mailItem, string downloadPath)
        {
            // Part files always go to a new folder of the user temp folder, whatever downloadPath
            // is, so downloads that run at the same time keep their parts apart.
            _sTempFolderName = Utilities.FolderUtils.CreateTempFolder();
            _encAttachs = encAttachs.ToList();
            // Reads int-attachId, str-baseName, str-fileName, int-size and bool-embedded from each
            // description; the base name later prefixes the part file names and the size feeds the
            // progress totals.
            attachList = encAttachs.Select(encAttach =>
            {
                int id = encAttach.GetValueAsInt("int-attachId");
                string name = encAttach.GetValue("str-baseName");
                string fileName = encAttach.GetValue("str-fileName");
                long size = encAttach.GetValueAsLong("int-size");
                bool isEmbedded = encAttach.GetValueAsBool("bool-embedded");
                return new CAttachXferInfo(id, name, fileName, size, isEmbedded);
            }).ToList();
            AttachmentIds = attachList.Select(a => a.id).ToArray();

            this.mailItem = mailItem;
            this.activation = activation;
            this.messageGuid = messageGuid;
            this.downloadPath = downloadPath;
        }

        public async Task<List<string[]>> Download()
        {
            try
            {
                CResponseServiceMessage sResponseMessage = await GetSessionKey();
                _sessionData = sResponseMessage.data;
                if (embeddedViewModel != null)
                {
                    // With an embedded view model there is no cancel control: the cancellation
                    // check always returns false, and each progress update is marshalled to the UI
                    // thread through the add-in runner before it touches the view model.
                    return await Task.Factory.StartNew(() => DownloadAttachments(() => false, action => AddinModule.CurrentInstance.Runner.RunInUIThread(() => action.Invoke(embeddedViewModel))));
                }
                else
                {
                    // DownloadAttachments is passed as a method group, so ProgressForm.StartAsync
                    // supplies both of its arguments.
                    return await ProgressForm.StartAsync(DownloadAttachments);
                }
            }
            catch (MessagingServiceClient.MessagingException ex)
            {
                int iErrorCode = ex.ErrorCode;
                string sErrorMessage = ex.ServiceErrorMessage;
                // Error code 29 ends quietly with an empty list when the autoRetrieveSELRETEC
                // setting is on; the Completed event still fires.
                if (iErrorCode == 29 && CConfig.settings.autoRetrieveSELRETEC)
                    return new List<string[]>();

                // Code 915 skips the message box but is rethrown like every other code; an empty
                // service message falls back to the generic resource text.
                if (iErrorCode != 915)
                {
                    if (string.IsNullOrEmpty(sErrorMessage))
                    {
                        sErrorMessage = Properties.Toolbar.CClientServices_DownloadAttachments_UnableToDownloadAttachmentsError;
                    }
                    ToolbarMessage.ShowMessage(sErrorMessage, Properties.Toolbar.CClientServices_DownloadAttachments_UnableToDownloadAttachmentsTitle, Legacy.EMail2MsgBoxType.selretecOK);
                }
                throw;
            }
            finally
            {
                // Raised once the download has ended, whether it succeeded or failed, before the
                // result or the error reaches the caller.
                if (Completed != null)
                    Completed(this, new EventArgs());
            }
        }

        private async Task<CResponseServiceMessage> GetSessionKey()
        {
            // For two attachments with ids 7 and 9, the request carries the count 2, int-attachId0
            // = 7 and int-attachId1 = 9.
            CRequestServiceMessage smRequest = client.CreateRequest(EMail2Service.SERVICE_SELRETEC_RETRIEVE_ATTACHS, activation);
            smRequest.SetValue("str-msgGuid", messageGuid);
            smRequest.SetValue("int-attachmentIDsCount", attachList.Count); // the number of attachment Ids we are sending

            for (int i = 0; i < attachList.Count; i++) // just need the attachment index in the message to know which one it is
            {
                smRequest.SetValue("int-attachId" + i, attachList[i].id);
            }

            return await client.CallService(activation, smRequest);
        }

        /// <summary>
        /// Byte and file counters for one DownloadAttachments call. It is a struct in a local
        /// variable, but the lambdas capture that variable itself, so their updates are seen by the
        /// loop and by later callbacks.
        /// </summary>
        struct AllItems
        {
            public long totalBytes;
            public long currentBytes;

            public long totalFileBytes;
            public long startFileBytes;

            /// <summary>
            /// Size of the part being downloaded, taken from its first progress event; zero between
            /// parts, which marks the next event as the first of a new part.
            /// </summary>
            public long totalChunkBytes;
            public long startChunkBytes;

            public int totalFiles;
            public int currentFile;

            public long currentChunkBytes
            {
                get { return currentBytes - startFileBytes; }
            }

            public long currentFileBytes
            {
                get { return currentBytes - startFileBytes; }
            }
        }

        List<string[]> DownloadAttachments(Func<bool> isCancelled, Action<Action<torvelia.Client.ToolbarUi.ProgressViewModel>> uiAction)
        {
            AllItems allItems = new AllItems();
            List<string[]> retVal = new List<string[]>();
            // Totals come from the sizes in the descriptions and are fixed before any download
            // starts.
            attachList.ForEach(att =>
            {
                allItems.totalBytes += att.fileSize;
                allItems.totalFiles++;
            });

            for (int attachIndex = 0; attachIndex < attachList.Count; attachIndex++)
            {
                CAttachXferInfo attach = attachList[attachIndex];
                allItems.currentFile++;

                allItems.totalFileBytes = attach.fileSize;
                allItems.startFileBytes = allItems.currentBytes;

                var sFileName = Path.GetFileName(attach.fileName);
                var sDestFileName = attachList.Count == 1 ? downloadPath : Path.Combine(downloadPath, sFileName);

                // attachmentInfo{attachIndex} holds this attachment's enc-parts, matching the
                // request order.
                CEncoding encAttachment = _sessionData.GetValueAsChild("attachmentInfo" + attachIndex).GetValueAsChild("enc-parts");
                List<string> partFiles = new List<string>();
                // Parts are numbered from 1 and read until the first missing enc-partN, so an
                // attachment with no parts gives an empty array.
                for (int i = 1;; i++)
                {
                    CEncoding encPart = encAttachment.GetValueAsChild("enc-part" + i);
                    if (encPart == null)
                        break;

                    // The attachment index keeps apart attachments with the same base name, and the
                    // five-digit suffix keeps parts sortable by name, for example part 3 of the
                    // first attachment "report" becomes "report.0.00003".
                    string sPartFileName = Path.Combine(_sTempFolderName, Path.GetFileName(attach.baseName) + "." + attachIndex + "." + i.ToString().PadLeft(5, '0'));
                    string sDownloadUrl = encPart.GetValue("str-downloadUrl");
                    partFiles.Add(sPartFileName);
                    CLog.Log("Ready to download file from: " + sDownloadUrl);
                    CLog.FlushLog();

                    var monitor = new DownloadMonitor();
                    AsyncCompletedEventArgs partResult = null;
                    monitor.Progress += (sender, e) =>
                    {
                        // The first event of a part records its expected size and where it starts
                        // in the running total; later events add BytesReceived to that start. With
                        // 1000 bytes already done and 250 received of a new part, currentBytes
                        // becomes 1250.
                        if (allItems.totalChunkBytes == 0)
                        {
                            allItems.totalChunkBytes = e.TotalBytesToReceive;
                            allItems.startChunkBytes = allItems.currentBytes;
                        }
                        allItems.currentBytes = allItems.startChunkBytes + e.BytesReceived;

                        uiAction(vm =>
                        {
                            // A fraction of the description total, e.g. 1250 of 5000 bytes gives
                            // 0.25.
                            double dPercent = (double)allItems.currentBytes / (double)allItems.totalBytes;
                            vm.Update(dPercent, String.Format("Downloading {0} ({1}/{2}). File {3} of {4}. Total {5}/{6}.",
                                                                attach.fileName, allItems.currentFileBytes.FormatBytes(), allItems.totalFileBytes.FormatBytes(), allItems.currentFile, attachList.Count, allItems.currentBytes.FormatBytes(), allItems.totalBytes.FormatBytes()));
                        });
                        if (isCancelled.Invoke())
                            CLog.Log("CANCELLED");
                    };

                    monitor.Completed += (sender, args) =>
                    {
                        // The total jumps to the part's start plus its full expected size,
                        // covering bytes the last progress event missed, and the chunk size is
                        // cleared for the next part.
                        allItems.currentBytes = allItems.startChunkBytes + allItems.totalChunkBytes;
                        allItems.totalChunkBytes = 0;
                        partResult = args;
                        CLog.Log("Did something...");
                    };
                    CHttpPostRequest.DownloadFileAsync(sDownloadUrl, sPartFileName, monitor);
                    // Blocks this worker thread, so parts download strictly one after another; the
                    // handlers run before the event is set, so partResult is assigned once Wait
                    // returns.
                    monitor.Run().Wait();
                    // A failed or cancelled part ends the download, so its missing or partial
                    // file is never returned as a downloaded part.
                    if (partResult.Cancelled)
                        throw new OperationCanceledException();
                    if (partResult.Error != null)
                        throw partResult.Error;
                }
                retVal.Add(partFiles.ToArray());
            }
            return retVal;
        }
        /// <summary>
        /// Turns the CHttpPostRequest callbacks into events and a waitable task; a new monitor is
        /// made for every part, so its event starts unset.
        /// </summary>
        private class DownloadMonitor : CHttpPostRequest.CProgressMonitor
        {
            public event EventHandler<DownloadProgressChangedEventArgs> Progress;
            public event EventHandler<AsyncCompletedEventArgs> Completed;

            public Task Run()
            {
                return evt.WaitHandle.AsTask();
            }

            public override void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
            {
                if (Completed != null)
                    Completed(this, e);
                evt.Set();
            }

            public override void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
            {
                if (Progress != null)
                    Progress(this, e);
            }

            ManualResetEventSlim evt = new ManualResetEventSlim();
        }
    }
}
