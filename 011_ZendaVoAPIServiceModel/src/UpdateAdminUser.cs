/*
 * PUT request that changes the Status, sent as free text, of the admin user named by the route
 * GUID.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;


namespace ZendaVo.API.ServiceModel
{
    [Route("/users/{UserGuid}", "PUT")]
    [DataContract]
    public class UpdateAdminUser : IReturn<UpdateAdminUserResponse>
    {
        [DataMember]
        public virtual Guid UserGuid { get; set; }

        [DataMember]
        public virtual String Status { get; set; }
    }
}
