/*
 * Contracts for changing a password. UpdatePassword is served on two PUT routes and sends only the
 * old and new passwords. UpdatePasswordPublic, on a route under /v1/public, also names the account
 * by EmailAddress.
 */
using ZendaVo.Messaging.API.ServiceModel.Services;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/user/updatepassword", "PUT")]
    [Route("/v1/user/updatepassword", "PUT")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UpdatePassword : IReturn<UpdatePasswordResponse>
    {
        [DataMember]
        public virtual string OldPassword { get; set; }

        [DataMember]
        public virtual string NewPassword { get; set; }
    }

    /// <summary>
    /// The request names the account itself through EmailAddress, so the body carries everything
    /// the call needs.
    /// </summary>
    [Route("/v1/public/user/updatepassword", "PUT")]
    [DataContract]
    public class UpdatePasswordPublic : IReturn<UpdatePasswordPublicResponse>
    {
        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual string OldPassword { get; set; }

        [DataMember]
        public virtual string NewPassword { get; set; }
    }

    /// <summary>
    /// This reply has the same ResponseStatus as UpdatePasswordResponse, but it is not typed as
    /// IZendaVoResponse.
    /// </summary>
    [DataContract]
    public class UpdatePasswordPublicResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// This response implements IZendaVoResponse, while UpdatePasswordPublicResponse does
    /// not.
    /// </summary>
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UpdatePasswordResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
