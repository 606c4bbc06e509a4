/*
 * Exception type that marks an expired session and carries only a message.
 */
using System;

namespace galvadex.Exceptions
{
    public class SessionExpired : ApplicationException
    {
        public SessionExpired(string msg)
            : base(msg)
        {
        }
    }
}
