/*
 * Updates the current user's profile, language, out-of-office text, notification events, web app
 * switch, signature and contact options through PUT, on routes with and without /v1. It names no
 * user in the body or the route. The reply implements IZendaVoResponse with a ResponseStatus.
 */
using ServiceStack;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/user/settings", "PUT")]
    [Route("/v1/user/settings", "PUT")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UpdateUserSettings : IReturn<UpdateUserSettingsResponse>
    {
        [DataMember]
        public virtual string FirstName { get; set; }

        [DataMember]
        public virtual string LastName { get; set; }

        [DataMember]
        public virtual string UserTitle { get; set; }

        [DataMember]
        public virtual string CompanyName { get; set; }

        [DataMember]
        public virtual string Language { get; set; }

        /// <summary>
        /// The switches are bool? rather than bool, so a request can leave each of them null
        /// instead of forcing it to true or false.
        /// </summary>
        [DataMember]
        public virtual bool? AutoRetrieveMessage { get; set; }

        [DataMember]
        public virtual bool? OutOfOfficeEnabled { get; set; }

        [DataMember]
        public virtual string OutOfOfficeMessage { get; set; }

        /// <summary>
        /// The three event lists hold event names as strings, one list per delivery channel. The
        /// shown code does not define which names are valid.
        /// </summary>
        [DataMember]
        public virtual List<string> PushNotificationEvents { get; set; }

        [DataMember]
        public virtual List<string> InAppNotificationEvents { get; set; }

        [DataMember]
        public virtual List<string> EmailNotificationEvents { get; set; }

        [DataMember]
        public virtual bool? EnableWebApp { get; set; }

        [DataMember]
        public virtual string SignatureHtml { get; set; }

        [DataMember]
        public virtual bool? IncludeSignatureOnReplyForward { get; set; }

        [DataMember]
        public virtual bool? EnableContactMe { get; set; }

        [DataMember]
        public virtual string ContactMeTag { get; set; }

        /// <summary>
        /// The event lists start empty, so a request built in code can add names at once. It cannot
        /// tell an empty list from one that was never set.
        /// </summary>
        public UpdateUserSettings()
        {
            PushNotificationEvents = new List<string>();
            InAppNotificationEvents = new List<string>();
            EmailNotificationEvents = new List<string>();
        }
    }

    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UpdateUserSettingsResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
