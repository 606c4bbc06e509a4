/*
 * One page of admin users, with the paging counters needed to ask for other pages, plus the
 * inherited status.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class AdminUsersPagedResponse : BaseResponse
    {
        /// <summary>
        /// Results begins empty, so a new page with no users serializes an empty list rather than
        /// null.
        /// </summary>
        public AdminUsersPagedResponse()
        {
            Results = new List<AdminUser>();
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
        public virtual List<AdminUser> Results { get; set; }
    }
}
