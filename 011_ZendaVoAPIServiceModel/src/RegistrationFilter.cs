using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Represents a service's registration filter.
	/// </summary>
	[DataContract]
	public class RegistrationFilter
	{
		/// <summary>
		/// Gets or sets the unique resource identifier for the registration filter.
		/// </summary>
		/// <value>
		/// The unique resource identifier.
		/// </value>
		[DataMember]
		public virtual String RegistrationFilterGuid { get; set; }


		/// <summary>
		/// Gets or sets the registration filter's value that matches the new service user.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		[DataMember]
		public virtual String Value { get; set; }

		/// <summary>
		/// Gets or sets the type of the registration filter.
		/// Each type determines what attribute of the new service user a filter should compare to when creating the new service user.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		[DataMember]
		public virtual String Type { get; set; }

		/// <summary>
		/// Gets or sets whether the new service user should be granted access to the service if they pass this registration filter.
		/// </summary>
		/// <value>
		/// A value indicating whether the new service user should be granted access to the service.
		/// </value>
		[DataMember]
		public virtual Boolean AccessGranted { get; set; }

		/// <summary>
		/// Gets or sets the service unique resource identifier.
		/// </summary>
		/// <value>
		/// The service unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid ServiceGuid { get; set; }

		/// <summary>
		/// Gets or sets the unique resource identifier of the service user group to which a new service user will be placed into if the type of the filter matches the condition of the registration request. 
		/// If the service user group is not provided, the service user will be placed into the internal service user group of the service.
		/// </summary>
		/// <value>
		/// The default group unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid DefaultGroupGuid { get; set; }
	}
}
