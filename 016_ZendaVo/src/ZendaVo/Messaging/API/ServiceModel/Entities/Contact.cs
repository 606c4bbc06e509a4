using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// A contact of a user service. The state, group type and email values are plain strings and
    /// are not checked here against their enums.
    /// </summary>
    [ComVisible(false)]
    public class Contact
    {
        //member variables
        public Contact()
        {
            // Created up front so aliases can be added without a null check; a payload with an
            // explicit null can still replace it.
            this.EmailAliases = new List<EmailAlias>();
        }

        /// <summary>
        /// A unique identifier used to identify the UserService this Contact is being added for.
        /// </summary>
        public virtual Guid UserServiceGuid { get; set; }

        /// <summary>
        /// The current status of the contact. Can have one of the values defined by the ContactState enum.
        /// </summary>
        public virtual System.String State { get; set; } //ContactStatus

        /// <summary>
        /// The guid of the User Group of Type RTPC that this contact is being added to.
        /// </summary>
        public virtual Guid UserGroupGuid { get; set; }

        /// <summary>
        /// The name of the User Group of Type RTPC that this contact is being added to.
        /// </summary>
        public virtual String UserGroupName { get; set; }

        /// <summary>
        /// The User Group Type, should always be GroupType.ROUTINGTOPUBLIC for a Contact.
        /// </summary>
        public virtual String UserGroupType { get; set; }

        /// <summary>
        /// The single registered email address this contact can be reached at.
        /// </summary>
        public virtual String EmailAddress { get; set; }

        /// <summary>
        /// The first name of the contact.
        /// </summary>
        public virtual String FirstName { get; set; }

        /// <summary>
        /// The last name of the contact.
        /// </summary>
        public virtual String LastName { get; set; }

        /// <summary>
        /// Alternate email aliases for the UserService.
        /// </summary>
        public virtual List<EmailAlias> EmailAliases { get; set; }

        /// <summary>
        /// The total number of messages the UserService has sent to this Contact.
        /// </summary>
        public virtual Int32 TotalMessagesSentTo { get; set; }

        /// <summary>
        /// The total number of messages the Contact has sent to UserService.
        /// </summary>
        public virtual Int32 TotalMessagesReceivedFrom { get; set; }

        /// <summary>
        /// The timestamp of the last correspondence this UserService has had with this Contact.
        /// </summary>
        public virtual DateTime? LastCorrespondence { get; set; }
    }
}
