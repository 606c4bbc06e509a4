/*
 * ServiceStack request for PUT /users/{UserGuid}/setpassword. UserGuid is bound from the path and
 * Password from the request, and typed clients receive an AdminUserPasswordResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel;
using ZendaVo.API.ServiceModel.Enumerations;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    [Route("/users/{UserGuid}/setpassword", "PUT")]
    public partial class SetAdminUserPassword : IReturn<AdminUserPasswordResponse>
    {
        #region Properties
        [DataMember]
        public virtual Guid UserGuid { get; set; }

        [DataMember]
        public virtual String Password { get; set; }

        #endregion
    }

}
