/*
 * Reads the company details held for a service: the request carries only the ServiceGuid from the
 * path, and the response, built on BaseResponse, returns eleven flat string fields in member
 * orders 1 through 11.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/companyinfo", "GET")]
    [DataContract]
    public class GetServiceCompanyInfo : IReturn<GetServiceCompanyInfoResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceGuid { get; set; }
    }

    /// <summary>
    /// Every field is a plain string, so none is typed or checked here; a value that is not set
    /// stays null.
    /// </summary>
    [DataContract]
    public class GetServiceCompanyInfoResponse : BaseResponse
    {
        [DataMember (Order = 1)]
        public virtual string Name { get; set; }
        [DataMember(Order = 2)]
        public virtual string Url { get; set; }
        [DataMember(Order = 3)]
        public virtual string Address { get; set; }
        [DataMember(Order = 4)]
        public virtual string City { get; set; }
        [DataMember(Order = 5)]
        public virtual string StateProvince { get; set; }
        [DataMember(Order = 6)]
        public virtual string ZipPostalCode { get; set; }
        [DataMember(Order = 7)]
        public virtual string Country { get; set; }
        [DataMember(Order = 8)]
        public virtual string ContactName { get; set; }
        [DataMember(Order = 9)]
        public virtual string ContactEmail { get; set; }
        [DataMember(Order = 10)]
        public virtual string ContactPhoneNumber { get; set; }
        /// <summary>
        /// Typed as a string rather than DateTime, so the date arrives in whatever text form the
        /// service writes into it.
        /// </summary>
        [DataMember(Order = 11)]
        public virtual string CreatedOn { get; set; }
    }
}
