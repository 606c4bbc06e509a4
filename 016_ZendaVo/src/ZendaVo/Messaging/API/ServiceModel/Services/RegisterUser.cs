/*
 * Contracts for registering a user by POST on two routes, /public/users and
 * /v1/public/users/registration. Like LoginResponse, the response returns a session token with the
 * status.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/public/users", "POST")]
    [Route("/v1/public/users/registration", "POST")]
    [DataContract]
    [ComVisible(false)]
    public class RegisterUser : IReturn<RegisterUserResponse>
    {
        /// <summary>
        /// The email address is the identity being registered, and unlike Login the request has no
        /// separate username field.
        /// </summary>
        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual string FirstName { get; set; }

        [DataMember]
        public virtual string LastName { get; set; }

        [DataMember]
        public virtual string Password { get; set; }

        [DataMember]
        public virtual string QuickRegistrationKey { get; set; }

        [DataMember]
        public virtual string CRACode { get; set; }

        [DataMember]
        public virtual string Language { get; set; }

        /// <summary>
        /// A plain bool, so a request that leaves it out arrives as false.
        /// </summary>
        [DataMember]
        public virtual bool TermsAccepted { get; set; }

        /// <summary>
        /// Nullable, unlike TermsAccepted, so leaving it out gives null rather than false.
        /// </summary>
        [DataMember]
        public virtual bool? Cookieless { get; set; }

        [DataMember]
        public virtual string CompanyName { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class RegisterUserResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual string SessionToken { get; set; }
    }
}
