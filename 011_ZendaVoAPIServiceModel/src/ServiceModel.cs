/*
 * Defines request and response messages for ServiceStack web service operations that create or
 * delete audits, gateways, identity providers, partners, resellers, services, users, groups,
 * setting keys, sites, SKUs, cache entries and archive or settings data. Each request class has a
 * Route attribute that maps an HTTP verb and path to it, and ServiceStack fills path placeholders
 * such as {ServiceGuid} into the property of the same name. The IReturn<T> marker on a request
 * tells a typed ServiceStack client which class to deserialize the reply into, so each request and
 * its response must stay paired. Classes marked DataContract serialize only members tagged
 * DataMember, so a new property without that attribute will not travel over the wire. Apart from
 * constructors that start some lists empty, the types hold no logic.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel.Enumerations;

namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// Posted to /audit with no path variables, so every field comes from the request body or query
    /// string.
    /// </summary>
    [Route("/audit", "POST")]
    [DataContract]
    public class CreateAuthAudit : IReturn<CreateAuthAuditResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid UserServiceGuid { get; set; }

        [DataMember]
        public virtual string AuthId { get; set; }

        [DataMember]
        public virtual string AuthName { get; set; }

        [DataMember]
        public virtual string Data { get; set; }
    }

    /// <summary>
    /// Declares ResponseStatus itself instead of deriving from BaseResponse, so a caller reads
    /// either the Token or the error details from this one object.
    /// </summary>
    [DataContract]
    public class CreateAuthAuditResponse
    {
        /// <summary>
        /// ServiceStack's error type, which the framework fills with an error code and message when
        /// the operation fails.
        /// </summary>
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual Guid Token { get; set; }
    }

    /// <summary>
    /// The gateway name is taken from the path segment, so a caller must URL-encode any name that
    /// holds slashes or reserved characters.
    /// </summary>
    [Route("/gateways/{GatewayName}", "POST")]
    [DataContract]
    public class CreateGateway : IReturn<GatewayResponse>
    {
        [DataMember]
        public virtual string GatewayName { get; set; }
    }

    /// <summary>
    /// Declares no members of its own, so the GatewayGuid, ServiceGuid and MessageRuleGuid path
    /// variables can only bind to properties it inherits from GatewayServiceMessageRule.
    /// </summary>
    [Route("/gateways/{GatewayGuid}/services/{ServiceGuid}/settings/messagerules/{MessageRuleGuid}", "POST")]
    [DataContract]
    public class CreateGatewayServiceMessageRule : GatewayServiceMessageRule, IReturn<GatewayServiceMessageRuleResponse>
    {
    }

    /// <summary>
    /// Two routes share this request: the first omits ServiceGuid, which leaves the nullable
    /// ServiceGuid null, while the second binds it from the path.
    /// </summary>
    [Route("/gateways/{GatewayGuid}/services/settings", "POST")]
    [Route("/gateways/{GatewayGuid}/services/{ServiceGuid}/settings", "POST")]
    [DataContract]
    public class CreateGatewayServiceSettings : IReturn<GatewayServiceSettingsResponse>
    {
        /// <summary>
        /// Bound from the {GatewayGuid} segment present in both routes, so it is set whichever
        /// route is used.
        /// </summary>
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }

        /// <summary>
        /// Not required to create a Default.
        /// </summary>
        [DataMember]
        public virtual Guid? ServiceGuid { get; set; }

        [DataMember]
        public virtual string Domain { get; set; }

        /// <summary>
        /// Defaults to false
        /// </summary>
        [DataMember]
        public virtual bool? DiscardSameDomainNotifications { get; set; }

        /// <summary>
        /// Defaults to false
        /// </summary>
        [DataMember]
        public virtual bool? SendNotificationViaServer { get; set; }
    }

    /// <summary>
    /// Registers an identity provider; its URL fields are plain strings that nothing in this class
    /// checks for format.
    /// </summary>
    [Route("/idp", "POST")]
    [DataContract]
    public class CreateIdProvider : IReturn<CreateIdProviderResponse>
    {
        [DataMember]
        public virtual string LoginUrl { get; set; }

        [DataMember]
        public virtual string TokenUrl { get; set; }

        [DataMember]
        public virtual string LogoutUrl { get; set; }

        [DataMember]
        public virtual string ClientId { get; set; }

        [DataMember]
        public virtual string SecretId { get; set; }

        [DataMember]
        public virtual string CertificateId { get; set; }

        [DataMember]
        public virtual string Certificate2Id { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// A non-nullable Guid, unlike the nullable TypeGuid on CreateServiceIdPx, so this request
        /// always carries a value for it.
        /// </summary>
        [DataMember]
        public virtual Guid TypeGuid { get; set; }
    }

    /// <summary>
    /// Adds the new provider's Guid to whatever BaseResponse carries.
    /// </summary>
    [DataContract]
    public class CreateIdProviderResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid IdProviderGuid { get; set; }
    }

    [Route("/partners", "POST")]
    [DataContract]
    public class CreatePartner : IReturn<CreatePartnerResponse>
    {
        [DataMember]
        public virtual string PartnerName { get; set; }
        /// <summary>
        /// Defaults to PartnerName
        /// </summary>
        [DataMember]
        public virtual string CompanyName { get; set; }
        /// <summary>
        /// Defaults to PartnerName
        /// </summary>
        [DataMember]
        public virtual string ContactName { get; set; }
    }

    /// <summary>
    /// The partner comes from the path; the documented 400 reply marks an email address already
    /// held by an admin user, so a caller should treat that case as a duplicate rather than retry
    /// it.
    /// </summary>
    [Route("/partners/{PartnerGuid}/users", "POST")]
    [ApiResponse(Description = "Cannot created an AdminUser with that email address because one already exists.",
        StatusCode = 400)]
    [DataContract]
    public class CreatePartnerAdminUser : IReturn<AdminUserResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual string Password { get; set; }

    }

    [DataContract]
    public class CreatePartnerResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }
    }

    /// <summary>
    /// ServiceGuid is bound from the path, while the filter's own fields come from the body.
    /// </summary>
    [Route("/services/{ServiceGuid}/registrationfilters", "POST")]
    [DataContract]
    public class CreateRegistrationFilter : IReturn<CreateRegistrationFilterResponse>
    {
        [DataMember]
        public virtual string Value { get; set; }

        [DataMember]
        public virtual string Type { get; set; }

        /// <summary>
        /// A non-nullable bool, so a request that omits it arrives with false.
        /// </summary>
        [DataMember]
        public virtual bool AccessGranted { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid DefaultGroupGuid { get; set; }
    }

    /// <summary>
    /// Carries its own ResponseStatus rather than deriving from BaseResponse, like
    /// CreateAuthAuditResponse.
    /// </summary>
    [DataContract]
    public class CreateRegistrationFilterResponse
    {
        [DataMember]
        public virtual Guid RegistrationFilterGuid { get; set; }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// PartnerGuid is bound from the path, so the reseller is always created under the partner
    /// named in the URL.
    /// </summary>
    [Route("/partners/{PartnerGuid}/resellers", "POST")]
    [DataContract]
    public class CreateReseller : IReturn<CreateResellerResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }
        /// <summary>
        /// Defaults to PartnerName
        /// </summary>
        [DataMember]
        public virtual string Name { get; set; }
        /// <summary>
        /// Defaults to PartnerName
        /// </summary>
        [DataMember]
        public virtual string CompanyName { get; set; }
        
        /// <summary>
        /// For future use.
        /// </summary>
        [DataMember]
        public virtual Guid? DefaultCollectionGuid { get; set; }

        [DataMember]
        public virtual ContactInfo ContactInfo { get; set; }
    }

    /// <summary>
    /// Mirrors CreatePartnerAdminUser but is keyed by the reseller in the path, with the same
    /// documented 400 for an email address already in use.
    /// </summary>
    [Route("/resellers/{ResellerGuid}/users", "POST")]
    [ApiResponse(Description = "Cannot created an AdminUser with that email address because one already exists.",
        StatusCode = 400)]
    [DataContract]
    public class CreateResellerAdminUser : IReturn<AdminUserResponse>
    {
        [DataMember]
        public virtual Guid ResellerGuid { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual string Password { get; set; }
    }


    public class CreateResellerResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid ResellerGuid { get; set; }
    }

    /// <summary>
    /// SiteGuid and CollectionGuid are both optional; when a caller sends both, the collection must
    /// map to that site or the call fails with 400, so sending only one avoids that check.
    /// </summary>
    [Route("/services", "POST")]
    [ApiResponse(Description = "Could not create the new Service.", StatusCode = 400)]
    [ApiResponse(Description = "When both SiteGuid and CollectionGuid is specified and the CollectionGuid doesn't map to the SiteGuid.", StatusCode = 400)]
    [DataContract]
    public class CreateService : IReturn<CreateServiceResponse>
    {
        [DataMember]
        public virtual string PrimaryDomain { get; set; }

        /// <summary>
        /// Non-nullable, unlike CollectionGuid and SiteGuid, so every create request names a
        /// reseller.
        /// </summary>
        [DataMember]
        public virtual Guid ResellerGuid { get; set; }

        [DataMember]
        public virtual UserInfo SystemUser { get; set; }

        [DataMember]
        public virtual ContactInfo ContactInfo { get; set; }

        /// <summary>
        /// Typed as Company while ContactInfo and SystemUser use their own nested contracts; each
        /// serializes as a child object of the request.
        /// </summary>
        [DataMember]
        public virtual Company CompanyInfo { get; set; }

        [DataMember]
        public virtual Guid? CollectionGuid { get; set; }

        [DataMember]
        public virtual string ServiceCode { get; set; }

        [DataMember]
        public virtual string ServiceName { get; set; }

        [DataMember]
        public virtual string ReferenceId { get; set; }

        [DataMember]
        public virtual Guid? SiteGuid { get; set; }
    }

    /// <summary>
    /// ServiceGuid binds from the path; IdProviderGuid names a provider, such as the one whose Guid
    /// CreateIdProviderResponse returns.
    /// </summary>
    [Route("/services/{ServiceGuid}/idpx", "POST")]
    [DataContract]
    public class CreateServiceIdPx : IReturn<CreateServiceIdPxResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid IdProviderGuid { get; set; }

        [DataMember]
        public virtual string Pattern { get; set; }

        [DataMember]
        public virtual string Parameters { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// Nullable here, so a caller may leave the link's type unset.
        /// </summary>
        [DataMember]
        public virtual Guid? TypeGuid { get; set; }
    }

    [DataContract]
    public class CreateServiceIdPxResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid IdPxGuid { get; set; }
    }

    /// <summary>
    /// Reports the new service's Guid, its status as a member of the ServiceStatus enumeration, and
    /// the username of its admin account.
    /// </summary>
    [DataContract]
    public class CreateServiceResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual ServiceStatus ServiceStatus { get; set; }

        [DataMember]
        public virtual string AdminUsername { get; set; }
    }

    /// <summary>
    /// Its IReturn names AssignServiceSkuResponse rather than a Create-named response, so a typed
    /// client deserializes the reply into that type.
    /// </summary>
    [Route("/services/{ServiceGuid}/skus", "POST")]
    [DataContract]
    public class CreateServiceSku : IReturn<AssignServiceSkuResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// Nullable, so a SKU can be created for the service without placing it in a bundle.
        /// </summary>
        [DataMember]
        public virtual Guid? ServiceSkuBundleGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// Null when the caller gives no end date.
        /// </summary>
        [DataMember]
        public virtual DateTime? EndedDate { get; set; }

        [DataMember]
        public virtual string BillingMetric { get; set; }

        /// <summary>
        /// Decimal keeps prices such as 0.10 exact in base ten, which a double could not; null
        /// means no price was sent.
        /// </summary>
        [DataMember]
        public virtual decimal? UnitPrice { get; set; }

        [DataMember]
        public virtual int? Quantity { get; set; }

        [DataMember]
        public virtual string Description { get; set; }
    }

    /// <summary>
    /// Its route ends with a slash and its IReturn names AssignServiceSkuBundleResponse, so a typed
    /// client reads the reply as that type.
    /// </summary>
    [Route("/services/{ServiceGuid}/skubundles/", "POST")]
    [DataContract]
    public class CreateServiceSkuBundle : IReturn<AssignServiceSkuBundleResponse>
    {
        /// <summary>
        /// To create a new ServiceSkuBundle.
        /// </summary>
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// To create a new ServiceSkuBundle.
        /// </summary>
        [DataMember]
        public virtual string Name { get; set; }

    }

    /// <summary>
    /// The ApiResponse attributes list ServiceGuid, EmailAddress, FirstName, LastName and Password
    /// as required; the nullable bools let the handler tell an omitted flag from an explicit false.
    /// </summary>
    [Route("/services/{ServiceGuid}/users", "POST")]
    [ApiResponse(Description = "Service user successfully created.",
        StatusCode = 200)]
    [ApiResponse(Description = "Service user couldn't be created.",
        StatusCode = 400)]
    [ApiResponse(Description = "One (or all) of ServiceGuid, EmailAddress, FirstName, LastName, or Password is not provided in the request.",
        StatusCode = 400)]
    [ApiResponse(Description = "ServiceUserGroupGuid identifies a group whose type does not match ServiceUserGroupType.",
        StatusCode = 400)]
    [DataContract]
    public class CreateServiceUser : IReturn<CreateServiceUserResponse>
    {
        /// <summary>
        /// Bound from the {ServiceGuid} path segment.
        /// </summary>
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual string Password { get; set; }

        [DataMember]
        public virtual string FirstName { get; set; }

        [DataMember]
        public virtual string LastName { get; set; }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        [DataMember]
        public virtual bool? PreRegister { get; set; }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        [DataMember]
        public virtual bool? SkipRegConfirmation { get; set; }

        /// <summary>
        /// If not supplied, createServiceUser will attempt to find the order via ServiceUserGroupType. 
        /// If no match is made, an exception will be thrown.
        /// </summary>
        [DataMember]
        public virtual Guid? ServiceUserGroupGuid { get; set; }

        /// <summary>
        /// This property is a fallback when ServiceUserGroupGuid is not provided in the request.
        /// If ServiceUserGroupGuid is not provided and this value is missing, 
        /// the service will assumed STANDARD. However, if a user group of type STANDARD 
        /// cannot be found for the reseller handling this service, an exception will be thrown.
        /// </summary>
        [DataMember]
        public virtual string ServiceUserGroupType { get; set; }

        /// <summary>
        /// Defaults to en
        /// </summary>
        [DataMember]
        public virtual string Language { get; set; }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        [DataMember]
        public virtual bool? EnableCampaigns { get; set; }
    }

    /// <summary>
    /// Posted to /serviceusergroups with no path variables, so the group type, name and lists all
    /// come from the body.
    /// </summary>
    [Route("/serviceusergroups", "POST")]
    [DataContract]
    public class CreateServiceUserGroup : IReturn<CreateServiceUserGroupResponse>
    {
        /// <summary>
        /// Starts all four lists empty so a handler can iterate them without null checks when the
        /// caller omits them, provided the serializer in use runs this constructor.
        /// </summary>
        public CreateServiceUserGroup()
        {
            IPRange = new List<string>();
            TimeFrames = new List<TimeFrame>();
            Features = new List<ServiceUserGroupAttribute>();
            Metrics = new List<ServiceUserGroupAttribute>();
        }

        [DataMember]
        public virtual string Type { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string FromJson { get; set; }

        /// <summary>
        /// Each entry is a plain string; nothing in this class enforces an address or range format.
        /// </summary>
        [DataMember]
        public virtual List<string> IPRange { get; set; }

        [DataMember]
        public virtual List<TimeFrame> TimeFrames { get; set; }

        [DataMember]
        public virtual List<ServiceUserGroupAttribute> Features { get; set; }

        [DataMember]
        public virtual List<ServiceUserGroupAttribute> Metrics { get; set; }
    }

    /// <summary>
    /// Declares ResponseStatus directly, like CreateRegistrationFilterResponse, rather than
    /// deriving from BaseResponse.
    /// </summary>
    [DataContract]
    public class CreateServiceUserGroupResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual Guid ServiceUserGroupGuid { get; set; }
    }

    [DataContract]
    public class CreateServiceUserResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid ServiceUserGuid { get; set; }
    }

    /// <summary>
    /// Creates a setting key; AccessType and Visibility are free strings rather than enums, so
    /// spelling must match what the handler accepts.
    /// </summary>
    [Route("/settings/keys", "POST")]
    [DataContract]
    public class CreateSettingKey : IReturn<CreateSettingKeyResponse>
    {
        [DataMember]
        public virtual string Name { get; set; }
        /// <summary>
        /// Defaults to Application group
        /// </summary>
        [DataMember]
        public virtual Guid GroupGuid { get; set; }
        [DataMember]
        public virtual string AccessType { get; set; }
        [DataMember]
        public virtual string Visibility { get; set; }
        [DataMember]
        public virtual string Description { get; set; }
        [DataMember]
        public virtual string ValidationDescription { get; set; }
    }

    [DataContract]
    public class CreateSettingKeyResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid KeyGuid { get; set; }
    }

    /// <summary>
    /// Unlike CreateSku, which takes PartnerGuid from the path, this route has no variables, so
    /// PartnerGuid must be sent in the body.
    /// </summary>
    [Route("/sites", "POST")]
    [DataContract]
    public class CreateSite : IReturn<CreateSiteResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        [DataMember]
        public virtual string SiteName { get; set; }

        [DataMember]
        public virtual string ProviderName { get; set; }

        [DataMember]
        public virtual string Jurisdiction { get; set; }

        [DataMember]
        public virtual string EndPoint { get; set; }
    }

    /// <summary>
    /// SiteGuid is bound from the path; SiteVersion is a free string, so no version format is
    /// enforced here.
    /// </summary>
    [Route("/sites/{SiteGuid}/endpoints", "POST")]
    [DataContract]
    public class CreateSiteEndpoint : IReturn<CreateSiteEndpointResponse>
    {
        [DataMember]
        public virtual Guid SiteGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string SiteVersion { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string Url { get; set; }
    }

    [DataContract]
    public class CreateSiteEndpointResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid SiteEndpointGuid { get; set; }
    }

    [DataContract]
    public class CreateSiteResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid SiteGuid { get; set; }
    }

    /// <summary>
    /// PartnerGuid is bound from the path; the nullable SkuBundleGuid lets a single SKU exist
    /// outside any bundle.
    /// </summary>
    [Route("/partners/{PartnerGuid}/skus", "POST")]
    [DataContract]
    public class CreateSku : IReturn<CreateSkuResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        /// <summary>
        /// Creating an individual sku doesn't require bundles.
        /// </summary>
        [DataMember]
        public virtual Guid? SkuBundleGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string BillingMetric { get; set; }

        /// <summary>
        /// Nullable decimal and int let a caller leave price and quantity unset while keeping
        /// prices exact in base ten.
        /// </summary>
        [DataMember]
        public virtual decimal? UnitPrice { get; set; }

        [DataMember]
        public virtual int? Quantity { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// A free string rather than an enum, so the accepted values come only from the handler.
        /// </summary>
        [DataMember]
        public virtual string Status { get; set; }
    }

    /// <summary>
    /// PartnerGuid is bound from the path; Status is a free string, as on CreateSku.
    /// </summary>
    [Route("/partners/{PartnerGuid}/skubundles", "POST")]
    [DataContract]
    public class CreateSkuBundle : IReturn<CreateSkuBundleResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }
        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Status { get; set; }
    }

    [DataContract]
    public class CreateSkuBundleResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid SkuBundleGuid { get; set; }
    }

    [DataContract]
    public class CreateSkuResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid SkuGuid { get; set; }
    }

    /// <summary>
    /// CollectionGuid is bound from the path; ArchiveProviderGuid and ServiceGuid are nullable, so
    /// a caller may omit either.
    /// </summary>
    [Route("/collections/{CollectionGuid}/messagearchiving", "DELETE")]
    [DataContract]
    public class DeleteArchiveProvider : IReturn<DeleteArchiveProviderResponse>
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid? ArchiveProviderGuid { get; set; }

        [DataMember]
        public virtual Guid? ServiceGuid { get; set; }
    }


    [DataContract]
    public class DeleteArchiveProviderResponse : BaseResponse
    {
    }

    /// <summary>
    /// The pattern property is sent with the DELETE and matched against cache keys; the reply
    /// reports how many keys were removed.
    /// </summary>
    [Route("/cache", "DELETE")]
    [DataContract]
    public class DeleteCache : IReturn<DeleteCacheResponse>
    {
        [DataMember]
        public virtual string pattern { get; set; }
    }

    public class DeleteCacheResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// A count, so a caller can tell from 0 that nothing was removed.
        /// </summary>
        [DataMember]
        public virtual int KeysDeleted { get; set; }
    }

    /// <summary>
    /// CollectionGuid comes from the path and Names lists the settings whose local values the
    /// request targets.
    /// </summary>
    [Route("/collections/{CollectionGuid}/settings/values", "DELETE")]
    [DataContract]
    public class DeleteCollectionSettingsLocalValues : IReturn<DeleteCollectionSettingsLocalValuesResponse>
    {
        /// <summary>
        /// Starts Names empty so a request built without names carries an empty list rather than
        /// null.
        /// </summary>
        public DeleteCollectionSettingsLocalValues()
        {
            Names = new List<string>();
        }

        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual List<string> Names { get; set; }
    }

    [DataContract]
    public class DeleteCollectionSettingsLocalValuesResponse : BaseResponse
    {
    }

    /// <summary>
    /// The documented 400 means the gateway still has services attached, so those links must be
    /// removed before this request can succeed.
    /// </summary>
    [Route("/gateways/{GatewayGuid}", "DELETE")]
    [ApiResponse(Description = "Cannot delete a gateway that has services associated with it.",
        StatusCode = 400)]
    [DataContract]
    public class DeleteGateway : IReturn<DeleteGatewayResponse>
    {
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }
    }

    [DataContract]
    public class DeleteGatewayResponse : BaseResponse
    {
    }

    /// <summary>
    /// Shares its path with CreateGatewayServiceMessageRule and differs only by HTTP verb, but
    /// declares its three Guids itself instead of inheriting them.
    /// </summary>
    [Route("/gateways/{GatewayGuid}/services/{ServiceGuid}/settings/messagerules/{MessageRuleGuid}", "DELETE")]
    [DataContract]
    public class DeleteGatewayServiceMessageRule : IReturn<DeleteGatewayServiceMessageRuleResponse>
    {
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid MessageRuleGuid { get; set; }
    }

    /// <summary>
    /// Adds nothing to BaseResponse, so success or failure is reported only through the members it
    /// inherits.
    /// </summary>
    [DataContract]
    public class DeleteGatewayServiceMessageRuleResponse : BaseResponse
    {
    }
}
