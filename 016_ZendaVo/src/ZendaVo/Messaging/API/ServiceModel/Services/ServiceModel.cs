/*
 * Declares the request and response contracts for a ServiceStack messaging API. It covers password
 * reset, saving and sending messages, paged searches over messages, attachments, campaigns and
 * tracking, and settings on attachments, messages and users. On each request class, Route
 * attributes bind a URL path and HTTP verb to it, and IReturn<T> names the response class a typed
 * ServiceStack client reads the reply into. A placeholder such as {MessageGuid} in a route fills
 * the property of the same name, while the other members come from the query string on GET or the
 * body on PUT and POST. Every response here exposes ResponseStatus for server errors, but only
 * some also implement IZendaVoResponse, and the only logic is constructors that start lists empty.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using ServiceStack;

using MelraRia.ClientLib;

using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    /// <summary>
    /// Every response type implementing IZendaVoResponse exposes ResponseStatus, so callers can
    /// check server errors the same way across all of these contracts.
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class ResendRegistrationConfirmationResponse
        : IZendaVoResponse
    {
        /// <summary>
        /// Carries the error code and message when the call fails; it is the only member, so a
        /// reply with no error is the whole success result.
        /// </summary>
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Both the unversioned and the /v1 path map to this one request type, so clients on either
    /// path reach the same ServiceStack handler, and only POST is accepted on each.
    /// </summary>
    [Route("/public/users/resetpassword", Verbs="POST")]
    [Route("/v1/public/users/resetpassword", Verbs="POST")]


    [DataContract]
    [ComVisible(false)]
    public class ResetPassword
        : IReturn<ResetPasswordResponse>
    {
        
        /// <summary>
        /// No route here has a placeholder, so both the token and the new password travel in the
        /// POST body, not in the URL.
        /// </summary>
        [DataMember]
        public virtual string ForgotPasswordToken { get; set; }
        
        [DataMember]
        public virtual string NewPassword { get; set; }
    }

    /// <summary>
    /// Holds nothing but ResponseStatus, so a successful reset returns no value and is known only
    /// by the absence of an error.
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class ResetPasswordResponse
        : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// ServiceStack binds {MessageGuid} from the path into MessageGuid; for example, PUT
    /// /v1/messages/&lt;guid&gt;/save sets MessageGuid to that Guid, and the recipients, subject,
    /// body and options come from the body.
    /// </summary>
    [Route("/messages/{MessageGuid}/save", Verbs="PUT")]
    [Route("/v1/messages/{MessageGuid}/save", Verbs="PUT")]


    [DataContract]
    [ComVisible(false)]
    public class SaveMessage
        : IReturn<SaveMessageResponse>
    {
        /// <summary>
        /// Starts To, Cc and Bcc as empty lists, so a client building a new request can Add
        /// recipients without first checking for null.
        /// </summary>
        public SaveMessage()
        {
            this.To = new List<string>{};
            this.Cc = new List<string>{};
            this.Bcc = new List<string>{};
        }

        [DataMember]
        public virtual System.Guid MessageGuid { get; set; }

        [DataMember]
        public virtual List<string> To { get; set; }

        [DataMember]
        public virtual List<string> Cc { get; set; }

        [DataMember]
        public virtual List<string> Bcc { get; set; }

        [DataMember]
        public virtual string Subject { get; set; }

        [DataMember]
        public virtual string Body { get; set; }

        [DataMember]
        public virtual string BodyFormat { get; set; }

        [DataMember]
        public virtual MessageOptions MessageOptions { get; set; }

        /// <summary>
        /// Nullable, so a request can leave the expiry unset instead of sending DateTime's default
        /// value.
        /// </summary>
        [DataMember]
        public virtual System.DateTime? ExpiryDate { get; set; }

        [DataMember]
        public virtual string ExpiryGroup { get; set; }
    }

    /// <summary>
    /// Unlike SaveMessage, the route has no Guid placeholder, so the message is named only by
    /// ExternalMessageId in the body.
    /// </summary>
    [Route("/messages/saveext", Verbs="PUT")]
    [Route("/v1/messages/saveext", Verbs="PUT")]


    [DataContract]
    public class SaveMessageExt
        : IReturn<SaveMessageExtResponse>
    {
        /// <summary>
        /// Starts the three Additional lists empty, so a caller can add recipients to any of them
        /// without a null check.
        /// </summary>
        public SaveMessageExt()
        {
            this.AdditionalTo = new List<string>{};
            this.AdditionalCc = new List<string>{};
            this.AdditionalBcc = new List<string>{};
        }

        [DataMember]
        public virtual string ExternalMessageId { get; set; }

        [DataMember]
        public virtual List<string> AdditionalTo { get; set; }

        [DataMember]
        public virtual List<string> AdditionalCc { get; set; }

        [DataMember]
        public virtual List<string> AdditionalBcc { get; set; }
    }

    /// <summary>
    /// Declares ResponseStatus directly rather than through IZendaVoResponse, so code that handles
    /// responses through that interface does not cover this type.
    /// </summary>
    [DataContract]
    public class SaveMessageExtResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }


    [DataContract]
    [ComVisible(false)]
    public class SaveMessageResponse
        : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// The route is GET only and has only the /v1 path, so every member arrives in the query
    /// string; ServiceStack parses the nested Filter and Sort objects from their query-string text
    /// form.
    /// </summary>
    [Route("/v1/attachments/search", Verbs="GET")]


    [DataContract]
    [ComVisible(false)]
    public class SearchAttachments
        : IReturn<SearchAttachmentsPagedResponse>
    {
        /// <summary>
        /// Nullable, so an omitted page can be told apart from an explicit number; the request
        /// leaves the choice for a missing value to the service.
        /// </summary>
        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }

        [DataMember]
        public virtual SearchAttachmentFilter Filter { get; set; }

        [DataMember]
        public virtual SearchAttachmentSort Sort { get; set; }
    }

    /// <summary>
    /// Answers SearchAttachments with one page of Attachment items plus paging counts, in the same
    /// shape as the other paged responses here.
    /// </summary>
    [ComVisible(false)]
    public class SearchAttachmentsPagedResponse
        : IZendaVoResponse
    {
        /// <summary>
        /// Starts Results empty, so a search that matches nothing can still be iterated without a
        /// null check.
        /// </summary>
        public SearchAttachmentsPagedResponse()
        {
            this.Results = new List<Attachment>{};
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual int PageSize { get; set; }

        [DataMember]
        public virtual int TotalPages { get; set; }

        [DataMember]
        public virtual int TotalItems { get; set; }

        [DataMember]
        public virtual int CurrentPage { get; set; }

        [DataMember]
        public virtual List<Attachment> Results { get; set; }
    }

    /// <summary>
    /// One of three tracking searches, for attachments, messages and users, that share TrackingSort
    /// and SearchTrackingPagedResponse and differ only in their filter type.
    /// </summary>
    [Route("/v1/tracking/attachment/search", Verbs="GET")]


    [DataContract]
    [ComVisible(false)]
    public class SearchAttachmentTracking
        : IReturn<SearchTrackingPagedResponse>
    {
        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }

        [DataMember]
        public virtual AttachmentTrackingFilter Filter { get; set; }
        
        [DataMember]
        public virtual TrackingSort Sort { get; set; }
    }

    /// <summary>
    /// CampaignGuid is bound from the path, and since the route is GET only, Page, PageSize,
    /// SearchCriteria and Statuses come from the query string.
    /// </summary>
    [Route("/v1/campaigns/{CampaignGuid}/recipients", Verbs="GET")]


    [DataContract]
    [ComVisible(false)]
    public class SearchCampaignRecipients
        : IReturn<SearchCampaignRecipientsPagedResponse>
    {
        /// <summary>
        /// Starts Statuses empty, so a request that sets no status still serializes a list rather
        /// than null.
        /// </summary>
        public SearchCampaignRecipients()
        {
            this.Statuses = new List<string>{};
        }

        /// <summary>
        /// The Campaign Guid.
        /// </summary>
        [DataMember]
        public virtual System.Guid CampaignGuid { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }

        /// <summary>
        /// This search takes a plain string and a list of status strings in place of the Filter and
        /// Sort objects the other searches use.
        /// </summary>
        [DataMember]
        public virtual string SearchCriteria { get; set; }

        [DataMember]
        public virtual List<string> Statuses { get; set; }
    }

    /// <summary>
    /// Has the same paging members as the other paged responses but does not implement
    /// IZendaVoResponse, so interface-based error handling skips it.
    /// </summary>
    [DataContract]
    public class SearchCampaignRecipientsPagedResponse
    {
        public SearchCampaignRecipientsPagedResponse()
        {
            // Starts Results empty, so an empty recipient page needs no null check.
            this.Results = new List<CampaignRecipient>{};
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual int PageSize { get; set; }

        [DataMember]
        public virtual int TotalPages { get; set; }

        [DataMember]
        public virtual int TotalItems { get; set; }

        [DataMember]
        public virtual int CurrentPage { get; set; }

        [DataMember]
        public virtual List<CampaignRecipient> Results { get; set; }
    }

    /// <summary>
    /// Same request shape as SearchAttachments, with a campaign-specific filter and sort, answered
    /// by SearchCampaignsPagedResponse.
    /// </summary>
    [Route("/v1/campaigns/search", Verbs="GET")]


    [DataContract]
    [ComVisible(false)]
    public class SearchCampaigns
        : IReturn<SearchCampaignsPagedResponse>
    {
        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }

        [DataMember]
        public virtual CampaignFilter Filter { get; set; }

        [DataMember]
        public virtual CampaignSort Sort { get; set; }
    }

    /// <summary>
    /// Has no [DataContract] attribute and does not implement IZendaVoResponse, unlike
    /// SearchMessagesPagedResponse, though it has the same paging members.
    /// </summary>
    public class SearchCampaignsPagedResponse
    {
        public SearchCampaignsPagedResponse()
        {
            // Starts Results empty, so a search with no matching campaigns returns an empty list.
            this.Results = new List<Campaign>{};
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual int PageSize { get; set; }

        [DataMember]
        public virtual int TotalPages { get; set; }

        [DataMember]
        public virtual int TotalItems { get; set; }

        [DataMember]
        public virtual int CurrentPage { get; set; }

        [DataMember]
        public virtual List<Campaign> Results { get; set; }
    }

    /// <summary>
    /// Only the /v1 path is routed for this search, with no unversioned alias as the save and send
    /// routes have.
    /// </summary>
    [Route("/v1/messages/search", Verbs="GET")]


    [DataContract]
    [ComVisible(false)]
    public class SearchMessages
        : IReturn<SearchMessagesPagedResponse>
    {
        /// <summary>
        /// Specify a page of results.
        /// </summary>
        [DataMember]
        public virtual int? Page { get; set; }

        /// <summary>
        /// The amount of records per page of results.
        /// </summary>
        [DataMember]
        public virtual int? PageSize { get; set; }

        /// <summary>
        /// Search using criteria.
        /// </summary>
        [DataMember]
        public virtual SearchMessagesFilter Filter { get; set; }

        /// <summary>
        /// Sort the results.
        /// </summary>
        [DataMember]
        public virtual SearchMessagesSort Sort { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class SearchMessagesPagedResponse
        : IZendaVoResponse
    {
        /// <summary>
        /// Starts Results empty, so callers can enumerate it even when the page holds no summaries.
        /// </summary>
        public SearchMessagesPagedResponse()
        {
            this.Results = new List<MessageSummary>{};
        }

        /// <summary>
        /// Tells you about any error that occurred on the server.
        /// </summary>
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// The amount of messages per page.
        /// </summary>
        [DataMember]
        public virtual int PageSize { get; set; }

        /// <summary>
        /// The amount of pages with records.
        /// </summary>
        [DataMember]
        public virtual int TotalPages { get; set; }

        /// <summary>
        /// The amount of returned items.
        /// </summary>
        [DataMember]
        public virtual int TotalItems { get; set; }

        /// <summary>
        /// The current page.
        /// </summary>
        [DataMember]
        public virtual int CurrentPage { get; set; }

        /// <summary>
        /// The message summaries.
        /// </summary>
        [DataMember]
        public virtual List<MessageSummary> Results { get; set; }
    }

    /// <summary>
    /// Shares TrackingSort and SearchTrackingPagedResponse with the attachment and user tracking
    /// searches; only MessageTrackingFilter differs.
    /// </summary>
    [Route("/v1/tracking/message/search", Verbs="GET")]
    [DataContract]
    [ComVisible(false)]
    public class SearchMessageTracking
        : IReturn<SearchTrackingPagedResponse>
    {
        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }

        [DataMember]
        public virtual MessageTrackingFilter Filter { get; set; }
        
        [DataMember]
        public virtual TrackingSort Sort { get; set; }
    }

    /// <summary>
    /// Returned by SearchAttachmentTracking, SearchMessageTracking and SearchUserTracking, so any
    /// change to its members changes the reply of all three endpoints.
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class SearchTrackingPagedResponse
        : IZendaVoResponse
    {
        public SearchTrackingPagedResponse()
        {
            // Starts Results empty, so a tracking search with no matches still returns a usable
            // list.
            this.Results = new List<TrackingDetail>{};
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual int PageSize { get; set; }

        [DataMember]
        public virtual int TotalPages { get; set; }

        [DataMember]
        public virtual int TotalItems { get; set; }

        [DataMember]
        public virtual int CurrentPage { get; set; }

        [DataMember]
        public virtual List<TrackingDetail> Results { get; set; }
    }

    /// <summary>
    /// The third tracking search, narrowed by UserTrackingFilter and sharing the response type of
    /// the other two.
    /// </summary>
    [Route("/v1/tracking/user/search", Verbs="GET")]


    [DataContract]
    [ComVisible(false)]
    public class SearchUserTracking
        : IReturn<SearchTrackingPagedResponse>
    {
        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }

        [DataMember]
        public virtual UserTrackingFilter Filter { get; set; }
        
        [DataMember]
        public virtual TrackingSort Sort { get; set; }
    }

    /// <summary>
    /// The request has no members, so a POST to either path is the whole call and there is nothing
    /// to bind from body or query.
    /// </summary>
    [Route("/user/activationmessage", Verbs="POST")]
    [Route("/v1/user/activationmessage", Verbs="POST")]

    
    [DataContract]
    [ComVisible(false)]
    public class SendActivationMessage
        : IReturn<SendActivationMessageResponse>
    {
    }

    /// <summary>
    /// Its only member is ResponseStatus, so success shows only as the absence of an error.
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class SendActivationMessageResponse
        : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// AttachmentGuid comes from the path, and EmailAddresses comes from the POST body.
    /// </summary>
    [Route("/v1/attachments/{AttachmentGuid}/reminder", Verbs="POST")]


    [DataContract]
    public class SendESignatureReminders
        : IReturn<SendESignatureRemindersResponse>
    {
        /// <summary>
        /// Starts EmailAddresses empty, so a client can add addresses one by one without a null
        /// check.
        /// </summary>
        public SendESignatureReminders()
        {
            this.EmailAddresses = new List<string>{};
        }

        [DataMember]
        public virtual System.Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual List<string> EmailAddresses { get; set; }
    }
    /// <summary>
    /// Has [DataMember] on its property but no [DataContract] on the class and no IZendaVoResponse,
    /// unlike SendMessageResponse.
    /// </summary>
    public class SendESignatureRemindersResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Both the unversioned and the /v1 path send by PUT; {MessageGuid} fills MessageGuid and the
    /// options travel in the body.
    /// </summary>
    [Route("/messages/{MessageGuid}/send", Verbs="PUT")]
    [Route("/v1/messages/{MessageGuid}/send", Verbs="PUT")]


    [DataContract]
    [ComVisible(false)]
    public class SendMessage
        : IReturn<SendMessageResponse>
    {
        /// <summary>
        /// Starts NotificationFormats empty, so a request that never touches it falls into the
        /// no-formats case described on that member.
        /// </summary>
        public SendMessage()
        {
            this.NotificationFormats = new List<string>{};
        }

        [DataMember]
        public virtual System.Guid MessageGuid { get; set; }

        /// <summary>
        /// The password to use when encrypting the message with AES. Overrides the password set on the message.
        /// </summary>
        [DataMember]
        public virtual string Password { get; set; }

        /// <summary>
        /// Indicates whether new users should be created if this message contains unknown recipients.
        /// </summary>
        [DataMember]
        public virtual bool? InviteNewUsers { get; set; }

        /// <summary>
        /// Indicates whether notification email should be sent.
        /// </summary>
        [DataMember]
        public virtual bool? SendEmailNotification { get; set; }

        /// <summary>
        /// The code for connected request reference.
        /// </summary>
        [DataMember]
        public virtual string CraCode { get; set; }

        /// <summary>
        /// The Notification Format(s): desktop/mobile/webpush. Default is a null or an empty list. In that case, no formats are included.
        /// Max of three is allowed in which case, all formats are included.
        /// </summary>
        [DataMember]
        public virtual List<string> NotificationFormats { get; set; }

        /// <summary>
        /// Deprecated. Use SendEmailNotification instead.
        /// </summary>
        public bool? SendNotification { get; set; }
    }

    /// <summary>
    /// Only the /v1 path is routed; MessageGuid comes from the path and the To list from the PUT
    /// body.
    /// </summary>
    [Route("/v1/messages/{MessageGuid}/notification", Verbs="PUT")]


    [DataContract]
    public class SendMessageNotification
        : IReturn<SendMessageNotificationResponse>
    {
        public SendMessageNotification()
        {
            // Starts To empty, so a client can add notification recipients without a null check.
            this.To = new List<string>{};
        }

        [DataMember]
        public virtual System.Guid MessageGuid { get; set; }

        [DataMember]
        public virtual List<string> To { get; set; }
    }

    [DataContract]
    public class SendMessageNotificationResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Besides ResponseStatus, it returns the notification body as text and as HTML, together with
    /// a flag for whether it was sent.
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class SendMessageResponse
        : IZendaVoResponse
    {
        [DataMember]
        public virtual string NotificationBodyText { get; set; }

        [DataMember]
        public virtual string NotificationBodyHtml { get; set; }

        /// <summary>
        /// A plain bool rather than bool?, so a reply that omits it reads as false.
        /// </summary>
        [DataMember]
        public virtual bool NotificationSent { get; set; }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// One of three extension setters, for attachments, messages and users; this one names the
    /// attachment in the path and sends the Extension list in the body.
    /// </summary>
    [Route("/v1/attachments/{AttachmentGuid}/extensions", Verbs="PUT")]


    [DataContract]
    public class SetAttachmentExtensions
        : IReturn<SetAttachmentExtensionsResponse>
    {
        public SetAttachmentExtensions()
        {
            // Starts Extensions empty, so the request can be built up with Add.
            this.Extensions = new List<Extension>{};
        }

        [DataMember]
        public virtual System.Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual List<Extension> Extensions { get; set; }
    }

    [DataContract]
    public class SetAttachmentExtensionsResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Only the /v1 path takes POST, and the single Data string travels in the body.
    /// </summary>
    [Route("/v1/data", Verbs="POST")]


    [DataContract]
    [ComVisible(false)]
    public class SetData
        : IReturn<SetDataResponse>
    {
        [DataMember]
        public virtual string Data { get; set; }
    }

    /// <summary>
    /// Along with ResponseStatus, the reply carries a Guid Token produced by the call.
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class SetDataResponse
        : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual System.Guid Token { get; set; }
    }

    /// <summary>
    /// AttachmentGuid comes from the path, and the SignatureDraft list is sent in the PUT body.
    /// </summary>
    [Route("/v1/attachments/{AttachmentGuid}/draft/signatures", Verbs="PUT")]


    [DataContract]
    public class SetDraftESignatures
        : IReturn<SetDraftESignaturesResponse>
    {
        public SetDraftESignatures()
        {
            // Starts Signatures empty, so a caller can add drafts without a null check.
            this.Signatures = new List<SignatureDraft>{};
        }

        [DataMember]
        public virtual System.Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual List<SignatureDraft> Signatures { get; set; }
    }

    /// <summary>
    /// Has no [DataContract] attribute and does not implement IZendaVoResponse; ResponseStatus is
    /// its only member.
    /// </summary>
    public class SetDraftESignaturesResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// AttachmentGuid comes from the path; the deadline itself travels in the PUT body.
    /// </summary>
    [Route("/v1/attachments/{AttachmentGuid}/deadline", Verbs="PUT")]


    [DataContract]
    public class SetESignatureDeadline
        : IReturn<SetESignatureDeadlineResponse>
    {
        [DataMember]
        public virtual System.Guid AttachmentGuid { get; set; }

        /// <summary>
        /// Nullable, so a request can carry no deadline value instead of DateTime's default.
        /// </summary>
        [DataMember]
        public virtual System.DateTime? ESignatureDeadline { get; set; }
    }

    public class SetESignatureDeadlineResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Message counterpart of SetAttachmentExtensions: the message is named by {MessageGuid} in the
    /// path and the extensions travel in the body.
    /// </summary>
    [Route("/v1/messages/{MessageGuid}/extensions", Verbs="PUT")]


    [DataContract]
    public class SetMessageExtensions
        : IReturn<SetMessageExtensionsResponse>
    {
        public SetMessageExtensions()
        {
            // Starts Extensions empty, so the request can be built up with Add.
            this.Extensions = new List<Extension>{};
        }

        [DataMember]
        public virtual System.Guid MessageGuid { get; set; }

        [DataMember]
        public virtual List<Extension> Extensions { get; set; }
    }

    [DataContract]
    public class SetMessageExtensionsResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// The route has no placeholder, and the request carries only the extension list, with no user
    /// identifier among its members.
    /// </summary>
    [Route("/v1/user/extensions", Verbs="PUT")]


    [DataContract]
    public class SetUserExtensions
        : IReturn<SetUserExtensionsResponse>
    {
        public SetUserExtensions()
        {
            // Starts Extensions empty, so callers can add items without a null check.
            this.Extensions = new List<Extension>{};
        }

        [DataMember]
        public virtual List<Extension> Extensions { get; set; }
    }

    [DataContract]
    public class SetUserExtensionsResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// The request declares no members, so a POST to this path is the whole call.
    /// </summary>
    [Route("/v1/users/initials", Verbs="POST")]


    [DataContract]
    public class SetUserInitials
        : IReturn<SetUserInitialsResponse>
    {
    }

    [DataContract]
    public class SetUserInitialsResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Like SetUserInitials, the request declares no members, so only the POST route itself is
    /// sent.
    /// </summary>
    [Route("/v1/users/signature", Verbs="POST")]


    [DataContract]
    public class SetUserSignature
        : IReturn<SetUserSignatureResponse>
    {
    }

    [DataContract]
    public class SetUserSignatureResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// AttachmentGuid comes from the path; the user Guids and ShareType travel in the POST body.
    /// </summary>
    [Route("/v1/attachments/{AttachmentGuid}/share", Verbs="POST")]


    [DataContract]
    public class ShareAttachment
        : IReturn<ShareAttachmentResponse>
    {
        public ShareAttachment()
        {
            // Starts UserServiceGuids empty, so a caller can add Guids one by one.
            this.UserServiceGuids = new List<System.Guid>{};
        }

        [DataMember]
        public virtual System.Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual List<System.Guid> UserServiceGuids { get; set; }

        /// <summary>
        /// A free-form string, so the request type itself does not check which share types are
        /// valid.
        /// </summary>
        [DataMember]
        public virtual string ShareType { get; set; }
    }

    [DataContract]
    public class ShareAttachmentResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
 }
