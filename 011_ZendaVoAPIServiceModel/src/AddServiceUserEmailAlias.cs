/*
 * Request DTO posted to a service's email alias route for one of its users; the reply reports only
 * the inherited status.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/users/emailaliases", "POST")]
    [DataContract]
    public class AddServiceUserEmailAlias : IReturn<AddServiceUserEmailAliasResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// Nullable, so a client may omit it; the route has only a ServiceGuid placeholder, so this
        /// and the other fields come from the request body.
        /// </summary>
        [DataMember]
        public virtual Guid? ServiceUserGuid { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual string EmailAlias { get; set; }

        [DataMember]
        public virtual bool PromoteToMasterOnConfirmation { get; set; }
    }

    [DataContract]
    public class AddServiceUserEmailAliasResponse : BaseResponse
    {

    }
}
