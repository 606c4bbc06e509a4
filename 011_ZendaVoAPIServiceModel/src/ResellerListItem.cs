using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// One row of a reseller list; derived response types add a status.
	/// </summary>
	[DataContract]
	public class ResellerListItem
	{
		/// <summary>
		/// Gets or sets the reseller unique resource identifier.
		/// </summary>
		/// <value>
		/// The reseller unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid ResellerGuid { get; set; }
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		[DataMember]
        public virtual String Name { get; set; }

		/// <summary>
		/// Gets or sets the status.
		/// </summary>
		/// <value>
		/// The status.
		/// </value>
		[DataMember]
		public virtual String Status { get; set; }

		/// <summary>
		/// Gets or sets the created on.
		/// </summary>
		/// <value>
		/// The created on.
		/// </value>
		[DataMember]
        public virtual DateTime CreatedOn { get; set; }


		/// <summary>
		/// Gets or sets the name of the company.
		/// </summary>
		/// <value>
		/// The name of the company.
		/// </value>
		[DataMember]
		public virtual String CompanyName { get; set; }

		/// <summary>
		/// Gets or sets the default collection unique resource identifier.
		/// </summary>
		/// <value>
		/// The default collection unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid DefaultCollectionGuid { get; set; }

		/// <summary>
		/// Gets or sets the contact information.
		/// </summary>
		/// <value>
		/// The contact information.
		/// </value>
		[DataMember]		
		public virtual ContactInfo ContactInfo { get; set; }

		/// <summary>
		/// Gets or sets the partner unique resource identifier.
		/// </summary>
		/// <value>
		/// The partner unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid PartnerGuid { get; set; }
	}
}
