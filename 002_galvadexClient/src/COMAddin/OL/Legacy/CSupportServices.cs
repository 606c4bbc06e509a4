/*
 * Packages client logs and a problem description into support requests and posts them to the
 * support web service. LogCPGuid and PrepareLogZipData first write session details to the logger.
 * They then save the current log to the next unused libx-NNN.log file, so the collected folders
 * include the latest entries. LogCPGuid and SendCPLogs build a CRequestSupportMessage, attach
 * zipped log content, pen, description and other values, and hand it to CallSupportService, where
 * a non-null response means success. PrepareLogZipData only selects the newest log folders and
 * leaves any sending to its caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NLog;

using AddinExpress.OL;
using galvadex.Client.COMAddin.OL.Legacy.Support;
using galvadex.Client.COMAddin.OL.Legacy.Utils;

namespace galvadex.Client.COMAddin.OL.Legacy
{
	public class CSupportServices
	{
		static private Logger logger = LogManager.GetCurrentClassLogger();
		public CSupportServices() { }
		//
		public static bool LogCPGuid(string sPen, string sCPGuid, string sE2UK, string sEmail, string sDescription)
		{
			CRequestSupportMessage r = new CRequestSupportMessage(EMail2Service.e2spSvcLogCPData, sCPGuid, sE2UK, sEmail);
            //
            logger.Info("\n * SESSION INFO *\n" + COlState.startingSessionInfo);
            if (CConfig.activations.existDummyAccount)
            {
                logger.Info(" >>> Session Dummy Activations <<<\n" + CConfig.activations.serializedDummaySessions);
            }
            // Save logs to a file
            string logFile = Path.Combine(AddinModule.LogPath, "libx-001.log");
			// Probes names from libx-001 upward until a free one is found; with libx-001 and
			// libx-002 present the loop tries 002 and settles on libx-003, so earlier saved logs
			// are not overwritten.
			int r1l1 = 2;
			while (File.Exists(logFile))
			{
				logFile = Path.Combine(AddinModule.LogPath, string.Format("libx-{0:000}.log", r1l1++));
			};	// WHILE (File.Exists(logFile)) ...
			Log.Save(logFile);
			//
			if (sDescription == null) sDescription = "";
			// A null description becomes empty, Windows line breaks become HTML breaks, and the
			// GUID is prepended inside a white span; description a\r\nb with GUID G becomes the
			// span holding [G], a break, then a<br/>b.
			sDescription = string.Format("<br><span style='color:white;'>[{0}]</span><br/>{1}", sCPGuid, sDescription.Replace("\r\n", "<br/>"));
			//
			string content = CZipLogUtils.ZipLogFolders(AddinModule.LogPath, DateTime.Today, 7);
			//
			r.SetValue("log", content);
			r.SetValue("desc", sDescription);
			r.SetValue("pen", sPen);
			// False covers every failure CallSupportService absorbs: transport error, non-zero
			// service error code or an exception.
			return CallSupportService(r) != null;
		}	// LogCPGuid

		/// <summary>
		/// Sends logs from one given folder rather than from the add-in log path and also attaches
		/// a transaction id; unlike LogCPGuid it neither saves the current log nor reformats the
		/// description.
		/// </summary>
		public static bool SendCPLogs(string sLogFolder, string sPen, string sCPGuid, string sE2UK, string sEmail, string sTxId, string sDescription)
		{
			CRequestSupportMessage r = new CRequestSupportMessage(EMail2Service.e2spSvcLogCPData, sCPGuid, sE2UK, sEmail);
			//
			string content = "No logs available";
			// With no folder given, the placeholder text is sent as the log value instead of
			// zipped data.
			if (!string.IsNullOrEmpty(sLogFolder)) content = CZipLogUtils.ZipLogFolder(sLogFolder);
			//
			r.SetValue("pen", sPen);
			r.SetValue("desc", sDescription);
			r.SetValue("txid", sTxId);
			r.SetValue("log", content);

			return CallSupportService(r) != null;
		}	// SendCPLogs

        /// <summary>
        /// Returns false and leaves logFolders null when the base log path has no subfolders;
        /// otherwise fills logFolders with up to three folder paths, newest name first.
        /// </summary>
        public static bool PrepareLogZipData(string sDescription, out List<string> logFolders)
        {
            logFolders = null;
            //
            logger.Info("\n * SESSION INFO *\n" + COlState.startingSessionInfo);
            if (CConfig.activations.existDummyAccount)
            {
                logger.Info(" >>> Session Dummy Activations <<<\n" + CConfig.activations.serializedDummaySessions);
            }
            // Save logs to a file
            string logFile = Path.Combine(Path.Combine(AddinModule.BaseLogPath, DateTime.Today.ToString("yyyyMMdd")), "libx-001.log");
            // The current log is saved into today's yyyyMMdd subfolder of the base log path, with
            // the same free-name probing as LogCPGuid, before folders are listed, so today's
            // folder exists and holds it.
            int r1l1 = 2;
            while (File.Exists(logFile))
            {
                logFile = Path.Combine(Path.Combine(AddinModule.BaseLogPath, DateTime.Today.ToString("yyyyMMdd")),
                                        string.Format("libx-{0:000}.log", r1l1++));
            }   // WHILE (File.Exists(logFile)) ...
            Log.Save(logFile);
            // Get the last 3 log folders in reverse order
            string[] folders = Directory.GetDirectories(AddinModule.BaseLogPath, "*", SearchOption.TopDirectoryOnly);
            if (folders == null || folders.Length == 0) return false;
            List<string> allFolders = new List<string>(folders);
            // Daily folders named yyyyMMdd sort by name in date order, so walking from the end
            // yields the most recent days.
            allFolders.Sort();
            r1l1 = 0;
            logFolders = new List<string>();
            // r1l1 counts added folders and caps the result at three; with sorted folders A, B, C,
            // D, logFolders becomes D, C, B.
            for (int r1l2 = allFolders.Count - 1; r1l2 >= 0 && r1l1++ < 3; r1l2--)
            {
                logFolders.Add(allFolders[r1l2]);
            }
            return true;
        }   // PrepareLogZipData

		//
		// Private Functions
		// 
		private static string GetSupportUrl()
		{
			// An empty or missing configured URL falls back to the built-in support address.
			return string.IsNullOrEmpty(CConfig.settings.rtOps.supportUrl) ? "https://secure.galvadex.example/support/" : CConfig.settings.rtOps.supportUrl;
		}	// GetSupportUrl
		//
		private static CResponseSupportMessage CallSupportService(CRequestSupportMessage smRequest)
		{
			// Returns null for a null request, a transport error, a non-zero errCode or any
			// exception, each of the last three logged; only a response with errCode 0 comes back.
			CResponseSupportMessage smResponse = null;
			if (smRequest == null) return null;
			
			try
			{
				CHttpPostRequest httpReq = new CHttpPostRequest(EFormEncType.etUrlEncoded);
				// The whole request travels as one url-encoded form field named encodedData.
				httpReq.AddPostData("encodedData", smRequest.Encode());
				//
				string sWebException = "";
				string sResponse = httpReq.GetUrl(GetSupportUrl(), ref sWebException);
				// GetUrl reports transport failures through the ref string rather than by
				// throwing, so a non-empty value means there is no usable response.
				if (sWebException.Length > 0)
				{
					logger.Info("Service " + smRequest.command.ToString() + " returned error '" + sWebException + "'");
					return null;
				}
				
				smResponse = new CResponseSupportMessage(sResponse);
				// A response that parses but carries a non-zero error code still counts as
				// failure.
				if (smResponse.errCode != 0)
				{
					sWebException = string.Format("SupportService '{0}' returned error code: '{1}'; description: '{2}'", smRequest.command, smResponse.errCode, smResponse.errDesc);
					logger.Info(sWebException);
					return null;
				}
				
				return smResponse;
			}
			catch (Exception e)
			{
				logger.Info(e, "CallSupportService", new object[] { string.Format("Error when calling service command {0}.", smRequest.command) });
				return null;
			}
		}	// CallSupportService
		//
	}	// CSupportServices class
}	// galvadex.Client.COMAddin.OL.Legacy namespace
