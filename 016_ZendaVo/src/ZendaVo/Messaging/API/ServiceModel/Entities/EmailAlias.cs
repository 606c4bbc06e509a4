using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// One alternate address of a contact, with its own status string kept separately from the
    /// contact's state.
    /// </summary>
    [ComVisible(false)]
    public class EmailAlias
    {
        //member variables
        /// <summary>
        /// The email address of the Contact
        /// </summary>
        public virtual string EmailAddress { get; set; }

        /// <summary>
        /// The status of the Contact
        /// </summary>
        public virtual string Status { get; set; }
    }
}
