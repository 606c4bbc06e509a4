/*
 * One page of collections with the counters needed to page through them, plus the inherited
 * status.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class CollectionsPagedResponse : BaseResponse
    {
        /// <summary>
        /// Results begins empty so a new page with no collections still serializes a list.
        /// </summary>
        public CollectionsPagedResponse()
        {
            Results = new List<Collection>();
        }

        [DataMember]
        public virtual int PageSize { get; set; }

        [DataMember]
        public virtual int TotalPages { get; set; }

        [DataMember]
        public virtual int TotalItems { get; set; }

        [DataMember]
        public virtual int CurrentPage { get; set; }

        [DataMember]
        public virtual List<Collection> Results { get; set; }
    }
}
