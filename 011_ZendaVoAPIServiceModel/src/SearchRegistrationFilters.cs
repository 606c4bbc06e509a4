/*
 * Declares the GET request that searches the registration filters of one service and the paged
 * response of RegistrationFilter results. The service comes from the path, and the filter value,
 * type, access flag, filter id and default group id are all optional.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// The ServiceGuid placeholder binds to the non-nullable ServiceGuid property.
    /// </summary>
    [Route("/services/{ServiceGuid}/registrationfilters", "GET")]
    [DataContract]
    public class SearchRegistrationFilters : IReturn<SearchRegistrationFiltersResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string Value { get; set; }

        [DataMember]
        public virtual string Type { get; set; }

        /// <summary>
        /// Declared as bool? so the request can carry true, false, or no value at all, keeping "not
        /// specified" apart from false.
        /// </summary>
        [DataMember]
        public virtual bool? AccessGranted { get; set; }

        [DataMember]
        public virtual Guid? RegistrationFilterGuid { get; set; }

        [DataMember]
        public virtual Guid? DefaultGroupGuid { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }

    [DataContract]
    public class SearchRegistrationFiltersResponse
    {
        public SearchRegistrationFiltersResponse()
        {
            // Results starts empty rather than null on construction.
            this.Results = new List<RegistrationFilter>();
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
        public virtual List<RegistrationFilter> Results { get; set; }
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
