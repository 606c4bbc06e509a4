/*
 * PUT request that edits the reseller named by the route GUID. It covers name, status, company
 * name, an optional default collection GUID and a nested ContactInfo block.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/resellers/{ResellerGuid}", "PUT")]
    [DataContract]
    public class UpdateReseller : IReturn<UpdateResellerResponse>
    {
        [DataMember]
        public virtual Guid ResellerGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual String Status { get; set; }

        [DataMember]
        public virtual string CompanyName { get; set; }

        /// <summary>
        /// Can be used for defauly trial period, etc.
        /// </summary>
        [DataMember]
        public virtual Guid? DefaultCollectionGuid { get; set; }

        /// <summary>
        /// No constructor sets this, so it stays null unless the request supplies it.
        /// </summary>
        [DataMember]
        public virtual ContactInfo ContactInfo { get; set; }
    }
}
