/*
 * Base header for e2CAS requests, with client name and version, a command name that subclasses
 * override (empty here) and a timestamp built from local time on each read in sortable "s" format.
 */
using System;

namespace galvadex.Client.e2CAS.API
{
    class CE2CASRequestHeader : IE2CASRequestHeader
    {
        public virtual string command
        {
            get { return string.Empty; }
        }

        public string timestamp
        {
            get { return DateTime.Now.ToString("s"); }
        }

        public string clientName { get; set; }
        public string clientVersion { get; set; }

        public CE2CASRequestHeader(string clientName, string clientVersion)
        {
            this.clientName = clientName;
            this.clientVersion = clientVersion;
        }
    }
}
