/*
 * Contract for POST /v1/public/users/registration/resendconfirmation. It sends a registration
 * confirmation token and an email address, and it declares ResendRegistrationConfirmationResponse
 * as its reply type through IReturn.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/public/users/registration/resendconfirmation", "POST")]
    [DataContract]
    [ComVisible(false)]
    public class ResendRegistrationConfirmation : IReturn<ResendRegistrationConfirmationResponse>
    {
        [DataMember]
        public virtual string RegistrationConfirmationToken { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }
    }
}
