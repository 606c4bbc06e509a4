/*
 * Describes one extra download for a file: its type, its size as a long, and its extension.
 */
namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    public class AdditionalDownloadInformation
    {
        public virtual string Type { get; set; }
        public virtual long FileSize { get; set; }
        public virtual string Extension { get; set; }
    }
}
