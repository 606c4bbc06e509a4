/*
 * POST request DTO that provisions a user for the service named in the route. The ApiResponse
 * attributes document that ServiceGuid, EmailAddress, FirstName and LastName are required, and
 * that a supplied group must match ServiceUserGroupType.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Provisions the service with a new service user.
	/// </summary>
	[Route("/services/{ServiceGuid}/sso/users", "POST")]
	[ApiResponse((int)System.Net.HttpStatusCode.OK, "Service user successfully provisioned.")]
	[ApiResponse((int)System.Net.HttpStatusCode.BadRequest, "Service user couldn't be provisioned.")]
	[ApiResponse((int)System.Net.HttpStatusCode.BadRequest, "One (or all) of ServiceGuid, EmailAddress, FirstName, LastName is not provided in the request.")]
	[ApiResponse((int)System.Net.HttpStatusCode.BadRequest, "ServiceUserGroupGuid identifies a group whose type does not match ServiceUserGroupType.")]
	[DataContract]
	public class ProvisionServiceUser : IReturn<ProvisionServiceUserResponse>
	{
		public ProvisionServiceUser()
		{
			// Starts Aliases as an empty list so callers can add entries without a null check.
			Aliases = new List<String>();
		}

		[DataMember]
		public virtual Guid ServiceGuid { get; set; }

		[DataMember]
		public virtual String EmailAddress { get; set; }

		[DataMember]
		public virtual String FirstName { get; set; }

		[DataMember]
		public virtual String LastName { get; set; }

		[DataMember]
		public virtual String SsoUid { get; set; }

		/// <summary>
		/// Nullable, so an omitted group stays null rather than Guid.Empty; when it is set, that
		/// group's type must match ServiceUserGroupType.
		/// </summary>
		[DataMember]
		public virtual Guid? ServiceUserGroupGuid { get; set; }

		[DataMember]
		public virtual String ServiceUserGroupType { get; set; }

		[DataMember]
		public virtual String Language { get; set; }

		[DataMember]
		public virtual List<String> Aliases { get; set; }
		
		/// <summary>
		/// Nullable, so leaving it out can be told apart from an explicit false.
		/// </summary>
		[DataMember]
		public virtual Boolean? ResetPasswordOnCreate { get; set; }
	}
}
