/*
 * Declares the POST request that sends an alias confirmation message for one email alias of a
 * service user, and its response that carries only a ResponseStatus.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// Both routes reach the same request type.
    /// </summary>
    [Route("/services/{ServiceGuid}/users/messages/aliasconfirmation", "POST")]
    [Route("/services/{ServiceGuid}/users/aliasconfirmationmessage", "POST")]
    [DataContract]
    public class SendAliasConfirmationMessage : IReturn<SendAliasConfirmationMessageResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// Non-nullable here, unlike SendActivationMessage, so the user must be named by id and
        /// defaults to Guid.Empty if not supplied.
        /// </summary>
        [DataMember]
        public virtual Guid ServiceUserGuid { get; set; }

        [DataMember]
        public virtual string EmailAlias { get; set; }
    }

    [DataContract]
    public class SendAliasConfirmationMessageResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
