/*
 * Request put to an admin user's changepassword route with old, new and confirmation passwords;
 * the reply only reports status.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/users/{UserGuid}/changepassword", "PUT")]
    [DataContract]
    public class ChangeAdminUserPassword : IReturn<AdminUserPasswordResponse>
    {
        [DataMember]
        public virtual Guid UserGuid { get; set; }

        [DataMember]
        public virtual string OldPassword { get; set; }

        [DataMember]
        public virtual string NewPassword { get; set; }

        /// <summary>
        /// Sent alongside NewPassword; this DTO itself does not compare the two.
        /// </summary>
        [DataMember]
        public virtual string ConfirmNewPassword { get; set; }
    }
}
