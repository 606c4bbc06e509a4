/*
 * Declares a GET request that carries a confirmation token in its path, and a response reporting
 * the master and alias addresses plus two registration flags; the response does not implement
 * IZendaVoResponse.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    /// <summary>
    /// The {ConfirmationToken} segment binds to the string property as is; this class does no
    /// format check on it.
    /// </summary>
    [Route("/v1/user/aliases/confirm/{ConfirmationToken}", "GET")]
    [DataContract]
    [ComVisible(false)]
    public class GetUserAliasConfirmation : IReturn<GetUserAliasConfirmationResponse>
    {
        [DataMember]
        public virtual string ConfirmationToken { get; set; }
    }

    [DataContract]
    public class GetUserAliasConfirmationResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual string MasterEmailAddress { get; set; }

        [DataMember]
        public virtual string AliasEmailAddress { get; set; }

        [DataMember]
        public virtual bool IsUserRegistered { get; set; }

        [DataMember]
        public virtual bool IsPasswordRequired { get; set; }
    }
}
