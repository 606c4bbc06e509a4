/*
 * Lists the domains of the service named in the route path as plain strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/domains", "GET")]
    [DataContract]
    public class GetServiceDomains : IReturn<GetServiceDomainsResponse>
    {
        [DataMember (Order=1)]
        public virtual Guid ServiceGuid { get; set; }
    }

    [DataContract]
    public class GetServiceDomainsResponse : BaseResponse
    {
        /// <summary>
        /// Starts Domains as an empty list, so a response built here begins with an empty list
        /// rather than null.
        /// </summary>
        public GetServiceDomainsResponse()
        {
            this.Domains = new List<string>();
        }

        [DataMember (Order=1)]
        public virtual List<String> Domains { get; set; }
    }
}
