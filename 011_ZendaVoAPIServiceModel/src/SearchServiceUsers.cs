/*
 * Declares the GET request that looks up service users by optional service, collection, site or
 * token, and the response that returns each matching service user paired with its service.
 */
using System.Runtime.Serialization;
using ServiceStack;
using System.Collections.Generic;
using System;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/users", "GET")]
    [DataContract]
    public class SearchServiceUsers : IReturn<SearchServiceUsersResponse>
    {
        [DataMember]
        public virtual Guid? ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid? CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid? SiteGuid { get; set; }

        [DataMember]
        public virtual string Token { get; set; }
    }

    /// <summary>
    /// Each result pairs one ServiceUser with one Service in a single object.
    /// </summary>
    [DataContract]
    public class SearchServiceUserResult
    {
        [DataMember]
        public virtual ServiceUser ServiceUser { get; set; }
        [DataMember]
        public virtual Service Service { get; set; }
    }

    /// <summary>
    /// Besides Results, this response inherits the ServiceUser and Service members of
    /// SearchServiceUserResult.
    /// </summary>
    [DataContract]
    public class SearchServiceUsersResponse : SearchServiceUserResult
    {
        public SearchServiceUsersResponse()
        {
            Results = new List<SearchServiceUserResult>();
        }

        [DataMember]
        public virtual List<SearchServiceUserResult> Results { get; set; }
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
