/*
 * Holds an enabled flag and supported language names, hidden from COM.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    [ComVisible(false)]
    public class Localization
    {
        //constructor
        public Localization()
        {
            // Starts empty, so a new instance's list can be added to without a null check.
            SupportedLanguages = new List<string>();
        }
        //member variables
        public virtual bool Enabled { get; set; }
        public virtual List<string> SupportedLanguages { get; set; }
    }
}
