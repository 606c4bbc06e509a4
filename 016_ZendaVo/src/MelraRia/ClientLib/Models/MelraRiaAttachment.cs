/*
 * Describes one file attachment to a message: source path, name, length, identifiers, attachment
 * type, starting chunk and optional deadline. The path constructor fills name and length from the
 * file on disk, and PreCreateAction is kept out of JSON because a delegate cannot be serialized.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace MelraRia.ClientLib.Models
{
    public class MelraRiaAttachment
    {
        public MelraRiaAttachment()
        {
            IsTemporaryFile = false;
        }

        public MelraRiaAttachment(string fullPath) : this()
        {
            SourceFileFullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
            // FileInfo.Length reads the file system, so this throws when the path does not point
            // at an existing file.
            var fi = new FileInfo(fullPath);
            FileLength = fi.Length;
        }




        public Guid MessageGuid { get; set; }

        public Guid AttachmentGuid { get; set; }

        
        public string BindingKey { get; set; }

        public AttachmentTypeEnum AttachmentType { get; set; }

        public string SourceFileFullPath { get; set; }

        public string FileName { get; set; }

        public bool IsTemporaryFile { get; set; }

        public long FileLength { get; set; }

        public Int32 StartChunk { get; set; }

        public DateTime? Deadline { get; set; }

        public AttachmentPlaceholder Placeholder { get; set; }

        [JsonIgnore]
        public Action<MelraRiaAttachment> PreCreateAction { get; set; }

    }
}
