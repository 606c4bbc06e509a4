using System;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Count of items carrying one label. A label with no items may come back with a zero count or
    /// may be absent.
    /// </summary>
    public class LabelCount
    {
        /// <summary>
        /// The label object this count belongs to
        /// </summary>
        public virtual Guid LabelGuid { get; set; }

        /// <summary>
        /// The total count of occurrances tagged with this label.
        /// </summary>
        public virtual Int32 Count { get; set; }
    }
}
