using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents a reseller's setting.
	/// </summary>
	[DataContract]
	public class ResellerSetting
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
        [DataMember]
        public virtual String Name { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		[DataMember]
        public virtual String Description { get; set; }

		/// <summary>
		/// Gets or sets the group.
		/// </summary>
		/// <value>
		/// The group.
		/// </value>
		[DataMember]
        public virtual String Group { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		[DataMember]
        public virtual String Value { get; set; }

		/// <summary>
		/// Gets or sets the reseller's unique resource identifier.
		/// </summary>
		/// <value>
		/// The reseller's unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid ResellerGuid {get;set;}
	}
}
