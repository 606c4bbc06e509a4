using System.Collections.Generic;

namespace galvadex.Client.COMAddin.OL
{
    public class CContactTag
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CContactTag()
        {
            _sEmail = string.Empty;
            _oItems = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sEmail">email address to search for when setting or getting</param>
        /// <param name="oItems">title, date to be stored</param>
        public CContactTag(string sEmail, Dictionary<string, string> oItems)
        {
            // A null email passed to this constructor becomes an empty string. The email setter
            // stores null as given.
            _sEmail = sEmail ?? string.Empty;
            _oItems = oItems;
        }

        public string email
        {
            get { return _sEmail; }
            set { _sEmail = value; }
        }

        public Dictionary<string, string> items
        {
            get
            {
                // Created lazily, so reading items never returns null, even when null was passed
                // in or set.
                if (_oItems == null)
                    _oItems = new Dictionary<string, string>();

                return _oItems;
            }
            set { _oItems = value; }
        }

        string _sEmail;
        Dictionary<string, string> _oItems;
    }
}
