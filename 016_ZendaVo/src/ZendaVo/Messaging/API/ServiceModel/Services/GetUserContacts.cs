/*
 * Defines the request and response contracts for reading a page of user contacts by GET, on both
 * the bare path and the /v1 path. ServiceStack binds incoming data to GetUserContacts. Through
 * IReturn, the reply is typed as GetUserContactsResponse, which carries paging figures with the
 * contact list and implements IZendaVoResponse.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using MelraRia.ClientLib;
using Contact = ZendaVo.Messaging.API.ServiceModel.Entities.Contact;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/user/contacts", "GET")]
    [Route("/v1/user/contacts", "GET")]
    [DataContract]
    [ComVisible(false)]
    [CacheSettings(ExpirationInDays = 10d)]
    public class GetUserContacts : IReturn<GetUserContactsResponse>
    {
        /// <summary>
        /// Nullable, so a request that leaves the page out keeps null here rather than 0.
        /// </summary>
        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class GetUserContactsResponse : IZendaVoResponse
    {
        public GetUserContactsResponse()
        {
            // Starts with an empty list, so a response built in code has a non-null Results before
            // any contact is added.
            Results = new List<Contact>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual int PageSize { get; set; }

        [DataMember]
        public virtual int TotalPages { get; set; }

        [DataMember]
        public virtual int TotalItems { get; set; }

        [DataMember]
        public virtual int CurrentPage { get; set; }

        [DataMember]
        public virtual List<Contact> Results { get; set; }
    }
}
