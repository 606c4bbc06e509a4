/*
 * Event payloads for attachment uploads: progress reports name the attachment and give part and
 * overall byte and percent counts, while completion reports carry a cancelled flag and error text.
 */
namespace galvadex.Client.API {
    
    public class UploadCompletedEventArgs {
        public string currAttachFilename { get; set; }
        public string currAttachId { get; set; }
        public bool cancelled { get; set; }
        public string errMsg { get; set; }

        /// <summary>
        /// Parameterless form leaves filename and id null, errMsg empty and cancelled false.
        /// </summary>
        public UploadCompletedEventArgs() {
            this.cancelled = false;
            this.errMsg = "";
        }

        public UploadCompletedEventArgs(string sCurrAttachFilename, string sCurrAttachID, bool bCancelled, string sErrMsg) {
            this.currAttachFilename = sCurrAttachFilename;
            this.currAttachId = sCurrAttachID;
            this.cancelled = bCancelled;
            this.errMsg = sErrMsg;
        }
    }

    public class UploadProgressEventArgs {
        public string currAttachFilename { get; set; }
        public string currAttachId { get; set; }
        public int currPart { get; set; }
        public long partBytesUploaded { get; set; }
        public int partPctUploaded { get; set; }
        public long totalBytesUploaded { get; set; }
        public int totalPctUploaded { get; set; }
        /// <summary>
        /// Starts false in the full constructor and can be set by a progress handler.
        /// </summary>
        public bool cancel { get; set; }

        /// <summary>
        /// Parameterless form leaves every field at its default, cancel included.
        /// </summary>
        public UploadProgressEventArgs() {}
        /// <summary>
        /// CAttachXferHelper raises one event per attachment through this constructor with every
        /// count zero, before the upload is queued.
        /// </summary>
        public UploadProgressEventArgs(string sCurrAttachFilename, string sCurrAttachID, int iCurrPart, long iPartBytesUploaded, int iPartPctUploaded, long iTotalBytesUploaded, int iTotalPctUploaded) {
            this.currAttachFilename = sCurrAttachFilename;
            this.currAttachId = sCurrAttachID;
            this.currPart = iCurrPart;
            this.partBytesUploaded = iPartBytesUploaded;
            this.partPctUploaded = iPartPctUploaded;
            this.totalBytesUploaded = iTotalBytesUploaded;
            this.totalPctUploaded = iTotalPctUploaded;
            this.cancel = false;
        }
    }
}
