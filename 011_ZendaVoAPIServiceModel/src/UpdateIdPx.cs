/*
 * PUT request that edits the IdPx record named by the route GUID. It carries its optional
 * IdProviderGuid link, name, description, pattern, parameters and type. Pattern and Parameters are
 * plain strings whose format is not checked here.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/idpx/{IdPxGuid}", "PUT")]
    [DataContract]
    public class UpdateIdPx : IReturn<UpdateIdPxResponse>
    {
        [DataMember]
        public virtual Guid IdPxGuid { get; set; }

        [DataMember]
        public virtual Guid? IdProviderGuid { get; set; } // <- If not specified, then IdP will be globally reachable.

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string Pattern { get; set; }

        [DataMember]
        public virtual string Parameters { get; set; }

        /// <summary>
        /// Nullable, so the type can be left out of the request instead of being sent as
        /// Guid.Empty.
        /// </summary>
        [DataMember]
        public virtual Guid? TypeGuid { get; set; }
    }
}
