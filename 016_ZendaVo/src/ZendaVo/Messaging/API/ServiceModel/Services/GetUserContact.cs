/*
 * Declares a GET request for a user's contact and a response holding one Contact plus
 * ResponseStatus.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/user/contact", "GET")]
    [DataContract]
    
    public class GetUserContact : IReturn<GetUserContactResponse> 
    {
        /// <summary>
        /// UserServiceGuid is not in the route template, so ServiceStack binds it from the query
        /// string.
        /// </summary>
        [DataMember]
        public virtual Guid UserServiceGuid { get; set; } 
    }

    [DataContract]
    public class GetUserContactResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
        [DataMember]
        public virtual Contact Contact { get; set; }  
    }
}
