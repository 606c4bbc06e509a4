using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Both ids come from the route, so the filter is removed only within the named service.
	/// </summary>
	[Route("/services/{ServiceGuid}/registrationfilters/{RegistrationFilterGuid}", "DELETE")]
	[DataContract]
	public class RemoveRegistrationFilter : IReturn<RemoveRegistrationFilterResponse>
	{
		/// <summary>
		/// Gets or sets the unique resource identifier for the registration filter.
		/// </summary>
		/// <value>
		/// The unique identifier.
		/// </value>
		[DataMember]
		public virtual Guid RegistrationFilterGuid { get; set; }

		/// <summary>
		/// Gets or sets the service unique resource identifier.
		/// </summary>
		/// <value>
		/// The service unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid ServiceGuid { get; set; }
	}

	/// <summary>
	/// This does not derive from BaseResponse, so it declares ResponseStatus itself to carry
	/// errors.
	/// </summary>
	[DataContract]
	public class RemoveRegistrationFilterResponse
	{
		/// <summary>
		/// Stays null on success.
		/// </summary>
		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
	}
}
