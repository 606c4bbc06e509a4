/*
 * Requests IdPx entries for a service, with an email address and a connector flag as extra inputs
 * beside the ServiceGuid from the path.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/idpx", "GET")]
    [DataContract]
    public class GetServiceIdPx : IReturn<GetServiceIdPxResponse>
    {
        [DataMember(Order = 1)]
        public virtual Guid ServiceGuid { get; set; }
        [DataMember(Order = 2)]
        public virtual String EmailAddress { get; set; }
        [DataMember(Order = 3)]
        public virtual Boolean ConnectorRequest { get; set; }
    }

    /// <summary>
    /// Unlike the other responses here it does not derive from BaseResponse; it declares
    /// ResponseStatus itself, the property ServiceStack fills with error details.
    /// </summary>
    public class GetServiceIdPxResponse
    {
        public GetServiceIdPxResponse()
        {
            this.IdPx = new List<IdPx> ();
        }
        
        [DataMember (Order=1)]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember(Order = 3)]
        public virtual List<IdPx> IdPx { get; set; }
    }
}
