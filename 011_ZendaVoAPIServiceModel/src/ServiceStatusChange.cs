/*
 * Data contract recording one status change of a service. It holds the service's identity, domain,
 * jurisdiction and branding, a nested ServiceUsage snapshot, and the reseller and partner. It also
 * records the new status and who changed it and when. Items of this type make up
 * ServiceStatusChangesResponse.Results.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel;


namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public partial class ServiceStatusChange
    {
        public ServiceStatusChange()
        {
            // Branding starts as an empty string-to-string map, so new instances send it as empty
            // rather than null; this class puts no limits on its keys.
            this.Branding = new Dictionary<string, string>();
        }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string ServiceName { get; set; }

        [DataMember]
        public virtual string ServiceCode { get; set; }

        [DataMember]
        public virtual string PrimaryDomain { get; set; }

        [DataMember]
        public virtual string Jurisdiction { get; set; }

        [DataMember]
        public virtual Dictionary<string, string> Branding { get; set; }

        /// <summary>
        /// This nested object is serialized whole and repeats fields such as ServiceGuid and
        /// Status, and nothing here keeps the two copies in step.
        /// </summary>
        [DataMember]
        public virtual ServiceUsage ServiceUsage { get; set; }

        [DataMember]
        public virtual DateTime CreatedOn { get; set; }

        [DataMember]
        public virtual Guid ResellerGuid { get; set; }

        [DataMember]
        public virtual string ResellerName { get; set; }

        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        [DataMember]
        public virtual string PartnerName { get; set; }

        [DataMember]
        public virtual Guid OperationGuid { get; set; }

        [DataMember]
        public virtual Guid ServiceStatusChangeGuid { get; set; }

        /// <summary>
        /// The type is written in full because this file does not import the Enumerations
        /// namespace.
        /// </summary>
        [DataMember]
        public virtual ZendaVo.API.ServiceModel.Enumerations.ServiceStatus Status { get; set; }

        [DataMember]
        public virtual DateTime ChangedOn { get; set; }

        [DataMember]
        public virtual Guid ChangedByUserGuid { get; set; }

        [DataMember]
        public virtual string ChangedByUserEmailAddress { get; set; }

    }
}
