using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Sort options for message search; null fields take the service defaults. The stated default
    /// type is Upload_Date, the same as for attachment sort.
    /// </summary>
    [ComVisible(false)]
    public class SearchMessagesSort
    {
        /// <summary>
        /// (Optional) Defaults to Upload_Date if not specified.
        /// If specified, this must be taken from the SearchMessagesSortType enum defined in the Meta namespace.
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
