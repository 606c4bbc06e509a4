using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Sort options for attachment search. Null fields fall back to the service defaults named
    /// below.
    /// </summary>
    [ComVisible(false)]
    public class SearchAttachmentSort
    {
        /// <summary>
        /// (Optional) Defaults to Upload_Date if not specified.
        /// If specified, this must be taken from the SearchAttachmentSortType enum defined in the Meta namespace.
        /// </summary>
        [DataMember]
        public virtual string Type { get; set; }

        /// <summary>
        /// (Optional) Defaults to Descending if not specified.
        /// If specified, this must be taken from the SortDirection enum defined in the Meta namespace.
        /// </summary>
        [DataMember]
        public virtual string Direction { get; set; }
    }
}
