/*
 * Posts text bodies to the pen service over HTTP(S) and returns the reply as a string, recording
 * the outcome in the process-wide lastErrCode and lastErrDesc instead of throwing. The first Post
 * sets up TLS protocols and a certificate callback once for the process. Certificates with policy
 * errors are then passed to CertificateApprovalCallback subscribers to approve or refuse. A
 * session cookie from the first reply that sets one is sent back on every later post. URL helpers
 * and the PEN endpoint type sit alongside the posting code.
 */
using galvadex.Utils.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace galvadex.Client.API
{
    // CPENComm contains the low-level service API to PenService.
    // It posts content over HTTP(S) and records the last error instead of throwing.
    public class CPENComm
    {
        #region Comm Error Constants
        public const int COMERR_OK = 0;
        public const int COMERR_GeneralCommError = -1;
        public const int COMERR_RequestFormatError = -2;
        public const int COMERR_ResponseFormatError = -3;
        public const int COMERR_UnknownCommError = -7;

        /// <summary>
        /// Server-side code; CPENServices answers it by refreshing the pen info and retrying once.
        /// </summary>
        public const int COMERR_PenInMaintenanceMode = 1001009;
        public const int COMMERR_SESSION_EXPIRED = 1001010;

        // HTTP Request errors
        public const int COMMERR_TIMEOUT = -16;
        public const int COMMERR_CONNECTIONFAILURE = -32;
        #endregion
        /// <summary>
        /// Read by Credentials.hasPenValidationPending; a pen older than this many hours is looked
        /// up again before the next call.
        /// </summary>
        public const int COMM_REVALIDATION_PERIOD = 1; // in hours

        #region Default timeout

        /// <summary>
        /// Seconds; Post turns it into milliseconds.
        /// </summary>
        private static int _iDefaultTimeout = 15;

        #endregion

        #region Properties, Events & Fields

        public static int defaultTimeout
        {
            get { return _iDefaultTimeout; }
            protected set { _iDefaultTimeout = value; }
        }

        // URL Agent
        private static string _sUserAgent = "email2Client";
        public static string userAgent
        {
            get { return _sUserAgent; }
            protected set { _sUserAgent = value; }
        }

        // error status properties
        private static int _eLastErrCode = COMERR_OK;
        /// <summary>
        /// Shared by every caller in the process: each Post, Credentials.Validate and CallService
        /// overwrites it, so read it straight after the call it belongs to. Access locks on the
        /// CPENComm type object.
        /// </summary>
        public static int lastErrCode
        {
            get { lock (typeof(CPENComm)) { return _eLastErrCode; } }
            protected set { lock (typeof(CPENComm)) { _eLastErrCode = value; } }
        }
        private static string _sLastErrDesc = null;
        public static string lastErrDesc
        {
            get { lock (typeof(CPENComm)) { return _sLastErrDesc; } }
            protected set { lock (typeof(CPENComm)) { _sLastErrDesc = value; } }
        }

        // SSL Certificate validation
        public delegate int CertificateApproval(string address, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);
        /// <summary>
        /// Asked only for HTTP(S) certificates that have policy errors; a return value of 0
        /// approves the connection.
        /// </summary>
        public static event CertificateApproval CertificateApprovalCallback = null;

        // store session ID here
        private static string _sSessionId = null;
        /// <summary>
        /// Set by the first Post, or in advance by DisableSSLHandler, so protocol setup and
        /// callback registration run at most once.
        /// </summary>
        private static bool _bSSLHandlerConfigured = false;

        #endregion

        #region SSL & Certificate Details

        /// <summary>
        /// Marks the handler as already configured, so Post leaves ServicePointManager's protocols
        /// and validation callback alone; it only has an effect if called before the first Post.
        /// </summary>
        public static void DisableSSLHandler()
        {
            _bSSLHandlerConfigured = true;
        }

        /// <summary>
        /// Splits SslPolicyErrors into three verdicts for a caller deciding on approval, such as a
        /// CertificateApprovalCallback handler. An expired certificate shows up as a chain error,
        /// so validExpiry is false only when chain errors are flagged and some chain status is
        /// NotTimeValid. A chain error for another reason leaves validExpiry true but makes validCA
        /// false. chain is read only when chain errors are flagged.
        /// </summary>
        public static void ValidateCertificate(X509Chain chain, SslPolicyErrors sslPolicyErrors, out bool validCA, out bool validExpiry, out bool validName)
        {
            validCA = (sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNotAvailable | SslPolicyErrors.RemoteCertificateChainErrors)) == 0;
            validExpiry = !((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0 && ChainErrInvalidDate(chain.ChainStatus));
            validName = (sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) == 0;
        }

        private static bool ChainErrInvalidDate(X509ChainStatus[] status)
        {
            foreach (X509ChainStatus chainStatus in status)
                if (chainStatus.Status == X509ChainStatusFlags.NotTimeValid)
                    return true;
            return false;
        }

        #endregion

        #region Post


        /// <summary>
        /// Convenience overloads: the timeout is in seconds and defaults to defaultTimeout (15); no
        /// extra headers are sent.
        /// </summary>
        public static string Post(string sUrl, string sContent)
        {
            return Post(sUrl, sContent, null, defaultTimeout);
        }

        public static string Post(string sUrl, string sContent, int iTimeout)
        {
            return Post(sUrl, sContent, null, iTimeout);
        }

        public static string Post(string sUrl, string sContent, Dictionary<string, string> xHeaders)
        {
            return Post(sUrl, sContent, xHeaders, defaultTimeout);
        }

        /// <summary>
        /// Returns the response body, or null after recording the error; a successful read resets
        /// the last error to COMERR_OK.
        /// </summary>
        public static string Post(string sUrl, string sContent, Dictionary<string, string> xHeaders, int iTimeout)
        {
            if (!_bSSLHandlerConfigured)
            {
                // ServicePointManager settings are process-wide, so this protocol list and
                // callback apply to every HttpWebRequest in the process, not only to these posts.
                _bSSLHandlerConfigured = true;

                // enable TLS 1.0, 1.1 and 1.2
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // Senders that are not HttpWebRequest, or not on an http(s) scheme, get the strict
                // rule: accept only with no policy errors. A web request with a clean certificate
                // is accepted. Otherwise the subscriber receives the scheme-host-port base address
                // and decides. With no subscriber, any certificate error rejects the connection.
                ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) =>
                {
                    HttpWebRequest request = sender as HttpWebRequest;
                    if (request == null) return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                    if (request.Address == null) return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                    if (string.IsNullOrEmpty(request.Address.Scheme)) return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                    if (!request.Address.Scheme.ToLower().StartsWith("http")) return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                    if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None) return true;
                    if (CertificateApprovalCallback != null)
                    {
                        string sAddress = GetBaseURI(request.Address);
                        int ret = CertificateApprovalCallback(sAddress, certificate, chain, sslPolicyErrors);
                        return ret == 0;
                    }
                    return false;
                };
            }

            try
            {
                // create the request object
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(sUrl);
                req.Proxy = CHttpWeb.Proxy;
                req.UserAgent = userAgent;
                // No keep-alive, so the connection is closed after each post.
                req.KeepAlive = false;

                // attach the session cookie if already captured
                if (!string.IsNullOrEmpty(_sSessionId))
                    req.Headers.Set(HttpRequestHeader.Cookie, _sSessionId);

                // write detailed headers
                if (xHeaders != null && xHeaders.Count > 0)
                    foreach (KeyValuePair<string, string> kv in xHeaders)
                        req.Headers.Set("X-" + kv.Key, kv.Value);

                // idle time and timeout are only set for non-SSL connections
                if (!IsUsingSSL(req.Address))
                {
                    // Only plain-http requests get these settings; for https URLs the request
                    // keeps HttpWebRequest's own timeout and idle defaults. The timeout is in
                    // milliseconds, so a 10-second call becomes 10000.
                    req.ServicePoint.MaxIdleTime = ServicePointManager.MaxServicePointIdleTime;
                    req.Timeout = iTimeout * 1000;
                }

                // The body is built in memory first and then copied to the request stream in one
                // write.
                using (MemoryStream stmRequest = new MemoryStream())
                {
                    req.Method = "POST";
                    req.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";

                    // create request byte array, prefixed with a line break
                    using (BinaryWriter bwRequest = new BinaryWriter(stmRequest))
                    {
                        UTF8Encoding utf8 = new UTF8Encoding();
                        // The content goes out as UTF-8 behind a CRLF, so "abc" is sent as CR, LF,
                        // then the three bytes of abc.
                        bwRequest.Write(utf8.GetBytes("\r\n" + sContent));

                        #region Get Request Stream
                        using (Stream stmPost = req.GetRequestStream())
                        {
                            stmRequest.WriteTo(stmPost);
                            stmRequest.Close();
                            bwRequest.Close();
                            stmPost.Close();
                        }
                        #endregion
                    }
                }

                using (HttpWebResponse hwrResponse = (HttpWebResponse)req.GetResponse())
                {

                    // store session if it was not previously captured
                    if (string.IsNullOrEmpty(_sSessionId))
                    {
                        // The session cookie is captured only while none is stored. From
                        // "ASP.NET_SessionId=abc; path=/; HttpOnly" the split keeps
                        // "ASP.NET_SessionId=abc" verbatim, and that string is sent as the Cookie
                        // header on every later post.
                        string sSetCookie = hwrResponse.Headers["Set-Cookie"];
                        if (!string.IsNullOrEmpty(sSetCookie))
                        {
                            string[] arrValStr = sSetCookie.Split(';');

                            // parse out the session ID if it exists
                            if (arrValStr != null && arrValStr.Length > 0)
                                foreach (string sParam in arrValStr)
                                {
                                    if (sParam.StartsWith("ASP.NET_SessionId") && sParam.IndexOf("=") > 0)
                                    {
                                        _sSessionId = sParam;
                                        break;
                                    }
                                }
                        }
                    }
                    // read the response content
                    Encoding enc;
                    try
                    {
                        // The charset comes from the response Content-Type with any quotes
                        // trimmed, so charset="utf-8" selects UTF-8. With no charset the reader
                        // uses UTF-8. A malformed Content-Type or an unknown charset name falls
                        // back to code page 1252.
                        string sCharSet = string.IsNullOrEmpty(hwrResponse.ContentType) ? null : new System.Net.Mime.ContentType(hwrResponse.ContentType).CharSet;
                        if (!string.IsNullOrEmpty(sCharSet))
                            enc = Encoding.GetEncoding(sCharSet.Trim('"'));
                        else
                            enc = Encoding.GetEncoding("utf-8");
                    }
                    catch
                    {
                        // if all else fails aim for default web encoding which is latin1
                        enc = Encoding.GetEncoding(1252);
                    }
                    using (StreamReader srResponse = new StreamReader(hwrResponse.GetResponseStream(), enc))
                    {
                        string sResponse = srResponse.ReadToEnd();
                        srResponse.Close();

                        // Reached only after the body has been fully read, so COMERR_OK means the
                        // HTTP exchange completed; the body may still carry a server-side error
                        // code.
                        ResetLastError();
                        return sResponse;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, from request creation to reading the body, ends here, with the
                // code from GetErrCode and the exception message.
                ResetLastError(ex);
                return null;
            }
        }

        public static void ResetLastError()
        {
            lastErrCode = COMERR_OK;
            lastErrDesc = string.Empty;
        }

        /// <summary>
        /// Pairs with GetErrCode so that callers see the mapped numeric code and the exception's
        /// own message.
        /// </summary>
        public static void ResetLastError(Exception ex)
        {
            lastErrCode = GetErrCode(ex);
            lastErrDesc = ex.Message;
        }

        /// <summary>
        /// Matches the exact WebException type only; any other exception gives
        /// COMERR_UnknownCommError (-7). ConnectFailure and ProtocolError (for example an HTTP 500)
        /// both map to COMMERR_CONNECTIONFAILURE (-32), Timeout maps to -16, and any other web
        /// status maps to -1.
        /// </summary>
        public static int GetErrCode(Exception ex)
        {
            if (ex.GetType() == typeof(WebException))
            {
                switch (((WebException)ex).Status)
                {
                    case WebExceptionStatus.ConnectFailure:
                        return COMMERR_CONNECTIONFAILURE;
                    case WebExceptionStatus.ProtocolError:
                        return COMMERR_CONNECTIONFAILURE;
                    case WebExceptionStatus.Timeout:
                        return COMMERR_TIMEOUT;
                    default:
                        return COMERR_GeneralCommError;
                }
            }
            else
                return COMERR_UnknownCommError;
        }
        #endregion

        #region Escape & Descape

        // semantically equivalent to ASP.NET's Server.HtmlEncode()
        public static string HtmlEncode(string sSource)
        {
            return WebUtility.HtmlEncode(sSource);
        }
        public static string HtmlDecode(string sSource)
        {
            return WebUtility.HtmlDecode(sSource);
        }

        #endregion

        #region Address whacking

        /// <summary>
        /// Parses relative or absolute text, but the result must be an absolute address, since the
        /// private overload reads AbsoluteUri.
        /// </summary>
        public static string GetBaseURI(string address)
        {
            Uri result;
            Uri.TryCreate(address, UriKind.RelativeOrAbsolute, out result);
            return GetBaseURI(result);
        }

        private static string GetBaseURI(Uri address)
        {
            string baseAddress = address.AbsoluteUri;
            string path = address.PathAndQuery;
            if (path.Length > 0)
                baseAddress = baseAddress.Substring(0, baseAddress.LastIndexOf(path));
            return baseAddress;
        }

        public static string Combine(string sBaseUri, string sRelPath)
        {
            UriBuilder udUseFriendly = new UriBuilder(sBaseUri);
            udUseFriendly.Path = sRelPath;
            return udUseFriendly.Uri.AbsoluteUri;
        }

        private static bool IsUsingSSL(Uri address)
        {
            // Case-insensitive; Post uses it to skip its own timeout for https.
            return (address.Scheme.ToLower() == "https");
        }

        #endregion
    }

    #region Types
    /// <summary>
    /// Describes one pen service endpoint. Credentials.hasPen treats a certLevel above 0 as a
    /// usable pen, so a default-constructed PEN counts as no pen.
    /// </summary>
    public class PEN
    {
        public PEN()
        {
            penGUID = "";
            penName = "";
            servicesUrl = "";
            homeUrl = "";
            certLevel = 0;
        }


        /// <summary>
        /// Builds the endpoint from a lookup result, so penInfo.images must be non-null. A services
        /// URL containing /services/services.aspx is rewritten to /services/api.aspx. webUrl is
        /// used over homeUrl when non-empty, and certLevelCode over certificationLevel when
        /// positive.
        /// </summary>
        public PEN(e2CAS.API.CE2CASPENInfo penInfo)
        {
            penGUID = penInfo.guid;
            penName = penInfo.name;
            servicesUrl = penInfo.servicesUrl.Replace("/services/services.aspx", "/services/api.aspx");
            homeUrl = string.IsNullOrEmpty(penInfo.webUrl) ? penInfo.homeUrl : penInfo.webUrl;
            certLevel = (penInfo.certLevelCode > 0 ? penInfo.certLevelCode : penInfo.certificationLevel);
            bannerUrl = penInfo.images.banner;
            penIconUrl = penInfo.images.logo24;
            penFaviconUrl = penInfo.images.favIcon;
            penPoweredByIconUrl = penInfo.images.poweredBy;
        }

        public string penGUID { get; set; }
        public string penName { get; set; }
        public string servicesUrl { get; set; }
        public string homeUrl { get; set; }
        public int certLevel { get; set; }
        public string bannerUrl { get; set; }
        public string penIconUrl { get; set; }
        public string penFaviconUrl { get; set; }
        public string penPoweredByIconUrl { get; set; }

        /// <summary>
        /// Same value as servicesUrl; CPENServices posts every Credentials-based command here.
        /// </summary>
        public string apiUrl { get { return servicesUrl; } }

        public override string ToString()
        {
            return penName;
        }
    }
    #endregion
}
