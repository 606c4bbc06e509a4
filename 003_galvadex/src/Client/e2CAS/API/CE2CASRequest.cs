/*
 * Builds an e2CAS request envelope by looking up the header and data classes from the command
 * name. The header type gets the client name and version, and the data type gets the remaining
 * arguments in its constructor.
 */
using System;
using System.Reflection;

namespace galvadex.Client.e2CAS.API
{
    class CE2CASRequest : IE2CASRequest
    {
        public IE2CASRequestHeader header { get; set; }
        public IE2CASRequestData data { get; set; }

        public CE2CASRequest(string clientName, string clientVersion, string command, params object[] args)
        {
            header = (IE2CASRequestHeader)Activator.CreateInstance(
                GetRequestHeaderType(command),
                new object[] { clientName, clientVersion }
            );

            data = (IE2CASRequestData)Activator.CreateInstance(
                GetRequestDataType(command),
                args
            );
        }

        private Type GetRequestHeaderType(string command)
        {
            return GetType("RequestHeader", command);
        }

        private Type GetRequestDataType(string command)
        {
            return GetType("RequestData", command);
        }

        /// <summary>
        /// Resolves this class's namespace + "CE2CAS" + command + suffix, so "SSO" with
        /// "RequestData" gives CE2CASSSORequestData; when no type matches, Type.GetType returns
        /// null and the constructor's CreateInstance call throws.
        /// </summary>
        private Type GetType(string sufix, string command)
        {
            return Type.GetType(
                string.Format("{0}.CE2CAS{1}{2}",
                    MethodBase.GetCurrentMethod().DeclaringType.Namespace,
                    command,
                    sufix
                )
            );
        }
    }
}
