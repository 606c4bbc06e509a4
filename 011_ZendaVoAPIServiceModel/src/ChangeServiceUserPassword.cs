/*
 * Request put to a service's users/password route to change a user's password; its ApiResponse
 * attributes document a 200 on success, 400 for empty input and 404 when the user is not found,
 * and the reply carries only status.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    [Route("/services/{ServiceGuid}/users/password", "PUT")]
    [ApiResponse(Description = "Service user password successfully changed.", StatusCode = 200)]
    [ApiResponse(Description = "Both ServiceUserGuid and EmailAddress are empty.", StatusCode = 400)]
    [ApiResponse(Description = "Old password is empty.", StatusCode = 400)]
    [ApiResponse(Description = "New password is empty.", StatusCode = 400)]
    [ApiResponse(Description = "Service user couldn't be found.", StatusCode = 404)]
    public class ChangeServiceUserPassword : IReturn<ChangeServiceUserPasswordResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// Nullable; per the 400 description, the user may be named by this or by EmailAddress, but
        /// leaving both empty is rejected.
        /// </summary>
        [DataMember]
        public virtual Guid? ServiceUserGuid { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual string OldPassword { get; set; }

        [DataMember]
        public virtual string NewPassword { get; set; }
    }

    [DataContract]
    public class ChangeServiceUserPasswordResponse : BaseResponse
    {

    }
}
