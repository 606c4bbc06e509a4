using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    /// <summary>
    /// Campaign filter for search.
    /// </summary>
    public class CampaignFilter
    {
        /// <summary>
        /// The guid list starts empty so callers can add to it. The other filters stay null until
        /// set.
        /// </summary>
        public CampaignFilter()
        {
            CampaignGuids = new List<Guid>();
        }

        /// <summary>
        /// Criteria to use for searching matching campaign name.
        /// </summary>
        [DataMember]
        public virtual string SearchCriteria { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [DataMember]
        public virtual string Status { get; set; }

        /// <summary>
        /// List of campaign guid to search for.
        /// </summary>
        [DataMember]
        public virtual List<Guid> CampaignGuids { get; set; }
    }

    /// <summary>
    /// Campaign Sorting and direction for results.
    /// </summary>
    public class CampaignSort
    {
        /// <summary>
        /// Type of sort to sort by. AttachmentCount, MessageCount, RecipientCount, Name, Status and AccessCount 
        /// </summary>
        [DataMember]
        public virtual string Type { get; set; }

        /// <summary>
        /// Directions of the sort. Descending or Ascending.
        /// </summary>
        [DataMember]
        public virtual string Direction { get; set; }
    }
}
