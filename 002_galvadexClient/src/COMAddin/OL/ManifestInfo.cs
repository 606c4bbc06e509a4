/*
 * Reads the version and update location from a ClickOnce deployment manifest found near the
 * installed add-in, and can fetch the manifest at that location to learn the published version.
 * The constructor finds and parses the local manifest, which fills CurrentVersion and
 * UpdateLocation. CheckForUpdates must be called afterwards to set PublishedVersion, which
 * IsNewVersionPublished compares against CurrentVersion. If no suitable local manifest is found,
 * all three properties stay null and CheckForUpdates does nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml.Linq;
using NLog;

namespace galvadex.Client.COMAddin.OL
{
	public class ManifestInfo
	{
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();

		public string UpdateLocation { get; private set; }
		public Version CurrentVersion { get; private set; }
		public Version PublishedVersion { get; private set; }

        /// <summary>
        /// A null or empty baseDirectory falls back to the application domain's base directory when
        /// the manifest is searched for.
        /// </summary>
        public ManifestInfo(string baseDirectory=null)
        {
            logger.Debug($"[ManifestInfo] baseDirectory: {baseDirectory}");

            var manifestContents = GetClickOnceManifestFileContents(baseDirectory);

            if (!string.IsNullOrEmpty(manifestContents))
            {
                logger.Debug("[ManifestInfo] loading manifest");
                LoadManifestInfo(manifestContents);
            }
        }

        /// <summary>
        /// False until CheckForUpdates has found a published version; a published version equal to
        /// the current one also gives false.
        /// </summary>
        public bool IsNewVersionPublished => PublishedVersion != null && PublishedVersion.CompareTo(CurrentVersion) > 0;

	    /// <summary>
	    /// Returns this so the call can be chained onto the constructor.
	    /// </summary>
	    public ManifestInfo CheckForUpdates()
		{
            logger.Debug($"[CheckForUpdates]");

            if (!string.IsNullOrEmpty(UpdateLocation))
            {
                // A 404 gives null and leaves PublishedVersion as it was; other web errors
                // propagate out of this method.
                var publishedContents = DownloadFileContents(UpdateLocation);
                if (publishedContents == null)
                    return this;

                XDocument document = XDocument.Parse(publishedContents);
                PublishedVersion = GetAssemblyIdentityVersion(document);
	            logger.Debug($"[CheckForUpdates] PublishedVersion: {PublishedVersion}");
            }

            return this;
		}

        private static string GetClickOnceManifestFileContents(string baseDirectory = null)
        {
            //searching for *.manifest file created by clickonce in a parent's subdirectory called manifests
            if (string.IsNullOrEmpty(baseDirectory))
            {
                baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }
            logger.Debug($"[GetClickOnceManifestFileContents] baseDirectory: {baseDirectory}");

            //get the 'manifests' directory
            var manifestDirectory = Path.Combine(Directory.GetParent(Directory.GetParent(baseDirectory).ToString()).ToString(), "manifests");
            logger.Debug($"[GetClickOnceManifestFileContents] manifestDirectory: {manifestDirectory}");
            // The install folder name up to its last underscore becomes the file prefix: a folder
            // named app_1a2b gives the pattern app*.manifest, while a name with no underscore
            // leaves the prefix empty and matches every .manifest file.
            var rootDirectory = Path.GetFileName(Path.GetDirectoryName(baseDirectory));

            var assemblyRootDirectory = string.Empty;
            var lastUnderscoreIndex = rootDirectory.LastIndexOf("_");
            if (lastUnderscoreIndex >= 0)
                assemblyRootDirectory = rootDirectory.Substring(0, lastUnderscoreIndex);

            if (Directory.Exists(manifestDirectory))
            {
                // The first file in GetFiles order that has a deploymentProvider codebase and a
                // version at least equal to the executing assembly's version is returned; a file
                // that is not valid XML makes XDocument.Load throw.
                foreach (string file in Directory.GetFiles(manifestDirectory, $"{assemblyRootDirectory}*.manifest"))
                {
                    logger.Debug($"[GetClickOnceManifestFileContents] manifest file: {file}");

                    XDocument document = XDocument.Load(file);
                    logger.Debug(document.ToString());
                    var codebase = GetDeploymentProviderCodebase(document);
                    if (codebase != null)
                    {
                        var version = GetAssemblyIdentityVersion(document);
                        logger.Debug($"[GetClickOnceManifestFileContents] manifest version: {version} - codebase: {codebase} - AssemblyVersion: {AssemblyVersion}");

                        if (version.CompareTo(AssemblyVersion) >= 0)
                            return document.ToString();
                    }
                }
            }
            return null;
        }

		private ManifestInfo LoadManifestInfo(string manifestContents)
		{
            logger.Debug("[LoadManifestInfo] loading manifest.");
            XDocument xDoc = XDocument.Parse(manifestContents);

            logger.Debug($"[LoadManifestInfo] xDoc.Name: {xDoc.Root.Name}");

            CurrentVersion = GetAssemblyIdentityVersion(xDoc);
            UpdateLocation = GetDeploymentProviderCodebase(xDoc);

            logger.Debug($"[LoadManifestInfo] CurrentVersion: {CurrentVersion} - UpdateLocation: {UpdateLocation}");

			return this;
		}

        /// <summary>
        /// Version of the assembly holding this class, used as the lowest version a local manifest
        /// may have to be accepted.
        /// </summary>
        public static Version AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Returns the first codebase attribute on any deploymentProvider element, or null when
        /// none has one; elements are matched by local name, so any XML namespace matches.
        /// </summary>
        private static string GetDeploymentProviderCodebase(XDocument xDoc)
        {
            logger.Debug("[GetDeploymentProviderCodebase] getting deploymentProvider node");

            var elements = xDoc.Descendants().Where(element => element.Name.LocalName == "deploymentProvider");
            if (elements == null) return null;

            var attribute = elements.Attributes("codebase").FirstOrDefault();
            if (attribute == null) return null;

            logger.Debug($"[GetDeploymentProviderCodebase] deploymentProvider.codebase: Name: {attribute.Name} - Value: {attribute.Value}");

            return attribute.Value;
        }

		/// <summary>
		/// Uses the first assemblyIdentity element in document order; a document without one makes
		/// First throw, and a version string that Version cannot parse also throws.
		/// </summary>
		private static Version GetAssemblyIdentityVersion(XDocument xDoc)
		{
			var attribute = xDoc.Descendants().Where(element => element.Name.LocalName == "assemblyIdentity")
						.First().Attributes("version").FirstOrDefault();

			if (attribute == null) return null;

			return new Version(attribute.Value);
		}

		private static string DownloadFileContents(string uri)
		{
			try
			{
				var webClient = new WebClient();
				return webClient.DownloadString(uri);
			}
			catch (WebException ex)
			{
				var webResponse = ex.Response as HttpWebResponse;
				if (webResponse != null && HttpStatusCode.NotFound == webResponse.StatusCode)
				{
					return null;
				}

				throw;
			}
		}
	}
}
