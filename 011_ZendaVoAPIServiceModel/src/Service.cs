/*
 * Defines the serialized service record: its identity, status, code, domain, a set of URLs keyed
 * by URL type, lifecycle dates, and the ids and names of the collection, site, client, reseller
 * and partner it belongs to. ServiceResponse reuses the same shape and adds a ResponseStatus so
 * one service can be returned directly from an API call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel.Enumerations;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class Service
    {
        public Service()
        {
            // Urls starts as an empty dictionary so entries can be added without a null check.
            this.Urls = new Dictionary<ServiceUrlType, string>();
        }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual ServiceStatus Status { get; set; }

        [DataMember]
        public virtual string ServiceCode { get; set; }

        [DataMember]
        public virtual string ReferenceId { get; set; }

        [DataMember]
        public virtual string PrimaryDomain { get; set; }

        /// <summary>
        /// Keyed by ServiceUrlType, so a service holds at most one URL per type.
        /// </summary>
        [DataMember]
        public virtual Dictionary<ServiceUrlType, string> Urls { get; set; }

        /// <summary>
        /// The three dates are non-nullable DateTime, so an unset one reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        [DataMember]
        public virtual DateTime CreatedOn { get; set; }

        [DataMember]
        public virtual DateTime TrialEndDate { get; set; }

        [DataMember]
        public virtual DateTime EffectiveDate { get; set; }

        [DataMember]
        public virtual int InitialTerm { get; set; }

        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid SiteGuid { get; set; }

        [DataMember]
        public virtual Guid ClientGuid { get; set; }

        [DataMember]
        public virtual Guid ResellerGuid { get; set; }

        [DataMember]
        public virtual string ResellerName { get; set; }

        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        [DataMember]
        public virtual string PartnerName { get; set; }
    }

    /// <summary>
    /// Inherits every Service member and adds only ResponseStatus.
    /// </summary>
    public class ServiceResponse : Service
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

}
