using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// A role with its guid, name and creation time; used as a RolesPagedResponse item.
	/// </summary>
	[DataContract]
	public class Role
	{
		/// <summary>
		/// Gets or sets the role's guid.
		/// </summary>
		/// <value>
		/// The guid.
		/// </value>
		[DataMember]
		public virtual Guid Guid { get; set; }

		/// <summary>
		/// Gets or sets the name of the role.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		[DataMember]
		public virtual String Name { get; set; }

		/// <summary>
		/// Gets or sets the date the role was created.
		/// </summary>
		/// <value>
		/// The date the role was created.
		/// </value>
		[DataMember]
		public virtual DateTime CreatedOn { get; set; }
	}
}
