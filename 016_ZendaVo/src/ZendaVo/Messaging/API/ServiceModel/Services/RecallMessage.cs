/*
 * Contract for POST /v1/messages/{MessageGuid}/recall. The Guid comes from the route, while the
 * reason and two optional flags come with the request.
 */
using System;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/messages/{MessageGuid}/recall", "POST")]
    [DataContract]
    public class RecallMessage : IReturn<RecallMessageResponse>
    {
        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        [DataMember]
        public virtual string RecallReason { get; set; }

        /// <summary>
        /// Nullable flags, so a value that is left out stays null and can be told apart from false.
        /// </summary>
        [DataMember]
        public virtual bool? SingleRecall { get; set; }

        [DataMember]
        public virtual bool? UnshareAttachments { get; set; }
    }

    public class RecallMessageResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
