/*
 * Declares the GET request that pages through service user groups, optionally by group type, and
 * the paged response holding ServiceUserGroup results.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/serviceusergroups", "GET")]
    [DataContract]
    public class SearchServiceUserGroups : IReturn<SearchServiceUserGroupsPagedResponse>, IPagingRequest
    {
        /// <summary>
        /// The group type is a free string, not an enum, at the model level.
        /// </summary>
        [DataMember]
        public virtual string ServiceUserGroupType { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }

    /// <summary>
    /// Like SearchChangeLogsPagedResponse, this response derives from BaseResponse and declares no
    /// ResponseStatus of its own.
    /// </summary>
    [DataContract]
    public class SearchServiceUserGroupsPagedResponse : BaseResponse
    {
        public SearchServiceUserGroupsPagedResponse()
        {
            // Results starts as an empty list on construction.
            this.Results = new List<ServiceUserGroup>();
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
        public virtual List<ServiceUserGroup> Results { get; set; }
    }
}
