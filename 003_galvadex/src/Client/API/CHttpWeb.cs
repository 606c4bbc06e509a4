using System.Collections.Generic;
using System.Net;

using galvadex.Utils;

namespace galvadex.Client.API
{
    /// <summary>
    /// The plain HTTP calls of the API clients: the proxy they go through and one request posted by
    /// CPENComm.Post, whose answer a handler turns into the caller's object.
    /// </summary>
    public static class CHttpWeb
    {
        public delegate object ResponseHandler(HttpWebRequest request, string data, params object[] args);

        public static IWebProxy Proxy => CHttpPostRequest.Proxy;

        /// <summary>
        /// Posts sContent to sUrl (with the xHeaders as "X-" headers) and returns what the handler
        /// makes of the answer; null when the request fails.
        /// </summary>
        public static object ExecRequest(string sUrl, Dictionary<string, string> xHeaders, string sContent,
            ResponseHandler handler, params object[] args)
        {
            string sData = CPENComm.Post(sUrl, sContent, xHeaders);
            return sData == null ? null : handler(null, sData, args);
        }
    }
}
