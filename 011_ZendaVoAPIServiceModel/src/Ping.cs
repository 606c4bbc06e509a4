using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Pings the service.
	/// </summary>
	[Route("/ping", "GET")]
	[DataContract]
	public class Ping : IReturn<PingResponse>
	{
		/// <summary>
		/// The constructor is empty, so a ping takes no parameters and serializes as an empty body.
		/// </summary>
		public Ping()
		{
		}
	}
}
