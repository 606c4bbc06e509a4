/*
 * Runs attachment uploads and downloads on background threads and applies patch assemblies. The
 * public Async entry points hand their arguments to a private handler through delegate
 * BeginInvoke. That handler builds a monitor whose Start begins the first transfer. After that,
 * each completion callback from CHttpPostRequest starts the next part or attachment, or finishes
 * and calls the caller's notifier. Upload splits each local file into numbered chunk files, and
 * download fetches numbered part files and merges them per attachment. Both report progress to the
 * shared CProgressBar and poll its cancelled flag. CPatch keeps its paths in static fields that
 * ApplyPatch sets and its helpers read, extracting resources from the patch assembly over
 * installed files and rolling back on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using System.IO;
using System.Net;

using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using galvadex.Utils;
using CfsHelper = galvadex.Client.COMAddin.OL.Legacy.Utils.CfsHelper;
using galvadex.Utils.Client;
using galvadex.Client;

namespace galvadex.Client.Utils
{
    //=========================================
    public class CAttachmentHandling
    {

        /// <summary>
        /// Holds the most recent download monitor; each download call replaces it, so only the
        /// latest download is referenced here.
        /// </summary>
        private static CDownloadMonitor _dnlMonitor = null;
        /// <summary>
        /// Created by the first upload; every upload monitor started afterwards is appended and
        /// stays referenced, since this class never removes entries.
        /// </summary>
        private static List<CUploadMonitor> _uplMonitorList = null;

        /// <summary>
        /// UI-thread runner captured by DownloadOneAttachAsync and handed to each download monitor.
        /// DownloadMultiAttachAsync does not set it, so it keeps whatever the last single download
        /// stored, possibly null. That path never reaches the save dialog that calls it, because
        /// bUseTempFolderOnly is always true there.
        /// </summary>
        private static Action<Action> runAndWaitForUi;

        //-------------------------------------------------------------------------
        private delegate void DownloadAndOpenAttachDelegate(List<CAttachXferInfo> attachList, CEncoding encAttachData, bool bUseTempFolderOnly, bool bAutoOpenFile, string sOpenWithAppID, string sDestFolderMultiAttach, string sOlEntryID, string sOlStoreID, CWinRef winRef, AttachDownloadedEventHandler Notifier);
        /// <summary>
        /// Single-attachment download: stores the UI callback and runs DownloadAttachHandler on a
        /// thread-pool thread through BeginInvoke, returning at once. No async callback or
        /// EndInvoke is used, so the caller learns the outcome only through Notifier.
        /// </summary>
        public static void DownloadOneAttachAsync(List<CAttachXferInfo> attachList, CEncoding encAttachData
        , bool bUseTempFolderOnly, bool bAutoOpenFile, string sOpenWithAppID
        , string sOlEntryID, string sOlStoreID
        , CWinRef winRef, AttachDownloadedEventHandler Notifier, Action<Action> runAndWaitForUiCallback)
        {
            runAndWaitForUi = runAndWaitForUiCallback;
            DownloadAndOpenAttachDelegate D =
                   new DownloadAndOpenAttachDelegate(DownloadAttachHandler);
            // The empty string is the multi-attach folder. With a one-entry list Start ignores it
            // and takes the destination from the save dialog or a fresh temp folder.
            D.BeginInvoke(attachList, encAttachData, bUseTempFolderOnly, bAutoOpenFile, sOpenWithAppID, "", sOlEntryID, sOlStoreID, winRef, Notifier, null, null);
        }

        public static void DownloadMultiAttachAsync(List<CAttachXferInfo> attachList, CEncoding encAttachData, string sDestFolderMultiAttach, CWinRef winRef, AttachDownloadedEventHandler Notifier)
        {
            // Passes empty mail entry and store IDs; they come back unchanged in the
            // AttachDownloadedEventArgs.
            DownloadMultiAttachAsync(attachList, encAttachData, sDestFolderMultiAttach, "", "", winRef, Notifier);
        }

        /// <summary>
        /// Multi-attachment download: forces temp-folder mode, no auto-open and no app, so no save
        /// dialog is ever shown. With more than one entry Start writes into sDestFolderMultiAttach.
        /// With exactly one entry, the temp-folder flag sends the file to a new temp folder
        /// instead.
        /// </summary>
        public static void DownloadMultiAttachAsync(List<CAttachXferInfo> attachList, CEncoding encAttachData, string sDestFolderMultiAttach
          , string sOlEntryID, string sOlStoreID
          , CWinRef winRef, AttachDownloadedEventHandler Notifier)
        {
            DownloadAndOpenAttachDelegate D =
                   new DownloadAndOpenAttachDelegate(DownloadAttachHandler);
            D.BeginInvoke(attachList, encAttachData, true, false, "", sDestFolderMultiAttach, sOlEntryID, sOlStoreID, winRef, Notifier, null, null);
        }

        //====================================================================
        //====================================================================
        //====================================================================

        private delegate void UploadAttachDelegate(CEncoding encAttachList, CRequestServiceMessage smRequest, string sTempFolder, int iChunkSize, bool bUseDefaultProgressBar, AttachUploadedEventHandler OnCompleteNotifier, AttachUploadProgressEventHandler OnProgressNotifier);
        public static void UploadMultiAttachAsync(CEncoding encAttachList
        , CRequestServiceMessage smRequest
        , string sTempFolder
        , int iChunkSize
        , bool bUseDefaultProgressBar
        , AttachUploadedEventHandler OnCompleteNotifier
         , AttachUploadProgressEventHandler OnProgressNotifier = null)
        {
            UploadAttachDelegate D = new UploadAttachDelegate(UploadAttachHandler);
            // Returns before anything is uploaded. Completion and failures reach the caller only
            // through OnCompleteNotifier, and per-part progress arrives through OnProgressNotifier
            // only when the default progress bar is off.
            D.BeginInvoke(encAttachList, smRequest, sTempFolder, iChunkSize, bUseDefaultProgressBar, OnCompleteNotifier, OnProgressNotifier, null, null);
        }


        //=====================================================================
        //  Upload (multifile with single/multiple chunk files
        //=====================================================================

        private static void UploadAttachHandler(CEncoding encAttachList
        , CRequestServiceMessage smRequest
        , string sTempFolder
        , int iChunkSize
        , bool bUseDefaultProgressBar
        , AttachUploadedEventHandler OnCompleteNotifier
        , AttachUploadProgressEventHandler OnProgressNotifier)
        {
            // The constructor throws ArgumentNullException for a null encoding list. That happens
            // on the BeginInvoke thread, and this handler does not catch it.
            var monitor = new CUploadMonitor(encAttachList, smRequest
           , sTempFolder, iChunkSize, OnCompleteNotifier, OnProgressNotifier);

            if (_uplMonitorList == null)
            {
                _uplMonitorList = new List<CUploadMonitor>();
            }
            // The monitor is added before Start, so the list holds it even if Start fails.
            _uplMonitorList.Add(monitor);

            // Start catches its own exceptions and reports them through OnCompleteNotifier, so
            // nothing leaves this handler once the monitor exists.
            monitor.Start(bUseDefaultProgressBar);
        }

        //=====================================================================
        //  Download (single/multiple attachments)
        //=====================================================================

        private static void DownloadAttachHandler(List<CAttachXferInfo> attachList, CEncoding encAttachData
        , bool bUseTempFolderOnly, bool bAutoOpenFile, string sOpenWithAppID
        , string sDestFolderMultiAttach
        , string sOlEntryID, string sOlStoreID
        , CWinRef winRef, AttachDownloadedEventHandler Notifier)
        {
            try
            {
                // The UI callback passed on is the one last stored by DownloadOneAttachAsync.
                _dnlMonitor = new CDownloadMonitor(encAttachData, attachList, bAutoOpenFile, sOpenWithAppID
                   , sOlEntryID, sOlStoreID, winRef, Notifier, runAndWaitForUi);
                // Start returns once the first part download has been requested. The remaining
                // parts and attachments are driven by the monitor's completion callbacks on
                // whatever thread raises them.
                _dnlMonitor.Start(bUseTempFolderOnly, sDestFolderMultiAttach);
            }
            catch (Exception ex)
            {
                // Start catches its own exceptions, so this mainly covers failures while building
                // the monitor.
                CLog.Log(ex);
            }
        }

        //======================================================================
        private class CUploadMonitor : CHttpPostRequest.CProgressMonitor
        {
            /// <summary>
            /// Drives one multi-attachment upload as a chain of asynchronous part posts. Start
            /// begins with attachment 1. UploadNextAttach cuts the file into chunk files, and
            /// UploadNextPart posts one chunk. OnUploadFileCompleted then starts the next chunk or
            /// the next attachment, or finishes. _iCurrentPart, _iCurrentAttach, _iAttachCount,
            /// _iCurrentAttachPartsCount, _encAttachs, _sTempFolderName, webClient and
            /// cancelledHandled are not declared here and come from the base monitor.
            /// </summary>
            AttachUploadedEventHandler _OnCompleteNotifier = null;
            AttachUploadProgressEventHandler _OnProgressNotifier = null;

            /// <summary>
            /// int-attachId of the attachment in flight; it is sent with every part and reported in
            /// progress events.
            /// </summary>
            int _iCurrAttachID = 0;
            /// <summary>
            /// Largest number of bytes per part file; bigger files are split.
            /// </summary>
            int _iChunkSize = 0;
            /// <summary>
            /// Read from str-basename. It names the chunk files and is also sent as str-token with
            /// each part.
            /// </summary>
            string _sCurrAttachChunkBaseName = "";
            /// <summary>
            /// URL to which every part of the current attachment is posted.
            /// </summary>
            string _sCurrAttachUrl = "";
            /// <summary>
            /// Full paths of the current attachment's chunk files, in upload order, indexed by
            /// _iCurrentPart.
            /// </summary>
            List<string> _asCurrAttachPartFileNames;
            /// <summary>
            /// One request message is reused for every part; UploadNextPart overwrites its fields
            /// before each post.
            /// </summary>
            CRequestServiceMessage _smRequest = null;

            string _sCurrAtchSizeStr = "";
            /// <summary>
            /// Bytes of completed parts of the current attachment, added to in
            /// OnUploadFileCompleted.
            /// </summary>
            long _iCurrAtchCurrUploaded = 0;
            /// <summary>
            /// Size of the part in flight, taken from its first progress event; 0 means not yet
            /// known for this part.
            /// </summary>
            long _iCurrChunkSize = 0;
            /// <summary>
            /// Whole-file size from int-fileSize, used as the divisor for the attachment
            /// percentage.
            /// </summary>
            long _iCurrAtchSize = 0;

            /// <summary>
            /// Chooses between the shared CProgressBar and _OnProgressNotifier for progress output;
            /// only Start sets it.
            /// </summary>
            private bool _bUseDefaultProgress = false;

            //----------------------------------------------------------------------
            public CUploadMonitor(CEncoding encAttachs, CRequestServiceMessage smRequest
                         , string sTempFolderName, int iChunkSize
                         , AttachUploadedEventHandler OnCompleteNotifier
                         , AttachUploadProgressEventHandler OnProgressNotifier)
            {
                if (encAttachs == null)
                    throw new ArgumentNullException("encAttachs", "No attachments to upload");

                _OnCompleteNotifier = OnCompleteNotifier;
                _OnProgressNotifier = OnProgressNotifier;

                _encAttachs       = encAttachs;
                _sTempFolderName  = sTempFolderName;
                _iChunkSize       = iChunkSize;
                _smRequest        = smRequest;
                
                // Counters start at zero. UploadNextAttach increments _iCurrentAttach before
                // reading, so the first child read is enc-attach1.
                _iCurrentPart = 0;
                _iCurrAttachID = 0;
                _asCurrAttachPartFileNames = new List<string>();
                _sCurrAttachChunkBaseName = "";
                _sCurrAttachUrl = "";

                _sCurrAtchSizeStr = "";
                _iCurrAtchCurrUploaded = 0;
                _iCurrChunkSize = 0;
                _iCurrAtchSize = 0;

                // Progress output stays off until Start sets the real mode.
                _bUseDefaultProgress = false;
            }


            //------------------------------------------------------
            public override void OnUploadFileCompleted(object sender, System.Net.UploadFileCompletedEventArgs e)
            {
                // Base handling runs first, before the cancel and error checks.
                base.OnUploadFileCompleted(sender, e);

                try
                {
                    if (e.Cancelled)
                    {
                        // No further part starts after this. CancelUploads notifies the caller
                        // with the error flag set.
                        CancelUploads("OnUploadFileCompleted received e.Cancelled");
                        return;
                    }

                    // Rethrown so the catch below logs it, hides the bar if used and notifies with
                    // the error flag.
                    if (e.Error != null)
                        throw e.Error;
                    
                    // UploadNextPart has already advanced _iCurrentPart, so it equals the number
                    // of parts started. For example, with 3 parts, after the first completes it is
                    // 1, which is less than 3, so index 1 is posted next.
                    if (_iCurrentPart < _asCurrAttachPartFileNames.Count)
                    {
                        // Folds the finished part into the running total so the next part's
                        // percentage continues from there. Resetting to 0 lets the next part's
                        // first progress event capture its own size.
                        _iCurrAtchCurrUploaded += _iCurrChunkSize;
                        _iCurrChunkSize = 0;
                        UploadNextPart();
                    }
                    else
                    {
                        // _iCurrentAttach is 1-based here. With 3 attachments it equals 3 after
                        // the last one, so the upload ends instead of reading a missing
                        // enc-attach4.
                        if (_iCurrentAttach < _iAttachCount)
                        {
                            UploadNextAttach();
                        }
                        else
                        {
                            CProgressBar.DoMainStepNoDetail("All attachments uploaded!");
                            try
                            {
                                // One recursive delete removes every chunk file. Small files were
                                // moved in rather than copied, so their source files go with it.
                                System.IO.Directory.Delete(_sTempFolderName, true);
                            }
                            catch (Exception exDelete)
                            {
                                CLog.Log(exDelete, "OnUploadFileComplete", "Can't delete folder. Going to try again and again for 120 seconds in the background.");
                                // Copied into a local so the background task keeps its own copy of
                                // the path.
                                string sTempFolderName = _sTempFolderName;
                                Task.Factory.StartNew(() =>
                                {
                                    // 60 attempts with 2-second pauses give the 120 seconds named
                                    // in the log message. The task is not awaited, so the caller
                                    // is notified without waiting for the delete.
                                    int iRetries = 60;
                                    while (iRetries-- > 0)
                                    {
                                        try
                                        {
                                            System.IO.Directory.Delete(sTempFolderName, true);
                                            return;
                                        }
                                        catch (Exception)
                                        {
                                            Thread.Sleep(2000);
                                        }
                                    }
                                    // After the last failed attempt the folder stays on disk and
                                    // the failure is only logged.
                                    CLog.Log("Can't delete " + sTempFolderName + ".");
                                });
                            }

                            if (_OnCompleteNotifier != null)
                            {
                                // The flag is false here and true on the error and cancel paths,
                                // which is how a successful upload is told apart.
                                _OnCompleteNotifier(this
                                   , new AttachUploadedEventArgs(false, null));
                            }

                            CLog.Log("All attachments uploaded!");
                            CLog.FlushLog();
                            CProgressBar.HideProgressBar("OnUploadFileCompleted::AllDone");
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Also reached by exceptions rethrown from UploadNextAttach and UploadNextPart
                    // when they run from this callback.
                    CLog.Log(ex);
                    if (_bUseDefaultProgress)
                    {
                        CProgressBar.HideProgressBar("OnUploadFileCompleted::ex");
                    }

                    if (_OnCompleteNotifier != null)
                    {
                        _OnCompleteNotifier(this
                           , new AttachUploadedEventArgs(true, null));
                    }
                }
            }

            //------------------------------------------------------
            public override void OnUploadProgressChanged(object sender, System.Net.UploadProgressChangedEventArgs e)
            {
                try
                {
                    // The cancelled flag of the shared bar is only checked when a progress event
                    // arrives, so cancelling takes effect at the next report.
                    if (CProgressBar.cancelled)
                    {
                        base.OnUploadProgressChanged(sender, e);
                        CancelUploads("OnUploadProgressChanged detected CProgressBar.cancelled");
                        return;
                    }
                    
                    // The first progress event of a part records its total bytes as the part size;
                    // later events of the same part leave it unchanged.
                    if (_iCurrChunkSize == 0)
                        _iCurrChunkSize = e.TotalBytesToSend;

                    // Example: for a 250-byte attachment whose first 100-byte part is done, 30
                    // bytes sent of the second part give 130, and 130 / 250 × 100 = 52 percent.
                    long iTotalCurrAtachUploaded = _iCurrAtchCurrUploaded + e.BytesSent;
                    int iPercentTotalCurrAttach = (int)(((double)iTotalCurrAtachUploaded / _iCurrAtchSize) * (double)100.0);
                    // Percentage of the current part alone; only _OnProgressNotifier receives it.
                    int iPercentCurrPart = (int)(((double)e.BytesSent / _iCurrChunkSize) * (double)100.0);

                    if (_bUseDefaultProgress)
                    {
                        // _iCurrentPart has already moved past the part in flight, so it reads as
                        // a 1-based number, for example "Part 1 of 3" while index 0 is uploading.
                        CProgressBar.DoDetailStep(string.Format("Uploading Part {0} of {1}  --   {2} / {3}  ( {4}% )"
                           , _iCurrentPart, _iCurrentAttachPartsCount
                           , CUtils.FormatBytes(iTotalCurrAtachUploaded), _sCurrAtchSizeStr, iPercentTotalCurrAttach), iPercentTotalCurrAttach);
                    }
                    else
                    {
                        // When the default bar is used, the custom notifier gets no progress calls
                        // at all.
                        if (_OnProgressNotifier != null)
                        {
                            _OnProgressNotifier(this
                               , new AttachUploadProgressEventArgs(_iCurrAttachID
                               , _iCurrentPart
                               , e.BytesSent, iPercentCurrPart
                               , iTotalCurrAtachUploaded, iPercentTotalCurrAttach));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A progress failure is logged and hides the bar, but the upload itself is not
                    // cancelled.
                    CLog.Log(ex);
                    if (_bUseDefaultProgress)
                    {
                        CProgressBar.HideProgressBar("OnUploadProgressChanged::ex");
                    }
                }
            }

            //=================================================================
            public bool Start(bool bUseDefaultProgressNotifcation)
            {
                try
                {
                    // Sets the mode and the attachment count, then posts the first part
                    // synchronously through UploadNextAttach. Returns true once that part has been
                    // handed off. On any exception it hides the bar, notifies with the error flag
                    // and returns false.
                    _bUseDefaultProgress = bUseDefaultProgressNotifcation;

                    // The count comes from the encoding's length and must match the enc-attach1..N
                    // children that UploadNextAttach reads.
                    _iAttachCount = _encAttachs.length;
                    _iCurrentAttach = 0;

                    CLog.Log("Start uploading files: " + _iAttachCount.ToString());
                    if (bUseDefaultProgressNotifcation)
                    {
                        // The bar gets the attachment count plus 5 main steps.
                        CProgressBar.ShowProgressBar(_iAttachCount + 5, "UPLOADING ATTACHMENTS", true);
                        Thread.Sleep(600);
                        CProgressBar.DoMainStep(string.Format("Uploading {0} attachment(s)..", _iAttachCount), 10, false);
                    }
                    UploadNextAttach();
                    return true;
                }
                catch (Exception ex)
                {
                    CLog.Log(ex);
                    if (_bUseDefaultProgress)
                    {
                        CProgressBar.HideProgressBar("Start::ex");
                    }
                    if (_OnCompleteNotifier != null)
                    {
                        _OnCompleteNotifier(this
                           , new AttachUploadedEventArgs(true, null));
                    }
                    return false;
                }
            }

            /// <summary>
            /// Forwards a main step to the shared bar only in default progress mode; otherwise it
            /// does nothing.
            /// </summary>
            private void NotifyProgress(string sTitle, int iDetailMaxSteps, bool bDoNotUpdateMainBar)
            {
                if (_bUseDefaultProgress)
                    CProgressBar.DoMainStep(sTitle, iDetailMaxSteps, bDoNotUpdateMainBar);
            }

            //=======================================================
            private void UploadNextAttach()
            {
                // Moves to the next attachment, reads its encoded fields and turns the local file
                // into numbered chunk files in the temp folder, then posts the first chunk. Errors
                // are logged, the bar is hidden, and the exception is rethrown to Start or
                // OnUploadFileCompleted, which notify the caller.
                try
                {
                    // Incremented before the lookup, so the children read are enc-attach1 through
                    // enc-attachN.
                    _iCurrentAttach++;
                    CEncoding encAttach = _encAttachs.GetValueAsChild("enc-attach" + _iCurrentAttach.ToString());
                    _iCurrAttachID      = encAttach.GetValueAsInt("int-attachId");
                    _sCurrAttachUrl     = encAttach.GetValue("str-uploadurl");

                    long iSize      = encAttach.GetValueAsLong("int-fileSize");
                    string sPath        = encAttach.GetValue("str-tmpFullFileName");

                    _sCurrAttachChunkBaseName = encAttach.GetValue("str-basename");
                    // Clears the previous attachment's chunk list and resets the part index, so
                    // UploadNextPart starts at index 0.
                    _asCurrAttachPartFileNames.Clear();

                    _iCurrentPart = 0;

                    _iCurrAtchSize = iSize;
                    _sCurrAtchSizeStr = CUtils.FormatBytes(iSize);
                    _iCurrAtchCurrUploaded = 0;

                    if (_bUseDefaultProgress)
                    {
                        CProgressBar.DoMainStep(string.Format("Attachment {0} of {1}: {2}"
                        , _iCurrentAttach, _iAttachCount, Path.GetFileName(sPath)), 100);
                    }

                    // Starts as the whole size; in the split branch it becomes the size of the
                    // last chunk.
                    long iChunkSize = iSize;
                    // A file no bigger than the chunk size is moved, not copied, into the temp
                    // folder as a single part, for example "base.000". Any file already there is
                    // deleted first so the move does not fail.
                    if (iSize <= _iChunkSize)
                    {
                        string sFullFileName = Path.Combine(_sTempFolderName, _sCurrAttachChunkBaseName + "." + 0.ToString().PadLeft(3, '0'));
                        if (File.Exists(sFullFileName))
                            File.Delete(sFullFileName);

                        File.Move(sPath, sFullFileName);
                        _asCurrAttachPartFileNames.Add(sFullFileName);
                        _iCurrentAttachPartsCount = 1;
                    }
                    else
                    {
                        // The last chunk holds the remainder. For example, if GetChunksCount
                        // returns 3 for 250 bytes with 100-byte chunks, the last part is 250 − 2 ×
                        // 100 = 50 bytes.
                        int iChunksCount = CAttachments.GetChunksCount(iSize, _iChunkSize);
                        iChunkSize = (iSize - ((iChunksCount - 1) * _iChunkSize));
                        _iCurrentAttachPartsCount = iChunksCount;

                        // FileMode.Open throws if the source path does not exist, which lands in
                        // the catch below.
                        FileStream fsPart1 =
                                  new FileStream(sPath, FileMode.Open);
                        using (fsPart1)
                        {
                            long iNumBytesToRead = 0;
                            for (int I = 0; I < iChunksCount; I++)
                            {
                                // Parts are named with a 3-digit zero-padded index: base.000,
                                // base.001, base.002, matching the single-part name above.
                                string sFullFileName = Path.Combine(_sTempFolderName, _sCurrAttachChunkBaseName + "." + I.ToString().PadLeft(3, '0'));
                                _asCurrAttachPartFileNames.Add(sFullFileName);

                                // Deleted first because OpenOrCreate does not truncate, so a
                                // longer stale file would keep its old trailing bytes.
                                if (File.Exists(sFullFileName))
                                    File.Delete(sFullFileName);

                                FileStream fsPart = new FileStream(sFullFileName
                                           , FileMode.OpenOrCreate, FileAccess.Write);

                                if (I == iChunksCount - 1)
                                {
                                    // A zero remainder is replaced by a full chunk size for the
                                    // last part.
                                    if (iChunkSize == 0)
                                        iChunkSize = _iChunkSize;

                                    iNumBytesToRead = iChunkSize;
                                }
                                else
                                {
                                    iNumBytesToRead = _iChunkSize;
                                }

                                int bytesRead = 0;
                                byte[] aBuf = new byte[iNumBytesToRead];
                                // One Read per part fills the buffer, and the part file receives
                                // exactly bytesRead bytes.
                                bytesRead = fsPart1.Read(aBuf, 0, (int)iNumBytesToRead);
                                if (bytesRead > 0)
                                {
                                    fsPart.Write(aBuf, 0, bytesRead);
                                    fsPart.Close();
                                }
                            }
                        }

                        fsPart1.Close();
                    }
                    // Posts part index 0; later parts follow from OnUploadFileCompleted.
                    UploadNextPart();
                }
                catch (Exception ex)
                {
                    CLog.Log(ex);
                    if (_bUseDefaultProgress)
                    {
                        CProgressBar.HideProgressBar("UploadNextAttach::ex");
                    }
                    throw;
                }
            }

            //---------------------------------------------------
            void UploadNextPart()
            {
                try
                {
                    // Fills the shared request with this part's identity and posts it
                    // asynchronously, with this monitor receiving the progress and completion
                    // callbacks.
                    string sFullPath = _asCurrAttachPartFileNames[_iCurrentPart];
                    CLog.Log(string.Format("UploadNextPart:: uploading part {0}, '{1}'", _iCurrentPart, sFullPath));
                    {
                        _smRequest.SetValue("str-token", _sCurrAttachChunkBaseName);
                        _smRequest.SetValue("int-attachId", _iCurrAttachID);
                        // Post-increment: the server receives the 0-based index (0 for base.000),
                        // while _iCurrentPart now counts parts started, which
                        // OnUploadFileCompleted compares with the part count.
                        _smRequest.SetValue("int-partId", _iCurrentPart++);
                        _smRequest.SetValue("str-fileName", Path.GetFileName(sFullPath));
                        // The size sent is that of this chunk file on disk, not of the whole
                        // attachment.
                        _smRequest.SetValue("int-fileSize", CfsHelper.FileSize(sFullPath));
                    }                   

                    // Returns before the upload finishes; the result arrives in
                    // OnUploadFileCompleted.
                    CHttpPostRequest.UploadFileAsync(_sCurrAttachUrl, _smRequest, sFullPath, this);
                }
                catch (Exception ex)
                {                    
                    CLog.Log(ex);
                    if (_bUseDefaultProgress)
                    {
                        CProgressBar.HideProgressBar("UploadNextPart::ex");
                    }
                    throw;
                }
            }


            //---------------------------------------------------
            private void CancelUploads(string sSource)
            {
                // Both the progress and completion callbacks can get here. cancelledHandled makes
                // only the first call cancel the client, hide the bar and notify with the error
                // flag; later calls only log.
                CLog.Log("CancelUploads called. Source: " + sSource);
                if (cancelledHandled)
                    return;

                cancelledHandled = true;
                if (webClient != null)
                {
                    webClient.CancelAsync();
                }

                if (_bUseDefaultProgress)
                {
                    CProgressBar.DoMainStep("Action cancelled by the user!", 0);
                    CProgressBar.HideProgressBar("CancelUploads::" + sSource);
                }

                CLog.FlushLog();

                if (_OnCompleteNotifier != null)
                {
                    _OnCompleteNotifier(this
                       , new AttachUploadedEventArgs (true, null));
                }
            }


            //=====================================================================================================================
            //=====================================================================================================================
            //=====================================================================================================================
        } //end class CUploadMonitor{}

        //####################################################################################
        //####################################################################################
        //####################################################################################

        private class CDownloadMonitor : CHttpPostRequest.CProgressMonitor
        {
            /// <summary>
            /// Downloads each attachment as a series of part files into a temp folder and merges
            /// them into the destination. DownloadNextAttachment sets up an attachment,
            /// DownloadNextPart requests one part, and OnDownloadFileCompleted requests the next
            /// part, merges the attachment, moves to the next one, or finishes and notifies.
            /// Results per attachment are written back into the shared list.
            /// </summary>
            private bool _bAutoOpenFile = false;
            /// <summary>
            /// With it, a single file goes to a new temp folder instead of a save dialog, and
            /// clashing names get numbered suffixes.
            /// </summary>
            private bool _bUseTempFolderOnly = false;
            private string _sOpenFileUsingApp = "";
            /// <summary>
            /// Folder that receives merged files: the user's chosen folder, the caller's
            /// multi-attach folder, or a new temp folder.
            /// </summary>
            private string _sDestFolderName = "";

            //**********
            private long _iCurrAtchSize = 0;
            /// <summary>
            /// Bytes of completed parts of the current attachment, advanced in
            /// OnDownloadFileCompleted.
            /// </summary>
            private long _iCurrAtchCurrDownloaded = 0;
            private string _sCurrAtchSizeStr = "";
            /// <summary>
            /// Size of the part in flight, taken from its first progress event; 0 means not yet
            /// known.
            /// </summary>
            private long _iCurrChunkSize = 0;
            /// <summary>
            /// Part list of the current attachment; DownloadNextPart reads enc-part1..N from it.
            /// </summary>
            protected CEncoding _encParts;

            //**********
            AttachDownloadedEventHandler _notifier = null;
            /// <summary>
            /// One entry per attachment, supplying names, sizes and base names. It is updated with
            /// the chosen name, fullPath, errCode and errDesc, and handed back in the notifier.
            /// </summary>
            List<CAttachXferInfo> _attachList = null;

            string _sOlEntryID = "";
            string _sOlStoreID = "";
            /// <summary>
            /// Owner window for the save dialog.
            /// </summary>
            CWinRef _winRef = null;

            /// <summary>
            /// Runs an action on the UI thread; it is used only for the save dialog and must finish
            /// the action before returning.
            /// </summary>
            private readonly Action<Action> runAndWaitForUi;
            //======================================================================
            public CDownloadMonitor(CEncoding encAttachs, List<CAttachXferInfo> attachList
               , bool bAutoOpenFile, string sOpenFileUsingApp
               , string sOlEntryID, string sOlStoreID, CWinRef winRef
               , AttachDownloadedEventHandler Notifier, Action<Action> runAndWaitForUi)
            {
                this.runAndWaitForUi = runAndWaitForUi;

                _notifier = Notifier;
                _sOlEntryID = sOlEntryID;
                _sOlStoreID = sOlStoreID;

                _bAutoOpenFile = bAutoOpenFile;
                // Placeholder; Start sets the real value.
                _bUseTempFolderOnly = false;
                _sOpenFileUsingApp = sOpenFileUsingApp;

                _encAttachs = encAttachs;
                _attachList = attachList;
                _iCurrentAttach = 0;
                _iCurrentPart = 0;

                _winRef = winRef;
            }


            //------------------------------------------------------
            public bool Start(bool bUseTempFolderOnly, string sDestFolderMultiAttach)
            {
                // Picks the destination, shows the bar and requests the first part. Returns true
                // once that has started. Returns false if the save dialog is cancelled, and the
                // notifier is not called on that path, or if an exception occurs.
                // finishEventDetected is false only between showing the bar and
                // DownloadNextAttachment returning, so the finally hides the bar only when that
                // stretch throws.
                bool finishEventDetected = true;

                try
                {
                    _iAttachCount = _attachList.Count;
                    _iCurrentAttach = 0;

                    _bUseTempFolderOnly = bUseTempFolderOnly;

                    CLog.Log("Start downloading files: " + _iAttachCount.ToString());
                    // A fresh temp folder always receives the raw part files, whatever the final
                    // destination is.
                    _sTempFolderName = CfsHelper.CreateTempFolder();
                    _sDestFolderName = Path.GetTempPath();


                    // Several attachments never auto-open and go straight to the caller's folder.
                    if (_iAttachCount > 1) //forms multiattach, always bUseTempFolderOnly=true
                    {
                        _bAutoOpenFile = false;
                        _sOpenFileUsingApp = "";
                        _sDestFolderName = sDestFolderMultiAttach;
                    }
                    //single file attach case
                    else if (!_bAutoOpenFile && !bUseTempFolderOnly)
                    {
                        // A single file that is neither auto-opened nor temp-only lets the user
                        // choose where to save it.
                        string sFilename = _attachList[0].fileName;
                        string sFileExtension = Path.GetExtension(sFilename);
                        bool? returnWithResult = null;
                        // returnWithResult is read right after this call, so the callback must run
                        // the action to completion first. The dialog runs through it because this
                        // method is on a background thread.
                        runAndWaitForUi(() =>
                        {
                            SaveFileDialog sfd = new SaveFileDialog();
                            sfd.FileName = sFilename;
                            sfd.OverwritePrompt = true;
                            sfd.RestoreDirectory = true;

                            if (!string.IsNullOrEmpty(sFileExtension))
                            {
                                // Example: ".pdf" gives "PDF files (*.pdf)|*.pdf|All files
                                // (*.*)|*.*". Substring(1) drops the leading dot for the label.
                                sfd.Filter = string.Format("{0} files (*{1})|*{1}|All files (*.*)|*.*", sFileExtension.Substring(1).ToUpper(), sFileExtension);
                                sfd.FilterIndex = 1;
                            }
                            else sfd.Filter = "All files (*.*)|*.*";

                            if (sfd.ShowDialog(_winRef) == DialogResult.Cancel)
                            {
                                returnWithResult = false;
                                return;
                            }
                            else
                            {
                                sFilename = sfd.FileName;
                                // The entry keeps only the chosen file name and the chosen
                                // directory becomes the destination, so the merge writes exactly
                                // where the user pointed.
                                _attachList[0].fileName = Path.GetFileName(sFilename);
                                _sDestFolderName = Path.GetDirectoryName(sFilename);
                            }
                        });

                        // Set only on cancel, so this returns false while finishEventDetected is
                        // still true; no bar was shown, so nothing needs hiding.
                        if (returnWithResult.HasValue) return returnWithResult.Value;
                    }
                    else
                    {
                        // An auto-opened or temp-only single file goes to its own new temp folder,
                        // separate from the parts folder.
                        _sDestFolderName = CfsHelper.CreateTempFolder();
                    }

                    finishEventDetected = false;
                    // The bar gets the attachment count plus 3 main steps.
                    CProgressBar.ShowProgressBar(_iAttachCount + 3, "DOWNLOADING ATTACHMENTS", true);
                    Thread.Sleep(400);
                    CProgressBar.DoMainStep(string.Format("Downloading {0} attachment(s)..", _iAttachCount), 10, false);
                    DownloadNextAttachment();

                    // Reached once the first part is requested. Later errors surface in the
                    // callbacks, which hide the bar themselves.
                    finishEventDetected = true;
                    return true;
                }
                catch (Exception ex)
                {
                    CLog.Log(ex);
                    return false;
                }
                finally
                {
                    if (!finishEventDetected)
                    {
                        CProgressBar.DoMainStepNoDetail("Done");
                        CProgressBar.HideProgressBar("DownloadAttachHandler::Ex");
                    }
                }
            }


            //===================================================
            private void DownloadNextAttachment()
            {
                // Children are named attachmentInfo0, attachmentInfo1 and so on, indexed 0-based
                // by _iCurrentAttach, unlike the 1-based upload names. A missing child returns
                // without downloading or notifying.
                CEncoding encAttach = _encAttachs.GetValueAsChild("attachmentInfo" + _iCurrentAttach.ToString());
                if (encAttach == null)
                    return;

                // GetFileName drops any directory part of the stored name before it is combined
                // with the destination.
                string sFileName = Path.GetFileName(_attachList[_iCurrentAttach].fileName);
                string sOutputFileName = Path.Combine(_sDestFolderName, sFileName);

                _sCurrAtchSizeStr = CUtils.FormatBytes(_attachList[_iCurrentAttach].fileSize);
                _iCurrAtchCurrDownloaded = 0;

                CProgressBar.DoMainStep(string.Format("Attachment {0} of {1}: {2}"
                   , _iCurrentAttach, _iAttachCount, Path.GetFileName(sOutputFileName)), 100);

                if (_bUseTempFolderOnly || _iAttachCount > 1)
                {
                    //the destination folder was not chosen by the user, so if a file with
                    //the same name already exists, generate a unique name by appending [###].

                    int iCounter = 1;
                    // Example: if "report.pdf" exists, the name becomes "report[001].pdf", then
                    // "report[002].pdf", until a free name is found; the counter is always
                    // formatted to 3 digits.
                    while (File.Exists(sOutputFileName))
                    {
                        sOutputFileName = Path.Combine(Path.GetDirectoryName(sOutputFileName),
                           Path.GetFileNameWithoutExtension(sFileName) + "[" + iCounter++.ToString("000") + "]" + Path.GetExtension(sFileName));
                    }
                }

                // Stored before any part downloads so that the merge, auto-open and the caller all
                // use the final de-duplicated path.
                _attachList[_iCurrentAttach].fullPath = sOutputFileName;

                _encParts = encAttach.GetValueAsChild("enc-parts");
                // DownloadNextPart increments _iCurrentPart before its lookup, so starting at 0
                // makes the first part read enc-part1.
                _iCurrentAttachPartsCount = _encParts.length;
                _iCurrentPart = 0;

                _iCurrAtchSize = _attachList[_iCurrentAttach].fileSize;
                _iCurrChunkSize = 0;

                // Only the first part is requested here; the others follow from
                // OnDownloadFileCompleted.
                DownloadNextPart();
            }

            //------------------------------------------------------
            public override void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
            {
                try
                {
                    // On cancel only the current entry gets errCode 501 and "Cancelled by user";
                    // other entries keep their values when the list goes to the notifier.
                    if (CProgressBar.cancelled)
                    {
                        _attachList[_iCurrentAttach].errCode = 501;
                        _attachList[_iCurrentAttach].errDesc = "Cancelled by user";

                        CancelDownloads();
                        return;
                    }

                    // The first progress event of a part records its total bytes as the part size
                    // for the running total.
                    if (_iCurrChunkSize == 0)
                        _iCurrChunkSize = e.TotalBytesToReceive;

                    long iTotalCurrAtachProcessed = _iCurrAtchCurrDownloaded + e.BytesReceived;
                    // The divisor is the fileSize from the list entry. For example, 150 bytes
                    // received of a 300-byte file gives 50 percent.
                    int iPercentTotalCurrAttach = (int)(((double)iTotalCurrAtachProcessed / _iCurrAtchSize) * (double)100.0);

                    // _iCurrentPart was incremented before the request, so it shows as a 1-based
                    // part number.
                    CProgressBar.DoDetailStep(string.Format("Retrieving Part {0} of {1}  --   {2} / {3}  ( {4}% )"
                      , _iCurrentPart, _iCurrentAttachPartsCount, CUtils.FormatBytes(iTotalCurrAtachProcessed), _sCurrAtchSizeStr, iPercentTotalCurrAttach), iPercentTotalCurrAttach);
                }
                catch (Exception ex)
                {
                    CLog.Log(ex);
                }
            }

            //-----------------------------------------------------
            public override void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
            {
                try
                {
                    // Called once per finished part. A cancelled transfer marks the current entry
                    // and hands over to CancelDownloads, which notifies with the error flag.
                    if (e.Cancelled)
                    {
                        _attachList[_iCurrentAttach].errCode = 501;
                        _attachList[_iCurrentAttach].errDesc = "Cancelled by user";

                        CancelDownloads();
                        return;
                    }

                    // Rethrown so the catch below hides the bar, logs and notifies with the error
                    // flag.
                    if (e.Error != null)
                        throw e.Error;

                    // _iCurrentPart is the 1-based index of the part just finished. With 3 parts,
                    // after part 2 it is 2, which is less than 3, so part 3 is requested.
                    if (_iCurrentPart < _iCurrentAttachPartsCount)
                    {
                        // Folds the finished part into the running total; resetting to 0 lets the
                        // next part's first progress event record its size.
                        _iCurrAtchCurrDownloaded += _iCurrChunkSize;
                        _iCurrChunkSize = 0;
                        DownloadNextPart();
                    }
                    else
                    {
                        CProgressBar.DoDetailStep("Decrypting and recompiling..");
                        // Runs only after the last part. The digit count must match PadLeft(5) in
                        // DownloadNextPart, which names the parts base.00001 through base.0000N.
                        CfsHelper.MergeFiles(_iCurrentAttachPartsCount
                           , _sTempFolderName //source location
                           , _attachList[_iCurrentAttach].baseName //original file-name-related string on the server
                           , _attachList[_iCurrentAttach].fullPath //destination location and name      
                           , 5, false); //common members in part file names have 5 #s, exclude folder

                        // Clears the error fields of this entry, so the returned list shows it as
                        // succeeded.
                        _attachList[_iCurrentAttach].errCode = 0;
                        _attachList[_iCurrentAttach].errDesc = "";

                        //one file downloaded, proceed with the next..
                        if (_iCurrentAttach < _iAttachCount - 1)
                        {
                            //ready for the next file.. download parts
                            _iCurrentAttach++;
                            // The next attachment is started from inside this callback, so the
                            // whole download runs as a chain of callbacks.
                            DownloadNextAttachment();
                        }
                        else  //all files have been downloaded
                        {
                            CProgressBar.DoMainStepNoDetail("All attachments downloaded!");
                            // Removes the part files. If this delete throws, the catch reports the
                            // download as failed even though every file was merged.
                            System.IO.Directory.Delete(_sTempFolderName, true);
                            CProgressBar.DoMainStepNoDetail("Done");
                            CProgressBar.HideProgressBar("OnDownloadFileCompleted::AllDone");

                            if (_bAutoOpenFile)
                            {
                                // Only the first entry is opened. Start clears auto-open whenever
                                // there is more than one attachment.
                                CUtils.OpenDefaultBrowser(_attachList[0].fullPath);
                            }

                            if (_notifier != null)
                            {
                                _notifier(this
                                   , new AttachDownloadedEventArgs(_sOlEntryID, _sOlStoreID
                                   , false, _attachList));
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Notifies with the error flag and the list as it stands, including the codes
                    // already set for earlier attachments.
                    CProgressBar.HideProgressBar("OnDownloadFileCompleted::ex");
                    CLog.Log(ex);
                    if (_notifier != null)
                    {
                        _notifier(this
                           , new AttachDownloadedEventArgs(_sOlEntryID, _sOlStoreID
                           , true, _attachList));
                    }
                }
            }

            //--------------------------------------
            internal void DownloadNextPart()
            {
                try
                {
                    // Advanced before the lookup, so the first call reads enc-part1 and writes
                    // base.00001 into the temp folder.
                    _iCurrentPart++;
                    CEncoding encPart = _encParts.GetValueAsChild("enc-part" + _iCurrentPart.ToString());
                    // A missing part entry returns without starting a download or notifying
                    // anyone.
                    if (encPart == null)
                        return;

                    string sOutputFullPath = Path.Combine(_sTempFolderName, _attachList[_iCurrentAttach].baseName + "." + _iCurrentPart.ToString().PadLeft(5, '0'));
                    var sUrl = encPart.GetValue("str-downloadUrl");

                    CLog.Log("Ready to download file from: " + sUrl);
                    CLog.FlushLog();

                    CProgressBar.DoMainStepNoDetail(string.Format("Attachment {0} of {1}: {2}"
                        , _iCurrentAttach + 1, _iAttachCount, Path.GetFileName(_attachList[_iCurrentAttach].fullPath)));
                    // The client is kept in webClient so CancelDownloads can cancel it; a null
                    // result is treated as a cancellation.
                    webClient = CHttpPostRequest.DownloadFileAsync(sUrl, sOutputFullPath, this);
                    if (webClient == null)
                        CancelDownloads();
                }
                catch (Exception ex)
                {
                    // Exceptions are logged here and not passed on to the caller.
                    CLog.Log(ex);
                }
            }
            //---------------------------------------------------
            private void CancelDownloads()
            {
                try
                {
                    // The return inside try skips the notifier below, so the caller is notified
                    // only by the first call. If cleanup throws after the guard is set, the
                    // exception is logged and the notifier still runs.
                    if (cancelledHandled)
                        return;

                    cancelledHandled = true;
                    if (webClient != null)
                    {
                        webClient.CancelAsync();
                    }
                    CProgressBar.DoMainStep("Action cancelled by the user!", 0);
                    // Keeps the cancel message visible for 3 seconds before the bar is hidden;
                    // this blocks the calling thread.
                    Thread.Sleep(3000);
                    CProgressBar.HideProgressBar("CancelDownloads");
                    // Deletes only the part files. Files already merged into the destination for
                    // earlier attachments remain.
                    System.IO.Directory.Delete(_sTempFolderName, true);
                }
                catch (Exception ex)
                {
                    CLog.Log(ex);
                }

                if (_notifier != null)
                {
                    _notifier(this
                       , new AttachDownloadedEventArgs(_sOlEntryID, _sOlStoreID
                       , true, _attachList));
                }
            }

        } //class CDownloadMonitor{}
    }//====================================================


    //#############################################################
    //#############################################################
    //#############################################################

    ///<summary>This class will apply the patch to existing files by:</summary>
    ///<list type="number">
    ///   <item>
    ///   copying the patch file to the directory where the software is installed;
    ///   </item>
    ///   <item>
    ///   for each resource within the patch assembly, it will (1) rename the existing file (if exists) to a GUID + ".update_tempfile" and (2) write the resource to where the file used to be;
    ///   </item>
    ///   <item>
    ///   rolling back those changes if an error occurs, by renaming all [Guid].update_tempfile back to their original filename, and rethrowing;
    ///   </item>
    ///   <item>removing all *.update_tempfile files when everything was extracted.</item>
    ///</list>
    public class CPatch
    {
        /// <summary>
        /// Paths shared between ApplyPatch and its helpers. Each ApplyPatch call overwrites them,
        /// so the helpers always see the values of the latest call.
        /// </summary>
        static string patchFileName;
        static string currentBaseDir;
        /// <summary>
        /// Directory into which resources are extracted and which CleanupTmps scans.
        /// </summary>
        static string installBaseDir;
        /// <summary>
        /// Copy of the patch inside the install directory; it is deleted after extraction succeeds.
        /// </summary>
        static string targetFileName;
        //Utility functions that will work fine during RunTime.
        private CPatch() { }

        /// <summary>Applies a patch to a previously installed application.</summary>
        /// <param name="sPatchFileName">The full path to the patch file to apply.</param>
        /// <param name="sInstallBaseDir">The directory in which to apply the patch.</param>
        public static void ApplyPatch(string sPatchFileName, string sInstallBaseDir)
        {
            // Copies the patch into the install directory, loads it by name plus this assembly's
            // public key token, extracts its resources, and then deletes the copy. Load failures
            // (FileLoadException, FileNotFoundException) are logged and rethrown as
            // SecurityException through HandleBrokenUpdate. Other exceptions, including extraction
            // errors after rollback, leave unchanged.
            try
            {
                // REQUIRE:  Full path to patch file.
                if (!File.Exists(sPatchFileName))
                {
                    throw new InvalidOperationException("Can not apply a non-existent update.");
                }

                // Copy the patch to the installation directory, so that 
                // it can be loaded internally.
                currentBaseDir = AppDomain.CurrentDomain.BaseDirectory;

                patchFileName = Path.GetFileName(sPatchFileName);
                installBaseDir = sInstallBaseDir;
                targetFileName = Path.Combine(installBaseDir, patchFileName);

                // Removed first because File.Copy without overwrite throws when the target exists.
                if (File.Exists(targetFileName))
                {
                    File.Delete(targetFileName);
                }

                File.Copy(sPatchFileName, targetFileName);

                // We need to find the publicKeyToken to so that the assembly can be referenced later on.
                string sPublicKeyToken =
                    BitConverter.ToString(System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()).Replace("-", string.Empty);

                // Make sure there is a token, or else we can break stuff BIG time.
                if (sPublicKeyToken == string.Empty)
                    throw new System.Security.SecurityException("Exe assembly must be strong named");

                // Formatting the publicKeyToken in this format is require to load other assemblies.
                string sPartialName = System.IO.Path.GetFileNameWithoutExtension(patchFileName);
                // Example: patch file "Update.dll" with a token whose dashes were removed gives
                // "Update, PublicKeyToken=" followed by that hex. Only an assembly signed with the
                // same key as the running one can match this name.
                sPartialName = string.Format("{0}, PublicKeyToken={1}", sPartialName, sPublicKeyToken);

                // If extraction throws, the exception leaves ApplyPatch here and the copied patch
                // file is not deleted.
                RenameAndExtractFiles(System.Reflection.Assembly.Load(sPartialName, AppDomain.CurrentDomain.Evidence));

                //delete copied assembly 
                try
                {
                    // A failed delete is only logged; the patch still counts as applied.
                    if (File.Exists(targetFileName)) File.Delete(targetFileName);
                }
                catch (IOException exDelete)
                {
                    CLog.Log(exDelete, "ApplyPatch");
                }
                catch (UnauthorizedAccessException exDelete)
                {
                    CLog.Log(exDelete, "ApplyPatch");
                }
            }
            catch (System.IO.FileLoadException fle)
            {
                CLog.Log(fle, "ApplyPatch [FileLoadException]");
                // HandleBrokenUpdate always throws, so ApplyPatch never returns normally after a
                // load failure.
                HandleBrokenUpdate(fle);
            }
            catch (System.IO.FileNotFoundException fnfe)
            {
                CLog.Log(fnfe, "ApplyPatch [FileNotFoundException]");
                HandleBrokenUpdate(fnfe);
            }
        }


        //======================================
        private static void RenameAndExtractFiles(System.Reflection.Assembly update)
        {
            // Grab the names of each resource to extract.
            string[] names = update.GetManifestResourceNames();
            // Maps each backup path to the original path it came from, for files that existed
            // before extraction; it is used only for rollback. Each resource name is used as a
            // file name relative to the install directory.
            Hashtable ht = new Hashtable();

            try
            {
                // Iterate the names.
                foreach (string name in names)
                {
                    // Where to write the new location to. 
                    string fileName = Path.Combine(installBaseDir, name);
                    if (File.Exists(fileName))
                    {
                        // Write to a temporary location.
                        string tempName = Path.Combine(installBaseDir, GetTempName());
                        // Moving the existing file aside lets the CreateNew below succeed and
                        // keeps the old file for rollback.
                        File.Move(fileName, tempName);
                        ht[tempName] = fileName;
                    }

                    using (Stream resource = update.GetManifestResourceStream(name))
                    {
                        // Create a new empty file to put the contents of the resource into.
                        using (Stream newFile = new FileStream(fileName, FileMode.CreateNew))
                        {
                            // Copies the stream.
                            int nextByte;

                            // This could have better performance if we buffered the reads and writes.
                            while ((nextByte = resource.ReadByte()) != -1)
                            {
                                newFile.WriteByte((byte)nextByte);
                            }
                        }
                    }
                }

                // Cleanup the temporary files.
                CleanupTmps();
            }
            catch
            {
                // Need to rollback all the chages to the [name].update_tempfile
                foreach (DictionaryEntry de in ht)
                {
                    // A partly or fully written new file is deleted first, because File.Move fails
                    // when the target exists.
                    string sFrom = de.Value as string;
                    if (File.Exists(sFrom))
                    {
                        //need to override if it exists
                        File.Delete(sFrom);
                    }
                    // Each backup is moved back to its original name, undoing the rename done
                    // during extraction.
                    File.Move(de.Key as string, sFrom);
                }

                // The original exception is rethrown after the restore; CleanupTmps does not run
                // on this path.
                throw;
            }
        }

        //-----------------------------
        private static string GetTempName()
        {
            // The GUID keeps backup names unique so the move never collides, and the fixed suffix
            // is what CleanupTmps matches.
            return Guid.NewGuid().ToString() + ".update_tempfile";
        }

        //-----------------------------
        private static void HandleBrokenUpdate(Exception e)
        {
            // Always throws, wrapping the load error as the inner exception.
            throw new System.Security.SecurityException("Assembly didn't check-out.  Bad ju-ju.", e);
        }

        //--------------------------------
        private static void CleanupTmps()
        {
            // Removes every *.update_tempfile in the install directory, including any left by
            // earlier runs. Per-file errors are swallowed so one locked backup neither stops the
            // rest nor fails an already applied patch.
            string[] tempFileNames = Directory.GetFiles(installBaseDir, "*.update_tempfile");
            foreach (string name in tempFileNames)
            {
                try
                {
                    File.Delete(name);
                }
                catch (IOException)
                {
                    /* swallow it */
                }
                catch (UnauthorizedAccessException)
                {
                    /* swallow it */
                }
                catch (System.Security.SecurityException)
                {
                    /* swallow it */
                }
            }
        }

    } //====================CPatch{}

}
