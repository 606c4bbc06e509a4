/*
 * Renames a label through PUT, with its guid taken from the route. The reply holds only a
 * ResponseStatus.
 */
using ServiceStack;
using System.Runtime.Serialization;
using System;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/labels/{LabelGuid}", "PUT")]
    [DataContract]
    public class UpdateLabel : IReturn<UpdateLabelResponse>
    {
        [DataMember]
        public virtual Guid LabelGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }
    }

    [DataContract]
    public class UpdateLabelResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
