using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// DELETE with identifying data in the body or query rather than the path.
	/// </summary>
	[Route("/services/{ServiceGuid}/users/emailaliases", Verbs = "DELETE")]
	[DataContract]
	public class RemoveServiceUserEmailAlias : IReturn<RemoveServiceUserEmailAliasResponse>
	{
		/// <summary>
		/// Gets or sets the service unique resource identifier.
		/// </summary>
		/// <value>
		/// The service unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid ServiceGuid { get; set; }

		/// <summary>
		/// Gets or sets the service user's unique resource identifier.
		/// </summary>
		/// <value>
		/// The service user unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid? ServiceUserGuid { get; set; }

		/// <summary>
		/// Gets or sets the service user's email address.
		/// </summary>
		/// <value>
		/// The service user's email address.
		/// </value>
		[DataMember]
		public virtual String EmailAddress { get; set; }

		/// <summary>
		/// Gets or sets the service user's email alias to remove.
		/// </summary>
		/// <value>
		/// The service user's email alias to remove.
		/// </value>
		[DataMember]
		public virtual String EmailAlias { get; set; }
	}
}
