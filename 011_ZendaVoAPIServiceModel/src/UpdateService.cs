/*
 * PUT request that edits the contact and company details of the service named by the route GUID,
 * with a missing service documented as a 404. Every detail is a plain string: the contact's name,
 * email and phone, and the company's name, address, city, state or province, postal code, country
 * and website.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

using ServiceStack;
using ZendaVo.API.ServiceModel.Enumerations;


namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}", "PUT")]
    [ApiResponse(HttpStatusCode.NotFound, "Service could not be found.")]
    [DataContract]
    public class UpdateService : IReturn<UpdateServiceResponse>
    {
        /// <summary>
        /// Bound from the route; it selects the service and is not itself a field to change.
        /// </summary>
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string ContactName { get; set; }

        [DataMember]
        public virtual string ContactEmail { get; set; }

        [DataMember]
        public virtual string ContactPhoneNumber { get; set; }

        [DataMember]
        public virtual string CompanyName { get; set; }

        [DataMember]
        public virtual string CompanyAddress { get; set; }

        [DataMember]
        public virtual string CompanyCity { get; set; }

        [DataMember]
        public virtual string CompanyStateProvince { get; set; }

        [DataMember]
        public virtual string CompanyZipPostalCode { get; set; }

        [DataMember]
        public virtual string CompanyCountry { get; set; }

        [DataMember]
        public virtual string CompanyWebsite { get; set; }
    }
}
