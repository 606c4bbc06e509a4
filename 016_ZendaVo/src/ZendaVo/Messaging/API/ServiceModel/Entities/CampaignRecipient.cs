using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// One recipient row of a campaign. MessageGuid is nullable because a recipient may have no
    /// message yet, for example before the campaign has sent to them.
    /// </summary>
    public class CampaignRecipient
    {
        /// <summary>
        /// The email address of the campaign recipient.
        /// </summary>
        [DataMember]
        public virtual String Email { get; set; }

        /// <summary>
        /// The status of the message to the campaign recipient. Can have one of the values defined by the CampaignRecipientStatus enum.
        /// </summary>
        [DataMember]
        public virtual String Status { get; set; }

        /// <summary>
        /// The message sent to the campaign recipient.
        /// </summary>
        [DataMember]
        public virtual Guid? MessageGuid { get; set; }
    }
}
