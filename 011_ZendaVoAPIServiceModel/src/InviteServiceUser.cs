/*
 * POST request that invites one email address to the service named in the path. The ApiResponse
 * attribute documents a 400 reply when that user was already invited.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [ApiResponse(400, "User could not be invited to the Service because they have already been invited.")]
    [Route("/services/{ServiceGuid}/users/inviteuser", "POST")]
    [DataContract]
    public class InviteServiceUser : IReturn<InviteServiceUserResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }
    }
}
