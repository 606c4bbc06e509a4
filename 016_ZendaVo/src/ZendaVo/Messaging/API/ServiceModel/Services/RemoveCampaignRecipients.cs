/*
 * Contract for DELETE /v1/campaigns/{CampaignGuid}/recipients. The campaign Guid comes from the
 * route, the request lists email addresses, and the response holds only a status.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/campaigns/{CampaignGuid}/recipients", "DELETE")]
    [DataContract]
    [ComVisible(false)]
    public class RemoveCampaignRecipients : IReturn<RemoveCampaignRecipientsResponse>
    {
        public RemoveCampaignRecipients()
        {
            // Starts empty so a request built in code can add addresses straight away.
            EmailAddresses = new List<string>();
        }

        [DataMember]
        public virtual Guid CampaignGuid { get; set; }

        [DataMember]
        public virtual List<string> EmailAddresses { get; set; }

        /// <summary>
        /// RemoveAll and RecallMessagesSent are nullable, so null marks a flag the client did not
        /// send.
        /// </summary>
        [DataMember]
        public virtual bool? RemoveAll { get; set; }

        [DataMember]
        public virtual bool? RecallMessagesSent { get; set; }

        /// <summary>
        /// A string here, not the RecallMessage request type that shares its name.
        /// </summary>
        [DataMember]
        public virtual string RecallMessage { get; set; }
    }

    [DataContract]
    public class RemoveCampaignRecipientsResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}
