/*
 * Records a print of a whole message, like TrackPrintAttachment but keyed by MessageGuid. The
 * reply implements IZendaVoResponse.
 */
using ServiceStack;
using System.Runtime.Serialization;
using System;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/messages/{MessageGuid}/tracking/print", "POST")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TrackPrintMessage : IReturn<TrackPrintMessageResponse>
    {
        [DataMember]
        public virtual Guid MessageGuid { get; set; }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class TrackPrintMessageResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
