/*
 * Builds HTML form bodies in memory and sends them with HttpWebRequest, and adds static helpers
 * for WebClient downloads and uploads, HTML encoding, base-URI handling and certificate checks. An
 * instance collects fields through AddPostData, AddPostFile or SetSingleData into a MemoryStream;
 * GetUrl then posts that buffer, or issues a GET when nothing was added, and returns the response
 * text. GetUrlStream resends and stores the ASP.NET_SessionId cookie through CAspNetCache and
 * picks timeouts by whether the server certificate is already in CCertificateCache. The first
 * constructor call in the process installs a ServicePointManager validation callback that fills
 * CCertificateCache and asks CertificateApprovalCallback about certificates that fail validation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;


namespace galvadex.Utils
{
	public class CHttpPostRequest
	{
		/// <summary>
		/// A return value below zero refuses the certificate; zero or above accepts it and stores
		/// it in CCertificateCache under the base URI.
		/// </summary>
		public delegate Int32 CertificateApproval(string address, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);
		private const int downloadBlockSize = 102400;

		/// <summary>
		/// Content-Type boundary for multipart bodies; the delimiter lines in AddPostData,
		/// AddPostFile, GetUrl and UploadFile are separate literals, so a change here must be
		/// matched there.
		/// </summary>
		private const string BOUNDARY = "-----------------------------7cf2a827f01ae";

		private EFormEncType _eEncType;

		/// <summary>
		/// Seconds; GetUrlStream multiplies it by 1000 for the millisecond request limits.
		/// </summary>
		private Int32 _iTimeOut = 15;

		private String _sUserAgent;

		private Boolean _bUseRndQueryString;

		/// <summary>
		/// Null until the first field is added or ResetData runs; GetUrlStream treats a non-null
		/// writer as the signal to POST and sets both back to null after sending.
		/// </summary>
		private MemoryStream _oPostStream;

		private BinaryWriter _oPostWriter;

		/// <summary>
		/// Static, so one handler list serves every instance; it is consulted only for certificates
		/// that fail validation and whose hash is not already stored.
		/// </summary>
		public static event CertificateApproval CertificateApprovalCallback;

		public static Boolean useSystemProxy { get; set; }

		/// <summary>
		/// When useSystemProxy is not set this returns null and the request goes without a proxy.
		/// Otherwise it uses the default proxy with the process credentials, and a failure to set
		/// those credentials is ignored.
		/// </summary>
		internal static IWebProxy Proxy
		{
			get
			{
				if (!useSystemProxy)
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
		/// Set under the type lock so the validation callback is added to ServicePointManager only
		/// once per process, however many instances are created.
		/// </summary>
		private static Boolean _bEventConfigured = false;

		/// <summary>
		/// A url-encoded form, the encoding of the sys-msg posts.
		/// </summary>
		public CHttpPostRequest() : this(EFormEncType.etUrlEncoded)
		{
		}

		public CHttpPostRequest(EFormEncType eEncType)
		{
			_eEncType = eEncType;
			_bUseRndQueryString = false;
			_sUserAgent = "galvadex Client";

			//register for certificate approval event (once per app execution)
			lock (typeof(CHttpPostRequest))
			{
				if (!_bEventConfigured)
				{
					_bEventConfigured = true;

					// The callback is process-wide, so it also runs for requests this class did
					// not create.
					ServicePointManager.ServerCertificateValidationCallback += (RemoteCertificateValidationCallback)
					(
						(sender, certificate, chain, sslPolicyErrors) =>
						{
							//We can cache the certificate here using the url requested for easier validation when needed.
							//The cached certificate is addressed by the base URI, which is used more generally, such as when only the address is available during validation
							//while the sender contains info related to all requests made through the client being validated.

							HttpWebRequest webRequest = sender as HttpWebRequest;
							// Senders that are not HttpWebRequest, requests without an address and
							// addresses without a scheme fall back to accepting only when no
							// policy error was reported.
							if (webRequest == null)
							{
								CLog.Log("CHttpPostRequest.CertVal::Missing request");
								return sslPolicyErrors == SslPolicyErrors.None;
							}

							if (webRequest.Address == null)
							{
								CLog.Log("CHttpPostRequest.CertVal::Invalid request: missing address");
								return sslPolicyErrors == SslPolicyErrors.None;
							}

							if (string.IsNullOrEmpty(webRequest.Address.Scheme))
							{
								if (!string.IsNullOrEmpty(webRequest.Address.OriginalString))
									CLog.Log(string.Format("CHttpPostRequest.CertVal::Invalid request: missing scheme for address '{0}'", webRequest.Address.OriginalString));
								else
									CLog.Log("CHttpPostRequest.CertVal::Invalid request: missing scheme for address 'UNKNOWN'");

								return sslPolicyErrors == SslPolicyErrors.None;
							}

							if (!webRequest.Address.Scheme.ToLower().StartsWith("http"))		//other schemes get the default validation
								return sslPolicyErrors == SslPolicyErrors.None;

							string baseUri;

							// A clean certificate is accepted and stored only if the base URI has
							// none yet, so a certificate stored earlier for that URI is kept.
							if (sslPolicyErrors == SslPolicyErrors.None)
							{
								baseUri = CHttpPostRequest.GetBaseURI(webRequest.Address);

								if (!CCertificateCache.IsInCache(baseUri))										//If we don't have the certificate in cache, cache it now
									CCertificateCache.AddCertificate(baseUri, certificate);						//All fine/trusted

								return true;
							}

							baseUri = CHttpPostRequest.GetBaseURI(webRequest.Address);
							if (CCertificateCache.IsTrusted(baseUri, certificate))	//If we already validated this certificate, we allow the request to proceed
								return true;										//No point in causing any delay on the client.					

							//Otherwise, invoke our callback for approval
							if (CertificateApprovalCallback != null)
							{
								Int32 iApproval = CertificateApprovalCallback(baseUri, certificate, chain, sslPolicyErrors);

								if (iApproval < 0)
									return false;										//Don't trust

								// Any non-negative answer replaces the stored certificate, since
								// AddCertificate alone would keep an older entry, so the next
								// failing validation for this URI passes IsTrusted without asking
								// again.
								if (iApproval >= 0)
								{
									CCertificateCache.RemoveCertificate(baseUri);
									CCertificateCache.AddCertificate(baseUri, certificate);					//Cache the certificate for later use 
								}

								return true;
							}

							// With no handler subscribed, a certificate with policy errors whose
							// hash is not already stored is refused.
							return false;	//Last resort DENY
						}
					);
				}
			}
		}

		public EFormEncType encType
		{
			get { return _eEncType; }
		}

		/// <summary>
		/// Used as the request ContentType when posting; an encoding outside the three cases yields
		/// an empty string.
		/// </summary>
		public String encTypeStr
		{
			get
			{
				switch (_eEncType)
				{
					case EFormEncType.etUrlEncoded:
						return "application/x-www-form-urlencoded";
					case EFormEncType.etMultiPart:
						return "multipart/form-data; boundary=" + BOUNDARY;
					case EFormEncType.etSingle:
						return "application/x-www-form-urlencoded; charset=UTF-8";
				}
				return "";
			}
		}

		public String userAgent
		{
			get { return _sUserAgent; }
			set { _sUserAgent = value; }
		}

		public Int32 timeOut
		{
			get { return _iTimeOut; }
			set { _iTimeOut = value; }
		}

		public Boolean useRandomUrl
		{
			get { return _bUseRndQueryString; }
			set { _bUseRndQueryString = value; }
		}

		public Boolean SetSingleData(String sData)
		{
			if (_eEncType != EFormEncType.etSingle)
				return false;

			if (_oPostWriter == null)
				ResetData();

			// Each call appends CRLF plus the URL-encoded text, so repeated calls build a
			// multi-line body.
			_oPostWriter.Write(Encoding.UTF8.GetBytes("\r\n" + HttpUtility.UrlEncode(sData)));
			return true;
		}

		public void AddPostData(String sKey, Byte[] abValue)
		{
			if (_oPostWriter == null)
				ResetData();

			// Url-encoded fields append key=value& with only the value encoded, e.g. ("a", "x y")
			// gives a=x+y&, leaving a trailing & after the last field; etSingle has no case and
			// writes nothing.
			switch (_eEncType)
			{
				case EFormEncType.etUrlEncoded:
					_oPostWriter.Write(Encoding.UTF8.GetBytes(sKey + "=" + HttpUtility.UrlEncode(abValue) + "&"));
					break;
				case EFormEncType.etMultiPart:
					//it doesn't matter if multi-part fields are encoded or not
					_oPostWriter.Write(Encoding.UTF8.GetBytes("-------------------------------7cf2a827f01ae\r\n" + "Content-Disposition: form-data; name=\"" + sKey + "\"" + "\r\n\r\n"));
					// The raw bytes follow the part headers, then a CRLF before the next delimiter
					// or the closing one that GetUrl writes.
					_oPostWriter.Write(abValue);
					_oPostWriter.Write(Encoding.UTF8.GetBytes("\r\n"));
					break;
			}
		}

		public Boolean AddPostFile(String sKey, String sFileName, Byte[] abFileData, ref String sErr)
		{
			if (_oPostWriter == null)
				ResetData();

			// The writer is created before this check, so even a refused call makes the next
			// GetUrl send a POST.
			if (_eEncType != EFormEncType.etMultiPart)
			{
				sErr = "File upload allowed only with Multi-part forms";
				return false;
			}

			_oPostWriter.Write(Encoding.UTF8.GetBytes("-------------------------------7cf2a827f01ae\r\n" + "Content-Disposition: form-data; name=\"" + sKey + "\"; filename=\"" + sFileName + "\"" + "\r\n\r\n"));
			_oPostWriter.Write(abFileData);
			_oPostWriter.Write(Encoding.UTF8.GetBytes("\r\n"));

			return true;
		}

		public void AddPostData(String sKey, String sValue)
		{
			AddPostData(sKey, Encoding.UTF8.GetBytes(sValue));
		}

		public void ResetData()
		{
			_oPostStream = new MemoryStream();
			_oPostWriter = new BinaryWriter(_oPostStream);
		}

		public String GetUrl(String sUrl, ref String sErr)
		{
			return GetUrl(sUrl, false, ref sErr);
		}

		public String GetUrl(String sUrl, Boolean bKnownUrl, ref String sErr)
		{
			String sRet = "";

			// The closing delimiter is written here, so for multipart bodies a field, a file or a
			// ResetData call must come before each GetUrl to create the writer.
			if (_eEncType == EFormEncType.etMultiPart)
			{
				_oPostWriter.Write(Encoding.UTF8.GetBytes("-------------------------------7cf2a827f01ae--"));
			}

			using (StreamReader oSr = GetUrlStream(sUrl, bKnownUrl, ref sErr))
			{
				// A null reader means a non-web exception was caught and logged; its message is
				// returned in place of the body. WebExceptions are rethrown and reach the caller.
				if (oSr == null)
				{
					return sErr;
				}

				sRet = oSr.ReadToEnd();
				oSr.Close();
			}

			return sRet;
		}

		/// <summary>
		/// Logs the progress and completion of WebClient transfers; subclasses override the virtual
		/// handlers. The static async methods attach these handlers and store the client in
		/// webClient, so the running client stays reachable from the monitor.
		/// </summary>
		public class CProgressMonitor
		{
			protected Boolean _bCancelledHandled;
			protected WebClient _webClient;
			protected CEncoding _encAttachs;

			protected Int32 _iCurrentAttach;
			protected Int32 _iCurrentPart;

			protected Int32 _iAttachCount;
			protected Int32 _iCurrentAttachPartsCount;

			protected String _sTempFolderName;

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

			public Boolean cancelledHandled
			{
				get { return _bCancelledHandled; }
				set { _bCancelledHandled = value; }
			}

			public WebClient webClient
			{
				get { return _webClient; }
				set { _webClient = value; }
			}

			public virtual void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
			{
				CLog.Log(String.Format("OnDownloadProgress :: {0}b / {1}%", e.BytesReceived, e.ProgressPercentage));
			}

			public virtual void OnDownloadFileCompleted(Object sender, AsyncCompletedEventArgs e)
			{
				CLog.Log(String.Format("OnDownloadFileCompleted :: Action completed. Cancelled? {0}. Error(ex)? {1}", e.Cancelled, e.Error != null));				
			}

			public virtual void OnUploadFileCompleted(Object sender, UploadFileCompletedEventArgs e)
			{
				CLog.Log(String.Format("OnUploadFileCompleted :: Action completed. Cancelled? {0}. Error(ex)? {1}", e.Cancelled, e.Error != null));
			}

			public virtual void OnUploadDataCompleted(Object sender, UploadDataCompletedEventArgs e)
			{
				CLog.Log(String.Format("OnUploadDataCompleted :: Action completed. Cancelled? {0}. Error(ex)? {1}", e.Cancelled, e.Error != null));
			}

			public virtual void OnUploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
			{
				CLog.Log(String.Format("OnUploadProgressChanged :: {0}b / {1}%", e.BytesSent, e.ProgressPercentage));
			}
		}

		public static Boolean DownloadFile(String sURL, String sDownloadedFilename, params string[] asQueryStringKeysAndValues)
		{
			Boolean bSuccessfulDownload = false;		
			using (WebClient oClnt = new WebClient())
			{
				// Pairs are read as key, value, key, value; a null or odd-length array drops all
				// of them, e.g. ("id","7","v","2") sets id=7 and v=2 on the query string.
				if (asQueryStringKeysAndValues != null && asQueryStringKeysAndValues.Length % 2 == 0)
				{
					for (Int32 ix = 0; ix < asQueryStringKeysAndValues.Length; ix += 2)
						oClnt.QueryString[asQueryStringKeysAndValues[ix]] = asQueryStringKeysAndValues[ix + 1];
				}

				try
				{
					String sDownloadedFolder = Path.GetDirectoryName(sDownloadedFilename);
					if (!String.IsNullOrEmpty(sDownloadedFolder) && !Directory.Exists(sDownloadedFolder))
						Directory.CreateDirectory(sDownloadedFolder);

					// An existing target is made writable and deleted first, so a failed download
					// cannot leave the old file behind.
					if (File.Exists(sDownloadedFilename))
					{
						FileAttributes oAttrs = File.GetAttributes(sDownloadedFilename);
						if ((oAttrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
						{
							CLog.Log("Downloaded target file is readonly. Switching to write: " + sDownloadedFilename);
							File.SetAttributes(sDownloadedFilename, oAttrs & ~FileAttributes.ReadOnly);
						}

						File.Delete(sDownloadedFilename);
					}

					//Begin read
					using (Stream st = oClnt.OpenRead(sURL))
					{
						// FileMode.Create creates or truncates the file; success is recorded only
						// after the whole response is copied.
						using (FileStream sw = File.Open(sDownloadedFilename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
							st.CopyTo(sw);
					}

					bSuccessfulDownload = true;
				}
				catch (Exception xcp)
				{
					// Any exception returns false, and a partly written target file is deleted so
					// no truncated file remains.
					if (File.Exists(sDownloadedFilename))
					{
						File.Delete(sDownloadedFilename);
						CLog.Log(xcp, "CHttpPostRequest.DownloadFile", String.Format("Downloaded file '{0}' has been removed.", sDownloadedFilename));
					}
					else
						CLog.Log(xcp, "DownloadFile", "Couldn't download file due to exception.");
				}

				return bSuccessfulDownload;
			}
		}

		public static Boolean DownloadFile(String sURL, String sDownloadedFilename)
		{
			return DownloadFile(sURL, sDownloadedFilename, (String[])null);
		}

		public static WebClient DownloadFileAsync(String sURL, String sDownloadedFilename, CProgressMonitor monitor)
		{
			WebClient client = null;
			try
			{
				client = new WebClient();

				if (File.Exists(sDownloadedFilename))
				{
					FileAttributes oAttrs = File.GetAttributes(sDownloadedFilename);
					if ((oAttrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						CLog.Log("Downloaded target file is readonly. Switching to write: " + sDownloadedFilename);
						File.SetAttributes(sDownloadedFilename, oAttrs & ~FileAttributes.ReadOnly);
					}

					File.Delete(sDownloadedFilename);
				}

				String sFolder = Path.GetDirectoryName(sDownloadedFilename);
				if(!String.IsNullOrEmpty(sFolder))
					if(!Directory.Exists(sFolder))
						Directory.CreateDirectory(sFolder);

				// The monitor is optional here; without it no handlers are attached.
				if (monitor != null)
				{
					client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(monitor.OnDownloadProgress);
					client.DownloadFileCompleted += new AsyncCompletedEventHandler(monitor.OnDownloadFileCompleted);
					monitor.webClient = client;
				}

				CLog.Log(String.Format("Downloading '{0}' to local file '{1}'", sURL, sDownloadedFilename));
				// Returns as soon as the transfer starts; completion and errors arrive through
				// DownloadFileCompleted, and a null return means setup failed before starting.
				client.DownloadFileAsync(new Uri(sURL, UriKind.Absolute), sDownloadedFilename);
				return client;
			}
			catch (Exception xcp)
			{
				CLog.Log(xcp);
				return null;
			}
		}

		public static Boolean UploadFileAsync(String sURL, CEncoding encRequest, String sUploadedFilename, CProgressMonitor monitor)
		{
			WebClient client = null;
			try
			{
				if (!File.Exists(sUploadedFilename))
				{
					CLog.Log(String.Format("UploadFileAsync :: Nothing to upload. The file {0} does not exist", sUploadedFilename));
					return false;
				}

				client = new WebClient();
				// The encoded request travels HTML-encoded in an encodedData header alongside the
				// file body.
				client.Headers.Add("encodedData", HtmlEncode(encRequest.Encode()));

				// A monitor is required: a null monitor throws here, the exception is logged, and
				// false is returned before any upload starts.
				client.UploadProgressChanged += new UploadProgressChangedEventHandler(monitor.OnUploadProgressChanged);
				client.UploadFileCompleted += new UploadFileCompletedEventHandler(monitor.OnUploadFileCompleted);
				monitor.webClient = client;

				client.UploadFileAsync(new Uri(sURL, UriKind.Absolute), "POST", sUploadedFilename);
				return true;
			}
			catch (Exception xcp)
			{
				CLog.Log(xcp, "UploadFileAsync");
				return false;
			}
		}

		/// <summary>
		/// The buffer is sent with UploadDataAsync, so UploadDataCompleted is the event hooked and
		/// the monitor's OnUploadDataCompleted handler is raised for this call.
		/// </summary>
		public static Boolean UploadFileAsync(String sURL, CEncoding encRequest, byte[] buffer, CProgressMonitor monitor)
		{
			WebClient client = null;
			try
			{
				client = new WebClient();
				client.Headers.Add("encodedData", HtmlEncode(encRequest.Encode()));

				client.UploadProgressChanged += new UploadProgressChangedEventHandler(monitor.OnUploadProgressChanged);
				client.UploadDataCompleted += new UploadDataCompletedEventHandler(monitor.OnUploadDataCompleted);
				monitor.webClient = client;

				client.UploadDataAsync(new Uri(sURL, UriKind.Absolute), "POST", buffer);
				return true;
			}
			catch (Exception xcp)
			{
				CLog.Log(xcp, "UploadFileAsync");
				return false;
			}
		}

		public static String UploadFile(String sURL, String sFileFormField, String sFileName, Dictionary<String, String> headers)
		{
			return UploadFile(sURL, sFileFormField, sFileName, headers, null);
		}

		public static String UploadFile(String sURL, String sFileFormField, String sFileName, Dictionary<String, String> headers, System.IO.Stream inFile)
		{
			Boolean bStreamCreated = false;
			try
			{
				// A stream passed in stays open for the caller; only a FileStream opened here from
				// sFileName is closed in finally.
				if (inFile == null)
				{
					bStreamCreated = true;
					inFile = new FileStream(sFileName, FileMode.Open, FileAccess.Read);
				}

				String sHeader = "";
				// Each headers entry becomes its own form field with a URL-encoded value ahead of
				// the file part; headers must not be null.
				foreach (KeyValuePair<String, String> header in headers)
				{
					sHeader += "-------------------------------7cf2a827f01ae\r\nContent-Disposition: form-data; name=\"" + header.Key + "\"\r\n\r\n" + HttpUtility.UrlEncode(header.Value) + "\r\n";
				}

				sHeader += "-------------------------------7cf2a827f01ae\r\nContent-Disposition: form-data; name=\"" + sFileFormField + "\"; filename=\"" + sFileName + "\"\r\n\r\n";

				String sFooter = "\r\n-------------------------------7cf2a827f01ae--";

				byte[] aHeader = new byte[sHeader.Length];
				aHeader = System.Text.Encoding.UTF8.GetBytes(sHeader);

				// Reads the whole stream into memory, sized by Length, and loops because Read may
				// return fewer bytes than asked, until it returns 0.
				byte[] aFile = new byte[inFile.Length];
				Int32 iRead;
				Int32 iOffset = 0;
				while ((iRead = inFile.Read(aFile, iOffset, aFile.Length - iOffset)) > 0)
					iOffset += iRead;

				byte[] aFooter = System.Text.Encoding.UTF8.GetBytes(sFooter);

				// The body is the header bytes, the file bytes and the closing delimiter copied
				// back to back. Exceptions here are not caught and reach the caller, unlike in the
				// buffer overload.
				byte[] buffer = new byte[aHeader.Length + aFile.Length + aFooter.Length];
				Buffer.BlockCopy(aHeader, 0, buffer, 0, aHeader.Length);
				Buffer.BlockCopy(aFile, 0, buffer, aHeader.Length, aFile.Length);
				Buffer.BlockCopy(aFooter, 0, buffer, aHeader.Length + aFile.Length, aFooter.Length);

				return UploadFile(sURL, buffer);
			}
			finally
			{
				if (bStreamCreated)
				{
					inFile.Close();
					inFile.Dispose();
				}
			}
		}

		public static String UploadFile(String sURL, byte[] buffer)
		{
			try
			{
				WebClient client = new WebClient()
				{
					Proxy = Proxy,
					UseDefaultCredentials = true,
					Headers = { { "Content-Type", "multipart/form-data; boundary=" + BOUNDARY } }
				};


				// Posted with the useSystemProxy setting and default credentials; the buffer must
				// already be a multipart body that uses BOUNDARY.
				byte[] aResponse = client.UploadData(new Uri(sURL, UriKind.Absolute), "POST", buffer);
				if (aResponse != null)
				{
					// The response is read as ASCII and searched case-insensitively for the first
					// keyname element; its text becomes the last path segment of the returned view
					// address. A missing match, a null response or any exception gives an empty
					// string.
					string sResponse = System.Text.Encoding.ASCII.GetString(aResponse);
					System.Text.RegularExpressions.Regex oReg = new System.Text.RegularExpressions.Regex("<keyname>([^<]+)</keyname>", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
					System.Text.RegularExpressions.Match oMatch = oReg.Match(sResponse);
					if (oMatch == null || !oMatch.Success)
						return String.Empty;

					return String.Format("http://files.example:9779/index/view/file/{0}", oMatch.Groups[1].Value);
				}

				return String.Empty;
			}
			catch (Exception xcp)
			{
				CLog.Log(xcp);
				return String.Empty;
			}
		}

		/// <summary>
		/// Appends count bytes to fileName, creating it if absent; the stream is closed even when
		/// Write throws.
		/// </summary>
		private void SaveToFile(byte[] buffer, int count, String fileName)
		{
			FileStream fs = null;
			try
			{
				fs = File.Open(fileName, FileMode.Append, FileAccess.Write);
				fs.Write(buffer, 0, count);
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}
		}

		protected StreamReader GetUrlStream(String sUrl, Boolean bKnownUrl, ref String sErr)
		{
			try
			{
				// Create a request for the specified remote file name
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sUrl);
				request.Proxy = Proxy;
				request.UserAgent = _sUserAgent;
				request.KeepAlive = false;

				//The Remote side sends us cookie too... We only need the session cookie
				String sCacheResult = CAspNetCache.Get(sUrl);
				// The cached value is the whole ASP.NET_SessionId=... segment and becomes the
				// entire Cookie header.
				if (!String.IsNullOrEmpty(sCacheResult))
					request.Headers.Set(HttpRequestHeader.Cookie, sCacheResult);				

				// Plain HTTP uses the global idle time and timeOut seconds, e.g. 15 gives 15000
				// ms. HTTPS to a known URL, or to a base URI with a stored certificate, uses
				// timeOut for both limits; any other HTTPS target gets 300000 ms, five minutes.
				if (!IsUsingSSL(request.Address))
				{
					request.ServicePoint.MaxIdleTime = ServicePointManager.MaxServicePointIdleTime;
					request.Timeout = _iTimeOut * 1000;
				}
				else
				{
					if (bKnownUrl || CCertificateCache.IsInCache(GetBaseURI(request.Address)))
					{
						request.ServicePoint.MaxIdleTime = _iTimeOut * 1000;
						request.Timeout = _iTimeOut * 1000;
					}
					else
					{
						request.ServicePoint.MaxIdleTime = 300000;
						request.Timeout = 300000;
					}
				}

				// After the body is copied to the request, the buffer and writer are closed and
				// set to null, so this instance sends a GET next time unless new data is added.
				if (_oPostWriter != null)
				{
					request.Method = "POST";
					request.ContentType = this.encTypeStr;

					Stream oPostRsStream = request.GetRequestStream();

					_oPostStream.WriteTo(oPostRsStream);
					_oPostStream.Close();
					_oPostStream = null;
					_oPostWriter.Close();
					_oPostWriter = null;

					oPostRsStream.Close();
				}

				HttpWebResponse response = (HttpWebResponse)request.GetResponse();
				Encoding enc;
				try
				{
					// The charset comes from the Content-Type header. Names that are not valid
					// charsets fall back to UTF-8 through the catch block.
					String sCharSet = null;
					if (!String.IsNullOrEmpty(response.ContentType))
						sCharSet = new System.Net.Mime.ContentType(response.ContentType).CharSet;
					if (!String.IsNullOrEmpty(sCharSet))
						enc = System.Text.Encoding.GetEncoding(sCharSet.Trim('"'));
					else
						enc = System.Text.Encoding.UTF8;
				}
				catch (Exception xcp)
				{
					CLog.Log(xcp, "GetUrlStream", "The provided encoding format would not work. Using default UTF8");
					enc = System.Text.Encoding.UTF8;
				}

				String sCookie = response.Headers["Set-Cookie"];
				if (!String.IsNullOrEmpty(sCookie))
				{
					// Only a segment that begins exactly with ASP.NET_SessionId and has '=' after
					// position 0 is stored, keyed by the request URL's scheme and authority; a
					// segment with a leading space does not match.
					String[] cookies = sCookie.Split(';');
					if (cookies != null && cookies.Length > 0)
					{
						foreach (String keyValue in cookies)
						{
							if (keyValue.StartsWith("ASP.NET_SessionId") && keyValue.IndexOf("=") > 0)
							{
								CAspNetCache.Set(sUrl, keyValue);
								break;
							}
						}
					}
				}

				// The caller owns the reader and the response stream under it; GetUrl disposes it
				// through using.
				return new StreamReader(response.GetResponseStream(), enc);
			}
			catch (WebException webXcp)
			{
				// WebExceptions are logged and rethrown; all other exceptions are logged, copied
				// into sErr and turned into a null return.
				CLog.Log(webXcp, "CHttpPostRequest::GetUrlStream", String.Format("Communication error when contacting {0}", sUrl));
				// Error getting stream 
				throw;
			}
			catch (Exception xcp)
			{
				CLog.Log(xcp);
				sErr = xcp.Message;
				return null;
			}
		}

		public static String QuickSend(String sUrl, String sFieldName, String sFieldValue)
		{
			CHttpPostRequest oReq = new CHttpPostRequest(EFormEncType.etUrlEncoded);
			oReq.AddPostData(sFieldName, sFieldValue);

			String sErr = "";
			String sRet = "";
			try
			{
				sRet = oReq.GetUrl(sUrl, ref sErr);

				// When GetUrl returned the error text, sRet already equals sErr, so an sErr of "x"
				// gives "x(x)". A thrown WebException becomes a "Communication error" message
				// instead.
				if (sErr.Length > 0)
					sRet = sErr + "(" + sRet + ")";
			}
			catch (Exception xcp)
			{
				CLog.Log(xcp, "QuickSend", String.Format("url: {0}, fieldName: {1}, fieldValue: {2}", sUrl, sFieldName, sFieldValue));
				sRet = "Communication error. Message: " + xcp.Message;
			}

			return sRet;
		}

		public static String HtmlEncode(String sSource)
		{
			return HttpUtility.HtmlEncode(sSource);
		}

		/// <summary>
		/// Generates HTML encoded string with no non-ASCII chars (% with no semicolon at the end is LEGACY representation of percent, because it's sometimes mistook for encoded UTF8 char)
		/// </summary>
		/// <param name="sSource">Value to encode into HTML, including additional specific escape character sequences</param>
		/// <returns></returns>
		public static String HtmlCharEncode(String sSource)
		{
			// Works per UTF-16 unit after HTML encoding, so any unit above 127 left by HtmlEncode
			// becomes a numeric entity, e.g. € (8364) gives &#8364;, and each half of a surrogate
			// pair is written separately.
			char[] aSource = HtmlEncode(sSource).ToCharArray();
			StringBuilder oSb = new StringBuilder(sSource.Length + (Int32)(sSource.Length * 0.1));
			for (int ix = 0; ix < aSource.Length; ix++)
			{
				Int32 iCode = Convert.ToInt32(aSource[ix]);

				if (iCode > 127)
					oSb.AppendFormat("&#{0};", iCode);
				else
					oSb.Append(aSource[ix]);
			}

			return oSb.ToString();
		}

		public static String HtmlDecode(String sSource)
		{
			return HttpUtility.HtmlDecode(sSource);
		}

		public static String GetBaseURI(String address)
		{
			Uri baseUri;
			// The parse result is not checked: the private overload needs an absolute URI, and an
			// unparsable or relative address throws there instead of returning a value.
			Uri.TryCreate(address, UriKind.RelativeOrAbsolute, out baseUri);

			return GetBaseURI(baseUri);
		}

		private static String GetBaseURI(Uri address)
		{
			String sBase = address.AbsoluteUri;
			String sRelative = address.PathAndQuery;

			if (sRelative.Length > 0)
				sBase = sBase.Substring(0, sBase.LastIndexOf(sRelative));

			return sBase;
		}

		public static String Combine(String sBaseUri, String sRelPath)
		{
			UriBuilder bld = new UriBuilder(sBaseUri)
			{
				Path = sRelPath
			};

			return bld.Uri.AbsoluteUri;
		}

		/// <summary>
		/// Only an https scheme counts; GetUrlStream uses this to choose its timeout branch.
		/// </summary>
		private static Boolean IsUsingSSL(Uri address)
		{
			return address.Scheme.ToLower() == "https";
		}

		///<summary>
		///Pops up a dialog window displaying the X509Certificate
		///</summary>
		public static void ShowCertificate(X509Certificate certificate)
		{
			X509Certificate2 dlgCert = new X509Certificate2(certificate);
			X509Certificate2UI.DisplayCertificate(dlgCert);
		}

		/// <summary>
		/// validExpiry turns false only when chain errors are flagged and some chain status reports
		/// NotTimeValid; chain is read only in that case, so it may be null when no chain error is
		/// reported.
		/// </summary>
		public static void ValidateCertificate(X509Chain chain, SslPolicyErrors sslPolicyErrors, out Boolean validCA, out Boolean validExpiry, out Boolean validName)
		{

			// Each flag is true only when none of its errors is reported.
			validCA = (sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNotAvailable |
				SslPolicyErrors.RemoteCertificateChainErrors)) == 0;

			//Example: verify chain errors; give specialized meaning to Chain Errors flag being set.
			//Only time an error may not be considered a problem is :
			//(sslPolicyErrors == SslPolicyErrors.RemoteCertificateChainErrors) && ChainErrInvalidDate(chain.ChainStatus)
			//NOTE: Self-Hosted Wcf services should Usually always see the chain mismatch - keep this in mind
			validExpiry = !(((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0) &&
				(ChainErrInvalidDate(chain.ChainStatus)));

			validName = (sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) == 0;
		}

		private static Boolean ChainErrInvalidDate(X509ChainStatus[] status)
		{
			// Compares with ==, so an entry counts only when its Status is exactly NotTimeValid;
			// an empty array gives false.
			foreach (X509ChainStatus xcs in status)
			{
				if (xcs.Status == X509ChainStatusFlags.NotTimeValid)
				{
					return true;
				}
			}
			return false;
		}
	}

}
