/*
 * Records where an attachment file was saved and its creation time, so a later check can tell
 * whether the same file is still on disk.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using NLog;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace torvelia.Client.ToolbarUi.ViewModels {
    public class PelleMexAttachmentInformation {
        public string FullFileName { get; set; }

        public DateTime CreationTimeUtc { get; set; }

        public int Id { get; set; }

        public bool IsDownloaded { get; set; }

        /// <summary>
        /// Valid only when the file exists and its creation time equals the recorded one; a file
        /// recreated at the same path fails.
        /// </summary>
        public bool CheckIfFileValid() {
            if (!File.Exists(FullFileName)) {
                return false;
            }

            var fileInfo = new FileInfo(FullFileName);
            return File.GetCreationTimeUtc(FullFileName) == CreationTimeUtc;
        }

        public PelleMexAttachmentInformation() {
        }

        public PelleMexAttachmentInformation(string path) {
            FullFileName = path;
            CreationTimeUtc = File.GetCreationTimeUtc(path);
            IsDownloaded = true;
        }

        public bool IsEmbedded { get; set; }
    }
}
