using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// One audit record of a changed parameter; the nullable identifiers name only the entities the
    /// change touched.
    /// </summary>
    [DataContract]
    public class ChangeLog
    {
        /// <summary>
        /// The unique identifier of the change log item
        /// </summary>
        [DataMember]
        public virtual Guid ChangeLogGuid { get; set; }

        /// <summary>
        /// The unique identifier of the operation that made the change.
        /// </summary>
        [DataMember]
        public virtual Guid OperationGuid { get; set; }

        /// <summary>
        /// The unique identifier of the user that made the change.
        /// </summary>
        [DataMember]
        public virtual Guid ChangedByUserGuid { get; set; }

        /// <summary>
        /// The email address of the user that made the change.
        /// </summary>
        [DataMember]
        public virtual string ChangedByUserEmail { get; set; }

        /// <summary>
        /// The date and time the change was logged.
        /// </summary>
        [DataMember]
        public virtual DateTime ChangedOn { get; set; }

        /// <summary>
        /// The name of the request type associated to this change.
        /// </summary>
        [DataMember]
        public virtual string RequestTypeName { get; set; }

        /// <summary>
        /// The name of the parameter that was modified.
        /// </summary>
        [DataMember]
        public virtual string Parameter { get; set; }

        /// <summary>
        /// The value stored for the parameter.
        /// </summary>
        [DataMember]
        public virtual string Value { get; set; }

        /// <summary>
        /// The unique identifier of the service associated to the change.
        /// </summary>
        [DataMember]
        public virtual Guid? ServiceGuid { get; set; }

        /// <summary>
        /// The unique identifier of the collection associated to the change.
        /// </summary>
        [DataMember]
        public virtual Guid? CollectionGuid { get; set; }

        /// <summary>
        /// The unique identifier of the reseller associated to the change.
        /// </summary>
        [DataMember]
        public virtual Guid? ResellerGuid { get; set; }

        /// <summary>
        /// The unique identifier of the partner associated to the change.
        /// </summary>
        [DataMember]
        public virtual Guid? PartnerGuid { get; set; }

        /// <summary>
        /// The unique identifier of the site associated to the change.
        /// </summary>
        [DataMember]
        public virtual Guid? SiteGuid { get; set; }

        /// <summary>
        /// The unique identifier of the user associated to the change.
        /// </summary>
        [DataMember]
        public virtual Guid? UserGuid { get; set; }

        /// <summary>
        /// The unique identifier of the role associated to the change.
        /// </summary>
        [DataMember]
        public virtual Guid? RoleGuid { get; set; }

        /// <summary>
        /// The unique identifier of the service user associated to the change.
        /// </summary>
        [DataMember]
        public virtual Guid? ServiceUserGuid { get; set; }

        /// <summary>
        /// The unique identifier of the service user group associated to the change.
        /// </summary>
        [DataMember]
        public virtual Guid? ServiceUserGroupGuid { get; set; }
    }
}
