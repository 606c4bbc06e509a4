/*
 * Carries one attachment's local path, profile and server-issued upload token from the placeholder
 * request to the chunked upload.
 */
using System;

namespace galvadex.Client.API {
    /// <summary>
    /// helper class for attachment transfere
    /// </summary>
    public class CAttachXferInfo {
        public string localId { get; set; }
        public string txToken { get; set; }
        public string localFilePath { get; set; }
        public galvadex.API.svcData.AttachProfile attachProfile { get; set; }

        public CAttachXferInfo() {
            // Fresh GUID tags this attachment in upload progress events.
            this.localId = Guid.NewGuid().ToString();
            this.attachProfile = null;
            this.txToken = String.Empty;
            this.localFilePath = string.Empty;
        }
    }
}
