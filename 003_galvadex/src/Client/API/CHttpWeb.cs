using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

using galvadex.Utils;

namespace galvadex.Client.API
{
    /// <summary>
    /// The plain HTTP calls of the API clients: the proxy they go through and one JSON request
    /// posted like CPENComm.Post ("\r\n" before the content, form content type), whose answer a
    /// handler turns into the caller's object.
    /// </summary>
    public static class CHttpWeb
    {
        public delegate object ResponseHandler(HttpWebRequest request, string data, params object[] args);

        /// <summary>
        /// The same choice as CHttpPostRequest: with useSystemProxy there is no proxy, otherwise the
        /// default proxy with the process credentials.
        /// </summary>
        public static IWebProxy Proxy
        {
            get
            {
                if (CHttpPostRequest.useSystemProxy)
                    return null;

                IWebProxy defaultProxy = WebRequest.DefaultWebProxy;
                if (defaultProxy != null)
                {
                    try
                    { defaultProxy.Credentials = CredentialCache.DefaultCredentials; }
                    catch (Exception) { }
                }
                return defaultProxy;
            }
        }

        /// <summary>
        /// Posts sContent to sUrl (with the xHeaders as "X-" headers) and returns what the handler
        /// makes of the answer; null when the request fails.
        /// </summary>
        public static object ExecRequest(string sUrl, Dictionary<string, string> xHeaders, string sContent,
            ResponseHandler handler, params object[] args)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(sUrl);
                req.Proxy = Proxy;
                req.UserAgent = CPENComm.userAgent;
                req.KeepAlive = false;
                req.Timeout = CPENComm.defaultTimeout * 1000;
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";

                if (xHeaders != null)
                    foreach (KeyValuePair<string, string> kv in xHeaders)
                        req.Headers.Set("X-" + kv.Key, kv.Value);

                byte[] body = new UTF8Encoding().GetBytes("\r\n" + sContent);
                using (Stream stmPost = req.GetRequestStream())
                {
                    stmPost.Write(body, 0, body.Length);
                }

                string sData;
                using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    sData = reader.ReadToEnd();
                }

                return handler(req, sData, args);
            }
            catch (Exception ex)
            {
                CLog.Log(ex, "CHttpWeb.ExecRequest", sUrl);
                return null;
            }
        }
    }
}
