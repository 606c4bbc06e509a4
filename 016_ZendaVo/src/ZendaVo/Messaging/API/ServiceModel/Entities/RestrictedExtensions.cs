using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Restricted-extension setting. The list applies only while Enabled is true.
    /// </summary>
    [ComVisible(false)]
    public class RestrictedExtensions
    {
        //constructor
        public RestrictedExtensions()
        {
            // Created empty so callers can add extensions without a null check.
            Extensions = new List<string>();
        }

        //member variables
        /// <summary>
        /// Restricted Extensions are enabled.
        /// </summary>
        public virtual bool Enabled { get; set; }
        /// <summary>
        /// A list of file extensions that are restricted from Attachement Uploads and Attachmnet Group Zip file extraction.
        /// </summary>
        public virtual List<string> Extensions { get; set; }
    }
}
