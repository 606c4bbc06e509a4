/*
 * Two GET routes share this request: /users/{UserGuid} fills UserGuid, while /user leaves it null.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/users/{UserGuid}", "GET"), Route("/user", "GET")]
    public class GetAdminUser : IReturn<AdminUserResponse>
    {
        [DataMember]
        public virtual Guid? UserGuid { get; set; }
    }
}
