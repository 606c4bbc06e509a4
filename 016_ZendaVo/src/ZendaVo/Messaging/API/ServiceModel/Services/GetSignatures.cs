/*
 * Declares a GET request that names an attachment by GUID in the URL, and a response holding that
 * attachment's signatures in a list the constructor creates empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    /// <summary>
    /// ServiceStack fills AttachmentGuid from the {AttachmentGuid} path segment because the
    /// placeholder matches the property name.
    /// </summary>
    [Route("/v1/attachments/{AttachmentGuid}/signatures", "GET")]
    [DataContract]
    [ComVisible(false)]
    public class GetSignatures : IReturn<GetSignaturesResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; } 
    }

    [ComVisible(false)]
    public class GetSignaturesResponse : IZendaVoResponse
    {
        public GetSignaturesResponse()
        {
            Signatures = new List<Signature> ();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual List<Signature> Signatures { get; set; }      
    }
}
