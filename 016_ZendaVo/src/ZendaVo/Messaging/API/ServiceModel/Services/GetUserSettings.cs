/*
 * Defines the contract for reading the user's profile and preference settings over GET, on both
 * the bare and the /v1 route. The request carries no fields, so the user it applies to is not
 * named in the message itself. The response implements IZendaVoResponse and gathers identity
 * fields, account state, three entity-typed feature objects and four lists of event names in one
 * payload.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using MelraRia.ClientLib;
using BoolFeature = ZendaVo.Messaging.API.ServiceModel.Entities.BoolFeature;
using OutOfOffice = ZendaVo.Messaging.API.ServiceModel.Entities.OutOfOffice;
using UserGroup = ZendaVo.Messaging.API.ServiceModel.Entities.UserGroup;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/user/settings", "GET")]
    [Route("/v1/user/settings", "GET")]
    [DataContract]
    [ComVisible(false)]
    [CacheSettings(ExpirationInDays = 10d)]
    public class GetUserSettings : IReturn<GetUserSettingsResponse>
    {        
    }

    [DataContract]
    [ComVisible(false)]
    public class GetUserSettingsResponse : IZendaVoResponse
    {
        /// <summary>
        /// Each of the four event-name lists starts empty, so a response built in code can be
        /// serialized or appended to without null checks. UserGroup, AutoRetrieveMessage and
        /// OutOfOffice are not initialized and stay null until set.
        /// </summary>
        public GetUserSettingsResponse()
        {
            PushNotificationEvents = new List<string>();
            InAppNotificationEvents = new List<string>();
            EmailNotificationEvents = new List<string>();
            AllowedTrackingEvents = new List<string>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
        [DataMember]
        public virtual string EmailAddress { get; set; }
        [DataMember]
        public virtual string State { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so if it is never set it serializes as DateTime.MinValue rather
        /// than being left out.
        /// </summary>
        [DataMember]
        public virtual DateTime RegistrationDate { get; set; }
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
        [DataMember]
        public virtual UserGroup UserGroup { get; set; }
        [DataMember]
        public virtual BoolFeature AutoRetrieveMessage { get; set; }
        [DataMember]
        public virtual OutOfOffice OutOfOffice { get; set; }
        /// <summary>
        /// These lists hold plain strings rather than an enum, so this contract does not limit
        /// which event names can appear.
        /// </summary>
        [DataMember]
        public virtual List<string> PushNotificationEvents { get; set; }
        [DataMember]
        public virtual List<string> InAppNotificationEvents { get; set; }
        [DataMember]
        public virtual List<string> EmailNotificationEvents { get; set; }
        [DataMember]
        public virtual List<string> AllowedTrackingEvents { get; set; }
        [DataMember]
        public virtual bool EnableWebApp { get; set; }
        /// <summary>
        /// Carries HTML markup as a plain string, and this contract does no encoding or checking of
        /// it.
        /// </summary>
        [DataMember]
        public virtual string SignatureHtml { get; set; }
        [DataMember]
        public virtual bool CustomSignatureUploaded { get; set; }
        [DataMember]
        public virtual bool CustomInitialsUploaded { get; set; }
        [DataMember]
        public virtual bool IncludeSignatureOnReplyForward { get; set; }
        [DataMember]
        public virtual string ContactMeTag { get; set; }
        [DataMember]
        public virtual bool ContactMeEnabled { get; set; }
    }
}
