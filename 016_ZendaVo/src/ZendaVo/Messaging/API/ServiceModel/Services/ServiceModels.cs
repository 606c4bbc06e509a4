using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    /// <summary>
    /// Login/authenticate into the API.
    /// </summary>
    [DataContract, Route("/v1/authenticate", "POST")]
    [Route("/authenticate", "POST")]
    [ComVisible(false)]
    public class Authenticate : IReturn<AuthenticateResponse>
    {
        /// <summary>
        /// Read through ServiceStack, IReturn&lt;AuthenticateResponse&gt; tells the typed client
        /// which type to deserialize the reply into, so a call needs no explicit response type.
        /// Both routes bind to this one request type.
        /// </summary>
        [DataMember]
        public virtual string AuthenticationToken { get; set; }

        [DataMember]
        public virtual string AuthenticationId { get; set; }

        [DataMember]
        public virtual string AuthenticationName { get; set; }

        /// <summary>
        /// Nullable, so leaving it null omits it from the request and the choice stays with the
        /// service. Only true or false are actually sent.
        /// </summary>
        [DataMember]
        public virtual bool? Cookieless { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class AuthenticateResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// The token to present on later calls. Both this and ConfirmRegistrationResponse implement
        /// IZendaVoResponse, so shared handling can treat the two sign-in paths alike.
        /// </summary>
        [DataMember]
        public virtual string SessionToken { get; set; }
    }

    /// <summary>
    /// Accepts user terms.
    /// </summary>
    [DataContract, Route("/v1/user/terms", "PUT")]
    public class AcceptTerms : IReturn<AcceptTermsResponse>
    {
    }

    /// <summary>
    /// An empty request body, since the route alone identifies the action. Any field added to
    /// AcceptTerms must also carry [DataMember] to be serialized under [DataContract].
    /// </summary>
    [DataContract]
    public class AcceptTermsResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

    }

    /// <summary>
    /// Label a message to associate it with a particular label
    /// </summary>
    [DataContract, Route("/v1/labels/{LabelGuid}/messages/{MessageGuid}", "POST")]
    public class AddMessageLabel : IReturn<AddMessageLabelResponse>
    {
        /// <summary>
        /// The {LabelGuid} and {MessageGuid} route placeholders are filled from the properties of
        /// the same name. An unset Guid is sent as Guid.Empty, not omitted.
        /// </summary>
        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        [DataMember]
        public virtual Guid LabelGuid { get; set; }
    }

    [DataContract]
    public class AddMessageLabelResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }


    /// <summary>
    /// Label an attachment an associate it with a particular label.
    /// </summary>
    [DataContract, Route("/v1/labels/{LabelGuid}/attachments/{AttachmentGuid}", "POST")]
    public class AddAttachmentLabel : IReturn<AddAttachmentLabelResponse>
    {
        /// <summary>
        /// The path is built from these properties by name, so renaming either breaks the route
        /// template.
        /// </summary>
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual Guid LabelGuid { get; set; }
    }

    [DataContract]
    public class AddAttachmentLabelResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Adds recipients to a campaign.
    /// </summary>
    [DataContract, Route("/v1/campaigns/{CampaignGuid}/recipients", "POST")]
    [ComVisible(false)]
    public class AddCampaignRecipients : IReturn<AddCampaignRecipientsResponse>
    {
        /// <summary>
        /// Creating the list up front lets callers Add without a null check. DataContractSerializer
        /// does not run constructors, though, so a deserialized instance can still hold null here
        /// when the field is absent.
        /// </summary>
        public AddCampaignRecipients()
        {
            EmailAddresses = new List<string>();
        }

        /// <summary>
        /// Bound into the route path. Only EmailAddresses goes in the body.
        /// </summary>
        [DataMember]
        public virtual Guid CampaignGuid { get; set; }

        [DataMember]
        public virtual List<string> EmailAddresses { get; set; }
    }

    [DataContract]
    public class AddCampaignRecipientsResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Add a alternate email address to associate with the account. An 
    /// Email will be sent to the alternate email address with a confirmation token.
    /// You must call ConfirmAlias before using AddressGuid in a Send Message API call.
    /// </summary>
    [DataContract, Route("/user/aliases", "POST")]
    [Route("/v1/user/aliases", "POST")]
    [ComVisible(false)]
    public class AddUserAlias : IReturn<AddUserAliasResponse>
    {
        /// <summary>
        /// The alias is unusable for sending until ConfirmUserAlias succeeds with the emailed
        /// token.
        /// </summary>
        [DataMember]
        public virtual string EmailAlias { get; set; }
    }

    /// <summary>
    /// Confirms a user alias with a confirmation token.
    /// You must call this service with the confirmation token sent in the email 
    /// before the AddressGuid can be used in a Send Message API call.
    /// </summary>
    [DataContract, Route("/v1/user/aliases/confirm", "POST")]
    [ComVisible(false)]
    public class ConfirmUserAlias : IReturn<ConfirmUserAliasResponse>
    {

        [DataMember]
        public virtual string ConfirmationToken { get; set; }

        /// <summary>
        /// Required if the provided Token is for a new email address registration.
        /// </summary>
        [DataMember]
        public virtual string Password { get; set; }

    }

    [DataContract]
    public class ConfirmUserAliasResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Attachment Placeholder metadata
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class AttachmentPlaceholder
    {
        /// <summary>
        /// The list is created here for callers building instances in code. Deserialization skips
        /// constructors, so readers should still allow for null.
        /// </summary>
        public AttachmentPlaceholder()
        {
            Chunks = new List<AttachmentPlaceholderChunk>();
        }

        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual string FileName { get; set; }

        [DataMember]
        public virtual List<AttachmentPlaceholderChunk> Chunks { get; set; }
    }

    /// <summary>
    /// Attachment Placeholder Chunk Information
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class AttachmentPlaceholderChunk
    {
        /// <summary>
        /// Identifies the chunk. The same number is used in the DownloadAttachmentChunk route.
        /// </summary>
        [DataMember]
        public virtual int ChunkNumber { get; set; }

        [DataMember]
        public virtual long BytesSize { get; set; }

        /// <summary>
        /// Start and end bound the chunk's bytes within the file. BytesSize carries the length as
        /// its own field.
        /// </summary>
        [DataMember]
        public virtual long ByteStartIndex { get; set; }

        [DataMember]
        public virtual long ByteEndIndex { get; set; }

        /// <summary>
        /// Each chunk carries its own upload target, so chunks are uploaded to their own URI rather
        /// than one shared endpoint.
        /// </summary>
        [DataMember]
        public virtual string UploadUri { get; set; }
    }

    /// <summary>
    /// Attachment Upload Progress
    /// </summary>
    [ComVisible(false)]
    public class AttachmentProgress
    {
        /// <summary>
        /// Unlike the other types here, this class has no [DataContract]. Its [DataMember] marks
        /// only take effect where a serializer honours them without one.
        /// </summary>
        public AttachmentProgress()
        {
            ChunkProgresses = new List<ChunkProgress>();            
        }

        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual string FileName { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual long TotalBytes { get; set; }

        /// <summary>
        /// Together with TotalBytes this gives the fraction done. For example, 2_500_000 of
        /// 10_000_000 bytes is 25%. Both are long, so files over 2 GB fit.
        /// </summary>
        [DataMember]
        public virtual long UploadedBytes { get; set; }

        [DataMember]
        public virtual List<ChunkProgress> ChunkProgresses { get; set; }
    }

    /// <summary>
    /// Chunk Upload Progress
    /// </summary>
    [ComVisible(false)]
    public class ChunkProgress
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }
        
        [DataMember]
        public virtual int ChunkNumber { get; set; }

        [DataMember]
        public virtual string Status { get; set; }
    }

    /// <summary>
    /// Confirms user registration.
    /// </summary>
    [DataContract, Route("/public/users/registration", "PUT")]
    [Route("/v1/public/users/registration", "PUT")]
    [ComVisible(false)]
    public class ConfirmRegistration : IReturn<ConfirmRegistrationResponse>
    {

        [DataMember]
        public virtual string RegistrationConfirmationToken { get; set; }
      
        /// <summary>
        /// Nullable, as on Authenticate: null leaves the decision to the service.
        /// </summary>
        [DataMember]
        public virtual bool? Cookieless { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class ConfirmRegistrationResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual string SessionToken { get; set; }
    }

    /// <summary>
    /// Converts an attachment to a signable e-signature
    /// </summary>
    [DataContract, Route("/v1/attachments/convert", "POST")]
    public class ConvertToESignature : IReturn<ConvertToEsignatureResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        /// <summary>
        /// Encrypted password, Encrypted Password can be used instead of AuthAuditToken only when pwd encryption is enabled
        /// </summary>
        [DataMember]
        public virtual string Password { get; set; }

        /// <summary>
        /// AuthAuditToken, AuthAuditToken can be used instead of Password
        /// </summary>
        [DataMember]
        public virtual string AuthAuditToken { get; set; }
    }

    [DataContract]
    public class ConvertToEsignatureResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// The conversion returns a new attachment identity. Later signature calls should use this
        /// value, not the original AttachmentGuid.
        /// </summary>
        [DataMember]
        public virtual Guid NewAttachmentGuid { get; set; }
    }

    /// <summary>
    /// Create download token for an attachment.
    /// </summary>
    [DataContract, Route("/v1/attachments/{AttachmentGuid}/downloadtoken", "POST")]
    public class CreateAttachmentDownloadToken : IReturn<CreateAttachmentDownloadTokenResponse>
    {
        /// <summary>
        /// Same authorization pair as ConvertToESignature: an encrypted password or an
        /// AuthAuditToken.
        /// </summary>
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        /// <summary>
        /// Encrypted password, Encrypted Password can be used instead of AuthAuditToken only when pwd encryption is enabled
        /// </summary>
        [DataMember]
        public virtual string Password { get; set; }

        /// <summary>
        /// AuthAuditToken, AuthAuditToken can be used instead of Password
        /// </summary>
        [DataMember]
        public virtual string AuthAuditToken { get; set; }
    }

    [DataContract]
    public class CreateAttachmentDownloadTokenResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// This token is the path value for DownloadAttachmentWithToken, which then needs no
        /// AttachmentGuid.
        /// </summary>
        [DataMember]
        public virtual Guid DownloadToken { get; set; }
    }

    /// <summary>
    /// Create an ZipFile with attachments.
    /// </summary>
    [DataContract, Route("/v1/attachments/zip", "POST")]
    public class CreateAttachmentZip : IReturn<CreateAttachmentZipResponse>
    {
        /// <summary>
        /// Starts empty so guids can be appended directly. What the service does with an empty list
        /// is not set here.
        /// </summary>
        public CreateAttachmentZip()
        {
            AttachmentGuids = new List<Guid>();
        }

        [DataMember]
        public virtual List<Guid> AttachmentGuids { get; set; }
    }

    [DataContract]
    public class CreateAttachmentZipResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// The zip is built asynchronously. Poll CheckAttachmentZipStatus with this guid until
        /// Status shows completion.
        /// </summary>
        [DataMember]
        public virtual Guid ZipFileGuid { get; set; }
    }

    /// <summary>
    /// Check ZipFile status.
    /// </summary>
    [DataContract, Route("/v1/attachments/zip/{ZipFileGuid}/details", "GET")]
    public class CheckAttachmentZipStatus : IReturn<CheckAttachmentZipStatusResponse>
    {
        [DataMember]
        public virtual Guid ZipFileGuid { get; set; }
    }

    [DataContract]
    public class CheckAttachmentZipStatusResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        /// <summary>
        /// A whole-number percentage, nominally 0 to 100.
        /// </summary>
        [DataMember]
        public virtual int PercentComplete { get; set; }
    }


    /// <summary>
    /// Create an AttachmentGroup
    /// </summary>
    [DataContract, Route("/v1/attachments/groups", "POST")]
    public class CreateAttachmentGroup : IReturn<CreateAttachmentGroupResponse>
    {
        [DataMember]
        public virtual Guid CampaignGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }
    }

    /// <summary>
    /// This type has no [DataContract], unlike its request, so how it is serialized depends on the
    /// serializer in use.
    /// </summary>
    public class CreateAttachmentGroupResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual Guid AttachmentGroupGuid { get; set; }
    }

    /// <summary>
    /// Create a campaign.
    /// </summary>
    [DataContract, Route("/v1/campaigns", "POST")]
    [ComVisible(false)]
    public class CreateCampaign : IReturn<CreateCampaignResponse>
    {
        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string Mode { get; set; }
    }

    [DataContract]
    public class CreateCampaignResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual Guid CampaignGuid { get; set; }

        /// <summary>
        /// Nullable, so a campaign can be created without a template message. Check HasValue before
        /// use.
        /// </summary>
        [DataMember]
        public virtual Guid? TemplateMessageGuid { get; set; }
    }

    /// <summary>
    /// Create a label
    /// </summary>
    [DataContract, Route("/v1/labels", "POST")]
    public class CreateLabel : IReturn<CreateLabelResponse>
    {
        [DataMember]
        public virtual string Name { get; set; }
    }

    [DataContract]
    public class CreateLabelResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual Guid LabelGuid { get; set; }
    }

    /// <summary>
    /// Create a push notification session. The notification session for the most recently
    /// registered device will be the one that is currently registered for push notifications.
    /// The same device id can be used on multiple accounts, but only the most recently registered
    /// session will receive push notifications.
    /// </summary>
    [DataContract, Route("/v1/notifications", "POST")]
    public class CreateNotificationSession : IReturn<CreateNotificationSessionResponse>
    {
        /// <summary>
        /// The filter list starts empty so callers can add filters without creating it themselves.
        /// </summary>
        public CreateNotificationSession()
        {
            NewAssetNotificationFilters = new List<string>();
        }

        /// <summary>
        /// Sent in the body here, not taken from the session, so the caller must supply it.
        /// </summary>
        [DataMember]
        public virtual string AuthenticationToken { get; set; }

        [DataMember]
        public virtual string DeviceType { get; set; }

        /// <summary>
        /// Registering the same DeviceId again moves push delivery to the newest session, including
        /// across accounts.
        /// </summary>
        [DataMember]
        public virtual string DeviceId { get; set; }

        [DataMember]
        public virtual string ClientAppId { get; set; }

        [DataMember]
        public virtual string PushToken { get; set; }

        /// <summary>
        /// A plain bool, so it is always sent. The default false turns tracking notifications off
        /// unless set.
        /// </summary>
        [DataMember]
        public virtual bool EnableUserTrackingNotifications { get; set; }

        [DataMember]
        public virtual List<string> NewAssetNotificationFilters { get; set; }
    }

    [DataContract]
    public class CreateNotificationSessionResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// Returned as a Guid token that identifies this push session.
        /// </summary>
        [DataMember]
        public virtual Guid NotificationSessionToken { get; set; }
    }

    /// <summary>
    /// The route places AttachmentGuid in the path. Reason travels in the body.
    /// </summary>
    [DataContract, Route("/v1/attachments/{AttachmentGuid}/signature/decline", "POST")]
    public class DeclineESignature : IReturn<DeclineESignatureResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual string Reason { get; set; }
    }

    public class DeclineESignatureResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Removes a previously uploaded attachment. Attachment must not have already been sent.
    /// </summary>
    [DataContract, Route("/v1/attachments/{AttachmentGuid}", "DELETE")]
    [ComVisible(false)]
    public class DeleteAttachment : IReturn<DeleteAttachmentResponse>
    {
        /// <summary>
        /// The service rejects deletion once the attachment has been sent.
        /// </summary>
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }
    }

    /// <summary>
    /// Deletes an attachment extension.
    /// Removes all keys if none are specified.
    /// </summary>
    [DataContract, Route("/v1/attachments/{AttachmentGuid}/extensions", "DELETE")]
    public class DeleteAttachmentExtensions : IReturn<DeleteAttachmentExtensionsResponse>
    {
        /// <summary>
        /// The attachment guid.
        /// Required value.
        /// </summary>
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        /// <summary>
        /// Comma separated list of keys to remove.
        /// "" is used to designate an empty key.
        /// If not set all keys will be removed.
        /// </summary>
        [DataMember]
        public virtual string Key { get; set; }
    }

    /// <summary>
    /// The Key field on these delete requests is a comma-separated list. Null removes every key,
    /// and "" names the empty key, so null and "" do different things.
    /// </summary>
    [DataContract]
    public class DeleteAttachmentExtensionsResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Delete an attachment group
    /// </summary>
    [DataContract, Route("/v1/attachments/groups/{AttachmentGroupGuid}", "DELETE")]
    public class DeleteAttachmentGroup : IReturn<DeleteAttachmentGroupResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGroupGuid { get; set; }
    }

    [DataContract]
    public class DeleteAttachmentGroupResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Delete a label
    /// </summary>
    [DataContract, Route("/v1/labels/{LabelGuid}", "DELETE")]
    public class DeleteLabel : IReturn<DeleteLabelResponse>
    {
        [DataMember]
        public virtual Guid LabelGuid { get; set; }
    }

    [DataContract]
    public class DeleteLabelResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Deletes a message extension.
    /// Removes all keys if none are specified.
    /// </summary>
    [DataContract, Route("/v1/messages/{MessageGuid}/extensions", "DELETE")]
    public class DeleteMessageExtensions : IReturn<DeleteMessageExtensionsResponse>
    {
        /// <summary>
        /// The message guid.
        /// Required value.
        /// </summary>
        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        /// <summary>
        /// Comma separated list of keys to remove.
        /// "" is used to designate an empty key.
        /// If not set all keys will be removed.
        /// </summary>
        [DataMember]
        public virtual string Key { get; set; }
    }

    [DataContract]
    public class DeleteMessageExtensionsResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Deletes a user extension.
    /// Removes all keys if none are specified.
    /// </summary>
    [DataContract, Route("/v1/user/extensions", "DELETE")]
    public class DeleteUserExtensions : IReturn<DeleteUserExtensionsResponse>
    {
        /// <summary>
        /// Comma separated list of keys to remove.
        /// "" is used to designate an empty key.
        /// If not set all keys will be removed.
        /// </summary>
        [DataMember]
        public virtual string Key { get; set; }
    }

    [DataContract]
    public class DeleteUserExtensionsResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Attachment download request
    /// </summary>
    [DataContract, Route("/attachments/{AttachmentGuid}", "GET")]
    [Route("/v1/attachments/{AttachmentGuid}", "GET")]
    [ComVisible(false)]
    public class DownloadAttachment : IReturn<DownloadAttachmentResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        /// <summary>
        /// DownloadType, DownloadFileType and Preview are not in the route, so on GET they travel
        /// as query-string values and nulls are omitted.
        /// </summary>
        [DataMember]
        public virtual string DownloadType { get; set; }

        [DataMember]
        public virtual string DownloadFileType { get; set; }

        [DataMember]
        public virtual bool? Preview { get; set; }
    }

    /// <summary>
    /// No fields, because the reply is the file content rather than a serialized DTO.
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class DownloadAttachmentResponse
    {
        
    }

    /// <summary>
    /// Attachment chunk download request
    /// </summary>
    [DataContract, Route("/v1/attachments/{AttachmentGuid}/chunk/{ChunkNumber}", "GET")]
    [Route("/attachments/{AttachmentGuid}/chunk/{ChunkNumber}", "GET")]
    [ComVisible(false)]
    public class DownloadAttachmentChunk : IReturn<DownloadAttachmentChunkResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        /// <summary>
        /// Bound into the route path. It should match a ChunkNumber from the placeholder's chunk
        /// list.
        /// </summary>
        [DataMember]
        public virtual int ChunkNumber { get; set; }

        [DataMember]
        public virtual string DownloadType { get; set; }

        [DataMember]
        public virtual string DownloadFileType { get; set; }

        [DataMember]
        public virtual bool? Preview { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class DownloadAttachmentChunkResponse
    {
    }

    /// <summary>
    /// Attachment download request using a download token
    /// </summary>
    [DataContract, Route("/v1/attachments/download/{DownloadToken}", "GET")]
    public class DownloadAttachmentWithToken : IReturn<DownloadAttachmentResponse>
    {
        /// <summary>
        /// Obtained from CreateAttachmentDownloadToken. This request shares
        /// DownloadAttachmentResponse, so it yields raw content the same way.
        /// </summary>
        [DataMember]
        public virtual Guid DownloadToken { get; set; }

        [DataMember]
        public virtual string DownloadType { get; set; }
        
        [DataMember]
        public virtual string DownloadFileType { get; set; }

        [DataMember]
        public virtual bool? Preview { get; set; }
    }



}
