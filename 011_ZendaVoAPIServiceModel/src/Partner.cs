/*
 * Data contract for a partner, holding its name, status, company and contact names, and creation
 * time.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class Partner
    {
        /// <summary>
        /// Nullable unlike CreatedOn, so a Partner can be sent without a Guid, while an unset
        /// CreatedOn is DateTime.MinValue.
        /// </summary>
        [DataMember]
        public virtual Guid? PartnerGuid { get; set; }

        [DataMember]
        public virtual String PartnerName { get; set; }

        [DataMember]
        public virtual String Status { get; set; }

        [DataMember]
        public virtual DateTime CreatedOn { get; set; }

        [DataMember]
        public virtual String CompanyName { get; set; }

        [DataMember]
        public virtual String ContactName { get; set; }
    }
}
