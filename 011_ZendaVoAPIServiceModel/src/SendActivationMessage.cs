/*
 * Declares the POST request that asks for an activation message to be sent to a service user,
 * identified by user id or email address, and its response carrying only a ResponseStatus.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// Two routes map to the same request type, so either path reaches the same handler.
    /// </summary>
    [Route("/services/{ServiceGuid}/users/messages/activation", "POST")]
    [Route("/services/{ServiceGuid}/users/activationmessage", "POST")]
    [ApiResponse(Description = "Both ServiceUserGuid and EmailAddress are empty.", StatusCode = 400)]
    [DataContract]
    public class SendActivationMessage : IReturn<SendActivationMessageResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid? ServiceUserGuid { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }
    }

    [DataContract]
    public class SendActivationMessageResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
