/*
 * Declares a parameterless GET request and the response it returns. The response gathers the
 * service's settings: names and links, many per-feature BoolFeature toggles, nested configuration
 * objects, notification event lists, reminder and expiry integers, and QR code and toolbar version
 * strings. The request DTO has no members, so the route alone selects it, and both the unversioned
 * and the /v1 path reach the same handler. Only DataMember-marked properties are serialized. The
 * constructor creates every list, so a newly built response holds no null lists until a setter
 * replaces one.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{   
    /// <summary>
    /// Both routes map GET to this DTO, and with no properties nothing is bound from path or query,
    /// so every caller gets the same shape back. IReturn&lt;GetServiceSettingsResponse&gt; lets
    /// ServiceStack's typed clients infer the response type from the request alone. The
    /// CacheSettings attribute from MelraRia.ClientLib sets ExpirationInDays = 10, whereas
    /// GetUserAliases uses ExpirationInMinutes.
    /// </summary>
    [Route("/service/settings", "GET")]
    [Route("/v1/service/settings", "GET")]
    [DataContract]
    [ComVisible(false)]
    [CacheSettings(ExpirationInDays = 10)]
    public class GetServiceSettings : IReturn<GetServiceSettingsResponse>
    {
    }

    /// <summary>
    /// Implements IZendaVoResponse, as GetServicePublicSettingsResponse does. Apart from
    /// EnableAttachmentPlaceholders, every property is virtual, so a derived class can override it.
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class GetServiceSettingsResponse : IZendaVoResponse
    {
        /// <summary>
        /// Creates all five List&lt;string&gt; members, so code building a response can call Add
        /// directly; assigning null through a setter can still leave one null.
        /// </summary>
        public GetServiceSettingsResponse()
        {
            AllowedInAppNotificationEvents = new List<string>();
            AllowedPushNotificationEvents = new List<string>();
            AllowedEmailNotificationEvents = new List<string>();

            AttachmentTypes = new List<string>();
            NotificationEmailList = new List<string>();
        }

        /// <summary>
        /// ServiceStack puts the error code and message here when the handler throws; the other
        /// members then keep their defaults, null for references and 0 for ints.
        /// </summary>
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual string ServiceName { get; set; }  

        [DataMember]
        public virtual string ServiceCode { get; set; }  

        [DataMember]
        public virtual string WebmailLink { get; set; }

        [DataMember]
        public virtual string WebAppLink { get; set; }

        [DataMember]
        public virtual string BannerLink { get; set; }

        [DataMember]
        public virtual string MobileLink { get; set; }

        /// <summary>
        /// AdministratorEmailAddress has no counterpart in GetServicePublicSettingsResponse, which
        /// also lacks the message, signature and reminder settings below.
        /// </summary>
        [DataMember]
        public virtual string AdministratorEmailAddress { get; set; }    
        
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
        public virtual BoolFeature Files { get; set; }

        [DataMember]
        public virtual BoolFeature Users { get; set; }

        [DataMember]
        public virtual BoolFeature InviteUser { get; set; }

        /// <summary>
        /// CreateMessage is typed Compose rather than BoolFeature, so its shape differs from the
        /// reply, forward and delete toggles around it.
        /// </summary>
        [DataMember]
        public virtual Compose CreateMessage { get; set; }

        [DataMember]
        public virtual BoolFeature ReplyMessage { get; set; }

        [DataMember]
        public virtual BoolFeature ReplyAllMessage { get; set; }

        [DataMember]
        public virtual BoolFeature ForwardMessage { get; set; }

        [DataMember]
        public virtual BoolFeature DeleteMessage { get; set; }  

        [DataMember]
        public virtual BoolFeature MessageRecall { get; set; }                

        [DataMember]
        public virtual BoolFeature FYEO { get; set; }                        

        [DataMember]
        public virtual BoolFeature Confidential { get; set; }         

        [DataMember]
        public virtual BoolFeature MessageTracking { get; set; }    

        [DataMember]
        public virtual BoolFeature Identities { get; set; }

        [DataMember]
        public virtual BoolFeature HideEmail { get; set; }

        [DataMember]
        public virtual BoolFeature VisuallyImparedInterface { get; set; }

        [DataMember]
        public virtual BoolFeature SecureEmail { get; set; }

        [DataMember]
        public virtual BoolFeature SecureLargeFiles { get; set; }

        [DataMember]
        public virtual BoolFeature EnableTouchValidation { get; set; }                     
 
        [DataMember]
        public virtual BoolFeature BasicEncryption { get; set; }  

        /// <summary>
        /// The three Allowed*NotificationEvents lists hold plain strings; nothing here restricts
        /// their values, and a List keeps duplicates as given.
        /// </summary>
        [DataMember]
        public virtual List<string> AllowedInAppNotificationEvents { get; set; }  
        
        [DataMember]
        public virtual List<string> AllowedPushNotificationEvents { get; set; }  

        [DataMember]
        public virtual List<string> AllowedEmailNotificationEvents { get; set; }  

        [DataMember]
        public virtual Branding Branding { get; set; }  

        [DataMember]
        public virtual RestrictedExtensions RestrictedExtensions { get; set; }  

        [DataMember]
        public virtual PasswordManagement PasswordManagement { get; set; }  

        [DataMember]
        public virtual Notification NotificationServices { get; set; }  

        [DataMember]
        public virtual Terms Terms { get; set; }  

        [DataMember]
        public virtual CRA CRA { get; set; }  

        [DataMember]
        public virtual Localization Localization { get; set; }  

        [DataMember]
        public virtual UniversalAccess UniversalAccess { get; set; }  

        [DataMember]
        public virtual Menu Menu { get; set; }  

        /// <summary>
        /// Declared long? unlike the int settings, so a response can leave the size limit null and
        /// tell that apart from 0; the int members below cannot express absence and read 0 when
        /// never set.
        /// </summary>
        [DataMember]
        public virtual long? MaxMessageFileSizeBytes { get; set; } 

        [DataMember]
        public virtual ExtendedProperties Theme { get; set; }

        [DataMember]
        public virtual BoolFeature AttachmentPreview { get; set; }
        
        [DataMember]
        public virtual BoolFeature ESignatures { get; set; }        
        
        [DataMember]
        public virtual BoolFeature ESignatureCompose { get; set; }         

        [DataMember]
        public virtual BoolFeature MessageExpiry { get; set; }

        [DataMember]
        public virtual BoolFeature MessageRetention { get; set; }

        /// <summary>
        /// AttachmentTypes is one of the five lists the constructor creates, so on a new response
        /// it is an empty list rather than null when nothing is added.
        /// </summary>
        [DataMember]
        public virtual List<string> AttachmentTypes { get; set; }

        [DataMember]
        public virtual BoolFeature Campaigns { get; set; }

        [DataMember]
        public virtual BoolFeature EnableLabels { get; set; }  
        
        [DataMember]
        public virtual BoolFeature EnablePreSendPreview { get; set; }              
        
        [DataMember]   
        public virtual BoolFeature EnableESignatureInPlace { get; set; }

        [DataMember]
        public virtual BoolFeature EnableESignatureDeadline { get; set; }  

        [DataMember]
        public virtual BoolFeature EnableNoRegistrationReminder { get; set; }  

        [DataMember]
        public virtual BoolFeature EnableNoMessageReminder { get; set; } 
        
        [DataMember]
        public virtual BoolFeature EnableNoDocReminder { get; set; }  

        [DataMember]
        public virtual BoolFeature EnableNoInvitesReminder { get; set; }  

        [DataMember]
        public virtual BoolFeature EnableESignatureManualReminders { get; set; }  

        [DataMember]
        public virtual BoolFeature EnableESignatureAutomaticReminders { get; set; }  
        
        [DataMember]
        public virtual BoolFeature EnableESignatureAutomaticRemindersSummary { get; set; }
        
        [DataMember]
        public virtual BoolFeature EnableESignatureNotifications { get; set; }   

        [DataMember]
        public virtual BoolFeature EnableDeclineESignatures { get; set; }  
                
        [DataMember]
        public virtual BoolFeature EnableMessageAutomaticReminders { get; set; }

        /// <summary>
        /// DefaultMessageExpiry and DefaultESignatureDeadline are plain ints with no range check
        /// here, so 0 and negative values pass through unchanged.
        /// </summary>
        [DataMember]
        public virtual int DefaultMessageExpiry { get; set; }  

        [DataMember]
        public virtual int DefaultESignatureDeadline { get; set; }  

        [DataMember]
        public virtual int NotificationSessionTimeout { get; set; } 

        [DataMember]
        public virtual int ReminderAfterNDaysESignatureReceived { get; set; }  

        [DataMember]
        public virtual int ReminderEveryNDaysESignatureReceived { get; set; }   

        [DataMember]
        public virtual int ReminderMaxNDaysESignatureReceived { get; set; }   

        /// <summary>
        /// Reminder1 through Reminder4 are declared here and Reminder5 further down; they are
        /// independent ints, and nothing in this class orders them or keeps them distinct.
        /// </summary>
        [DataMember]
        public virtual int Reminder1NDaysBeforeESignatureDeadline { get; set; }   

        [DataMember]
        public virtual int Reminder2NDaysBeforeESignatureDeadline { get; set; }

        [DataMember]
        public virtual int Reminder3NDaysBeforeESignatureDeadline { get; set; }

        [DataMember]
        public virtual int Reminder4NDaysBeforeESignatureDeadline { get; set; }

        /// <summary>
        /// The four No*Reminder counts sit beside the EnableNo*Reminder toggles but nothing links
        /// them, so each count and toggle is set on its own.
        /// </summary>
        [DataMember]
        public virtual int NoRegistrationReminderNDaysSinceInvitation { get; set; }

        [DataMember]
        public virtual int NoMessageReminderNDaysSinceRegistration { get; set; }

        [DataMember]
        public virtual int NoDocReminderNDaysSinceRegistration { get; set; }

        [DataMember]
        public virtual int NoInvitesReminderNDaysSinceRegistration { get; set; }

        /// <summary>
        /// Placed after the NoInvites setting rather than beside Reminder4; serializers match
        /// members by name, so its position changes no wire field.
        /// </summary>
        [DataMember]
        public virtual int Reminder5NDaysBeforeESignatureDeadline { get; set; }

        [DataMember]
        public virtual string MessageQrCodes { get; set; }         

        [DataMember]
        public virtual string AttachmentQrCodes { get; set; }   

        [DataMember]
        public virtual string ESignatureQrCodes { get; set; }

        [DataMember]
        public virtual BoolFeature EnableHashValidation { get; set; } 

        [DataMember]
        public virtual BoolFeature EnableSharing { get; set; }   

        [DataMember]
        public virtual BoolFeature EnableESignatureInPlaceQuick { get; set; }   

        [DataMember]
        public virtual BoolFeature ForceESignatureReauthentication { get; set; }

        [DataMember]
        public virtual BoolFeature ConsumerMode { get; set; } 

        [DataMember]
        public virtual BoolFeature AdvancedTracking { get; set; }         

        /// <summary>
        /// This property is not virtual.
        /// </summary>
        [DataMember]
        public BoolFeature EnableAttachmentPlaceholders { get; set; }  

        [DataMember]
        public virtual BoolFeature EnablePrimeTime { get; set; }

        [DataMember]
        public virtual BoolFeature EnableSignInOrder { get; set; }  

        [DataMember]
        public virtual BoolFeature EnableSecureForms { get; set; }    

        [DataMember]
        public virtual BoolFeature EnforceAuthRestrictions { get; set; }

        [DataMember]
        public virtual BoolFeature EnableContactMe { get; set; }

        /// <summary>
        /// DefaultSecureSettings is null until assigned, since the constructor creates only the
        /// lists.
        /// </summary>
        [DataMember]
        public virtual DefaultSecureSettings DefaultSecureSettings { get; set; } 

        [DataMember]
        public virtual BoolFeature AllowDownloadOnFYEO { get; set; } 

        [DataMember]
        public virtual BoolFeature AllowPrintAttachmentOnFYEO { get; set; }   

        [DataMember]
        public virtual BoolFeature AllowPrintMessageOnFYEO { get; set; }        

        [DataMember]
        public virtual BoolFeature AutoRetrieveAttachments { get; set; }

        [DataMember]
        public virtual BoolFeature AutoRetrieveSentItems { get; set; }

        /// <summary>
        /// AutoRetrieveAttachMaxSize is an int, unlike MaxMessageFileSizeBytes which is long?, so
        /// it tops out at int.MaxValue and cannot be left null.
        /// </summary>
        [DataMember]
        public virtual int AutoRetrieveAttachMaxSize { get; set; }

        [DataMember]
        public virtual BoolFeature SyncSentItems { get; set; } 

        [DataMember]
        public virtual BoolFeature DisableOLStore { get; set; }

        [DataMember]
        public virtual BoolFeature OLStoreExceptPOP3 { get; set; }

        // Email notifications
        [DataMember]
        public virtual List<string> NotificationEmailList { get; set; }     
        
        /// <summary>
        /// NotificationEmailList above is created by the constructor, while DoNotReplyEmail is a
        /// string that stays null until set.
        /// </summary>
        [DataMember]
        public virtual string DoNotReplyEmail { get; set; }

        [DataMember]
        public virtual BoolFeature AsyncUpload { get; set; } 

        /// <summary>
        /// AsyncUploadThreshold is separate from the AsyncUpload toggle, and a 0 here cannot be
        /// told apart from an unset value.
        /// </summary>
        [DataMember]
        public virtual int AsyncUploadThreshold { get; set; }  

        [DataMember]
        public virtual BoolFeature ShareDS { get; set; }  

        /// <summary>
        /// Toolbar versions travel as strings, so comparing required and current versions needs
        /// parsing by the reader; ordinal string order puts "10" before "9".
        /// </summary>
        [DataMember]
        public virtual string RequiredToolbarVersion { get; set; } 

        [DataMember]
        public virtual string CurrentToolbarVersion { get; set; }        
    }
}
