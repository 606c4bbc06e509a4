/*
 * Holds one PEN's identity, URLs, content versions and profile settings, all drawn from a server
 * response kept as a CEncoding. ImportData stores that response and re-encodes it into
 * srcServerData. It reads the version keys and fills the nested PenProfile from the "enc-profile"
 * child. Several string getters cache their own field and fall back to PenProfile values while
 * that field is empty. The icon getters load a cached file from the media folder, downloading it
 * first when missing, and check its leading bytes against known image signatures. On any failure
 * they fall back to toolbar resources. When no live encoding is held, for example after JSON
 * deserialization, encSrvData rebuilds it from srcServerData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Security.Cryptography.X509Certificates;

using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using NLog;
using galvadex.Client.COMAddin.OL.Properties;

namespace galvadex.Client
{
    using Toolbar = galvadex.Client.COMAddin.OL.Properties.Toolbar;
	/// <summary>
	/// Class containing information about a PEN (PrivateEmail Network)
	/// </summary>
	public class CPEN
	{
		#region Constants
		//
		// Pen properties
		//
		const string PEN_NAME_KEY = "serviceName";
		/// <summary>
		/// The GUID key is read from the top level of the server data, while the code, name and
		/// media player keys are read from the "enc-profile" child by PenProfile.ImportPenProfile.
		/// </summary>
		const string PEN_GUID_KEY = "str-serviceGuid";
		const string PEN_CODE_KEY = "penCode";
		const string PEN_MEDIA_PLAYER_VERSION_KEY = "str-mediaPlayerVersion";

		//
		// Resources properties
		//
		const string PROFILE_VERSION_KEY = "int-profile-version";
		/// <summary>
		/// These version keys sit at the top level of the server data and are read both by
		/// ImportData and by the lazy version getters.
		/// </summary>
		const string CAPTIONS_VERSION_KEY = "int-captions-version";
		const string MEDIAFILES_VERSION_KEY = "int-mediaFiles-version";

		/// <summary>
		/// PenProfile's constructor uses this default, and ImportPenProfile restores it when the
		/// server sends an empty do-not-reply value.
		/// </summary>
		public const string NOREPLY_EMAILADDRESS = "notification-do-not-reply@securemail.example";

		const int ICONHEIGHT = 16;
		const int ICONWIDTH = 16;
		#endregion

		#region Private members
		/// <summary>
		/// Shared by CPEN and its nested classes, which write exceptions and load failures here at
		/// Info level.
		/// </summary>
		private static Logger logger = LogManager.GetCurrentClassLogger();
		private Image _imgIcon16x;
		private Image _imgIcon24x;
		/// <summary>
		/// Starts true and is overwritten by whichever icon getter loaded last, so it reflects only
		/// the most recent 16x or 24x load.
		/// </summary>
		private bool _bUsingDefaultIcons;

		/// <summary>
		/// An empty value in any of these fields means "not set"; the matching getter then copies
		/// the value from penProfile and keeps it, so later profile imports do not replace a
		/// non-empty cached value.
		/// </summary>
		private string _sPenGuid;
		private string _sPenCode;
		private string _sPenName;
		private string _sServicesUrl;
		private string _sWciUrl;
		private int _iCertLevel;

		/// <summary>
		/// _encSvrData is the parsed server response; _encProfile caches its "enc-profile" child
		/// and is cleared by ImportData so a new response is read.
		/// </summary>
		private CEncoding _encSvrData;
		private CEncoding _encProfile;

		/// <summary>
		/// -1 marks a version as not yet read; any negative value makes the getter read it again
		/// from encSrvData.
		/// </summary>
		private int _iProfileVersion = -1;
		private int _iCaptionsVersion = -1;
		private int _iMediafilesVersion = -1;
		#endregion

		#region Constructors
		/// <summary>
		/// Both icons start null so the first access of each getter triggers its load; every other
		/// constructor chains here first.
		/// </summary>
		public CPEN()
		{
			_encSvrData = null;
			penProfile = new PenProfile();
			_imgIcon16x = null;
			_imgIcon24x = null;
			_bUsingDefaultIcons = true;
			imgListIndex = -1; // [deprecated] This value tells if an icon has been set for this pen
		}

		/// <summary>
		/// Runs the default setup and then ImportData; a null oData leaves the default state
		/// unchanged.
		/// </summary>
		public CPEN(CEncoding oData)  : this()
		{
			ImportData(oData);
		}

		/// <summary>
		/// The explicit name and GUID take priority over profile values, because the getters only
		/// fall back when the field is empty.
		/// </summary>
		public CPEN(string sPENName, string sPENGuid)  : this()
		{
			penName = sPENName;
			penGuid = sPENGuid;
		}
		#endregion

		#region Properties
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public bool usingDefaultIcons
		{
			get
			{
				return _bUsingDefaultIcons;
			}
		}

		/// <summary>
		/// A PEN with no services URL, neither set directly nor found in its profile, is treated as
		/// a placeholder, and the icon getters skip any download for it.
		/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public bool isDummy
		{
			get
			{
				return string.IsNullOrEmpty(servicesURL);
			}
		}

		///
		/// Backup of the image container's index. 
		/// Useful to ensure the correct image for a pen is loaded.
		/// -1 when no image is loaded.
		[Newtonsoft.Json.JsonIgnoreAttribute]
		[Obsolete("Using SecureAccountBinding.ImageIndex instead.")]
		public int imgListIndex { get; set;  }

		/// <summary>
		/// Image used to represent the PEN on the UI (native toolbar)
		/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public Image imgIcon16x
		{
			// Runs once per null field: a placeholder PEN or any failed LoadPenIcon gets the
			// toolbar icon. LoadPenIcon writes _imgIcon16x itself, and the null check covers a
			// true result that stored no image.
			get
			{
				if (_imgIcon16x == null)
				{
					try
					{
						if (this.isDummy)
						{
							_imgIcon16x = Toolbar.penIcon16x;
							_bUsingDefaultIcons = true;
						}
						else if (!LoadPenIcon("16x")
							|| _imgIcon16x == null)
						{
							_imgIcon16x = Toolbar.penIcon16x;
							_bUsingDefaultIcons = true;
						}
						else
						{
							_bUsingDefaultIcons = false;
						}
					}
					catch (System.Exception ex)
					{
						// Any exception, such as a null services URL or code, or an I/O or
						// decoding error, ends in the default icon instead of propagating to the
						// UI.
						CPEN.logger.Info(ex);
						_imgIcon16x = Toolbar.penIcon16x;
						_bUsingDefaultIcons = true;
					}
				}

				return _imgIcon16x;
			}
			// Setting null makes the next read run the load path again.
			set
			{
				_imgIcon16x = value;
			}
		}

		[Newtonsoft.Json.JsonIgnoreAttribute]
		public Image imgIcon24x
		{
			// Works the same as the 16x getter, but its fallback is the 32x toolbar resource
			// rather than a 24x one.
			get
			{
				if (_imgIcon24x == null)
				{
					try
					{
						if (this.isDummy)
						{
							_imgIcon24x = Toolbar.defaultPenIcon32x;
							_bUsingDefaultIcons = true;
						}
						else if (!LoadPenIcon("24x")
							|| _imgIcon24x == null)
						{
							_imgIcon24x = Toolbar.defaultPenIcon32x;
							_bUsingDefaultIcons = true;
						}
						else
						{
							_bUsingDefaultIcons = false;
						}
					}
					catch (System.Exception ex)
					{
						CPEN.logger.Info(ex);
						_imgIcon24x = Toolbar.defaultPenIcon32x;
						_bUsingDefaultIcons = true;
					}
				}

				return _imgIcon24x;
			}
			set
			{
				_imgIcon24x = value;
			}
		}

		public string penGuid
		{
			get
			{
				// When no GUID was given, it is taken from the top-level server data. An empty
				// result is not cached, so the getter looks it up again on each read.
				if (string.IsNullOrEmpty(_sPenGuid) && encSrvData != null)
				{
					_sPenGuid = encSrvData.GetValue(PEN_GUID_KEY);
				}

				return _sPenGuid;
			}
			set { _sPenGuid = value; }
		}

		public string penCode
		{
			get
			{
				// Falls back to the profile's code, which stays null until an imported profile
				// contains the code key.
				if (string.IsNullOrEmpty(_sPenCode))
				{
                    _sPenCode = penProfile.penCode;
				}

				return _sPenCode;
			}
			set { _sPenCode = value; }
		}

		public string penName
		{
			get
			{
				if (string.IsNullOrEmpty(_sPenName))
				{
					_sPenName = penProfile.penName;
				}

				return _sPenName;
			}
			set { _sPenName = value; }
		}

		public string msgApiUrl
		{
			get
			{
				// Derives the API base by text replacement, for example
				// ".../services/services.aspx" becomes ".../api". A URL without that substring
				// comes back unchanged, and a missing services URL gives null.
				string servicesUrl = servicesURL;
				if (!String.IsNullOrEmpty(servicesUrl))
					return servicesUrl.Replace("services/services.aspx", "api");
				return null;
			}
		}

		public string servicesURL
		{
			get
			{
				// Falls back to the profile value, so isDummy depends on both this field and the
				// imported profile.
				if (string.IsNullOrEmpty(_sServicesUrl))
				{
					_sServicesUrl = penProfile.servicesUrl;
				}

				return _sServicesUrl;
			}
			set
			{
				_sServicesUrl = value;
			}
		}

		public string wciUrl
		{
			get
			{
				if (string.IsNullOrEmpty(_sWciUrl))
				{
					// The web content URL comes from the profile's dsURL key when not set
					// directly.
					_sWciUrl = penProfile.dsURL;
				}

				return _sWciUrl;
			}
			set
			{
				_sWciUrl = value;
			}
		}

		public int certLevel
		{
			get { return _iCertLevel; }
			set { _iCertLevel = value; }
		}

		[Newtonsoft.Json.JsonIgnoreAttribute]
		public string penMediaplayerFullPath
		{
			get
			{
				// Built from the profile version, so the default "1.2.2481" gives
				// "mediaplayer1.2.2481.swf" inside the media folder.
				return Path.Combine(CConfig.mediaFolder, "mediaplayer" + this.penProfile.mediaPlayerVersion + @".swf");
			}
		}

		[Newtonsoft.Json.JsonIgnoreAttribute]
		public string penMediaplayerFullUrl
		{
			get
			{
				// wciUrl must be non-null here, since TrimEnd is called on it. Trimming the
				// trailing slash keeps ".../web/" and ".../web" producing the same "/_assets/..."
				// URL.
				return string.Format("{0}/_assets/mediaplayer{1}.swf", this.wciUrl.TrimEnd('/'), this.penProfile.mediaPlayerVersion);
			}
		}

		[Newtonsoft.Json.JsonIgnoreAttribute]
		public string bannerUrl
		{
			get
			{
				// Uses penCode, so a PEN with code "ABC" gets ".../_assets/banner_ABC.jpg"; wciUrl
				// must be non-null.
				return string.Format("{0}/_assets/banner_{1}.jpg", this.wciUrl.TrimEnd('/'), this.penCode);
			}
		}

		[Newtonsoft.Json.JsonIgnoreAttribute]
		internal CEncoding encSrvData
		{
			get
			{
				// Parsed lazily from srcServerData. With no stored source, an empty CEncoding is
				// created so callers never receive null.
				if (_encSvrData == null)
				{
					if (string.IsNullOrEmpty(srcServerData))
					{
						_encSvrData = new CEncoding();
					}
					else
					{
						_encSvrData = new CEncoding(srcServerData);
					}
				}
				return _encSvrData;
			}
		}

		[Newtonsoft.Json.JsonIgnoreAttribute]
		private CEncoding encProfile
		{
			get
			{
				if (_encProfile == null)
				{
					// Cached after the first lookup until ImportData clears it, so the parsed
					// child is reused across calls.
					_encProfile = this.encSrvData.GetValueAsChild("enc-profile");
				}

				return _encProfile;
			}
		}

		[Newtonsoft.Json.JsonIgnoreAttribute]
		public CEncoding captions
		{
			// Not cached: each access asks encSrvData for the child again.
			get { return (this.encSrvData.GetValueAsChild("enc-captions")); }
		}

		[Newtonsoft.Json.JsonIgnoreAttribute]
		public CEncoding mediafiles
		{
			// Like captions, this child is looked up again on every access.
			get { return (this.encSrvData.GetValueAsChild("enc-mediaFiles")); }
		}


		public int profileVersion
		{
			get
			{
				// Reads lazily from server data when no version was imported or set; the same
				// pattern repeats for captions and media files.
				if (_iProfileVersion < 0)
				{
					_iProfileVersion = encSrvData.GetValueAsInt(PROFILE_VERSION_KEY);
				}

				return _iProfileVersion;
			}
			set
			{
				_iProfileVersion = value;
			}
		}

		public int captionsVersion
		{
			get
			{
				if (_iCaptionsVersion < 0)
				{
					_iCaptionsVersion = encSrvData.GetValueAsInt(CAPTIONS_VERSION_KEY);
				}

				return _iCaptionsVersion;
			}
			set
			{
				_iCaptionsVersion = value;
			}
		}

		public int mediafilesVersion
		{
			get
			{
				if (_iMediafilesVersion < 0)
				{
					_iMediafilesVersion = encSrvData.GetValueAsInt(MEDIAFILES_VERSION_KEY);
				}

				return _iMediafilesVersion;
			}
			set
			{
				_iMediafilesVersion = value;
			}
		}

		/// <summary>
		/// True if the PEN's certificate was accepted for this session only
		/// (ObscureUI -> Bindings list present in the ribbon -> clicking some obscured banner).
		/// Use in conjunction with certPermanentlyAccepted.
		/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public bool certSessionAccepted{ get; set; }

		/// <summary>
		/// True if the PEN's certificate was permanently accepted.
		/// (ObscureUI -> Pop-up dialog -> Click "Accept Certificate").
		/// Use in conjunction with certSessionAccepted.
		/// </summary>
		public bool certPermanentlyAccepted{ get; set; }

		/// <summary>
		/// The PEN's certificate.
		/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public X509Certificate certificate{ get; set; }

		/// <summary>
		/// The PEN profile
		/// </summary>
		public PenProfile penProfile { get; set; }

		/// <summary>
		/// The server's response used to create a PEN
		/// </summary>
		public string srcServerData
		{
			get;
			set;
		}
		#endregion

		#region Implementation
		/// <summary>
		/// Only "16x" and "24x" produce a URL. Everything before "services/" is kept and the asset
		/// path is appended, so ".../services/services.aspx" with code "ABC" and "16x" gives
		/// ".../web/_assets/penIcon16x_ABC.gif". A missing marker, or one at index 0, gives an
		/// empty string.
		/// </summary>
		private string GetPenIconUri(string sIconId)
		{
			if (sIconId == "16x" || sIconId == "24x")
			{
				string sUri = servicesURL;
				// servicesURL must be non-null here; IndexOf on null throws, which the icon
				// getters catch.
				int iPos = sUri.IndexOf("services/");
				if (iPos <= 0)
				{
					return "";
				}

                if (sIconId == "16x")
                {
                    sUri = sUri.Remove(iPos) + "web/_assets/penIcon16x_" + this.penCode + @".gif";
                }
                else
				{
                    sUri = sUri.Remove(iPos) + "web/_assets/penIcon24x_" + this.penCode + @".gif";
				}

				return sUri;
			}

			return "";
		}

		/// <summary>
		/// Formats the executing assembly's public key token as hex without dashes; for example,
		/// bytes 0xAB, 0x01 become "AB-01" and then "AB01". An unsigned assembly yields an empty
		/// token, which is logged and returned as null.
		/// </summary>
		static private string GetAssemblyToken()
		{
			string token = string.Empty;

			token = BitConverter.ToString(Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()).Replace("-", string.Empty);
			if (token == string.Empty)
			{
				logger.Info("Security error. Icons DLL must be strong named");
				return null;
			}

			return token;
		}

		/// <summary>
		/// Built once and shared by all instances. LoadPenIcon compares these prefixes against the
		/// first four file bytes after ASCII decoding.
		/// </summary>
		static private List<string> _imgHeaders = null;
		static private List<string> imgHeaders
		{
			get
			{
				if (_imgHeaders == null)
				{
					_imgHeaders = new List<string>(
						new string[]
						{ 
							"\u00FF\u00D8",													// JPG
							"BM",															// BMP
							"GIF",															// GIF
							ASCIIEncoding.ASCII.GetString(new byte[]{ 0x89, 0x50, 0x4E, 0x47})	// PNG
						}
					);
				}

				return _imgHeaders;
			}
		}

		/// <summary>
		/// The cached file name has no extension: the PEN GUID, a dash and the icon id, for example
		/// "&lt;guid&gt;-16x".
		/// </summary>
		public string GetIconPath(string sIconId)
		{
			return Path.Combine(CConfig.mediaFolder, (this.penGuid + "-" + sIconId));
		}
		
		/// <summary>
		/// Uses a file in the media folder, downloading it only when absent. It checks the leading
		/// bytes, decodes the image into the matching icon field and returns true. Every failure
		/// returns false, and invalid files are deleted so the next call downloads again.
		/// </summary>
		private bool LoadPenIcon(string sIconId)
		{
			if (string.IsNullOrEmpty(sIconId))
			{
				logger.Info("  ** LoadPenIcon received an empty reference for IconId");
				return false;
			}

			string sPath = CConfig.mediaFolder;
			string sIconFile = GetIconPath(sIconId);

			// The media folder is created on demand, because DownloadFile writes straight to
			// sIconFile.
			if (!File.Exists(sIconFile))
			{
				if (!Directory.Exists(sPath))
				{
					Directory.CreateDirectory(sPath);
				}

				string sUri = "";
				// penCode must be non-null; an empty code means no icon URL can be built.
				if (this.penCode.Length == 0)
				{
					logger.Info("  ** LoadPenIcon does not have pen Code to work with. PEN: " + this.penName);
					return false;
				}

				string sUrl = GetPenIconUri(sIconId);
				sUri = sUrl;
                // An empty URL skips the download entirely, and a failed download leaves nothing
                // to read, so both return false.
                if (sUrl.Length == 0 ||
					!CHttpPostRequest.DownloadFile(sUri, sIconFile))
				{
					CPEN.logger.Info(string.Format("The PEN icon cannot be downloaded from the server. Icon id: {0}, uri: {1}", sIconId, sUri));
					return false;
				}
			}

			// Set when the file is empty, has an unrecognised header, or throws while being read;
			// the finally block then deletes it.
			bool bRemoveInvalidFile = false;
			try
			{
				// reading the image
				string sPenIconPath = sIconFile;
                // Opened with ReadWrite sharing so another handle writing the same file does not
                // block this read.
                using (FileStream fsReadImgFile = new FileStream(sPenIconPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
                    if (fsReadImgFile == null || fsReadImgFile.Length == 0)
                    {
                        CPEN.logger.Info(string.Format(
                            "CPen.LoadPenIcon :: Cannot open icon file (empty stream)\n - IconId: {0}\n - IconPath: {1}. Removing local file", sIconId, sIconFile));
                        bRemoveInvalidFile = true;
                        return false;
                    }

					byte[] buff = new byte[4];
					// Reads at most four bytes; a shorter file leaves the rest of the buffer as
					// zeros.
					fsReadImgFile.Read(buff, 0, buff.Length);

					string sHeader = Encoding.ASCII.GetString(buff);
					if (imgHeaders.Exists((str) => sHeader.StartsWith(str)))
					{
						// Rewinds so the decoder sees the whole file, including the header just
						// read.
						fsReadImgFile.Position = 0;
					}
					else
					{
						CPEN.logger.Info(string.Format(
							"CPen.LoadPenIcon :: Specified file does not seem to be a valid image file\n - IconId: {0}\n - IconPath: {1}. Removing local file", sIconId, sIconFile));
						bRemoveInvalidFile = true;
						return false;
					}

					if (sIconId == "16x")
					{
						// Copying into a new Bitmap detaches the icon from the stream. GDI+ images
						// made with FromStream need their stream open, and this one closes when
						// the using block ends.
						using (Image img = Image.FromStream(fsReadImgFile, false, true))
						{
							_imgIcon16x = new Bitmap(img);
						}
					}
					else if (sIconId == "24x")
					{
						using (Image img = Image.FromStream(fsReadImgFile, false, true))
						{
							_imgIcon24x = new Bitmap(img);
						}
					}
					else
					{
						// An unknown id returns false without marking the file for deletion.
						return false;
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				CPEN.logger.Info(ex, "LoadPenIcon", 
					string.Format("\n - IconId: {0}\n - IconPath: {1}. Removing file", sIconId, sIconFile));
				bRemoveInvalidFile = true;
			}
			finally
			{
				if (bRemoveInvalidFile)
				{
					File.Delete(sIconFile);
				}
			}

			// Reached only after the catch block, once finally has removed the file.
			return false;
		}

		/// <summary>
		/// Load the PEN icons from the resources of the PEN's media files assembly.
		/// </summary>
		/// <returns>True if the ICONS were loaded. False otherwise</returns>
		private bool LoadPenIcons2()
		{
			// Loads icons from a media-files DLL in the install folder, resolved by strong name
			// with this assembly's public key token. It needs a signed executing assembly.
			string assemblyToken = GetAssemblyToken();
			if (string.IsNullOrEmpty(assemblyToken))
			{
				return false;
			}

			// With GUID "G" and media files version 3, this resolves to "e2CI-MediaFiles-G-3.dll"
			// in the install folder.
			string penIconsDll = Path.Combine(CConfig.installFolder, "e2CI-MediaFiles-" + penGuid + "-" + mediafilesVersion + ".dll");
			logger.Info("  ** LoadPenIcons: trying to load " + penIconsDll);
			if (!File.Exists(penIconsDll))
			{
					return false;
			}
			else
			{
				logger.Info("      LoadPenIcons: DLL exists");
			}

			string strongAssemblyName = Path.GetFileNameWithoutExtension(penIconsDll);
			// Produces, for example, "e2CI-MediaFiles-G-3, PublicKeyToken=AB01" for Assembly.Load.
			strongAssemblyName = string.Format("{0}, PublicKeyToken={1}", strongAssemblyName, assemblyToken);
			Assembly localAssembly = null;
			try
			{
				localAssembly = Assembly.Load(strongAssemblyName, AppDomain.CurrentDomain.Evidence);
			}
			catch (Exception ex)
			{
				logger.Info(ex, "LoadPenIcons");
				// A DLL that fails to load is deleted from disk before the method returns false.
				File.Delete(penIconsDll);
			}

			if (localAssembly == null)
			{
				return false;
			}
			else
			{
				logger.Info("      LoadPenIcons: Assembly loaded correctly");
			}

			// Extract assets from the resource
			string[] resources = localAssembly.GetManifestResourceNames();
			logger.Info("      LoadPenIcons: How many resources: " + resources.Length);

			bool isImage16x = false;
			bool isImage24x = false;
			// Resource names must match exactly. If neither name is found, no icon changes, yet
			// the method still returns true.
			foreach (string sResourceName in resources)
			{
				if (sResourceName.Equals("penIcon16x.bmp"))
				{
					isImage16x = true;
				}
				else if (sResourceName.Equals("penIcon24x.gif"))
				{
					isImage24x = true;
				}
			}

			if (isImage16x)
			{
				// The stream stays open because the image reads from it for its whole lifetime.
				_imgIcon16x = Image.FromStream(localAssembly.GetManifestResourceStream("penIcon16x.bmp"));
			}

			if (isImage24x)
			{
				_imgIcon24x = Image.FromStream(localAssembly.GetManifestResourceStream("penIcon24x.gif"));
			}

			return true;
		}

		/// <summary>
		/// Clears both cached images and deletes their files, so the next getter access downloads
		/// again. The paths match GetIconPath's naming; _bUsingDefaultIcons is left as it is.
		/// </summary>
		public void ResetPENIcons()
		{
			_imgIcon16x = null;
			_imgIcon24x = null;

			string sPath = CConfig.mediaFolder;
			string sIconFile = Path.Combine(sPath, (this.penGuid + "-16x"));
			if (File.Exists(sIconFile))
			{
				File.Delete(sIconFile);
			}

			sIconFile = Path.Combine(sPath, (this.penGuid + "-24x"));
			if (File.Exists(sIconFile))
			{
				File.Delete(sIconFile);
			}
		}

		/// <summary>
		/// Populate this instance of CPEN with the server's response data.
		/// </summary>
		/// <param name="srvData"></param>
		public void ImportData(CEncoding srvData)
		{
			// A null response is ignored, leaving all current data in place.
			if (srvData == null)
			{
				return;
			}

			// The encoding is replaced and the cached profile child cleared before encProfile is
			// read, so the new "enc-profile" is used. srcServerData keeps a serialisable copy from
			// which encSrvData can rebuild.
			_encSvrData = srvData;
			_encProfile = null;
			this.srcServerData = srvData.Encode();

			// Each version changes only when its key is present; otherwise the previous value, or
			// -1, remains. Where a version is still -1, its getter later reads the key from the
			// new data.
			if (srvData.Exists(PROFILE_VERSION_KEY))
			{
				profileVersion = srvData.GetValueAsInt(PROFILE_VERSION_KEY);
			}

			if (srvData.Exists(MEDIAFILES_VERSION_KEY))
			{
				mediafilesVersion = encSrvData.GetValueAsInt(MEDIAFILES_VERSION_KEY);
			}

			if (srvData.Exists(CAPTIONS_VERSION_KEY))
			{
				captionsVersion = encSrvData.GetValueAsInt(CAPTIONS_VERSION_KEY);
			}

			// Populate enc-profile
			this.penProfile.ImportPenProfile(encProfile);
		}

		/// <summary>
		/// Clones a PEN profile
		/// </summary>
		/// <param name="pen">The PEN profile to clone</param>
		public void Clone(CPEN pen)
		{
			// Imports the other PEN's live encoding object, so both instances then hold the same
			// CEncoding. Cached name, code and URL fields on this instance stay as they were.
			this.ImportData(pen.encSrvData);
		}

		#endregion

		/// <summary>
		/// Internal structure containing information about a PEN's profile
		/// </summary>
		public class PenProfile
		{
			/// <summary>
			/// Initializes a new instance of a PenProfile
			/// </summary>
			public PenProfile()
			{
				// These defaults stay in effect for any key a later import does not contain.
				openAccess = true;
				reqInvite = false;
				allowUseEmail2SmtpServer = true;
				useEmail2SmtpServer = false;
				storageChunkSize = 4096;
				storageFolderMaxFiles = 200;
				allowVideo = true;
				allowRatings = false;
				disableOutlookStore = false;
				disableOutlookStoreExceptForPOP = false;

				dsTemplateFormat = "HTML";
				mediaPlayerVersion = "1.2.2481";
				defaultSecureRegEx = string.Empty;	// String.Empty indicates there's no default secure list. null would indicate no settings from user.
                blacklistRegEx = string.Empty;
				disclaimerText = string.Empty;
				disclaimerHtml = string.Empty;
				defaultSecureListAttach = false;
				defaultSecureAttachExcludeEmbedImg = true;
				disableDraftHooks = false;
				challengeResponseAuthCaption = "MEMBER ID / PIN";
				challengeResponseAuthSenderHelpUrl = "";
				autoRetrieveAttachments = false;
				// The default is given in bytes, while the server value is converted from
				// megabytes during import.
				autoRetrieveAttachMaxSize = 15000000;
				enableFileFreeze = false;
				promptFileFreeze = false;
				useAsyncUpload = false;
				useAsyncUploadThreshold = 0;

                // A null list means IsInNotificationEmailsList relies only on the CMail2Item
                // check.
                notificationEmailAddressList = null;
                this.doNotReplyEmailAddress = NOREPLY_EMAILADDRESS;
                defaultSecureDomains = null;
                sharedSentItems = false;

				enableFYEO = false;
				
				// Feature options start enabled and are refined by UpdateFromProfile at the end of
				// each import.
				features = new PenFeature();

				SSOEnabled = false;
			}

			#region Public members
			/// <summary>
			/// Unique identifier for a PEN
			/// <remarks>This field is set by the PEN's creator</remarks>
			/// </summary>
			public string penCode { get; set; }

			public string penName { get; set; }

			/// <summary>
			/// URL where the dlls for the current PEN are located
			/// </summary>
			public string servicesUrl { get; set; }

			/// <summary>
			/// Email address of the PEN's administrator
			/// </summary>
			public string adminEmailAddress { get; set; }

			/// <summary>
			/// Name of the PEN's administrator
			/// </summary>
			public string adminName { get; set; }

			/// <summary>
			/// If set to true, authenticated users are allowed to use the web registration form. 
			/// If set to false, only the PEN contacts are allowed (registration by invitation only).
			/// </summary>
			public bool openAccess { get; set; }

			public bool reqInvite { get; set; }

			public bool allowUseEmail2SmtpServer { get; set; }
        
			/// <summary>
			/// PEN preferences regarding galvadex SMTP server (Postini - bypass/force/leave/take-over)
			/// </summary>
			public bool useEmail2SmtpServer { get; set; }
        
			/// <summary>
			/// Default chunk size for attachment file pieces 
			/// </summary>
			public int storageChunkSize { get; set; }
        
			/// <summary>
			/// Maximum number of files in a storage folder 
			/// </summary>
			public int storageFolderMaxFiles { get; set; }

			/// <summary>
			/// Indicates if the media player (with video support) is needed or not.
			/// </summary>
			public bool allowVideo { get; set; }

			/// <summary>
			/// Indicates if external content rating is allowed or not.
			/// </summary>
			public bool allowRatings { get; set; }

            /// <summary>
            /// Indicates whether this PEN should store messages locally in Outlook.
            /// </summary>
            public bool disableOutlookStore { get; set; }

			/// <summary>
			/// Indicates whether Outlook POP/IMAP should be excepted from 'disableOutlookStore' PEN option.
			/// </summary>
			public bool disableOutlookStoreExceptForPOP { get; set; }

			/// <summary>
			/// Media Player version in #.#.### format
			/// </summary>
			public string mediaPlayerVersion { get; set; }

			/// <summary>
			/// All pen's media files are located here 
			/// </summary>
			public string videoFolder { get; set; }

			public string dsURL { get; set; }

			public string dsTemplateFormat { get; set; }

			public string dsTemplate { get; set; }

			public string defaultSecureRegEx { get; set; }

            public List<String> defaultSecureDomains { get; set; }


			public string blacklistRegEx { get; set; }
        
			public string disclaimerText { get; set; }
        
			public string disclaimerHtml { get; set; }
        
			public bool defaultSecureListAttach { get; set; }
        
			public bool defaultSecureAttachExcludeEmbedImg { get; set; }
        
			public bool disableDraftHooks { get; set; }
        
			public string challengeResponseAuthCaption { get; set; }
        
			public string challengeResponseAuthSenderHelpUrl { get; set; }
        
			public bool autoRetrieveAttachments { get; set; }
			public bool autoRetrieveSentItems { get; set; }
        
			/// <summary>
			/// Specifies the maximum size of an attachment that would get auto-retrieved
			/// from galvadex servers.
			/// </summary>
			public long autoRetrieveAttachMaxSize { get; set; }
        
			public bool syncSentItems { get; set; }
			
			/// <summary>
			/// Specifies usage of Async Upload for large attachments.
			/// </summary>
			public bool useAsyncUpload { get; set; }

			/// <summary>
			/// Specifies the lower limit of an attachment that would get uploaded
			/// to the server with Async Upload. 
			/// </summary>
			public long useAsyncUploadThreshold { get; set; }

			/// <summary>
			/// Whether PEN allows FYEO.
			/// </summary>
			public bool enableFYEO { get; set; }

			public bool enableFileFreeze { get; set; }

			public bool promptFileFreeze { get; set; }

			/// <summary>
			/// Gets the email address to use for do-not-reply purposes.
			/// </summary>
			public string doNotReplyEmailAddress { get; set; }

			/// <summary>
			/// A list containing the emails that will be considered for notifications, as sender.
			/// </summary>
			private List<string> notificationEmailAddressList { get; set; }

			/// <summary>
			/// A flag indicating if authorized contacts can read from account level inboxes.
			/// </summary>
			public bool sharedSentItems { get; set; }

			/// <summary>
			/// Features information
			/// </summary>
			public PenFeature features { get; set; }


			public bool SSOEnabled { get; set; }

			/// <summary>
			/// Indicates if the 'Launch ZendaVo Desktop' pref got enabled for the PEN
			/// in the Production server while users will still be using Demo or
			/// Test severs.
			/// </summary>
            public bool IsWebAppEnabled 
            {
                get;
                set;
            }

            public bool IsAsynchronousUploadEnabled { get; set; }
            #endregion Public members

            #region Implementation
            /// <summary>
            /// Empty or null input returns false. Otherwise the PEN's list is searched
            /// case-insensitively, and when there is no match the CMail2Item check decides.
            /// </summary>
            public bool IsInNotificationEmailsList(string sEmail)
			{
				if (string.IsNullOrEmpty(sEmail))
				{
					return false;
				}

				if (notificationEmailAddressList != null)
				{
					foreach (string item in notificationEmailAddressList)
					{
						if (item.Equals(sEmail, StringComparison.InvariantCultureIgnoreCase))
						{
							return true;
						}
					}
				}

				return COMAddin.OL.Legacy.Messaging.CMail2Item.IsNotificationEmailAddress(sEmail);
			}

			/// <summary>
			/// Imports PEN profile information
			/// </summary>
			/// <param name="encProfile">Server information</param>
			/// <returns>True if all was processed succesfully. False otherwise</returns>
			public bool ImportPenProfile(CEncoding encProfile)
			{
				// Each key is applied only when present, so missing keys keep their defaults or
				// earlier imports. An exception is logged and returns false, but fields already
				// assigned keep their new values.
				if (encProfile == null)
				{
					return false;
				}

				try
				{
					if (encProfile.Exists(PEN_CODE_KEY))
					{
						this.penCode = encProfile.GetValue(PEN_CODE_KEY);
					}

					if (encProfile.Exists(PEN_NAME_KEY))
					{
						this.penName = encProfile.GetValue(PEN_NAME_KEY);
					}

					if (encProfile.Exists("servicesURL"))
					{
						this.servicesUrl = encProfile.GetValue("servicesURL");
					}

					if (encProfile.Exists("fromEmailAddress"))
					{
						this.adminEmailAddress = encProfile.GetValue("fromEmailAddress");
					}

					if (encProfile.Exists("fromName"))
					{
						this.adminName = encProfile.GetValue("fromName");
					}

					if (encProfile.Exists("bool-openAccess"))
					{
						this.openAccess = encProfile.GetValueAsBool("bool-openAccess");
					}

					if (encProfile.Exists("bool-reqInvite"))
					{
						this.reqInvite = encProfile.GetValueAsBool("bool-reqInvite");
					}

					if (encProfile.Exists("bool-allowUseEmail2SmtpServer"))
					{
						this.allowUseEmail2SmtpServer = encProfile.GetValueAsBool("bool-allowUseEmail2SmtpServer");
					}

					if (encProfile.Exists("bool-useEmail2SmtpServer"))
					{
						this.useEmail2SmtpServer = encProfile.GetValueAsBool("bool-useEmail2SmtpServer");
					}

					if (encProfile.Exists("attachmentChunkSize"))
					{
						this.storageChunkSize = encProfile.GetValueAsInt("attachmentChunkSize");
					}

					if (encProfile.Exists("attachmentFolderMaxFiles"))
					{
						this.storageFolderMaxFiles = encProfile.GetValueAsInt("attachmentFolderMaxFiles");
					}

					if (encProfile.Exists("allowVideo"))
					{
						this.allowVideo = encProfile.GetValueAsBool("allowVideo");
					}

					if (encProfile.Exists("allowRatings"))
					{
						this.allowRatings = encProfile.GetValueAsBool("allowRatings");
					}

					if (encProfile.Exists("disableOutlookStore"))
					{
						this.disableOutlookStore = encProfile.GetValueAsBool("disableOutlookStore");
					}

					if (encProfile.Exists("disableOutlookStoreExceptForPOP"))
					{
						this.disableOutlookStoreExceptForPOP = encProfile.GetValueAsBool("disableOutlookStoreExceptForPOP");
					}

					if (encProfile.Exists(PEN_MEDIA_PLAYER_VERSION_KEY))
					{
						this.mediaPlayerVersion = encProfile.GetValue(PEN_MEDIA_PLAYER_VERSION_KEY);
					}

					if (encProfile.Exists("videoFilesFolder"))
					{
						this.videoFolder = encProfile.GetValue("videoFilesFolder");
					}

					if (encProfile.Exists("dsURL"))
					{
						this.dsURL = encProfile.GetValue("dsURL");
					}

					if (encProfile.Exists("imTemplate"))
					{
						this.dsTemplate = encProfile.GetValue("imTemplate");
					}

					if (encProfile.Exists("imTemplateFormat"))
					{
						this.dsTemplateFormat = encProfile.GetValue("imTemplateFormat");
					}

					if (encProfile.Exists("str-defaultSecureListRegEx"))
					{
						this.defaultSecureRegEx = encProfile.GetValue("str-defaultSecureListRegEx");
					}

					if (encProfile.Exists("str-blacklistRegEx"))
					{
						this.blacklistRegEx = encProfile.GetValue("str-blacklistRegEx");
					}

					if (encProfile.Exists("bool-enableFyeo"))
					{
						this.enableFYEO = encProfile.GetValueAsBool("bool-enableFyeo");
					}

					if (encProfile.Exists("bool-allowFileFreeze"))
					{
						this.enableFileFreeze = encProfile.GetValueAsBool("bool-allowFileFreeze");
					}

					if (encProfile.Exists("bool-promptFileFreeze"))
					{
						promptFileFreeze = encProfile.GetValueAsBool("bool-promptFileFreeze");
					}

					if (encProfile.Exists("str-disclaimerText"))
					{
						this.disclaimerText = encProfile.GetValue("str-disclaimerText");
					}

					if (encProfile.Exists("str-disclaimerHtml"))
					{
						this.disclaimerHtml = encProfile.GetValue("str-disclaimerHtml");
					}

					if (encProfile.Exists("bool-defaultSecureListAttach"))
					{
						this.defaultSecureListAttach = encProfile.GetValueAsBool("bool-defaultSecureListAttach");
					}

					if (encProfile.Exists("bool-defaultSecureAttachExcludeEmbedImg"))
					{
						this.defaultSecureAttachExcludeEmbedImg = encProfile.GetValueAsBool("bool-defaultSecureAttachExcludeEmbedImg");
					}

					if (encProfile.Exists("bool-disableDraftHooks"))
					{
						this.disableDraftHooks = encProfile.GetValueAsBool("bool-disableDraftHooks");
					}

					if (encProfile.Exists("craFieldCaption"))
					{
						this.challengeResponseAuthCaption = encProfile.GetValue("craFieldCaption");
					}

					if (encProfile.Exists("craFieldSenderLink"))
					{
						challengeResponseAuthSenderHelpUrl = encProfile.GetValue("craFieldSenderLink");
					}

					if (encProfile.Exists("bool-autoRetrieveAttachments"))
					{
						autoRetrieveAttachments = encProfile.GetValueAsBool("bool-autoRetrieveAttachments");
					}

					if (encProfile.Exists("bool-autoRetrieveSentItems"))
					{
						this.autoRetrieveSentItems = encProfile.GetValueAsBool("bool-autoRetrieveSentItems");
					}

					if (encProfile.Exists("bool-autoRetrieveAttachMaxSize"))
					{
						// The server gives megabytes, so 20 becomes 20 × 1024 × 1024 = 20971520
						// bytes.
						this.autoRetrieveAttachMaxSize = encProfile.GetValueAsLong("bool-autoRetrieveAttachMaxSize") * 1024 * 1024;
					}

					if (encProfile.Exists("bool-syncSentItems"))
					{
						this.syncSentItems = encProfile.GetValueAsBool("bool-syncSentItems");
					}

					// Async upload options
					if (encProfile.Exists("useAsyncUpload"))
					{
						useAsyncUpload = encProfile.GetValueAsBool("useAsyncUpload");
					}

					if (encProfile.Exists("useAsyncUploadThreshold"))
					{
						useAsyncUploadThreshold = encProfile.GetValueAsLong("useAsyncUploadThreshold");
					}

					// Shared messages
					if (encProfile.Exists("shareSentItems"))
					{
						// Only an option parsed as EOptionType.Enabled turns sharing on; every
						// other value turns it off.
						EOptionType share = CEnumHelper.GetEnumValue<EOptionType>(encProfile.GetValue("shareSentItems"));
						sharedSentItems = share == EOptionType.Enabled;
					}

					if (encProfile.Exists("str-notificationEmails"))
					{
						string sEmails = encProfile.GetValue("str-notificationEmails");
						// An empty value clears the list, leaving only the CMail2Item check.
						if (!string.IsNullOrEmpty(sEmails))
						{
							this.notificationEmailAddressList = CUtils.GetEmailList(sEmails);
						}
						else
						{
							this.notificationEmailAddressList = null;
						}
					}

                    #region Do-not-reply email address
                    if (encProfile.Exists("str-doNotReplyEmail"))
                    {
                        string doNotReplyEmailValue = encProfile.GetValue("str-doNotReplyEmail");
                        // An empty value restores the built-in default address rather than keeping
                        // an empty string.
                        if (!String.IsNullOrEmpty(doNotReplyEmailValue))
                        {
                            this.doNotReplyEmailAddress = doNotReplyEmailValue;
                        }
                        else
                        {
                            this.doNotReplyEmailAddress = NOREPLY_EMAILADDRESS;
                        }
                    }
                    #endregion Do-not-reply email address

					if (encProfile.Exists("defaultSecureDomainsList"))
					{
						string sDomains = encProfile.GetValue("defaultSecureDomainsList");

						// An empty value gives an empty list, which differs from the constructor's
						// null.
						if (!string.IsNullOrEmpty(sDomains))
						{
							this.defaultSecureDomains = CUtils.ConvertCSVToList(sDomains);
						}
						else
						{
							this.defaultSecureDomains = new List<string>();
						}
					}

					if (encProfile.Exists("SSOEnabled"))
					{
						SSOEnabled = encProfile.GetValueAsBool("SSOEnabled");
					}

                    // Unlike the other settings, these two reset to false whenever their key is
                    // missing.
                    IsWebAppEnabled = encProfile.Exists("enablewebapp") && encProfile.GetValueAsBool("enablewebapp");
                    IsAsynchronousUploadEnabled = encProfile.Exists("asynchronousupload") && encProfile.GetValueAsBool("asynchronousupload");

					// Runs last, after all other keys, and is skipped if an earlier step threw.
					features.UpdateFromProfile(encProfile);


					return true;
				}
				catch (System.Exception err)
				{
					CPEN.logger.Info(err);
					return false;
				}
			}
			#endregion Implementation
		}

		/// <summary>
		/// Both options default to Enabled and change only when the profile carries the matching
		/// key.
		/// </summary>
		public class PenFeature
		{
			public PenFeature()
			{
				DefaultSecure = EOptionType.Enabled;
				BlackList = EOptionType.Enabled;
			}

			public EOptionType DefaultSecure { get; set; }
			public EOptionType BlackList { get; set; }

			// INTERNAL STUFF
			public void UpdateFromProfile(CEncoding encProfile)
			{
				// Each string is parsed into EOptionType by CEnumHelper; a missing key leaves the
				// option unchanged.
				if (encProfile.Exists("str-defaultSecure"))
				{
					this.DefaultSecure = CEnumHelper.GetEnumValue<EOptionType>(encProfile.GetValue("str-defaultSecure"));
				}
				if (encProfile.Exists("str-blackList"))
				{
					this.BlackList = CEnumHelper.GetEnumValue<EOptionType>(encProfile.GetValue("str-blackList"));
				}
			}
		}
	}
}
