using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using galvadex.Utils.Deprecated;
using galvadex.API.Deprecated;
using static galvadex.API.apiSvc;
using svcData = galvadex.API.svcData;

namespace galvadex.Client.API {
    /// <summary>
    /// Sends local files to a message as attachments: it registers them with the service and then
    /// queues chunked uploads.
    /// </summary>
    public class CAttachXferHelper {

        public Credentials credentials { get; set; }

        public CAttachXferHelper() {
            this.credentials = null;
        }

        public CAttachXferHelper(Credentials c) {
            this.credentials = c;
        }

        /// <summary>
        /// Sugar coated call to upload attachments (use array of file names instead of CAttachXferInfo)
        /// </summary>
        public static bool PublishAndUploadAttachments(string sMsgGuid, Credentials credentials, string[] attachmentFileNames, out string sErrMsg, UploadCompletedEventHandler OnCompleteNotifier, UploadProgressEventHandler OnProgressNotifier) {
            // The array is copied into a new list, so the caller's array is never changed.
            return PublishAndUploadAttachments(sMsgGuid, credentials, new System.Collections.Generic.List<string>(attachmentFileNames), out sErrMsg, OnCompleteNotifier, OnProgressNotifier);
        }

        /// <summary>
        /// Sugar coated call to upload attachments (version without error message)
        /// </summary>
        public static bool PublishAndUploadAttachments(string sMsgGuid, Credentials credentials, List<string> attachmentFileNames, UploadCompletedEventHandler OnCompleteNotifier, UploadProgressEventHandler OnProgressNotifier) {
            string sErrMsg;
            return PublishAndUploadAttachments(sMsgGuid, credentials, attachmentFileNames, out sErrMsg, OnCompleteNotifier, OnProgressNotifier);
        }

        /// <summary>
        /// Sugar coated call to upload attachments
        /// </summary>
        public static bool PublishAndUploadAttachments(string sMsgGuid, Credentials credentials, List<string> attachmentFileNames, out string sErrMsg, UploadCompletedEventHandler OnCompleteNotifier, UploadProgressEventHandler OnProgressNotifier) {
            // Flow: register placeholders with AddAttachments, copy each returned token onto its
            // file, then start the upload. A false return only means the registration step failed.
            sErrMsg = String.Empty;

            // convert list of file paths to attach xfer info objects
            var imputFileNames = attachmentFileNames.ConvertAll((file) => new CAttachXferInfo() {
                localFilePath = file,
                attachProfile = new svcData.AttachProfile() {
                    fileName = Path.GetFileName(file),
                    size = (int)galvadex.Utils.CFileHelper.FileSize(file),
                    typeCode = galvadex.API.EAttachmentType.normal,
                    extensions = new Dictionary<string, string>() { { "str-displayName", Path.GetFileName(file) } }
                }
            });

            // promote attachments to service message for group upload
            var r = CPENMessagingServices.AddAttachments(credentials,
                sMsgGuid,
                imputFileNames.ConvertAll((x) => new svcData.MsgAttachUpload() { info = x.attachProfile })
            );
            // The tokens are matched to files by position, so a count mismatch cannot be resolved
            // and is treated as failure.
            if ((r == null) || (r.attachmentParts == null) || (r.attachmentParts.Count != imputFileNames.Count)) {
                // Both the code and the description are passed, but only whatever placeholders the
                // resource string contains are shown.
                sErrMsg = string.Format(Resources.cAttachXferHelperPublishingAttachmentsError, CPENComm.lastErrCode, CPENComm.lastErrDesc);
                return false;
            }

            // copy upload tokens back to list of attachments
            for (var i = 0; i < imputFileNames.Count; i++) {
                // Matching by index relies on attachmentParts keeping the order in which the
                // attachments were sent.
                imputFileNames[i].txToken = r.attachmentParts.ElementAt(i).Key;
            }

            // upload
            var helper = new CAttachXferHelper(credentials);
            // Parts are 4194304 bytes, which is 4 MiB, so a 10 MiB file is sent in 3 parts.
            // Originals are kept because temp copies are made.
            return helper.UploadMultiAttachments(imputFileNames, 4194304, false, OnCompleteNotifier, OnProgressNotifier);
        }

        /// <summary>
        /// Core upload attachment routine - supporting general data xfer.  Deprecates previous upload through service message POST
        /// </summary>
        public bool UploadMultiAttachments(List<CAttachXferInfo> inputFileNames, long iChunkSize, bool bRemoveOriginal, UploadCompletedEventHandler OnCompleteNotifier, UploadProgressEventHandler OnProgressNotifier) {
            // for progress eventing we will use the data attach handler that does what we want (source files)
            var serviceMsg = new CRequestServiceMessage(EMail2Service.e2sSvcUploadAttachmentPart, "cpguid", "e2uk", this.credentials.pen.penGUID, 0, 0, 0, 0);

            // copy off attachments to temp folder
            var sTempFolder = galvadex.Utils.CFileHelper.CreateTempFolder();

            // package up upload attachments request
            var encAttachList = new CEncoding();
            // Keys run enc-attach1, enc-attach2 and so on, starting at 1 and following list order.
            var iCount = 1;
            inputFileNames.ForEach((file) => {
                // make a copy of this file for store/forward
                var sCopyOfFileName = file.localFilePath;
                // When originals are kept, the upload reads a GUID-named copy in the temp folder,
                // so the source file can change while the upload is in progress.
                if (!bRemoveOriginal) {
                    var sOrigFileName = sCopyOfFileName;
                    sCopyOfFileName = Path.Combine(sTempFolder, Guid.NewGuid().ToString());
                    System.IO.File.Copy(sOrigFileName, sCopyOfFileName);
                }

                // hookup event handler for this attachment progress
                OnProgressNotifier(this, new UploadProgressEventArgs(file.attachProfile.fileName, file.localId, 0, 0, 0, 0, 0));

                // encapsulate in data object
                var encExtProps = new CEncoding();
                // The display name comes from the original file path, even when a GUID-named
                // copy is the one uploaded.
                encExtProps.SetValue("str-displayName", Path.GetFileName(file.localFilePath));

                // add in to attach list
                var encThisAttach = new CEncoding();
                encThisAttach.SetValue("str-attachmentType", "new");
                encThisAttach.SetValue("str-attachId", file.localId);
                encThisAttach.SetValue("str-fileName", file.attachProfile.fileName);
                encThisAttach.SetValue("int-fileSize", file.attachProfile.size);
                encThisAttach.SetValue("enc-extendedProperties", encExtProps);
                encThisAttach.SetValue("str-tmpFullFileName", sCopyOfFileName);
                encThisAttach.SetValue("str-baseName", file.txToken);
                // The attachment endpoint is found by replacing api.aspx in the services URL; any
                // other URL shape is left as it is.
                encThisAttach.SetValue("str-uploadUrl", this.credentials.pen.servicesUrl.Replace("api.aspx", "attachments.aspx"));
                encAttachList.SetValue(string.Format("enc-attach{0}", iCount++), encThisAttach);
                return;
            });

            // queue request to upload attachments (where data obj is serialized attachment list)
            Deprecated.CAttachmentHandling.UploadMultiAttachAsync(encAttachList, serviceMsg, sTempFolder, (int)iChunkSize, OnCompleteNotifier, OnProgressNotifier);
            // The upload runs asynchronously, so true only means it was queued. Results arrive
            // through OnCompleteNotifier.
            return true;
        }
    }
}
