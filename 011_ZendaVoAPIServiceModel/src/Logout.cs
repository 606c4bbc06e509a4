namespace ZendaVo.API.ServiceModel
{
    using ServiceStack;
    using System.Runtime.Serialization;

    /// <summary>
    /// A copy of the ServiceStack Authentication Logout class to remove routes that will be duplicated in the main servicestack server.
    /// </summary>
    [Route("/logout", "POST")]
    [Route("/auth/logout")]
    [DataContract]
    public class LogoutUser : IReturn<LogoutUserResponse>
    {
    }

    /// <summary>
    /// Only the inherited status comes back; logout returns no data.
    /// </summary>
    [DataContract]
    public class LogoutUserResponse : BaseResponse
    {
    }
}
