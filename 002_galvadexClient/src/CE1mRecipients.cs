/*
 * Collects email addresses into three optional recipient lists (TO, CC, BCC) and renders each list
 * as one comma-separated string. Each list stays null until the first Add of its type, and GetList
 * and Contains treat a null list the same as an empty one. Add upper-cases the type, so "cc" works
 * there, but GetList compares case-sensitively and is reached only through the three properties
 * with upper-case literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace galvadex.Client
{
    class CE1mRecipients
    {
        private List<String> _toList;
        private List<String> _ccList;
        private List<String> _bccList;

        /// <summary>
        /// All three lists start null and are built on demand in Add, so an unused type costs no
        /// allocation.
        /// </summary>
        public CE1mRecipients()
        {
            _toList = null;
            _ccList = null;
            _bccList = null;
        }

        public string toList
        {
            get
            {
                return GetList("TO");
            }
        }

        public string ccList
        {
            get
            {
                return GetList("CC");
            }
        }

        public string bccList
        {
            get
            {
                return GetList("BCC");
            }
        }

        public void Add(String sType, String sEmail)
        {
            // A type other than TO, CC or BCC falls through every branch and the address is
            // dropped without notice; a null type throws on ToUpper.
            sType = sType.ToUpper();
            if (sType == "TO")
            {
                if (_toList == null)
                {
                    _toList = new List<String>();
                }
                // Duplicates are not filtered, so adding the same address twice makes it appear
                // twice in toList.
                _toList.Add(sEmail);
            }
            else if (sType == "CC")
            {
                if (_ccList == null)
                {
                    _ccList = new List<String>();
                }
                _ccList.Add(sEmail);
            }
            else if (sType == "BCC")
            {
                if (_bccList == null)
                {
                    _bccList = new List<String>();
                }
                _bccList.Add(sEmail);
            }
        }

        public bool Contains(String sEmail)
        {
            if (_toList != null && _toList.Count > 0 && _toList.Contains(sEmail))
            {
                return true;
            }

            if (_ccList != null && _ccList.Count > 0 && _ccList.Contains(sEmail))
            {
                return true;
            }


            if (_bccList != null && _bccList.Count > 0 && _bccList.Contains(sEmail))
            {
                return true;
            }

            return false;
        }

        private string GetList(String sType)
        {
            List<string> list = null;
            if (sType == "TO" && _toList != null && _toList.Count > 0)
            {
                list = _toList;
            }
            else if (sType == "CC" && _ccList != null && _ccList.Count > 0)
            {
                list = _ccList;
            }
            else if (sType == "BCC" && _bccList != null && _bccList.Count > 0)
            {
                list = _bccList;
            }

            // An unknown type or a missing or empty list yields an empty string, never null.
            if (list == null)
            {
                return String.Empty;
            }

            string sOut = "";
            // Builds "a@x, b@y, " for two addresses, then drops the trailing two characters to
            // give "a@x, b@y"; the guard above ensures at least one entry, so Remove never gets a
            // negative index.
            list.ForEach(sEmail => sOut += sEmail + ", ");
            return sOut.Remove(sOut.Length - 2);
        }
    }
}
