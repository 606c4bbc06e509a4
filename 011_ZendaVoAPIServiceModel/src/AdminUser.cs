/*
 * Data shape for an administrative user as exchanged over the API; AdminUserResponse and
 * AdminUsersPagedResponse reuse it, one adding a status and the other holding a page of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZendaVo.API.ServiceModel.Enumerations;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class AdminUser
    {
        /// <summary>
        /// Starts both string lists empty so a new instance can be filled with Add without a null
        /// check.
        /// </summary>
        public AdminUser()
        {
            Permissions = new List<string>();
            Roles = new List<string>();
        }

        [DataMember]
        public virtual Guid UserGuid { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual Guid? UserTypeGuid { get; set; }

        [DataMember]
        public virtual DateTime CreatedOn { get; set; }

        [DataMember]
        public virtual AdminUserEnum UserType { get; set; }

        [DataMember]
        public virtual AdminUserStatusEnum Status { get; set; }

        [DataMember]
        public virtual List<string> Permissions { get; set; }

        [DataMember]
        public virtual List<string> Roles { get; set; }
    }
}
