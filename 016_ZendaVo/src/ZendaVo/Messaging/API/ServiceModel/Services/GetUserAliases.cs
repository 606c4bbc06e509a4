/*
 * Declares a parameterless GET request, reachable by an unversioned and a /v1 path, and a response
 * listing EmailAlias entries in a list the constructor creates empty.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    /// <summary>
    /// This CacheSettings attribute uses ExpirationInMinutes = 10, a different unit from the
    /// ExpirationInDays = 10 on GetServiceSettings.
    /// </summary>
    [Route("/user/aliases", "GET")]
    [Route("/v1/user/aliases", "GET")]
    [DataContract]
    [ComVisible(false)]
    [CacheSettings(ExpirationInMinutes = 10)]
    public class GetUserAliases : IReturn<GetUserAliasesResponse>  
    {
    }

    [DataContract]
    [ComVisible(false)]
    public class GetUserAliasesResponse : IZendaVoResponse
    {
        public GetUserAliasesResponse()
        {
            Results = new List<EmailAlias>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
                
        [DataMember]
        public virtual List<EmailAlias> Results { get; set; }    
    }       
}
