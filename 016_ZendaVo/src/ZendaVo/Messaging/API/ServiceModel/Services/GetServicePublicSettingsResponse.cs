/*
 * Describes a settings response that overlaps GetServiceSettingsResponse. It shares that class's
 * names, links, login and cookie toggles and its nested Terms, CRA, Localization, Branding,
 * PasswordManagement and Theme objects, adds Sso, and leaves out the message, signature and
 * reminder settings. Because the class is a DataContract, only DataMember-marked properties are
 * serialized, so a new property added without the attribute stays off the wire.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [DataContract]
    [ComVisible(false)]
    public class GetServicePublicSettingsResponse : IZendaVoResponse
    {   
        /// <summary>
        /// ServiceStack fills a ResponseStatus property with the error code and message when the
        /// handler throws, so a client should check it before reading the other fields, which are
        /// then likely to be left null.
        /// </summary>
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual string ServiceName { get; set; }  

        [DataMember]
        public virtual string ServiceCode { get; set; }  
        
        [DataMember]
        public virtual BoolFeature RememberMe { get; set; }  

        [DataMember]     
        public virtual BoolFeature KeepMeLoggedIn { get; set; }

        [DataMember]
        public virtual BoolFeature AutoComplete { get; set; }

        [DataMember]
        public virtual BoolFeature SecureCookies { get; set; }                        

        [DataMember]
        public virtual BoolFeature EnableWebApp { get; set; }                        

        [DataMember]
        public virtual BoolFeature EnableLegacyWebMail { get; set; }       

        [DataMember]
        public virtual string WebmailLink { get; set; }

        [DataMember]
        public virtual string WebAppLink { get; set; }

        [DataMember]
        public virtual string BannerLink { get; set; }

        [DataMember]
        public virtual string MobileLink { get; set; }

        [DataMember]
        public virtual Terms Terms { get; set; }

        [DataMember]
        public virtual CRA CRA { get; set; }

        [DataMember]
        public virtual Localization Localization { get; set; }

        [DataMember]
        public virtual Branding Branding { get; set; }  
        
        [DataMember]
        public virtual PasswordManagement PasswordManagement { get; set; }

        [DataMember]
        public virtual ExtendedProperties Theme { get; set; }

        /// <summary>
        /// Sso has no counterpart in GetServiceSettingsResponse, so copying values from that
        /// response into this one leaves Sso unset.
        /// </summary>
        [DataMember]
        public virtual Sso Sso { get; set; }

        [DataMember]
        public virtual BoolFeature EnableTouchValidation { get; set; }

        [DataMember]
        public virtual BoolFeature ConsumerMode { get; set; }        
    }
}
