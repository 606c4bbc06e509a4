/*
 * Keeps string key/value data in an XML document and sends that data, along with form fields and
 * files, to web servers over HTTP. CEncoding stores each key as a child element of the document
 * root, and nested CEncoding values become subtrees. CHttpPostRequest builds a request body in
 * memory; GetUrl then sends it through GetUrlStream, which adds a cached ASP.NET session cookie
 * for the host and stores any new one from the response. The first CHttpPostRequest built sets a
 * process-wide certificate validation callback. That callback, and the timeouts chosen in
 * GetUrlStream, consult CCertificateCache, keyed by scheme plus authority. CAspNetCache keeps
 * session cookies keyed by lower-cased authority and drops any left idle for more than 18 minutes.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace galvadex.Utils.Deprecated
{
    /// <summary>
    /// Key/value store in which every key is a child of the document root. Keys are normalized by
    /// turning spaces into hyphens and lower-casing them. Values are text or CDATA, or nested
    /// elements when a CEncoding is stored under a key.
    /// </summary>
    public class CEncoding
    {
        /// <summary>
        /// Holds one child element per key under DocumentElement. Decode and LoadFrom replace its
        /// whole content, so the root name comes from whatever was loaded.
        /// </summary>
        protected  XmlDocument                        _xmlData;

        public CEncoding ()
        {
            _xmlData = new XmlDocument();
            // The declaration comes before the root, so Encode and WriteTo output start with it.
            _xmlData.AppendChild(_xmlData.CreateNode(XmlNodeType.XmlDeclaration, "UTF-8", ""));
            _xmlData.AppendChild(_xmlData.CreateElement("data"));
        }

        /// <summary>
        /// Decode replaces the document that this() built, so the root is the input's root rather
        /// than "data".
        /// </summary>
        public CEncoding (string sRawData)
            : this()
        {
            Decode (sRawData);
        }

        /// <summary>
        /// Keeps the given document by reference, so changes made through either holder are visible
        /// to both.
        /// </summary>
        protected CEncoding (XmlDocument xmlDoc)
        {
            _xmlData = xmlDoc;
        }

        /// <summary>
        /// Counts every child node of the root, so text or comment nodes loaded through Decode
        /// count as well as key elements.
        /// </summary>
        public int length
        {
            get {
                return _xmlData.DocumentElement.ChildNodes.Count;
            }
        }

        /// <summary>
        /// Each top-level node of the other store is deep-copied with ImportNode, because a node
        /// owned by another XmlDocument cannot be appended directly. Keys already present are not
        /// merged: a duplicate is appended, and lookups keep returning the first match.
        /// </summary>
        public void ImportData(CEncoding encData)
        {
            XmlNode cn;
            XmlElement xeRoot = _xmlData.DocumentElement;
            foreach (XmlNode n in encData._xmlData.DocumentElement.ChildNodes)
            {
                cn = _xmlData.ImportNode(n, true);
                xeRoot.AppendChild(cn);
            }
        }

        /// <summary>
        /// InnerXml of the whole document, so the XML declaration is included in the returned
        /// string.
        /// </summary>
        public virtual string Encode()
        {
            return _xmlData.InnerXml;
        }

        public virtual void Decode(string sRawData)
        {
            _xmlData.LoadXml(sRawData);
        }

        /// <summary>
        /// Returns "" both when the key is missing and when its element holds no text or CDATA
        /// first child.
        /// </summary>
        public string GetValue (string sKey)
        {
            return GetValue (_xmlData.DocumentElement, sKey);
        }

        /// <summary>
        /// A null or empty key, or a missing or empty value, yields false without calling the
        /// converter.
        /// </summary>
        public bool GetValueAsBool(string sKey)
        {
            if ((sKey == null) || (sKey == "")) return false;
            string s = GetValue (_xmlData.DocumentElement, sKey);
            if ((s == null) || (s == "")) return false;
            return CUtils.ConvertToBool (s);
        }

        /// <summary>
        /// -1 stands for a missing or empty value, so a stored "-1" reads the same as an absent
        /// key. Non-numeric text makes Convert.ToInt32 throw FormatException, and out-of-range text
        /// makes it throw OverflowException.
        /// </summary>
        public int GetValueAsInt(string sKey)
        {
            if ((sKey == null) || (sKey == "")) return -1;
            string s = GetValue (_xmlData.DocumentElement, sKey);
            if ((s == null) || (s == "")) return -1;
            return Convert.ToInt32 (s);
        }

        /// <summary>
        /// A missing key, empty key or empty value all map to DateTime.MinValue.
        /// </summary>
        public DateTime GetValueAsDate(string sKey)
        {
            if ((sKey == null) || (sKey == "")) return DateTime.MinValue;
            string s = GetValue (_xmlData.DocumentElement, sKey);
            if ((s == null) || (s == "")) return DateTime.MinValue;
            return CUtils.ConvertToDate (s);
        }

        /// <summary>
        /// Returns null unless the key's element exists and its first child is an element, so a
        /// plain text value gives null. Example: from
        /// &lt;data&gt;&lt;user&gt;&lt;name&gt;a&lt;/name&gt;&lt;/user&gt;&lt;/data&gt;, the key
        /// "user" yields a new store &lt;data&gt;&lt;name&gt;a&lt;/name&gt;&lt;/data&gt;. Its nodes
        /// are copies, so editing the result leaves this store unchanged.
        /// </summary>
        public CEncoding GetValueAsChild(string sKey)
        {
            XmlNode xeRoot = GetNode(sKey);
            if ((xeRoot == null) || (xeRoot.FirstChild == null) || !(xeRoot.FirstChild is XmlElement))
                return null;
            CEncoding encChild = new CEncoding();
            XmlElement xeChildRoot = encChild._xmlData.DocumentElement;
            foreach (XmlNode cn in xeRoot.ChildNodes)
                xeChildRoot.AppendChild(encChild._xmlData.ImportNode(cn, true));
            return encChild;
        }

        /// <summary>
        /// Same copy as GetValueAsChild, but selects the root's child by position, through the
        /// bounds-checked GetNode(int).
        /// </summary>
        public CEncoding GetChild(int iPos)
        {
            XmlNode xeRoot = GetNode(iPos);
            if ((xeRoot == null) || (xeRoot.FirstChild == null) || !(xeRoot.FirstChild is XmlElement))
                return null;
            CEncoding encChild = new CEncoding();
            XmlElement xeChildRoot = encChild._xmlData.DocumentElement;
            foreach (XmlNode cn in xeRoot.ChildNodes)
                xeChildRoot.AppendChild(encChild._xmlData.ImportNode(cn, true));
            return encChild;
        }


        /// <summary>
        /// Collects only leaf entries: a node with no child, or whose first child has no children
        /// of its own, such as a text node. The key is the node's stored Name and the value is its
        /// InnerXml, so escaped characters stay escaped and a CDATA value keeps its CDATA wrapper.
        /// Hashtable.Add throws ArgumentException if two children share a name.
        /// </summary>
        public Hashtable GetHashTable()
        {
            int iKeyCount = _xmlData.DocumentElement.ChildNodes.Count;
            Hashtable  htData = new Hashtable();
            for (int iKey = 0; iKey < iKeyCount; iKey++  )
            {
                XmlNode xeRoot = GetNode(iKey);
                if ((xeRoot != null) && ((xeRoot.FirstChild == null) || (xeRoot.FirstChild.HasChildNodes == false)))
                    htData.Add(xeRoot.Name, xeRoot.InnerXml);
            }
            return htData;
        }

        public void SetValue (string sKey, int iValue)
        {
            SetValue (sKey, iValue.ToString());
        }

        /// <summary>
        /// Reuses an existing element, where RemoveAll drops its children and attributes; otherwise
        /// it appends a new element at the end. A text node is used, so markup characters in the
        /// value are escaped on output.
        /// </summary>
        public void SetValue (string sKey, string sValue)
        {
            XmlNode xe = GetNode (sKey);
            if (xe == null)
                xe = AddNode (sKey);
            else
                xe.RemoveAll();
            xe.AppendChild (_xmlData.CreateTextNode (sValue));
        }

        /// <summary>
        /// A CDATA section keeps the value's markup characters literal in the output, and GetValue
        /// reads CDATA back as well as text.
        /// </summary>
        public void SetProtectedValue(string sKey, string sValue)
        {
            XmlNode xe = GetNode(sKey);
            if (xe == null)
                xe = AddNode(sKey);
            else
                xe.RemoveAll();
            XmlCDataSection xcds = _xmlData.CreateCDataSection(sValue);
            xe.AppendChild(xcds);
        }

        /// <summary>
        /// The element is cleared or created before the null check, so a null child still leaves an
        /// empty element under the key, and Exists returns true for it.
        /// </summary>
        public void SetValue (string sKey, CEncoding oChild)
        {
            XmlNode xe = GetNode(sKey);
            if (xe == null)
                xe = AddNode(sKey);
            else
                xe.RemoveAll();
            if ((oChild == null) || (oChild._xmlData == null) || (oChild._xmlData.DocumentElement == null))
                return;
            XmlNode cxe;
            // Only the child's top-level nodes are copied under the key; the child's own root
            // element is not carried over.
            foreach (XmlNode cn in oChild._xmlData.DocumentElement.ChildNodes)
            {
                cxe = _xmlData.ImportNode(cn, true);
                xe.AppendChild(cxe);
            }
        }

        public void SetValue (string sKey, bool bValue)
        {
            SetValue (sKey, CUtils.ConvertFromBool (bValue));
        }

        public void SetValue (string sKey, DateTime dValue)
        {
            SetValue (sKey, CUtils.ConvertFromDate (dValue));
        }

        public bool Exists(string sKey)
        {
            return (GetNode(sKey) != null);
        }

        /// <summary>
        /// Fits as a Regex MatchEvaluator. The pattern needs a group named "key". Example: with the
        /// pattern \{(?&lt;key&gt;\w+)\}, "Hi {name}" becomes "Hi " plus the value stored under
        /// "name", or "Hi " when the key is absent.
        /// </summary>
        public string CaptureText (System.Text.RegularExpressions.Match oMatch)
        {
            string  sKey = oMatch.Groups["key"].ToString();
            return GetValue (sKey);
        }

        public void WriteTo (System.IO.TextWriter oWriter)
        {
            // Save writes the whole document, including the XML declaration.
            _xmlData.Save (oWriter);
        }

        public void LoadFrom (System.IO.TextReader oReader)
        {
            // Load replaces the current document, just as Decode does.
            _xmlData.Load (oReader);
        }

        private XmlNode GetNode (string sKey)
        {
            // Example: "First Name" becomes "first-name". Element names are lower-cased before
            // comparing, so a loaded <First-Name> element matches too. The scan is linear and the
            // first match wins.
            sKey = sKey.Replace(" ", "-").ToLower();
            XmlNode xeRoot = _xmlData.DocumentElement;
            foreach (XmlNode xeChildNode in xeRoot.ChildNodes)
                if (xeChildNode.Name.ToLower() == sKey)
                    return xeChildNode;
            return null;
        }

        private XmlNode GetNode (int iPos)
        {
            int iCount = _xmlData.DocumentElement.ChildNodes.Count;
            // Out-of-range positions return null instead of throwing, and callers check for null.
            if ((iPos < 0) || (iPos >= iCount))
                return null;
            
            return _xmlData.DocumentElement.ChildNodes[iPos];
        }

        private XmlNode AddNode (string sKey)
        {
            // The key is normalized the same way as in GetNode, so a later lookup finds the
            // element. A key that is still not a valid XML name, such as one starting with a
            // digit, makes element creation throw.
            sKey = sKey.Replace(" ", "-").ToLower();
            XmlNode  xeNew = _xmlData.CreateNode (XmlNodeType.Element, sKey, "");
            _xmlData.DocumentElement.AppendChild (xeNew);
            return xeNew;
        }

        /// <summary>
        /// Static form of the key lookup that works against any node, not only the document root.
        /// </summary>
        protected static XmlNode GetNode (XmlNode  oRootNode, string sKey)
        {
            sKey = sKey.Replace(" ", "-").ToLower();
            foreach (XmlNode xeChildNode in oRootNode.ChildNodes)
                if (xeChildNode.Name.ToLower() == sKey)
                    return xeChildNode;
            return null;
        }

        /// <summary>
        /// Only the first child's value is read. For mixed content such as "a&lt;b/&gt;" the result
        /// is "a", and when the first child is an element the result is "".
        /// </summary>
        protected static string GetValue (XmlNode  oRootNode, string sKey)
        {
            XmlNode  xeNode = GetNode (oRootNode, sKey);
            if ((xeNode == null) || (xeNode.FirstChild == null) || ((!(xeNode.FirstChild is XmlText)) && (xeNode.FirstChild.NodeType != XmlNodeType.CDATA)))
                return "";
            return xeNode.FirstChild.Value;
        }

        /// <summary>
        /// Same check as GetValue, but converts the text. Non-numeric text throws instead of
        /// returning -1.
        /// </summary>
        protected static int GetValueAsInt(XmlNode oRootNode, string sKey)
        {
            XmlNode xeNode = GetNode(oRootNode, sKey);
            if ((xeNode == null) || (xeNode.FirstChild == null) || ((!(xeNode.FirstChild is XmlText)) && (xeNode.FirstChild.NodeType != XmlNodeType.CDATA)))
                return -1;
            return Convert.ToInt32(xeNode.FirstChild.Value);
        }
    }

    // --------------------------------------------

    public class CHttpPostRequest
    {
        const int    downloadBlockSize = 102400;
        /// <summary>
        /// This boundary is written in every multipart part header, in the closing marker and in
        /// the Content-Type header. It must not occur inside the posted data.
        /// </summary>
        const string BOUNDARY = "-----------------------------7cf2a827f01ae";

        /// <summary>
        /// Chooses how AddPostData lays out fields and which Content-Type encTypeStr reports.
        /// </summary>
        private EFormEncType       _eEncType;

        private string      _sUserAgent;
        /// <summary>
        /// Timeout in seconds; GetUrlStream multiplies it by 1000 to get milliseconds.
        /// </summary>
        private int         _iTimeOut = 15;
        private bool        _bUseRndQueryString;

        /// <summary>
        /// Request body buffer. It is null until ResetData or the first Add call. Whether it is set
        /// decides POST or GET in GetUrlStream, which closes and nulls it after sending.
        /// </summary>
        private System.IO.MemoryStream _oPostStream;
        private System.IO.BinaryWriter  _oPostWriter;

        /// <summary>
        /// Process-wide flag, read and set under a lock on the type, so the validation delegate is
        /// added to ServicePointManager only once rather than once per instance.
        /// </summary>
        static bool _bEventConfigured = false;  

        /// <summary>
        /// A negative result rejects the certificate; zero or more accepts it and makes it the
        /// cached certificate for the address.
        /// </summary>
        public delegate int CertificateApproval(string address, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);
        /// <summary>
        /// Because this is a multicast event with a return value, the result of the last subscriber
        /// decides when several are attached.
        /// </summary>
        public static event CertificateApproval CertificateApprovalCallback;

        public static bool disableProxy
        {
            get;
            set;
        }

        /// <summary>
        /// Returning null makes requests connect directly. A failure while setting default
        /// credentials is ignored, and the proxy is still returned.
        /// </summary>
        private static System.Net.IWebProxy Proxy
        {
            get {
                if (CHttpPostRequest.disableProxy)
                    return null;
                System.Net.IWebProxy proxy = WebRequest.DefaultWebProxy;
                if (proxy != null) {
                    try {
                        proxy.Credentials = CredentialCache.DefaultCredentials;
                    }
                    catch (Exception) { }
                }
                return proxy;
            }
        }

        public CHttpPostRequest(EFormEncType eEncType)
        {
            _eEncType = eEncType;
            _bUseRndQueryString = false;
            _sUserAgent = "galvadex Client";

            lock (typeof(CHttpPostRequest)) {
                if (!_bEventConfigured) {
                    _bEventConfigured = true;
                    // ServicePointManager settings are global, so this protocol set and the
                    // callback below apply to every connection the process opens, not only to
                    // requests from this class.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;  // Support TLS v1.1 and v1.2 Transport Layer Security.
                    // The decision order is: fall back to the plain policy result for non-HTTP
                    // senders; accept error-free certificates, caching the first one seen per base
                    // address; accept a failing certificate whose hash matches the cached one;
                    // otherwise ask CertificateApprovalCallback.
                    ServicePointManager.ServerCertificateValidationCallback += delegate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
                        // 0000025: Possibility to ignore SSL Errors using SSL Certificate Cache
                        HttpWebRequest req = sender as HttpWebRequest;
                        // Senders that are not HttpWebRequest, or that have no usable http or
                        // https address, get only the standard check result.
                        if (req == null)
                        	return sslPolicyErrors == SslPolicyErrors.None;
                        if (req.Address == null)
                        	return sslPolicyErrors == SslPolicyErrors.None;
                        if (string.IsNullOrEmpty(req.Address.Scheme))
                        	return sslPolicyErrors == SslPolicyErrors.None;
                        if (!req.Address.Scheme.ToLower().StartsWith("http"))
                        	return sslPolicyErrors == SslPolicyErrors.None;
                        if (sslPolicyErrors == SslPolicyErrors.None) {
                            string cacheKey = GetBaseURI(req.Address);
                            if (!CCertificateCache.IsInCache(cacheKey))
                                CCertificateCache.AddCertificate(cacheKey, certificate);
                            return true;
                        }

                        // ok, ssl had an error
                        // return true if the same certificate is in the cache
                        // else ask for approval and check response
                        // add to cache if ok.

                        string baseURI = GetBaseURI(req.Address);
                        // Same base address and the same certificate hash as the cached entry.
                        if (CCertificateCache.IsInCache(baseURI, certificate))
                            return true;
                        
                        // With no subscriber, any certificate error is a rejection.
                        if (CertificateApprovalCallback != null) {
                            int iCert = CertificateApprovalCallback(baseURI, certificate, chain, sslPolicyErrors);
                            if (iCert < 0)
                                return false;
                            if (iCert >= 0) {
                                // The old entry is removed first because Add keeps an existing
                                // entry for an address.
                                CCertificateCache.RemoveCertificate(baseURI);
                                CCertificateCache.AddCertificate(baseURI, certificate);
                            }
                            return true;
                        }
                         
                        return false;
                    };
                }
            }
        }

        public static void ShowCertificate(X509Certificate certificate)
        {
            // this needs to be stubbed out in non-forms based apps.
        }
        
        /// <summary>
        /// Splits the policy flags into three results. validExpiry is false only when chain errors
        /// are flagged and some chain status is NotTimeValid. Thanks to the &amp;&amp;
        /// short-circuit, chain is only read when the chain-error flag is set.
        /// </summary>
        public static void ValidateCertificate(X509Chain chain, SslPolicyErrors sslPolicyErrors, out bool validCA, out bool validExpiry, out bool validName)
        {
            validCA     = (sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNotAvailable | SslPolicyErrors.RemoteCertificateChainErrors)) == 0;
            validExpiry = !((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0 && ChainErrInvalidDate(chain.ChainStatus));
            validName   = (sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) == 0;
        }

        private static bool ChainErrInvalidDate(X509ChainStatus[] status)
        {
            foreach (X509ChainStatus  cs in status) {
                // Any single NotTimeValid status among the chain entries is enough.
                if (cs.Status == X509ChainStatusFlags.NotTimeValid) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Base receiver for WebClient progress and completion events; all handlers do nothing
        /// until a subclass overrides them. The async download and upload methods store their
        /// client in webClient, so a subclass can reach it, for example to cancel.
        /// </summary>
        public class CProgressMonitor
        {
            protected bool          _bCancelledHandled;
            protected System.Net.WebClient _webClient;
            protected CEncoding     _encAttachs;
            protected int           _iCurrentAttach;
            protected int           _iCurrentPart;
            protected int           _iAttachCount;
            protected int           _iCurrentAttachPartsCount;
            protected string        _sTempFolderName;

            public CProgressMonitor()
            {
                _bCancelledHandled = false;
                _webClient = null;
                _encAttachs = null;
                _iCurrentAttach = 0;
                _iCurrentPart = 0;
                _iAttachCount = 0;
                _iCurrentAttachPartsCount = 0;
            }

            public bool cancelledHandled
            {
                get {
                    return _bCancelledHandled;
                }
                set {
                    _bCancelledHandled = value;
                }
            }

            public System.Net.WebClient webClient
            {
                get {
                    return _webClient;
                }
                set {
                    _webClient = value;
                }
            }

            public virtual void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
            {
            }

            public virtual void OnDownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
            {
            }

            public virtual void OnUploadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
            {
            }

            public virtual void OnUploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
            {
            }
        }

        /// <summary>
        /// Works only in etSingle mode. Each call appends CRLF plus the escaped data, so repeated
        /// calls add more segments. Example: "a b" adds "\r\na%20b". Uri.EscapeUriString leaves
        /// characters such as &amp; and = as they are.
        /// </summary>
        public bool SetSingleData(string sData)
        {
            if (_eEncType != EFormEncType.etSingle)
                return false;
            if (_oPostWriter == null)
                ResetData();
            _oPostWriter.Write(Encoding.UTF8.GetBytes("\r\n" + Uri.EscapeUriString(sData)));
            return true;
        }

        /// <summary>
        /// In URL-encoded mode the value bytes are written raw, so callers must escape them. Each
        /// pair is followed by "&amp;"; for example, a=1 then b=2 gives "a=1&amp;b=2&amp;". In
        /// multipart mode each field becomes its own boundary-delimited part, and the closing
        /// marker is added later by GetUrl. In etSingle mode nothing is written.
        /// </summary>
        public void AddPostData(string sKey, byte [] abValue)
        {
            if (_oPostWriter == null)
                ResetData();
            switch (_eEncType)
            {
                case EFormEncType.etUrlEncoded:
                    _oPostWriter.Write(Encoding.UTF8.GetBytes(sKey + "="));
                    _oPostWriter.Write(abValue);
                    _oPostWriter.Write(Encoding.UTF8.GetBytes("&"));
                    break;
                case EFormEncType.etMultiPart:
                    _oPostWriter.Write(Encoding.UTF8.GetBytes("--" + BOUNDARY + "\r\n" +
                                                              "Content-Disposition: form-data; name=\"" + sKey + "\"\r\n\r\n"));
                    _oPostWriter.Write(abValue);
                    _oPostWriter.Write(Encoding.UTF8.GetBytes("\r\n"));
                    break;
            }
        }

        /// <summary>
        /// The buffer is created before the mode check, so a rejected call in another mode still
        /// turns the next send into a POST. The file part carries no Content-Type header of its
        /// own.
        /// </summary>
        public bool AddPostFile(string sKey, string sFileName, byte [] abFileData, ref string sErr)
        {
            if (_oPostWriter == null)
                ResetData();
            if (_eEncType != EFormEncType.etMultiPart) {
            	sErr = galvadex.Client.API.Resources.cHttpPostRequestFileUploadOnlyMultiPartError;
                return false;
            }
            _oPostWriter.Write(Encoding.UTF8.GetBytes("--" + BOUNDARY + "\r\n" +
                                                      "Content-Disposition: form-data; name=\"" + sKey + "\"; filename=\"" + sFileName + "\"\r\n\r\n"));
            _oPostWriter.Write(abFileData);
            _oPostWriter.Write(Encoding.UTF8.GetBytes("\r\n"));
            return true;
        }

        public void AddPostData(string sKey, string sValue)
        {
            AddPostData(sKey, Encoding.UTF8.GetBytes(sValue));
        }

        public void ResetData()
        {
            // Starts a new empty body; anything buffered before is discarded.
            _oPostStream = new System.IO.MemoryStream();
            _oPostWriter = new System.IO.BinaryWriter(_oPostStream);
        }

        public string GetUrl(string sUrl, ref string sErr)
        {
            return GetUrl (sUrl, false, ref sErr);
        }

        /// <summary>
        /// In multipart mode the closing boundary is appended just before sending, so at least one
        /// part must have been added first for the writer to exist. On failure the returned string
        /// is the sErr text itself. A WebException from the request reaches the caller.
        /// </summary>
        public string GetUrl(string sUrl, bool bKnownUrl, ref string sErr)
        {
            if (_eEncType == EFormEncType.etMultiPart)
                _oPostWriter.Write(Encoding.UTF8.GetBytes ("--" + BOUNDARY + "--"));
            string s = "";
            using (System.IO.StreamReader sr = GetUrlStream(sUrl, bKnownUrl, ref sErr))
            {
                if (sr == null)
                    return sErr;
                s = sr.ReadToEnd();
                sr.Close();
            }
            return s;
        }

        /// <summary>
        /// Query parameters are applied only for an even-length key/value list; an odd count drops
        /// all of them. An existing target, even a read-only one, is deleted first, and any failure
        /// deletes the partial file and returns false.
        /// </summary>
        public static bool DownloadFile (string sURL, string sDownloadedFilename, params string [] asQueryStringKeysAndValues)
        {
            bool    bSuccess = false;
            WebClient  wc = new WebClient ();
            if ((asQueryStringKeysAndValues != null) && ((asQueryStringKeysAndValues.Length % 2) == 0))
            {
                for (int i = 0; i < asQueryStringKeysAndValues.Length; i += 2)
                    wc.QueryString [asQueryStringKeysAndValues[i]] = asQueryStringKeysAndValues[i+1];
            }
            try {
                string sDir = System.IO.Path.GetDirectoryName(sDownloadedFilename);
                if (!System.IO.Directory.Exists(sDir))
                    System.IO.Directory.CreateDirectory(sDir);
                
                if (System.IO.File.Exists(sDownloadedFilename))
                {
                    System.IO.FileAttributes fa = System.IO.File.GetAttributes (sDownloadedFilename);
                    if ((fa & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                        System.IO.File.SetAttributes(sDownloadedFilename, fa & ~System.IO.FileAttributes.ReadOnly);
                    
                    System.IO.File.Delete (sDownloadedFilename);
                }

                wc.DownloadFile (sURL, sDownloadedFilename);
                bSuccess = true;
            } catch (Exception)
            {
                if (System.IO.File.Exists(sDownloadedFilename))
                    System.IO.File.Delete(sDownloadedFilename);
            }
            return bSuccess;
        }


        public static bool DownloadFile(string sURL, string sDownloadedFilename)
        {
            // A null params array means no query string.
            return CHttpPostRequest.DownloadFile(sURL, sDownloadedFilename, null);
        }

        /// <summary>
        /// Returns as soon as the download starts; the outcome arrives through the monitor's
        /// handlers, which are optional here. It returns null when setup fails, and the target
        /// folder is not created.
        /// </summary>
        public static WebClient DownloadFileAsync(string sURL, string sDownloadedFilename, CProgressMonitor monitor)
        {
            WebClient wc = null;
            try
            {
                wc = new WebClient();
                
                //
                // Make sure we can write to the folder/file
                //
                if (System.IO.File.Exists(sDownloadedFilename))
                {
                    System.IO.FileAttributes fa = System.IO.File.GetAttributes(sDownloadedFilename);
                    if ((fa & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                        System.IO.File.SetAttributes(sDownloadedFilename, fa & ~System.IO.FileAttributes.ReadOnly);

                    System.IO.File.Delete(sDownloadedFilename);
                }

                if (monitor != null)
                {
                    wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(monitor.OnDownloadProgress);
                    wc.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(monitor.OnDownloadFileCompleted);
                    monitor.webClient = wc;
                }
                wc.DownloadFileAsync(new Uri(sURL, UriKind.Absolute), sDownloadedFilename);
                return wc;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true once the upload starts, not once it finishes. The request data is sent
        /// HTML-encoded in an "encodedData" header. The monitor is required: a null monitor, a null
        /// encRequest or a missing file all end in false.
        /// </summary>
        public static bool UploadFileAsync(string sURL, CEncoding encRequest, string sUploadedFilename, CProgressMonitor monitor)
        {
            WebClient wc = null;
            try
            {
                if (!System.IO.File.Exists(sUploadedFilename))
                    return false;

                wc = new WebClient();
                wc.Proxy = Proxy;
                wc.Headers.Add("encodedData", HtmlEncode(encRequest.Encode()));

                wc.UploadProgressChanged += new UploadProgressChangedEventHandler(monitor.OnUploadProgressChanged);
                wc.UploadFileCompleted   += new UploadFileCompletedEventHandler(monitor.OnUploadFileCompleted);
                monitor.webClient = wc;
                wc.UploadFileAsync(new Uri(sURL, UriKind.Absolute), "POST", sUploadedFilename);
                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool UploadFileAsync(string sURL, CEncoding encRequest, byte[]  buffer, CProgressMonitor monitor)
        {
            WebClient wc = null;
            try
            {
                wc = new WebClient();
                wc.Proxy = Proxy;
                wc.Headers.Add("encodedData", HtmlEncode(encRequest.Encode()));

                wc.UploadProgressChanged += new UploadProgressChangedEventHandler(monitor.OnUploadProgressChanged);
                // The handler fits this event because UploadDataCompletedEventArgs derives from
                // AsyncCompletedEventArgs, and method group conversion accepts the less specific
                // parameter type.
                wc.UploadDataCompleted += new UploadDataCompletedEventHandler(monitor.OnUploadFileCompleted);
                monitor.webClient = wc;
                wc.UploadDataAsync(new Uri(sURL, UriKind.Absolute), "POST", buffer);
                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Appends the first count bytes of buffer, so repeated calls extend the file. The finally
        /// block closes the stream even when the write throws.
        /// </summary>
        private void SaveToFile(byte[] buffer, int count, string fileName)
        {
            System.IO.FileStream fs = null;
            try
            {
                fs = System.IO.File.Open(fileName, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                fs.Write(buffer, 0, count);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }


        /// <summary>
        /// Builds and sends one request and returns a reader over the response, which the caller
        /// owns; disposing the reader closes the response stream. Exceptions other than
        /// WebException, including a bad URL, turn into sErr plus a null result.
        /// </summary>
        protected System.IO.StreamReader GetUrlStream(string sUrl, bool bKnownUrl, ref string sErr)
        {
            try {
                HttpWebRequest req = WebRequest.Create(sUrl) as HttpWebRequest;
                req.Proxy = Proxy;
                req.UserAgent = _sUserAgent;
                req.KeepAlive = false;

                // Sends back the ASP.NET session cookie stored for this host, if it has not
                // expired.
                string cookieData = CAspNetCache.Get(sUrl);
                if (!string.IsNullOrEmpty(cookieData))
                    req.Headers.Set(HttpRequestHeader.Cookie, cookieData);

                // Plain http uses timeOut for the request, for example 15 s = 15000 ms. For https
                // it also sets the idle time, but only when the URL is flagged as known or its
                // certificate is cached. Otherwise both limits become 5 minutes (300000 ms).
                if (!IsUsingSSL(req.Address)) {
                    req.ServicePoint.MaxIdleTime = ServicePointManager.MaxServicePointIdleTime;
                    req.Timeout = _iTimeOut * 1000;
                }
                else {
                    if (bKnownUrl || CCertificateCache.IsInCache(GetBaseURI(req.Address))) {
                        req.ServicePoint.MaxIdleTime = (_iTimeOut * 1000);
                        req.Timeout = _iTimeOut * 1000;
                    }
                    else {
                        req.ServicePoint.MaxIdleTime = (5 * 60 * 1000);
                        req.Timeout = (5 * 60 * 1000);
                    }
                }

                
                // The buffered body is copied out and both the buffer and the writer are closed
                // and nulled. An instance therefore posts its body once, and later calls send GET
                // unless data is added again.
                if (_oPostWriter != null) {
                    req.Method = "POST";
                    req.ContentType = encTypeStr;
                    System.IO.Stream  oPostStream = req.GetRequestStream();
                    _oPostStream.WriteTo(oPostStream);
                    _oPostStream.Close();
                    _oPostStream = null;
                    _oPostWriter.Close();
                    _oPostWriter = null;
                    oPostStream.Close();
                }

                HttpWebResponse resp = req.GetResponse() as HttpWebResponse;
                System.Text.Encoding dataEncoding;
                try {
                    // The charset comes from the response Content-Type, with surrounding quotes
                    // trimmed. A missing or unknown charset falls back to UTF-8, because
                    // GetEncoding throws on unknown names and that exception is caught.
                    string sCharSet = string.IsNullOrEmpty(resp.ContentType) ? null : new System.Net.Mime.ContentType(resp.ContentType).CharSet;
                    if (!string.IsNullOrEmpty(sCharSet))
                        dataEncoding = Encoding.GetEncoding(sCharSet.Trim('"'));
                    else
                        dataEncoding = Encoding.UTF8;
                } catch (Exception) {
                    dataEncoding = Encoding.UTF8;
                }
                
                // Example: "ASP.NET_SessionId=abc; path=/; HttpOnly" splits on ';' and stores
                // "ASP.NET_SessionId=abc" for the host. Only a segment that begins with the cookie
                // name matches.
                string respCookies = resp.Headers["Set-Cookie"];
                if (!string.IsNullOrEmpty (respCookies))
                {
                    string [] acDataItems = respCookies.Split(';');
                    if ((acDataItems != null) && (acDataItems.Length > 0))
                    {
                        foreach (var ci in acDataItems)
                        {
                            if (ci.StartsWith ("ASP.NET_SessionId") && (ci.IndexOf ("=") > 0))
                            {
                                CAspNetCache.Set (sUrl, ci);
                                break;
                            }
                        }
                    }
                }

                return new System.IO.StreamReader(resp.GetResponseStream(), dataEncoding);
            } catch (WebException)
            {
                throw;
            }
            catch (Exception e)  {
                sErr = e.Message;            // If there's an exception, return the exception message
                return null;
            }
        }

        /// <summary>
        /// Posts a single URL-encoded field; the value is not escaped. When sErr is set, GetUrl has
        /// already returned that same text, so an error "X" comes back as "X(X)". Exceptions become
        /// the resource message followed by the exception text.
        /// </summary>
        public static string QuickSend(string sUrl, string sFieldName, string sFieldValue)
        {
            CHttpPostRequest    ohp = new CHttpPostRequest(EFormEncType.etUrlEncoded);
            ohp.AddPostData(sFieldName, sFieldValue);
            string       sErrors = "";
            string       sRetVal = "";

            try {
                sRetVal = ohp.GetUrl (sUrl, ref sErrors);
                if (sErrors.Length > 0)
                    sRetVal = sErrors + "(" + sRetVal + ")"; 
            } catch (Exception e)	{
                sRetVal = galvadex.Client.API.Resources.cHttpPostRequestCommunicationError + e.Message;
            }
            return sRetVal;
        }

        public static string HtmlEncode(string sSource)
        {
            // Escapes characters such as <, >, & and quotes, so encoded XML can travel in a header
            // value.
            return WebUtility.HtmlEncode(sSource);
        }

        public static string HtmlDecode(string sSource)
        {
            return WebUtility.HtmlDecode(sSource);
        }

        /// <summary>
        /// Content-Type matching the body layout; the multipart form names the boundary the parts
        /// were written with.
        /// </summary>
        public string encTypeStr
        {
            get {
                switch (_eEncType)
                {
                    case EFormEncType.etUrlEncoded:     return "application/x-www-form-urlencoded";
                    case EFormEncType.etMultiPart:      return "multipart/form-data; boundary=" + BOUNDARY;
                    case EFormEncType.etSingle:         return "application/x-www-form-urlencoded; charset=UTF-8";
                    default:                            return "";
                }
            }
        }

        public EFormEncType encType
        {
            get { return _eEncType; }
        }

        public string userAgent
        {
            get { return _sUserAgent;}
            set { _sUserAgent = value;}
        }

        public int timeOut
        {
            get { return _iTimeOut;}
            set { _iTimeOut = value;}
        }

        public bool useRandomUrl
        {
            get { return _bUseRndQueryString; }
            set { _bUseRndQueryString = value; }
        }

        public static string GetBaseURI(string address)
        {
            Uri uri;
            Uri.TryCreate(address, UriKind.RelativeOrAbsolute, out uri);
            return GetBaseURI(uri);
        }

        private static string GetBaseURI(Uri address)
        {
            string sBaseURI = address.AbsoluteUri;
            string sPathAndQuery = address.PathAndQuery;
            if (sPathAndQuery.Length > 0)
                sBaseURI = sBaseURI.Substring(0, sBaseURI.LastIndexOf(sPathAndQuery));

            return sBaseURI;
        }

        /// <summary>
        /// Setting Path replaces the base path rather than appending to it, so sRelPath is taken
        /// from the root of the base host.
        /// </summary>
        public static string Combine (string sBaseUri, string sRelPath)
        {
            UriBuilder  ub = new UriBuilder(sBaseUri);
            ub.Path = sRelPath;
            return ub.Uri.AbsoluteUri;
        }

        private static bool IsUsingSSL(Uri address)
        {
            // The scheme is lower-cased first, so the comparison ignores case.
            return address.Scheme.ToLower() == "https";
        }

        static CHttpPostRequest()
        {
        }
    }

    // --------------------------------------------

    /// <summary>
    /// Lightweight session item collection class for keeping track of ASP.NET session Ids. 
    /// Associates a site with last accessed time and a session Id.
    /// </summary>
    public sealed class CAspNetCache
    {
        /// <summary>
        /// One cached session per host. url keeps the original, unnormalized address. issued is
        /// refreshed when the same id is set again, and lastAccessed drives the 18-minute idle
        /// expiry.
        /// </summary>
        private class CSessionItem           // This is a 'nested class'
        {
            public string       url { get; set;}
            public string       sessionId { get; set;}
            public DateTime     issued  { get; set;}
            public DateTime     lastAccessed { get;set;}

            public CSessionItem (string sUrl, string sSessionId, DateTime dTimestamp)
            {
                url = sUrl;
                sessionId = sSessionId;
                issued = lastAccessed = dTimestamp;
            }
        }

        /// <summary>
        /// Every public entry point takes this lock before touching the lazily created instance or
        /// its dictionary, so the unlocked getter below is only reached under the lock.
        /// </summary>
        private static object _aspNetSessionLock = new object();
        private static CAspNetCache _cache;

        /// <summary>
        /// Keyed by lower-cased scheme plus authority, as produced by NormalizeUri.
        /// </summary>
        private Dictionary<string, CSessionItem> sessions { get; set; }

        private CAspNetCache()
        {
            sessions = new Dictionary<string, CSessionItem>();
        }

        private static CAspNetCache cache
        {
            get
            {
                if (_cache == null)              // if needed, create one
                    _cache = new CAspNetCache();
                return _cache;
            }
        }

        //
        // STATIC FRONT-END METHODS
        //

        public static void Clear()
        {
            lock (_aspNetSessionLock) {
                cache.ClearSessions();
            }
        }

        public static string Get(string sUrl)
        {
            lock (_aspNetSessionLock) {
                return cache.FindSession(sUrl);
            }
        }

        public static void Set(string sUrl)
        {
            // An empty id removes any session stored for the host.
            lock (_aspNetSessionLock) {
                cache.SetSession(sUrl, String.Empty);
            }
        }

        public static void Set(string sUrl, string sSessionId)
        {
            lock (_aspNetSessionLock) {
                cache.SetSession(sUrl, sSessionId);
            }
        }

        // Clear session cache
        private void ClearSessions()
        {
            sessions.Clear();
        }

        // Add an ASP.NET session Id to the site, or clear the value if the sessionId is empty.
        private void SetSession(string sUrl, string sSessionId)
        {
            // A new id replaces an old one for the same host without resetting issued. Only a
            // repeat of the same id refreshes issued.
            if (String.IsNullOrEmpty(sUrl))
                return;

            string sNormalized = NormalizeUri(sUrl);

            if (sessions.ContainsKey(sNormalized)) {
                if (String.IsNullOrEmpty(sSessionId))  {
                    sessions.Remove(sNormalized);
                }
                else {
                    CSessionItem si = sessions[sNormalized];
                    if (si.sessionId == sSessionId)
                        si.issued = DateTime.Now;
                    si.sessionId = sSessionId;
                    si.lastAccessed = DateTime.Now;
                }
            }
            else {
                if (!String.IsNullOrEmpty(sSessionId))
                    sessions.Add(sNormalized, new CSessionItem(sUrl, sSessionId, DateTime.Now));
            }
        }

        private string FindSession(string sUrl)
        {
            if (String.IsNullOrEmpty(sUrl))
                return String.Empty;

            string sNormalized = NormalizeUri(sUrl);

            if (sessions.ContainsKey(sNormalized)) {
                CSessionItem si = sessions[sNormalized];
                TimeSpan span = DateTime.Now - si.lastAccessed;
                // Whole idle seconds are summed from the components, ignoring milliseconds.
                // Example: an idle time of 18:00.9 sums to 1080, which is not over 1080, so the
                // session is kept; 18:01 sums to 1081 and the session is dropped.
                if (((span.Days * 24 * 60 * 60) + (span.Hours * 60 * 60) + (span.Minutes * 60) + (span.Seconds)) > (18 * 60)) {	// sessions idle for more than 18 minutes are dropped
                    sessions.Remove(sNormalized);
                    return String.Empty;
                }
                // Each successful read refreshes lastAccessed, so a session that keeps being used
                // never expires.
                si.lastAccessed = DateTime.Now;
                return si.sessionId;
            }
            return String.Empty;
        }

        /// <summary>
        /// Utility method to drop the path and query string information from 
        /// an address string and retain only the remote host authority.
        /// </summary>
        /// <param name="sUri">Any string containing a uri</param>
        /// <returns>normalized uri</returns>
        private string NormalizeUri(string sUri)
        {
            Uri oUri = new Uri(sUri, UriKind.Absolute);
            return oUri.GetLeftPart(UriPartial.Authority).ToLower();
        }
    }

    // --------------------------------------------

    public sealed class CCertificateCache
    {
        /// <summary>
        /// Stays null until the first Add, and Clear sets it back to null, so every private method
        /// handles the null case.
        /// </summary>
        private SortedDictionary<string, X509Certificate> _aoCertificates;
        private static CCertificateCache _oCache;

        private CCertificateCache()
        {
            _aoCertificates = null;
        }

        /// <summary>
        /// Lazy instance, only reached from the static methods while they hold the type lock.
        /// </summary>
        private static CCertificateCache cache
        {
            get {
                if (_oCache == null)              // if needed, create one
                    _oCache = new CCertificateCache();
                return _oCache;
            }
        }

        public static void ClearAll()
        {
            // Each static entry point locks the same type object, so access to the dictionary is
            // serialized.
            lock(typeof(CCertificateCache))
            {
                cache.Clear();
            }
        }

        public static void AddCertificate(string address, X509Certificate certificate)
        {
            lock (typeof(CCertificateCache))
            {
                cache.Add(address, certificate);
            }
        }

        public static void RemoveCertificate(string address)
        {
            lock (typeof(CCertificateCache))
            {
                cache.Remove(address);
            }
        }

        public static bool IsInCache(string address)
        {
            lock (typeof(CCertificateCache))
            {
                return cache.Exists(address);
            }
        }

        internal static bool IsInCache(string address, X509Certificate certificate)
        {
            lock (typeof(CCertificateCache))
            {
                return cache.Matches(address, certificate);
            }
        }
        
        private void Add(string address, X509Certificate certificate)
        {
            // The address is lower-cased so that lookups ignore case. The first certificate stored
            // for an address is kept; replacing it requires Remove first, as the validation
            // callback does.
            address = address.ToLower();
            if (_aoCertificates == null)
                _aoCertificates = new SortedDictionary<string, X509Certificate>();
            if (!this.Exists(address))
                _aoCertificates.Add (address, certificate);
        }

        private void Clear()
        {
            if (_aoCertificates != null) {
                _aoCertificates.Clear();
                _aoCertificates = null;
            }
        }

        private void Remove(string address)
        {
            address = address.ToLower();
            if (_aoCertificates != null) {
                // Removing an address that is not present does nothing.
                _aoCertificates.Remove(address);
            }
        }

        private bool Exists(string address)
        {
            address = address.ToLower();
            return ((_aoCertificates != null) && (_aoCertificates.ContainsKey(address)));
        }

        private bool Matches(string address, X509Certificate certificate)
        {
            address = address.ToLower();
            X509Certificate cached;
            // A null certificate, an empty cache, a missing entry or a null cached value all count
            // as no match.
            if ((_aoCertificates == null) || (certificate == null) || !_aoCertificates.TryGetValue(address, out cached) || (cached == null))
                return false;
            // Compares the hex certificate hash strings, ignoring case, so the same certificate
            // matches even when it comes from a different X509Certificate object.
            return string.Equals(cached.GetCertHashString(), certificate.GetCertHashString(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
