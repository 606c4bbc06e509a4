using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// ServiceGuid is a route segment, but an empty Guid still passes binding, hence the BadRequest
	/// for it.
	/// </summary>
	[Route("/public/services/{ServiceGuid}/users/forgotpassword", "POST")]
	[ApiResponse((int)System.Net.HttpStatusCode.OK, "Service user forgot password email is sent.")]
	[ApiResponse((int)System.Net.HttpStatusCode.BadRequest, "Service Guid is empty.")]
	[ApiResponse((int)System.Net.HttpStatusCode.BadRequest, "Email Address is empty.")]
	[ApiResponse((int)System.Net.HttpStatusCode.NotFound, "Service user couldn't be found.")]
	[DataContract]
	public class PublicForgotServiceUserPassword : IReturn<PublicForgotServiceUserPasswordResponse>
	{
		/// <summary>
		/// Gets or sets the unique resource identifier for the service.
		/// </summary>
		/// <value>
		/// The service unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid ServiceGuid { get; set; }

		/// <summary>
		/// Gets or sets the email address to be associated with the sent forgot password email.
		/// </summary>
		/// <value>
		/// The email address.
		/// </value>
		[DataMember]
		public virtual String EmailAddress { get; set; }
	}
}
