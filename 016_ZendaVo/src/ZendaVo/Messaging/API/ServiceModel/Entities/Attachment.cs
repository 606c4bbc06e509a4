/*
 * An attachment summary plus who received the file and a list of extra download entries. Both
 * lists are created empty in the constructor.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    [ComVisible(false)]
    public class Attachment : AttachmentSummary
    {
        public virtual List<User> Recipients { get; set; }
        public virtual List<AdditionalDownloadInformation> AdditionalDownloadInformation { get; set; }
        /// <summary>
        /// The base constructor runs first and fills its own lists, so an Attachment built here
        /// starts with five non-null empty lists.
        /// </summary>
        public Attachment()
        {
            Recipients = new List<User>();
            AdditionalDownloadInformation = new List<AdditionalDownloadInformation>();
        }
    }
}
