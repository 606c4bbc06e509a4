/*
 * Uploads attachments in chunks of a given size by HTTP POST, along two separate paths that both
 * take a CEncoding list with 1-based "enc-attachN" children and report through caller-supplied
 * progress and completion handlers. UploadMultiAttachAsync reads each attachment's temporary file
 * on the caller's thread, writes every chunk to its own part file and starts one WebClient upload
 * per part; static handlers sum per-part bytes into a file-level state and, when serializing is
 * on, a shared AutoResetEvent holds the loop until each part finishes. UploadMultiAttachAsync2
 * gives the list to a CUploadMonitor, which reads one chunk at a time into memory, sends it
 * through CHttpPostRequest and starts the next chunk or attachment from each completion callback,
 * deleting the temp folder after the last. Both paths honour an optional 1-based int-startChunk to
 * resume partway through a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.IO;

using galvadex.API.Deprecated;
using galvadex.Utils.Deprecated;

namespace galvadex.Client.API.Deprecated
{
    public class CAttachmentHandling
    {
        /// <summary>
        /// Set by each completed WebClient part upload and by the monitor's final completion when
        /// serializing; as an AutoResetEvent, each Set lets one waiting loop continue.
        /// </summary>
        static AutoResetEvent UploadPartEvent = new AutoResetEvent(false);
        /// <summary>
        /// Holds every started CUploadMonitor; created on first use by either monitor entry point.
        /// </summary>
        static List<CUploadMonitor> _uplMonitorList = null;
        delegate void UploadAttachDelegate(CEncoding encAttachList, CRequestServiceMessage smRequest, string sTempFolder, int iChunkSize, UploadCompletedEventHandler OnCompleteNotifier, UploadProgressEventHandler OnProgressNotifier);

        /// <summary>
        /// Static and overwritten by each UploadMultiAttachAsync call, so the latest call decides
        /// whether every running loop waits per part; the monitor also reads it when it finishes.
        /// </summary>
        static bool serializeUploads = true;
        /// <summary>
        /// Count of WebClient part uploads started but not yet completed; only Upload and the
        /// static completion handler change it, so the monitor path never affects it.
        /// </summary>
        static int pendingUploads = 0;
        /// <summary>
        /// Serializes the static WebClient event handlers so file-state updates and notifications
        /// do not interleave.
        /// </summary>
        static object uploadEventHandlerLock = new object();

        /// <summary>
        /// Defaults to allowing concurrent uploads, so parts are started without waiting for
        /// earlier ones.
        /// </summary>
        public static void UploadMultiAttachAsync(CEncoding encAttachList, CRequestServiceMessage smRequest, string sTempFolder, int iChunkSize, UploadCompletedEventHandler OnCompleteNotifier, UploadProgressEventHandler OnProgressNotifier)
        {
            UploadMultiAttachAsync(encAttachList, smRequest, sTempFolder, iChunkSize, true, OnCompleteNotifier, OnProgressNotifier);
        }

        /// <summary>
        /// Runs on the caller's thread: each attachment is split and its part uploads started
        /// before the next is read, and with concurrency off the call blocks until every part has
        /// completed.
        /// </summary>
        public static void UploadMultiAttachAsync(CEncoding encAttachList, CRequestServiceMessage smRequest, string sTempFolder, int iChunkSize, bool allowConcurrentUploads, UploadCompletedEventHandler OnCompleteNotifier, UploadProgressEventHandler OnProgressNotifier)
        {
            serializeUploads = !allowConcurrentUploads;

            // Keys run from "enc-attach1" to "enc-attachN"; each child is copied into a fresh
            // encoding under "enc-attach1" because UploadOneAttachmentHandler reads only that key.
            for (int i = 1; i <= encAttachList.length; i++)
            {
                CEncoding e = new CEncoding();
                e.SetValue("enc-attach1", encAttachList.GetValueAsChild("enc-attach" + i));
                UploadOneAttachmentHandler(e, smRequest, sTempFolder, iChunkSize, OnCompleteNotifier, OnProgressNotifier);
            }
        }

        /// <summary>
        /// Hands the whole list to one CUploadMonitor, keeps it in the shared list and returns once
        /// Start has passed the first chunk to CHttpPostRequest.UploadFileAsync.
        /// </summary>
        public static void UploadMultiAttachAsync2(CEncoding encAttachList, CRequestServiceMessage smRequest, string sTempFolder, int iChunkSize, UploadCompletedEventHandler OnCompleteNotifier, UploadProgressEventHandler OnProgressNotifier)
        {
            CUploadMonitor monitor = new CUploadMonitor(encAttachList, smRequest, sTempFolder, iChunkSize, OnCompleteNotifier, OnProgressNotifier);

            if (_uplMonitorList == null)
            {
                _uplMonitorList = new List<CUploadMonitor>();
            }

            _uplMonitorList.Add(monitor);
            monitor.Start();
        }

        /// <summary>
        /// Same steps as UploadMultiAttachAsync2: create a monitor, keep it in the shared list and
        /// start it.
        /// </summary>
        private static void UploadAttachHandler(CEncoding encAttachList, CRequestServiceMessage smRequest, string sTempFolder, int iChunkSize, UploadCompletedEventHandler OnCompleteNotifier, UploadProgressEventHandler OnProgressNotifier)
        {
            CUploadMonitor uploadMonitor = new CUploadMonitor(encAttachList, smRequest, sTempFolder, iChunkSize, OnCompleteNotifier, OnProgressNotifier);

            if (_uplMonitorList == null)
            {
                _uplMonitorList = new List<CUploadMonitor>();
            }

            _uplMonitorList.Add(uploadMonitor);
            uploadMonitor.Start();
        }

        /// <summary>
        /// Splits one attachment into part files and starts an upload for each; a null list does
        /// nothing. The str-filename value becomes the file state's alias and str-baseName names
        /// the part files.
        /// </summary>
        private static void UploadOneAttachmentHandler(CEncoding attachmentList, CRequestServiceMessage request, string folder, int chunkSize, UploadCompletedEventHandler OnCompleteNotifier, UploadProgressEventHandler OnProgressNotifier)
        {
            if (attachmentList != null)
            {
                CEncoding encAttach = attachmentList.GetValueAsChild("enc-attach1");
                string id = encAttach.GetValue("str-attachId");
                string path = encAttach.GetValue("str-tmpFullFileName");
                string pathname = encAttach.GetValue("str-filename");
                string name = encAttach.GetValue("str-baseName");
                string url = encAttach.GetValue("str-uploadUrl");

                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // One progress record shared by every part's user state, so the handlers can
                    // sum bytes across parts and tell when the whole file is done.
                    UploadFileState file = new UploadFileState(id, pathname, path, stream.Length);

                    // A file smaller than the chunk size is read as one buffer of its full length;
                    // each part carries the count actually read, so 2500 bytes at a chunk size of
                    // 1000 yields parts of 1000, 1000 and 500.
                    int  bufferBytes = (int)Math.Min(chunkSize, stream.Length);
                    // int-startChunk is 1-based; this turns it into the zero-based index of the
                    // first part to send, or 0 when absent.
                    int startChunk = encAttach.Exists("int-startChunk") ? encAttach.GetValueAsInt("int-startChunk") - 1 : 0;
                    // One below the start because chunk is incremented before each part is sent,
                    // so the first part sent gets index startChunk.
                    int chunk = startChunk - 1;

                    // Resume: parts before the start are recorded as fully sent so progress counts
                    // them, and the stream skips past them; with int-startChunk 3 and 1000-byte
                    // chunks, parts 0 and 1 are recorded at 1000 bytes and reading starts at byte
                    // 2000.
                    if (startChunk > 0)
                    {
                        for (int i = 0; i < startChunk; i++)
                        {
                            file.Update(i, chunkSize);
                        }

                        stream.Position += (startChunk * chunkSize);
                    }

                    while (stream.Position < stream.Length)
                    {
                        byte[] buffer = new byte[bufferBytes];
                        int bytes = stream.Read(buffer, 0, bufferBytes);

                        chunk++;
                        // The part is written to its own file first; its path, byte count and
                        // index travel as the WebClient user state back to the event handlers.
                        Upload(request, url, name, new UploadUserState(SetAttachmentPart(folder, chunk, name, buffer, bytes), bytes, chunk, file, OnProgressNotifier, OnCompleteNotifier));

                        // With serializing on, the loop waits until a completion handler signals,
                        // so only one part is in flight; otherwise every part is started back to
                        // back.
                        if (serializeUploads)
                        {
                            UploadPartEvent.WaitOne();
                        }
                    }

                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Writes one part to folder/token.NNN with the index zero-padded to three digits, so part
        /// 7 becomes token.007 and 1000 or more keeps all digits. An existing file of that name is
        /// deleted first; a zero-byte part creates no file but its path is still returned.
        /// </summary>
        private static string SetAttachmentPart(string folder, int partId, string token, byte[] buffer, int bufferBytes)
        {
            string fileFullName = Path.Combine(folder, token + "." + partId.ToString().PadLeft(3, '0'));
            if (File.Exists(fileFullName))
            {
                File.Delete(fileFullName);
            }

            if (bufferBytes > 0)
            {
                using (FileStream stream = new FileStream(fileFullName, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    stream.Write(buffer, 0, bufferBytes);
                    stream.Close();
                }
            }

            return fileFullName;
        }

        /// <summary>
        /// Reflects only the WebClient path's counter.
        /// </summary>
        public static bool HasPendingUploads
        {
            get { return pendingUploads > 0; }
        }

        /// <summary>
        /// Passed with each WebClient part upload and handed back in its progress and completion
        /// events.
        /// </summary>
        private class UploadUserState
        {
            public string PartName;
            public int PartSize;
            public int PartId;
            public UploadFileState File;
            public UploadProgressEventHandler UploadProgressEventHandler;
            public UploadCompletedEventHandler UploadCompletedEventHandler;

            public bool CanHandleUploadProgressEvent
            {
                get { return UploadProgressEventHandler != null; }
            }

            /// <summary>
            /// Reading this calls IsDoneChanged, which updates the stored done flag; because of the
            /// &amp;&amp; that happens only when a completion handler exists, and it is true only
            /// on the read where the file first turns done.
            /// </summary>
            public bool CanHandleUploadCompletedEvent
            {
                get { return UploadCompletedEventHandler != null && File.IsDoneChanged; }
            }

            public UploadUserState(string partname, int partsize, int partid, UploadFileState uplaodFileState, UploadProgressEventHandler uploadProgressEventHandler, UploadCompletedEventHandler uploadCompletedEventHandler)
            {
                PartName = partname;
                PartSize = partsize;
                PartId = partid;
                File = uplaodFileState;
                UploadProgressEventHandler = uploadProgressEventHandler;
                UploadCompletedEventHandler = uploadCompletedEventHandler;
            }
        }

        /// <summary>
        /// Progress of one whole file across all its parts, with bytes kept per part, cancellation
        /// sticky once set and only the first error kept.
        /// </summary>
        private class UploadFileState
        {
            /// <summary>
            /// Keyed by part index so each progress report replaces that part's earlier count
            /// instead of adding to it.
            /// </summary>
            Dictionary<int, long> bytesSentPerPartId = new Dictionary<int, long>();
            bool done;
            bool cancelled;
            Exception error;
            public string Guid;
            public string Alias;
            public string Name;
            public long Size;


            public long BytesSent
            {
                get { return bytesSentPerPartId.Values.ToList().Sum(); }
            }

            /// <summary>
            /// Percent of Size sent, capped at 100 and rounded up: 250 of 1000 bytes gives 25, 1 of
            /// 1000 gives 1.
            /// </summary>
            public int ProgressPercentage
            {
                get { return (int)Math.Ceiling(Math.Min((double)BytesSent / Size * 100, 100)); }
            }

            public Exception Error
            {
                get { return error; }
            }

            public string ErrorMessage
            {
                // Joins the error message with the inner exception's message, leaving the text
                // after the colon empty when there is none; empty when there is no error.
                get { return Error != null ? string.Format("{0}: {1}", Error.Message, Error.InnerException != null ? Error.InnerException.Message : string.Empty) : string.Empty; }
            }

            public bool IsComplete
            {
                get { return ProgressPercentage >= 100; }
            }

            public bool IsCancelled
            {
                get { return cancelled; }
            }

            public bool HasError
            {
                get { return Error != null; }
            }

            /// <summary>
            /// A file is done once all its bytes are reported, or any part was cancelled or failed.
            /// </summary>
            public bool IsDone
            {
                get { return IsComplete || IsCancelled || HasError; }
            }

            /// <summary>
            /// Compares the current done state with the one seen on the previous read and stores
            /// the new one, so reading has a side effect and only the first read after a change
            /// returns true.
            /// </summary>
            public bool IsDoneChanged
            {
                get
                {
                    bool res = done != IsDone;
                    done = IsDone;
                    return res;
                }
            }

            public UploadFileState(string guid, string alias, string name, long size)
            {
                Guid = guid;
                Alias = alias;
                Name = name;
                Size = size;
            }

            public void Update(int partid, long bytesSent)
            {
                bytesSentPerPartId[partid] = bytesSent;
            }

            /// <summary>
            /// Cancellation stays set once any part reports it, and a later error never replaces
            /// the first.
            /// </summary>
            public void Update(bool cancelled, Exception error)
            {
                this.cancelled = this.cancelled || cancelled;
                this.error = this.error == null ? error : this.error;
            }
        }

        /// <summary>
        /// Starts one asynchronous POST of a part file; the static handlers get the UploadUserState
        /// back as e.UserState.
        /// </summary>
        private static void Upload(CRequestServiceMessage smRequest, string url, string token, UploadUserState uploadUserState)
        {
            smRequest.SetValue("str-token", token);
            smRequest.SetValue("int-partId", uploadUserState.PartId);
            smRequest.SetValue("str-fileName", Path.GetFileName(uploadUserState.PartName));
            smRequest.SetValue("int-fileSize", uploadUserState.PartSize);

            // The request is encoded into the header here, after this part's fields are set, so
            // each client keeps its own snapshot even though the next part changes the same
            // request object.
            WebClient client = new WebClient { Headers = { { "encodedData", CHttpPostRequest.HtmlEncode(smRequest.Encode()) } } };
            client.UploadProgressChanged += OnUploadProgressChanged;
            client.UploadFileCompleted += OnUploadFileCompleted;
            client.UploadFileAsync(new Uri(url, UriKind.Absolute), "POST", uploadUserState.PartName, uploadUserState);
            pendingUploads++;
        }

        #region UploadAttach events

        /// <summary>
        /// Under the lock, records this part's bytes in the file state and raises the caller's
        /// progress handler asynchronously with both part and whole-file figures.
        /// </summary>
        private static void OnUploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            UploadUserState uploadUserState = (UploadUserState)e.UserState;

            lock (uploadEventHandlerLock)
            {
                uploadUserState.File.Update(uploadUserState.PartId, e.BytesSent);

                if (uploadUserState.CanHandleUploadProgressEvent)
                {
                    uploadUserState.UploadProgressEventHandler.BeginInvoke(null, new UploadProgressEventArgs(
                        uploadUserState.File.Alias,
                        uploadUserState.File.Guid,
                        uploadUserState.PartId,
                        e.BytesSent,
                        e.ProgressPercentage,
                        uploadUserState.File.BytesSent,
                        uploadUserState.File.ProgressPercentage),
                        null, null);
                }
            }
        }

        private static void OnUploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            UploadUserState uploadUserState = (UploadUserState)e.UserState;

            pendingUploads--;

            lock (uploadEventHandlerLock)
            {
                // Folds this part's cancellation or error into the file state before the
                // completion check.
                uploadUserState.File.Update(e.Cancelled, e.Error);

                // Raises the completion handler only as the file turns done, with this part's
                // cancelled flag and the file's stored error message.
                if (uploadUserState.CanHandleUploadCompletedEvent)
                {
                    uploadUserState.UploadCompletedEventHandler.BeginInvoke(null, new UploadCompletedEventArgs(
                        uploadUserState.File.Alias,
                        uploadUserState.File.Guid,
                        e.Cancelled,
                        uploadUserState.File.ErrorMessage),
                        null, null);
                }

                // The part file is deleted and the event set for every part, whatever its outcome,
                // so a serialized loop always moves on.
                File.Delete(uploadUserState.PartName);
                UploadPartEvent.Set();
            }
        }
        #endregion
        #region UploadMonitor Utils

        /// <summary>
        /// Monitor-path view of one attachment: its temp file, chunk list and current chunk, with
        /// BytesUploaded serving as the file offset of the current chunk.
        /// </summary>
        private class Attachment
        {
            private string tempFileFullPath;
            /// <summary>
            /// Setting the path clears the chunks and sets the index to -1, and when the file
            /// exists takes its length as Size for InitializeChunks to split.
            /// </summary>
            public string TempFileFullPath
            {
                get { return tempFileFullPath; }
                set
                {
                    tempFileFullPath = value;
                    Chunks = null;
                    CurrentChunkId = -1;

                    if (File.Exists(tempFileFullPath))
                    {
                        FileInfo fileInfo = new FileInfo(tempFileFullPath);

                        Size = fileInfo.Length;
                        Chunks = new List<AttachmentChunk>();
                    }
                }
            }

            public string FileName { get; set; }
            public string Id { get; set; }
            public string Url { get; set; }
            public long BytesUploaded { get; set; }

            public long Size { get; private set; }
            public int CurrentChunkId { get; set; }
            public string ChunkBaseName { get; private set; }

            public List<AttachmentChunk> Chunks { get; private set; }

            /// <summary>
            /// Indexes Chunks directly, so a CurrentChunkId outside 0 to ChunksCount-1 throws.
            /// </summary>
            public AttachmentChunk CurrentChunk
            {
                get { return Chunks != null ? Chunks[CurrentChunkId] : null; }
            }

            public int ChunksCount
            {
                get { return Chunks != null ? Chunks.Count : 0; }
            }

            /// <summary>
            /// True while at least one chunk follows the current one.
            /// </summary>
            public bool HasPendignChunks
            {
                get { return CurrentChunkId < ChunksCount - 1; }
            }

            /// <summary>
            /// Sum of chunk sizes up to and including the current one; 0 when the index is -1, and
            /// 2500 for chunks 1000, 1000, 500 at index 2.
            /// </summary>
            public long GetAccumulatedChunksSize()
            {
                if (Chunks == null)
                {
                    return 0L;
                }

                long accumulatedSize = 0L;
                for (int i = 0; i <= CurrentChunkId; i++)
                {
                    accumulatedSize += Chunks[i].Size;
                }

                return accumulatedSize;
            }

            /// <summary>
            /// Splits Size into full chunks plus a shorter last one when there is a remainder, each
            /// named baseName.NNN in the temp folder: 2500 bytes at 1000 gives 1000, 1000, 500;
            /// 2000 gives two chunks of 1000; 0 bytes gives none.
            /// </summary>
            public void InitializeChunks(string baseName, int chunkSize, string tempFolderName)
            {
                Chunks = new List<AttachmentChunk>();
                ChunkBaseName = baseName;

                int chunksCount = Convert.ToInt32(Math.Floor((double)Size / (double)chunkSize));
                long lastChunkSize = Size - (chunksCount * chunkSize);

                if (lastChunkSize > 0L)
                {
                    chunksCount++;
                }

                for (int i = 0; i < chunksCount; i++)
                {
                    string fileFullName = Path.Combine(tempFolderName, baseName + "." + i.ToString().PadLeft(3, '0'));
                    Chunks.Add(new AttachmentChunk
                    {
                        FullFileName = fileFullName,
                        Size = i < chunksCount - 1 || lastChunkSize == 0L ? chunkSize : lastChunkSize
                    });
                }

                // Runs while the index is still -1 from the path setter, so BytesUploaded becomes
                // 0.
                BytesUploaded = GetAccumulatedChunksSize();
            }
        }

        private static class AttachmentFactory
        {
            public static Attachment CreateAttachment(CEncoding encAttach, int chunkSize, string tempFolderName)
            {
                // TempFileFullPath is set in the initializer so Size is known before
                // InitializeChunks runs.
                Attachment attachment = new Attachment
                {
                    FileName = encAttach.GetValue("str-filename"),
                    Id = encAttach.GetValue("str-attachId"),
                    Url = encAttach.GetValue("str-uploadUrl"),
                    TempFileFullPath = encAttach.GetValue("str-tmpFullFileName"),
                    BytesUploaded = 0L
                };

                attachment.InitializeChunks(encAttach.GetValue("str-baseName"), chunkSize, tempFolderName);

                return attachment;
            }
        }

        /// <summary>
        /// One chunk's byte length and the temp-folder file name sent with it.
        /// </summary>
        private class AttachmentChunk
        {
            public long Size { get; set; }
            public string FullFileName { get; set; }
        }

        /// <summary>
        /// Uploads one chunk at a time through CHttpPostRequest and, from each completion callback,
        /// moves on to the next chunk, then the next attachment, then finishes.
        /// </summary>
        private class CUploadMonitor : CHttpPostRequest.CProgressMonitor
        {
            #region User generated event notifiers

            UploadCompletedEventHandler _OnCompleteNotifier;
            UploadProgressEventHandler _OnProgressNotifier;

            #endregion

            private int defaultChunkSize;
            private CRequestServiceMessage smRequest;
            public Attachment currentAttachment { get; set; }

            /// <summary>
            /// Throws when no list is given; stores the list, temp folder, chunk size, shared
            /// request and handlers, with no attachment current until Start.
            /// </summary>
            public CUploadMonitor(
                CEncoding encAttachs,
                CRequestServiceMessage smRequest,
                string sTempFolderName,
                int iChunkSize,
                UploadCompletedEventHandler OnCompleteNotifier,
                UploadProgressEventHandler OnProgressNotifier
            )
            {
                if (encAttachs == null)
                {
                    throw new ArgumentNullException("encAttachs", Resources.cAttachmentHandlingNoAttachToUploadError);
                }

                this._OnCompleteNotifier = OnCompleteNotifier;
                this._OnProgressNotifier = OnProgressNotifier;

                this._encAttachs = encAttachs;
                this._sTempFolderName = sTempFolderName;
                this.defaultChunkSize = iChunkSize;
                this.smRequest = smRequest;
                currentAttachment = null;
            }

            /// <summary>
            /// Runs after each chunk upload ends; cancellation, an error or any exception here
            /// stops all uploads.
            /// </summary>
            public override void OnUploadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
            {
                base.OnUploadFileCompleted(sender, e);

                try
                {
                    if (e.Cancelled)
                    {
                        CancelUploads(Resources.cAttachmentHandlingUploadCancelledMessage);
                    }
                    else if (e.Error != null)
                    {
                        CancelUploads(string.Format(Resources.cAttachmentHandlingUploadFileUnknownError, e.Error.Message));
                    }
                    else
                    {
                        // Adding the finished chunk keeps BytesUploaded equal to the next chunk's
                        // offset in the temp file.
                        currentAttachment.BytesUploaded += currentAttachment.CurrentChunk.Size;
                        if (currentAttachment.HasPendignChunks)
                        {
                            currentAttachment.CurrentChunkId++;
                            UploadNextPart();
                        }
                        else if (_iCurrentAttach < _iAttachCount)
                        {
                            // Attachment indexes are 1-based, so while the current index is below
                            // the count another attachment remains.
                            UploadNextAttach();
                        }
                        else
                        {
                            if (serializeUploads)
                            {
                                UploadPartEvent.Set();
                            }

                            // Deletes the temp folder and everything in it before reporting
                            // success with the last attachment's file name and id.
                            Directory.Delete(_sTempFolderName, true);

                            if (_OnCompleteNotifier != null)
                            {
                                _OnCompleteNotifier.Invoke(this, new UploadCompletedEventArgs(currentAttachment.FileName, currentAttachment.Id, false, null));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CancelUploads(string.Format(Resources.cAttachmentHandlingUploadFileUnknownError, ex.Message));
                }
            }

            /// <summary>
            /// Reports progress for the current chunk and the whole attachment: with Size 2500,
            /// 2000 already uploaded and 250 of a 500-byte chunk sent, uploaded is 2250, file
            /// progress 90 and part progress 50; both are truncated and only the file figure is
            /// capped at 100.
            /// </summary>
            public override void OnUploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
            {
                try
                {
                    double chunkSize = currentAttachment.CurrentChunk.Size;
                    long uploaded = currentAttachment.BytesUploaded + e.BytesSent;
                    int calcFileProgress = (int)(((double)uploaded / currentAttachment.Size) * 100);
                    int calcPartProgress = (int)(((double)e.BytesSent / chunkSize) * 100);

                    if (_OnProgressNotifier != null)
                    {
                        UploadProgressEventArgs eventArgs = new UploadProgressEventArgs(
                            currentAttachment.FileName,
                            currentAttachment.Id,
                            currentAttachment.CurrentChunkId,
                            e.BytesSent,
                            calcPartProgress,
                            uploaded,
                            Math.Min(calcFileProgress, 100)
                        );

                        _OnProgressNotifier.Invoke(this, eventArgs);

                        // The handler can set cancel on the event args to stop all uploads.
                        if (eventArgs.cancel)
                        {
                            base.OnUploadProgressChanged(sender, e);
                            CancelUploads(Resources.cAttachmentHandlingOnUploadProgressChangedCancel);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CancelUploads(string.Format(Resources.cAttachmentHandlingOnUploadProgressChangedUnknownError, ex.Message));
                }
            }
            #region Manage encoding to send

            /// <summary>
            /// Reads the attachment count and starts the first attachment; returns false only if an
            /// exception reaches it.
            /// </summary>
            public bool Start()
            {
                try
                {
                    _iAttachCount = _encAttachs.length;
                    _iCurrentAttach = 0;

                    UploadNextAttach();

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// Moves to the next 1-based attachment, builds its chunks, positions at the resume
            /// chunk and sends it; any failure cancels all uploads.
            /// </summary>
            private void UploadNextAttach()
            {
                try
                {
                    _iCurrentAttach++;
                    CEncoding encAttach = _encAttachs.GetValueAsChild("enc-attach" + _iCurrentAttach.ToString());

                    currentAttachment = AttachmentFactory.CreateAttachment(encAttach, defaultChunkSize, _sTempFolderName);
                    // int-startChunk is 1-based; when it is absent, sending starts at chunk 0.
                    currentAttachment.CurrentChunkId = encAttach.Exists("int-startChunk") ? encAttach.GetValueAsInt("int-startChunk") - 1 : 0;
                    // Sum of the chunks before the current one, which is the byte offset to read
                    // from: for chunks 1000, 1000, 500 and start chunk 3 it is 2500 - 500 = 2000.
                    currentAttachment.BytesUploaded = currentAttachment.GetAccumulatedChunksSize() - currentAttachment.CurrentChunk.Size;

                    UploadNextPart();
                }
                catch (Exception e)
                {
                    CancelUploads(string.Format(Resources.cAttachmentHandlingUploadNextAttachUnknownError, e.Message));
                }
            }

            /// <summary>
            /// Sets the request fields, reads exactly the chunk's bytes from the temp file at
            /// BytesUploaded and passes the buffer with this monitor to
            /// CHttpPostRequest.UploadFileAsync, so this path writes no chunk files.
            /// </summary>
            private void UploadNextPart()
            {
                try
                {
                    AttachmentChunk currrentChunk = currentAttachment.CurrentChunk;

                    smRequest.SetValue("str-token", currentAttachment.ChunkBaseName);
                    smRequest.SetValue("int-partId", currentAttachment.CurrentChunkId);
                    smRequest.SetValue("str-fileName", Path.GetFileName(currrentChunk.FullFileName));
                    smRequest.SetValue("int-fileSize", (int)currrentChunk.Size);

                    using (FileStream fs = new FileStream(currentAttachment.TempFileFullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        fs.Position = currentAttachment.BytesUploaded;
                        int bufferBytes = (int)currrentChunk.Size;

                        byte[] buffer = new byte[bufferBytes];
                        fs.Read(buffer, 0, bufferBytes);
                        fs.Close();

                        CHttpPostRequest.UploadFileAsync(currentAttachment.Url, smRequest, buffer, this);
                    }
                }
                catch (Exception e)
                {
                    CancelUploads(string.Format(Resources.cAttachmentHandlingUploadNextPartUnknownError, e.Message));
                }
            }

            /// <summary>
            /// Acts only on the first call: cancels the web client if there is one and reports
            /// completion with cancelled set.
            /// </summary>
            private void CancelUploads(string sSource)
            {
                if (!cancelledHandled)
                {
                    // Cancel ongoing upload threads, if any
                    cancelledHandled = true;
                    if (webClient != null)
                    {
                        webClient.CancelAsync();
                    }

                    if (_OnCompleteNotifier != null)
                    {
                        _OnCompleteNotifier.Invoke(this, new UploadCompletedEventArgs(currentAttachment.FileName, currentAttachment.Id, true, null));
                    }
                }
            }
            #endregion

        }
        #endregion

    }
}
