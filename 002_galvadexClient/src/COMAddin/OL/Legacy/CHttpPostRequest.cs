/*
 * Builds and sends HTTP form posts, downloads and uploads files, and decides whether HTTPS server
 * certificates are accepted. A request is prepared by adding URL-encoded, multipart or
 * single-value data to an in-memory buffer. GetUrl then sends it through GetUrlStream, which picks
 * timeouts, attaches a stored ASP.NET session cookie and records any new one. The first
 * constructor call installs a process-wide certificate validation callback. That callback accepts
 * certificates whose hash is already cached for the server's base address, or that a static
 * approval handler allows, and it caches them. CAspNetCache and CCertificateCache are lazily
 * created static stores behind locks, keyed by lower-cased scheme, host and port.
 */
#region Using Directives

using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using System.Web;
using System.ComponentModel;

#endregion

namespace galvadex.Client.COMAddin.OL.Legacy
{
    /// <summary>
    /// Holds one request's encoding, user agent, timeout and pending body. The body exists from the
    /// first Add/Set call until GetUrlStream sends and discards it, so one instance sends its data
    /// once unless data is added again.
    /// </summary>
    public class CHttpPostRequest {

        #region Constants
        private const int downloadBlockSize = 102400;
        /// <summary>
        /// Used in the Content-Type header. The part delimiters written into bodies below are
        /// separate string literals rather than being built from this constant, so the two must be
        /// changed together.
        /// </summary>
        private const string BOUNDARY = "-----------------------------7cf2a827f01ae";
        #endregion

        #region Variables

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private EFormEncType _eEncType;
        private string _sUserAgent;
        /// <summary>
        /// Seconds, multiplied by 1000 where request timeouts are set; the default of 15 gives
        /// 15000 ms.
        /// </summary>
        private int _iTimeOut = 15;
        private bool _bUseRndQueryString;
        /// <summary>
        /// Pending request body; stays null until ResetData runs, and a null writer makes
        /// GetUrlStream send a GET instead of a POST.
        /// </summary>
        private MemoryStream _oPostStream;
        private BinaryWriter _oPostWriter;
        #endregion

        #region Constructor/destructor

        /// <summary>
        /// The validation callback is attached under a type-wide lock and a static flag, so it is
        /// added to ServicePointManager once per process, however many instances are built. Without
        /// the flag, every instance would add another copy of the handler.
        /// </summary>
        public CHttpPostRequest(EFormEncType eEncType) {
            _eEncType = eEncType;
            _bUseRndQueryString = false;
            _sUserAgent = "galvadex Client";

            // You can configure here a global certificate approval callback function, by using the static method:
            // CHttpPostRequest.SetCertificateApprovalCallback(callback)
            // this will be used in addition to a callback function per-instance of this class.

            lock (typeof(CHttpPostRequest)) {
                if (!_bEventConfigured) {
                    _bEventConfigured = true;
                    // Requests from senders other than an HttpWebRequest with an address and an
                    // http(s) scheme get the platform's own verdict: accepted only when there are
                    // no policy errors.
                    ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => {
                        HttpWebRequest request = sender as HttpWebRequest;
                        if (request == null) {
                            logger.Info("CHttpPostRequest.CertVal::Missing request");
                            return sslPolicyErrors == SslPolicyErrors.None;
                        }

                        if (request.Address == null) {
                            logger.Info("CHttpPostRequest.CertVal::Invalid request: missing address");
                            return sslPolicyErrors == SslPolicyErrors.None;
                        }

                        if (String.IsNullOrEmpty(request.Address.Scheme)) {
                            if (!String.IsNullOrEmpty(request.Address.OriginalString)) {
                                logger.Info(String.Format("CHttpPostRequest.CertVal::Invalid request: missing scheme for address '{0}'", request.Address.OriginalString));
                            } else {
                                logger.Info("CHttpPostRequest.CertVal::Invalid request: missing scheme for address 'UNKNOWN'");
                            }
                            return sslPolicyErrors == SslPolicyErrors.None;
                        }

                        if (!request.Address.Scheme.ToLower().StartsWith("http")) {
                            // only http urls are checked against the cache
                            return sslPolicyErrors == SslPolicyErrors.None;
                        }
                        
                        string address;
                        // A certificate with no policy errors is stored for its base address and
                        // then accepted. Remove comes before Add because Add keeps an existing
                        // entry, so without it a changed certificate would never replace the old
                        // one.
                        if (sslPolicyErrors == SslPolicyErrors.None) {
                            address = CHttpPostRequest.GetBaseURI(request.Address);
                            if (!CCertificateCache.IsInCache(address, certificate)) {
                                CCertificateCache.RemoveCertificate(address);
                                CCertificateCache.AddCertificate(address, certificate);
                            }
                            return true;
                        }

                        // With policy errors, a certificate accepted earlier for the same base
                        // address passes if its hash matches the cached one.
                        address = CHttpPostRequest.GetBaseURI(request.Address);
                        if (CCertificateCache.IsInCache(address, certificate))
                            return true;

                        // An unknown certificate with errors goes to the static approval handler.
                        // A negative result rejects the request. Zero or more caches the
                        // certificate and accepts it, so later requests to that base address skip
                        // the prompt. With no handler attached, the certificate is rejected.
                        if (CertificateApprovalCallback != null) {
                            int iResult = CertificateApprovalCallback(address, certificate, chain, sslPolicyErrors);
                            if (iResult < 0)
                                // abort the request
                                return false;

                            // cache the certificate
                            if (iResult >= 0) {
                                CCertificateCache.RemoveCertificate(address);
                                CCertificateCache.AddCertificate(address, certificate);
                            }

                            return true;
                        }

                        return false;
                    };
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns null when useSystemProxy is false; a null proxy on a request or WebClient means
        /// a direct connection. Otherwise it hands back the default proxy with the default
        /// credentials set, and it ignores any failure while setting them.
        /// </summary>
        private static IWebProxy Proxy {
            get {
                if (!useSystemProxy) {
                    return null;
                }

                IWebProxy proxy = WebRequest.DefaultWebProxy;
                if (proxy != null) {
                    try {
                        // Exception may be thrown when creating the HttpWebRequest if 
                        // the WebProxy instance has not been initialized with the current network security credentials.
                        // Therefore you must initialize the WebProxy credentials as following:
                        proxy.Credentials = CredentialCache.DefaultCredentials;
                    } catch (Exception) { }
                }
                return proxy;
            }
        }

        public EFormEncType encType { get { return _eEncType; } }

        /// <summary>
        /// Content-Type sent with POST bodies; the single-value mode is URL-encoded with an
        /// explicit UTF-8 charset, and an unknown mode yields an empty string.
        /// </summary>
        public string encTypeStr {
            get {
                switch (_eEncType) {
                    case EFormEncType.etUrlEncoded:
                        return "application/x-www-form-urlencoded";
                    case EFormEncType.etMultiPart:
                        return "multipart/form-data; boundary=" + BOUNDARY;
                    case EFormEncType.etSingle:
                        return "application/x-www-form-urlencoded; charset=UTF-8";
                    default:
                        return "";
                }
            }
        }
        public string userAgent { get { return _sUserAgent; } set { _sUserAgent = value; } }
        public int timeOut { get { return _iTimeOut; } set { _iTimeOut = value; } }
        public bool useRandomUrl { get { return _bUseRndQueryString; } set { _bUseRndQueryString = value; } }

        /// <summary>
        /// Static, so it switches proxy use for every instance and for the static upload helpers.
        /// </summary>
        public static bool useSystemProxy { get; set; }

        #endregion

        #region Event handlers
        /// <summary>
        /// Guards the one-time registration in the constructor; read and set only under the type
        /// lock.
        /// </summary>
        private static bool _bEventConfigured = false;
        public delegate int CertificateApproval(string address, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);
        /// <summary>
        /// Receives the base address and certificate details; the returned int's sign decides
        /// between rejecting (negative) and caching and accepting (zero or more).
        /// </summary>
        public static event CertificateApproval CertificateApprovalCallback = null;

        /// <summary>
        /// Progress and completion sink for the static async transfer helpers; the base version
        /// only logs, so overrides carry any real handling. The transfer helpers store their
        /// WebClient in webClient so the monitor can reach the running transfer.
        /// </summary>
        public class CProgressMonitor {
            protected bool _bCancelledHandled;
            protected WebClient _webClient;
            protected CEncoding _encAttachs;

            //
            // Used when uploading multiple parts of an attachment
            protected int _iCurrentAttach;
            protected int _iCurrentPart;
            protected int _iAttachCount;
            protected int _iCurrentAttachPartsCount;

            protected string _sTempFolderName;

            /// <summary>
            /// All counters and references start at zero or null; nothing in this class changes
            /// them afterwards.
            /// </summary>
            public CProgressMonitor() {
                _bCancelledHandled = false;
                _webClient = null;
                _encAttachs = null;
                _iCurrentAttach = _iCurrentPart = _iAttachCount = _iCurrentAttachPartsCount = 0;
            }

            public bool cancelledHandled { get { return _bCancelledHandled; } set { _bCancelledHandled = value; } }

            public WebClient webClient { get { return _webClient; } set { _webClient = value; } }

            public virtual void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e) {
                logger.Info(String.Format("OnDownloadProgress :: {0}b / {1}%", e.BytesReceived, e.ProgressPercentage));
            }
            public virtual void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
                logger.Info(String.Format("OnDownloadFileCompleted :: Action completed. Cancelled? {0}. Error(ex)? {1}", e.Cancelled, (e.Error != null)));
            }
            public virtual void OnUploadFileCompleted(object sender, AsyncCompletedEventArgs e) {
                logger.Info(String.Format("OnUploadFileCompleted :: Action completed. Cancelled? {0}. Error(ex)? {1}", e.Cancelled, (e.Error != null)));
            }
            public virtual void OnUploadProgressChanged(object sender, UploadProgressChangedEventArgs e) {
                logger.Info(String.Format("OnUploadProgressChanged :: {0}b / {1}%", e.BytesSent, e.ProgressPercentage));
            }
        }
        #endregion

        /// <summary>
        /// Works only for the single-value encoding; the value is URL-encoded and written after a
        /// CRLF, and each call appends another such line to the pending body.
        /// </summary>
        public bool SetSingleData(string sData) {
            if (_eEncType != EFormEncType.etSingle) {
                return false;
            }

            // The buffer is created on first use, so callers need not call ResetData before adding
            // data.
            if (_oPostWriter == null) {
                ResetData();
            }

            _oPostWriter.Write(System.Text.Encoding.UTF8.GetBytes("\r\n" + HttpUtility.UrlEncode(sData)));
            return true;
        }

        /// <summary>
        /// In URL-encoded mode the key is written as given, the value is URL-encoded, and every
        /// pair ends with '&amp;'. For example, keys a and b with values 1 and x y give
        /// "a=1&amp;b=x+y&amp;". In multipart mode each field becomes a part holding the raw bytes.
        /// Any other encoding writes nothing.
        /// </summary>
        public void AddPostData(string sKey, byte[] abValue) {

            if (_oPostWriter == null) {
                ResetData();
            }
            switch (_eEncType) {
                case EFormEncType.etUrlEncoded:
                    _oPostWriter.Write(System.Text.Encoding.UTF8.GetBytes(sKey + "=" + HttpUtility.UrlEncode(abValue) + "&"));
                    break;

                case EFormEncType.etMultiPart:
                    _oPostWriter.Write(System.Text.Encoding.UTF8.GetBytes("-------------------------------7cf2a827f01ae\r\nContent-Disposition: form-data; name=\"" + sKey + "\"\r\n\r\n"));
                    _oPostWriter.Write(abValue);
                    _oPostWriter.Write(System.Text.Encoding.UTF8.GetBytes("\r\n"));
                    break;
            }
            return;
        }

        /// <summary>
        /// Adds a file part with name and filename attributes; it fails with a message in sErr
        /// unless the form is multipart. The buffer is still created before that check.
        /// </summary>
        public bool AddPostFile(string sKey, string sFileName, byte[] abFileData, ref string sErr) {

            if (_oPostWriter == null) {
                ResetData();
            }
            if (_eEncType != EFormEncType.etMultiPart) {
                sErr = "File upload allowed only with Multi-part forms";
                return false;
            }


            _oPostWriter.Write(System.Text.Encoding.UTF8.GetBytes("-------------------------------7cf2a827f01ae\r\nContent-Disposition: form-data; name=\"" + sKey + "\"; filename=\"" + sFileName + "\"\r\n\r\n"));
            _oPostWriter.Write(abFileData);
            _oPostWriter.Write(System.Text.Encoding.UTF8.GetBytes("\r\n"));
            return true;
        }

        /// <summary>
        /// The string is turned into UTF-8 bytes, then handled by the byte overload.
        /// </summary>
        public void AddPostData(string sKey, string sValue) {
            AddPostData(sKey, System.Text.Encoding.UTF8.GetBytes(sValue));
        }

        /// <summary>
        /// Discards any pending body by replacing both the stream and the writer; the previous
        /// writer is not closed here.
        /// </summary>
        public void ResetData() {
            _oPostStream = new System.IO.MemoryStream();
            _oPostWriter = new System.IO.BinaryWriter(_oPostStream);
        }

        /// <summary>
        /// Treats the address as not known in advance, so an HTTPS address without a cached
        /// certificate gets the long five-minute timeouts.
        /// </summary>
        public string GetUrl(string sUrl, ref string sErr) {
            return GetUrl(sUrl, false, ref sErr);
        }

        /// <summary>
        /// For multipart forms, the closing delimiter is appended here, so every part must be added
        /// before this call. On a handled failure, this returns the error text from sErr instead of
        /// the response body, so callers cannot tell the two apart by the return value alone. A
        /// WebException propagates to the caller.
        /// </summary>
        public string GetUrl(string sUrl, bool bKnownUrl, ref string sErr) {
            if (_eEncType == EFormEncType.etMultiPart) {
                _oPostWriter.Write(System.Text.Encoding.UTF8.GetBytes("-------------------------------7cf2a827f01ae--"));
            }

            string sHtml = "";
            using (StreamReader srHtml = GetUrlStream(sUrl, bKnownUrl, ref sErr)) {
                if (srHtml == null) {
                    return sErr;
                }

                sHtml = srHtml.ReadToEnd();
                srHtml.Close();
            }
            return sHtml;
        }

        /// <summary>
        /// Download a file to the local disk.
        /// </summary>
        /// <returns>True if file is donwloaded, false otherwise.</returns>
        public static bool DownloadFile(string sURL, string sDownloadedFilename, params string[] asQueryStringKeysAndValues) {
            bool result = false; //Return value of downloading result.

            using (WebClient client = new WebClient()) {
                if (asQueryStringKeysAndValues != null && asQueryStringKeysAndValues.Length % 2 == 0) {
                    for (int i = 0; i < asQueryStringKeysAndValues.Length; i += 2) {
                        client.QueryString[asQueryStringKeysAndValues[i]] = asQueryStringKeysAndValues[i + 1];
                    }
                }

                try {
                    string sDownloadDir = Path.GetDirectoryName(sDownloadedFilename);
                    if (!Directory.Exists(sDownloadDir)) {
                        Directory.CreateDirectory(sDownloadDir);
                    }

                    // An existing target has its read-only flag cleared first, because File.Delete
                    // cannot remove a read-only file.
                    if (File.Exists(sDownloadedFilename)) {
                        System.IO.FileAttributes fa = File.GetAttributes(sDownloadedFilename);
                        if ((fa & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) {
                            // Remove the readonly attribute from the existing file while you download the file
                            logger.Info("Downloaded target file is readonly. Switching to write: " + sDownloadedFilename);
                            System.IO.File.SetAttributes(sDownloadedFilename, fa & ~System.IO.FileAttributes.ReadOnly);
                        }

                        // delete the existing file
                        File.Delete(sDownloadedFilename);
                    }

                    //download the file
                    using (System.IO.Stream remote = client.OpenRead(sURL)) {
                        // FileMode.Create truncates, and the whole remote stream is copied
                        // synchronously before the method returns true.
                        using (FileStream local = File.Open(sDownloadedFilename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite)) {
                            remote.CopyTo(local);
                        }
                    }
                    result = true;
                }
                catch (Exception ex) {
                    // Removing the partial file keeps a later download of the same name from
                    // starting on top of a broken file.
                    if (File.Exists(sDownloadedFilename)) {
                        // delete remaining file in case of exception... it was corrupting next time a new download was attempted for the same filename
                        File.Delete(sDownloadedFilename);
                        logger.Info(ex, "CHttpPostRequest.DownloadFile", string.Format("Downloaded file '{0}' has been removed.", sDownloadedFilename));
                    } else {
                        logger.Info(ex, "DownloadFile", "Couldn't download file due to exception.");
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Download a file to the local disk.
        /// </summary>
        /// <returns>True if file is donwloaded, false otherwise.</returns>
        public static bool DownloadFile(string sURL, string sDownloadedFilename) {
            return DownloadFile(sURL, sDownloadedFilename, null);
        }


        /// <summary>
        /// Starts a background download and returns the WebClient so the caller can follow or
        /// cancel it; the monitor, when given, receives progress and completion events. Null is
        /// returned only when setup throws before the transfer starts; failures during the transfer
        /// reach the monitor's completion handler.
        /// </summary>
        public static WebClient DownloadFileAsync(string sURL, string sDownloadedFilename, CProgressMonitor monitor) {
            WebClient wc = null;
            try {
                wc = new WebClient();

                // delete current temp file if exists
                if (File.Exists(sDownloadedFilename)) {
                    System.IO.FileAttributes fa = System.IO.File.GetAttributes(sDownloadedFilename);
                    if ((fa & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) {
                        // Remove the readonly attribute from the existing file while you download the file
                        logger.Info("Downloaded target file is readonly. Switching to write: " + sDownloadedFilename);
                        System.IO.File.SetAttributes(sDownloadedFilename, fa & ~System.IO.FileAttributes.ReadOnly);
                    }

                    File.Delete(sDownloadedFilename);
                }

                // auto create path
                string downloadedFilenamePath = Path.GetDirectoryName(sDownloadedFilename);
                // Path.GetDirectoryName gives an empty or null result for a bare file name, so
                // directory creation is skipped in that case.
                if (!string.IsNullOrEmpty(downloadedFilenamePath) && !Directory.Exists(downloadedFilenamePath)) {
                    Directory.CreateDirectory(downloadedFilenamePath);
                }

                if (monitor != null) {
                    wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(monitor.OnDownloadProgress);
                    wc.DownloadFileCompleted += new AsyncCompletedEventHandler(monitor.OnDownloadFileCompleted);
                    monitor.webClient = wc;
                }
                logger.Info(string.Format("Downloading '{0}' to local file '{1}'", sURL, sDownloadedFilename));
                // The address must be absolute; a relative one throws here and ends in the null
                // return.
                wc.DownloadFileAsync(new Uri(sURL, UriKind.Absolute), sDownloadedFilename);
                return wc;
            }
            catch (Exception ex) {
                logger.Info(ex);
                return null;
            }
        }


        /// <summary>
        /// Sends the file by POST in the background, with the encoded request HTML-encoded into an
        /// "encodedData" header. The monitor is required, because a null one throws while the
        /// handlers are wired, and the catch turns that into false. A true result means only that
        /// the upload started.
        /// </summary>
        public static bool UploadFileAsync(string sURL, CEncoding encRequest, string sUploadedFilename, CProgressMonitor monitor) {
            WebClient wc = null;
            try {
                if (!File.Exists(sUploadedFilename)) {
                    logger.Info(string.Format("UploadFileAsync :: Nothing to upload. The file {0} does not exist", sUploadedFilename));
                    return false;
                }

                wc = new WebClient();
                wc.Headers.Add("encodedData", CHttpPostRequest.HtmlEncode(encRequest.Encode()));
                wc.UploadProgressChanged += new System.Net.UploadProgressChangedEventHandler(monitor.OnUploadProgressChanged);
                wc.UploadFileCompleted += new System.Net.UploadFileCompletedEventHandler(monitor.OnUploadFileCompleted);

                monitor.webClient = wc;
                wc.UploadFileAsync(
                    new Uri(sURL, UriKind.Absolute),
                    "POST",
                    sUploadedFilename
                    );
                return true;
            }
            catch (Exception e) {
                logger.Info(e, "UploadFileAsync");
                return false;
            }
        }


        /// <summary>
        /// Same as the file overload but posts a byte array. The data-completed event is wired to
        /// the monitor's file-completed handler, which is possible because its argument type
        /// derives from AsyncCompletedEventArgs.
        /// </summary>
        public static bool UploadFileAsync(string sURL, CEncoding encRequest, byte[] buffer, CProgressMonitor monitor) {
            WebClient wc = null;
            try {
                wc = new WebClient();
                wc.Headers.Add("encodedData", CHttpPostRequest.HtmlEncode(encRequest.Encode()));
                wc.UploadProgressChanged += new System.Net.UploadProgressChangedEventHandler(monitor.OnUploadProgressChanged);
                wc.UploadDataCompleted += new System.Net.UploadDataCompletedEventHandler(monitor.OnUploadFileCompleted);

                monitor.webClient = wc;
                wc.UploadDataAsync(
                        new Uri(sURL, UriKind.Absolute),
                        "POST",
                        buffer);
                return true;
            }
            catch (Exception e) {
                logger.Info(e, "UploadFileAsync");
                return false;
            }
        }

        /// <summary>
        /// Upload a file to the parameterized URL location via multi-part form.
        /// </summary>
        public static string UploadFile(string sURL, string sFileFormField, string sFileName, Dictionary<string, string> headers) {
            return UploadFile(sURL, sFileFormField, sFileName, headers, null);
        }

        /// <summary>
        /// Builds a whole multipart body in memory: one part per header entry, then the file part,
        /// then the closing delimiter. Header values are URL-encoded inside their parts. The stream
        /// is read to its end into a buffer sized from its Length, so it must support Length. A
        /// stream passed in by the caller stays open; one opened here is closed in finally.
        /// </summary>
        public static string UploadFile(string sURL, string sFileFormField, string sFileName, Dictionary<string, string> headers, System.IO.Stream inFile) {
            bool closeAfter = false;
            try {
                if (inFile == null) {
                    closeAfter = true;
                    // file to upload
                    inFile = new System.IO.FileStream(sFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                }

                string headerForm = "";
                foreach (KeyValuePair<string, string> header in headers) {
                    headerForm += (
                    "-------------------------------7cf2a827f01ae\r\n" +
                    "Content-Disposition: form-data; name=\"" + header.Key + "\"\r\n\r\n" +
                    HttpUtility.UrlEncode(header.Value) + "\r\n");
                }

                // file form with the form field name
                string fileForm =
                    "-------------------------------7cf2a827f01ae\r\n" +
                    "Content-Disposition: form-data; name=\"" + sFileFormField + "\"; filename=\"" + sFileName + "\"\r\n\r\n";
                headerForm += fileForm;

                string closingForm = "\r\n-------------------------------7cf2a827f01ae--";

                // read the file and send it
                int r;

                // buffer to send the filename plus header form
                byte[] vs = new byte[headerForm.Length];
                // The header form is UTF-8 encoded here, so the buffer size comes from the encoded
                // bytes rather than from the string's character count.
                vs = System.Text.Encoding.UTF8.GetBytes(headerForm);

                // buffer to send the stream data
                byte[] fileBytes = new byte[inFile.Length];
                int nReadBytes = 0;
                // Read may return fewer bytes than asked, so the loop keeps the offset and
                // continues until a read returns zero.
                while ((r = inFile.Read(fileBytes, nReadBytes, fileBytes.Length - nReadBytes)) > 0) {
                    nReadBytes += r;
                }

                byte[] vs2 = System.Text.Encoding.UTF8.GetBytes(closingForm);

                // copy the header form, the filebytes and the closing form together
                byte[] buffer = new byte[vs.Length + fileBytes.Length + vs2.Length];
                System.Buffer.BlockCopy(vs, 0, buffer, 0, vs.Length);
                System.Buffer.BlockCopy(fileBytes, 0, buffer, vs.Length, fileBytes.Length);
                System.Buffer.BlockCopy(vs2, 0, buffer, vs.Length + fileBytes.Length, vs2.Length);

                return UploadFile(sURL, buffer);
            }
            finally {
                if (closeAfter) {
                    inFile.Close();
                    inFile.Dispose();
                }
            }

        }

        /// <summary>
        /// Posts an already-built multipart body synchronously with default credentials and the
        /// configured proxy. It decodes the reply as ASCII and extracts the first keyname element's
        /// text, ignoring case. It returns a viewer address formed from a fixed base plus that
        /// text. No match, a null reply or any exception gives an empty string.
        /// </summary>
        public static string UploadFile(string sURL, byte[] buffer) {
            try {
                WebClient wc = new WebClient() {
                    Proxy = CHttpPostRequest.Proxy,
                    UseDefaultCredentials = true,
                    Headers = {
                        { "Content-Type", "multipart/form-data; boundary=" + BOUNDARY}
                    }
                };

                byte[] buf = wc.UploadData(new Uri(sURL, UriKind.Absolute), "POST", buffer);
                if (buf != null) {
                    string screenfreezeLink = System.Text.Encoding.ASCII.GetString(buf);
                    Regex matcher = new Regex("<keyname>([^<]+)</keyname>", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    Match match = matcher.Match(screenfreezeLink);
                    if (match == null || !match.Success)
                        return String.Empty;

                    return String.Format("http://files.example:9779/index/view/file/{0}", match.Groups[1].Value);
                }

                return String.Empty;
            }
            catch (Exception e) {
                logger.Info(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Opens in append mode, so repeated calls add chunks to the end of the file; the handle is
        /// closed even when the write throws.
        /// </summary>
        void SaveToFile(byte[] buffer, int count, string fileName) {
            FileStream outFile = null;
            try {
                outFile = File.Open(fileName, FileMode.Append, FileAccess.Write);
                outFile.Write(buffer, 0, count);
            }
            finally {
                if (outFile != null) {
                    outFile.Close();
                }
            }
        }

        /// <summary>
        /// Sends the request and returns a reader over the response body, decoded with the charset
        /// from the response. A WebException is logged and rethrown; any other exception is logged,
        /// put into sErr, and turned into a null return. Sending consumes the pending body.
        /// </summary>
        protected StreamReader GetUrlStream(string sUrl, bool bKnownUrl, ref string sErr) {
            try {
                // needed to setup connection
                HttpWebRequest req = (HttpWebRequest)System.Net.WebRequest.Create(sUrl);
                req.Proxy = CHttpPostRequest.Proxy;
                req.UserAgent = _sUserAgent;
                req.KeepAlive = false;

                // check for input/output cookies
                string sessionId = CAspNetCache.Get(sUrl);
                if (!string.IsNullOrEmpty(sessionId)) {
                    req.Headers.Set(HttpRequestHeader.Cookie, sessionId);
                }

                // Plain HTTP uses the instance timeout and the global idle time. HTTPS to a known
                // address, or to one with a cached certificate, uses the instance timeout for
                // both. HTTPS to an address with no cached certificate gets five minutes, so the
                // request can still complete while a user decides whether to accept the
                // certificate.
                if (!IsUsingSSL(req.Address)) {
                    req.ServicePoint.MaxIdleTime = System.Net.ServicePointManager.MaxServicePointIdleTime;
                    req.Timeout = _iTimeOut * 1000;
                } else if (bKnownUrl || CCertificateCache.IsInCache(CHttpPostRequest.GetBaseURI(req.Address))) {
                    req.ServicePoint.MaxIdleTime = _iTimeOut * 1000;
                    req.Timeout = _iTimeOut * 1000;
                } else {
                    req.ServicePoint.MaxIdleTime = 300000; // five minutes
                    req.Timeout = 300000; // five minutes
                }

                // The buffered body is copied to the request, then the stream and writer are
                // closed and set to null, so the next call on this instance is a GET unless data
                // is added again.
                if (_oPostWriter != null) {
                    req.Method = "POST";
                    req.ContentType = encTypeStr;

                    System.IO.Stream writeRequest = req.GetRequestStream();
                    _oPostStream.WriteTo(writeRequest);
                    _oPostStream.Close();
                    _oPostStream = null;

                    _oPostWriter.Close();
                    _oPostWriter = null;

                    writeRequest.Close();
                }

                HttpWebResponse res = (HttpWebResponse)req.GetResponse();

                System.Text.Encoding enc;
                try {
                    // A quoted charset such as "utf-8" in quotes is trimmed before lookup. A
                    // missing charset or an unknown name falls back to UTF-8, and the lookup
                    // failure is logged rather than ending the request.
                    string sCharSet = string.IsNullOrEmpty(res.ContentType) ? null : new System.Net.Mime.ContentType(res.ContentType).CharSet;
                    if (!string.IsNullOrEmpty(sCharSet)) {
                        enc = System.Text.Encoding.GetEncoding(sCharSet.Trim('"'));
                    } else {
                        enc = System.Text.Encoding.UTF8;
                    }
                } catch (Exception e) {
                    logger.Info(e, "GetUrlStream", "The provided encoding format would not work. Using default UTF8");
                    enc = System.Text.Encoding.UTF8;
                }

                // if we have a cookie in the response, store for hold-on in later calls
                string sCookies = res.Headers["Set-Cookie"];
                // The header is split on ';'. The first segment that starts with the ASP.NET
                // session cookie name and contains '=' after its first character is stored,
                // attributes included up to that split, and the loop then stops.
                string[] asCookies = sCookies != null ? sCookies.Split(';') : null;
                if (asCookies != null && asCookies.Length > 0) {
                    foreach (string sCookie in asCookies) {
                        // check for aspnet_SessionId
                        if (sCookie.StartsWith("ASP.NET_SessionId") && sCookie.IndexOf("=") > 0) {
                            CAspNetCache.Set(sUrl, sCookie);
                            break;
                        }
                    }
                }

                return new StreamReader(res.GetResponseStream(), enc);
            } catch (WebException ex) {
                logger.Info(ex, "CHttpPostRequest::GetUrlStream", String.Format("Communication error when contacting {0}", sUrl));
                throw;
            } catch (Exception ex) {
                logger.Info(ex);
                sErr = ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Sends one URL-encoded field and returns the reply. When GetUrl reports an error through
        /// sReqResult, the result becomes that error followed by the returned text in parentheses.
        /// A thrown exception is logged and becomes a message string, so this method does not throw
        /// for communication failures.
        /// </summary>
        public static string QuickSend(string sUrl, string sFieldName, string sFieldValue) {
            CHttpPostRequest wReq = new CHttpPostRequest(EFormEncType.etUrlEncoded);

            wReq.AddPostData(sFieldName, sFieldValue);

            string sReqResult = "";
            string sOut = "";

            try {
                sOut = wReq.GetUrl(sUrl, ref sReqResult);
                if (sReqResult.Length > 0) {
                    sOut = sReqResult + "(" + sOut + ")";
                }
            } catch (Exception ex) {
                logger.Info(ex, "QuickSend", String.Format("url: {0}, fieldName: {1}, fieldValue: {2}", sUrl, sFieldName, sFieldValue));
                sOut = "Communication error. Message: " + ex.Message;
            }

            return sOut;
        }

        public static string HtmlEncode(string sSource) {
            return HttpUtility.HtmlEncode(sSource);
        }

        /// <summary>
        /// Applies HTML encoding, then replaces every character above 127 with a numeric entity;
        /// for example, é (code 233) becomes "&amp;#233;". The builder is given about 10% extra
        /// room, so a 50-character input starts with capacity 55.
        /// </summary>
        public static string HtmlCharEncode(string sSource) {
            char[] chars = HtmlEncode(sSource).ToCharArray();
            StringBuilder builder = new StringBuilder(sSource.Length + (int)(sSource.Length * 0.1));

            foreach (char c in chars) {
                int value = Convert.ToInt32(c);

                if (value > 127) {
                    builder.AppendFormat("&#{0};", value);
                } else {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }

        public static string HtmlDecode(string sSource) {
            return HttpUtility.HtmlDecode(sSource);
        }

        /// <summary>
        /// A string that cannot be parsed leaves url null, which the Uri overload then cannot
        /// handle.
        /// </summary>
        public static string GetBaseURI(string address) {
            Uri url;
            Uri.TryCreate(address, UriKind.RelativeOrAbsolute, out url);
            return GetBaseURI(url);
        }


        /// <summary>
        /// Keeps only the scheme, host and port by cutting PathAndQuery off the end of the absolute
        /// form. For a path "/a/b" with query "?x=1", the text "/a/b?x=1" is removed; for a root
        /// address, the lone "/" is removed. This key is what the certificate cache is indexed by.
        /// </summary>
        private static string GetBaseURI(Uri address) {
            // create the key
            string sBase = address.AbsoluteUri;
            string sPath = address.PathAndQuery;

            if (sPath.Length > 0) {
                sBase = sBase.Substring(0, sBase.LastIndexOf(sPath));
            }
            return sBase;
        }

        /// <summary>
        /// Replaces the whole path of the base with sRelPath, rather than appending to it, and any
        /// query on the base is kept by UriBuilder.
        /// </summary>
        public static string Combine(string sBaseUri, string sRelPath) {
            UriBuilder uBase = new UriBuilder(sBaseUri);
            uBase.Path = sRelPath;
            return uBase.Uri.AbsoluteUri;
        }

        /// <summary>
        /// The scheme is compared without regard to case.
        /// </summary>
        private static bool IsUsingSSL(Uri address) {
            return address.Scheme.ToLower() == "https";
        }

        #region ShowCertificate

        /// <summary>
        /// Display a win32 dialog with details of a certificate. 
        /// This method is a better option than accessing properties of a certificate directlyand allows format of the certificate by the operating system.
        /// </summary>
        public static void ShowCertificate(X509Certificate certificate) {
            // Opens the operating system's certificate viewer, so it needs a desktop session and
            // blocks until the dialog is closed.
            X509Certificate2UI.DisplayCertificate(new X509Certificate2(certificate));
        }

        #endregion

        #region ValidateCertificate

        /// <summary>
        /// Returns valid status of one certificate.
        /// </summary>
        public static void ValidateCertificate(X509Chain chain, SslPolicyErrors sslPolicyErrors, out bool validCA, out bool validExpiry, out bool validName) {
            // validCA is false when the certificate was missing or the chain failed. validExpiry
            // is false only when the chain failed and one of its statuses is NotTimeValid, so an
            // expired but otherwise trusted chain reports both CA and expiry as invalid. validName
            // reflects only a name mismatch.
            validCA = (sslPolicyErrors & (System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable |
                System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)) == 0;
            validExpiry = !((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) != 0 && ChainErrInvalidDate(chain.ChainStatus));
            validName = (sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch) == 0;
        }

        /// <summary>
        /// Returns true as soon as any chain element reports NotTimeValid; an empty status array
        /// gives false.
        /// </summary>
        private static bool ChainErrInvalidDate(X509ChainStatus[] status) {
            foreach (X509ChainStatus chainStatus in status) {
                if (chainStatus.Status == X509ChainStatusFlags.NotTimeValid) {
                    return true;
                }
            }
            return false;
        }
        #endregion

    }


    /// <summary>
    /// A singleton that caches ASP.NET session cookies per server during the ApplicationLifetime.
    /// </summary>
    public sealed class CAspNetCache {
        private static object _aspNetSessionLock = new Object();

        private static CAspNetCache _cache;
        private Dictionary<string, CSessionItem> sessions { get; set; }

        private CAspNetCache() {
            sessions = new Dictionary<string, CSessionItem>();
        }

        /// <summary>
        /// The instance is created on first access; callers reach it only inside the lock.
        /// </summary>
        private static CAspNetCache cache {
            get {
                if (_cache == null) {
                    _cache = new CAspNetCache();
                }
                return _cache;
            }
        }

        #region CSessionItem

        /// <summary>
        /// Tracks when a cookie was first stored and when it was last read or set; the last-access
        /// time drives expiry in FindSession.
        /// </summary>
        class CSessionItem {
            public string url { get; set; }
            public string sessionId { get; set; }
            public DateTime issued { get; set; }
            public DateTime lastAccessed { get; set; }

            public CSessionItem(string sUrl, string sSessionId, DateTime dTimestamp) {
                url = sUrl;
                sessionId = sSessionId;
                issued = lastAccessed = dTimestamp;
            }
        }

        #endregion

        #region Static public methods

        public static void Clear() {
            lock (_aspNetSessionLock) {
                cache.ClearSessions();
            }
        }

        public static string Get(string sUrl) {
            lock (_aspNetSessionLock) {
                return cache.FindSession(sUrl);
            }
        }

        /// <summary>
        /// Passing no session id removes any cookie stored for the address.
        /// </summary>
        public static void Set(string sUrl) {
            lock (_aspNetSessionLock) {
                cache.SetSession(sUrl, String.Empty);
            }
        }

        public static void Set(string sUrl, string sSessionId) {
            lock (_aspNetSessionLock) {
                cache.SetSession(sUrl, sSessionId);
            }
        }

        #endregion

        #region Private methods

        private void ClearSessions() {
            sessions.Clear();
        }

        /// <summary>
        /// Empty addresses are ignored. An empty id removes an existing entry and never creates
        /// one. A non-empty id updates or adds the entry, and issued is reset only when the same id
        /// is stored again. The original URL is kept on the entry, but the lookup key is the
        /// normalized authority.
        /// </summary>
        private void SetSession(string sUrl, string sSessionId) {
            if (String.IsNullOrEmpty(sUrl)) { return; }

            string address = NormalizeUri(sUrl);
            if (sessions.ContainsKey(address)) {
                if (String.IsNullOrEmpty(sSessionId)) {
                    sessions.Remove(address);
                } else {
                    CSessionItem session = sessions[address];
                    if (session.sessionId == sSessionId) {
                        session.issued = DateTime.Now;
                    }
                    session.sessionId = sSessionId;
                    session.lastAccessed = DateTime.Now;
                }
            } else {
                if (!String.IsNullOrEmpty(sSessionId)) {
                    sessions.Add(address, new CSessionItem(sUrl, sSessionId, DateTime.Now));
                }
            }
        }

        /// <summary>
        /// An entry idle for more than 1080 seconds (18 minutes) is removed and reported as empty;
        /// otherwise reading it refreshes its last-access time. For example, an entry read after 17
        /// minutes is returned and kept, but one read after 19 minutes is dropped.
        /// </summary>
        private string FindSession(string sUrl) {
            if (String.IsNullOrEmpty(sUrl)) { return String.Empty; }

            string address = NormalizeUri(sUrl);
            if (sessions.ContainsKey(address)) {
                CSessionItem session = sessions[address];

                // check is active: last accessed use is less than 18 minutes prior
                TimeSpan tsLastAccessed = DateTime.Now - session.lastAccessed;
                if (tsLastAccessed.TotalSeconds > 1080) {
                    sessions.Remove(address);
                    return String.Empty;
                }
                session.lastAccessed = DateTime.Now;
                return session.sessionId;
            }

            return String.Empty;
        }

        /// <summary>
        /// Relative strings throw here. Only scheme, host and port are kept, lower-cased, so every
        /// path on one server shares a cookie.
        /// </summary>
        private string NormalizeUri(string sUri) {
            Uri u = new Uri(sUri, UriKind.Absolute);
            return u.GetLeftPart(UriPartial.Authority).ToLower();
        }

        #endregion
    }



    /// <summary>
    /// A singleton that caches certificates during the ApplicationLifetime. Only dispose it when need to.
    /// </summary>
    public sealed class CCertificateCache {
        private SortedDictionary<string, X509Certificate> _aoCertificates;

        private static CCertificateCache _oCache;

        private CCertificateCache() {
            _aoCertificates = null;
        }

        private static CCertificateCache cache {
            get {
                if (_oCache == null) {
                    _oCache = new CCertificateCache();
                }
                return _oCache;
            }
        }

        public static void ClearAll() {
            lock (typeof(CCertificateCache)) {
                cache.Clear();
            }
        }

        public static void AddCertificate(string address, X509Certificate certificate) {
            lock (typeof(CCertificateCache)) {
                cache.Add(address, certificate);
            }
        }

        public static void RemoveCertificate(string address) {
            lock (typeof(CCertificateCache)) {
                cache.Remove(address);
            }
        }

        public static bool IsInCache(string address) {
            lock (typeof(CCertificateCache)) {
                return cache.Exists(address);
            }
        }

        public static bool IsInCache(string address, X509Certificate certificate) {
            lock (typeof(CCertificateCache)) {
                return cache.Matches(address, certificate);
            }
        }

        /// <summary>
        /// Certificates are compared by their hash strings, ignoring case. A null certificate, an
        /// empty cache or a missing entry gives false.
        /// </summary>
        private bool Matches(string address, X509Certificate certificate) {
            address = address.ToLower();
            X509Certificate cached;
            return certificate != null
                     && _aoCertificates != null
                     && _aoCertificates.TryGetValue(address, out cached)
                     && cached != null
                     && String.Equals(cached.GetCertHashString(), certificate.GetCertHashString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// An existing entry is left untouched, so replacing a certificate takes a Remove followed
        /// by an Add, as the validation callback does.
        /// </summary>
        private void Add(string address, X509Certificate certificate) {
            address = address.ToLower();
            if (_aoCertificates == null) {
                _aoCertificates = new SortedDictionary<string, X509Certificate>();
            }
            if (!Exists(address)) {
                _aoCertificates.Add(address, certificate);
            }
        }

        /// <summary>
        /// Drops the dictionary itself, so the next Add starts a new one.
        /// </summary>
        private void Clear() {
            if (_aoCertificates != null) {
                _aoCertificates.Clear();
                _aoCertificates = null;
            }
        }

        private void Remove(string address) {
            address = address.ToLower();
            if (_aoCertificates != null) {
                _aoCertificates.Remove(address);
            }
        }

        /// <summary>
        /// Lower-cases its input, so lookups match the keys Add stored, whatever case the caller
        /// uses.
        /// </summary>
        private bool Exists(string address) {
            address = address.ToLower();
            return _aoCertificates != null
                     && _aoCertificates.ContainsKey(address);
        }
    }
}
