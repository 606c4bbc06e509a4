/*
 * Gathers diagnostic logs and sends them to a support service. LogCPGuid and PrepareLogZipData
 * first write session details to the log, save the AddinExpress log under a fresh file name in
 * today's folder and flush CLog, so the folders they zip or list hold current data. LogCPGuid and
 * SendCPLogs build a CRequestSupportMessage and pass it to CallSupportService, which posts it and
 * returns a reply only when no error is reported.
 */
using System;
using System.IO;
using System.Collections.Generic;
using AddinExpress.Constants;
using galvadex.Utils;
using galvadex.Services;
using galvadex.Services.Support;
using galvadex.Client.COMAddin;

namespace galvadex.Client
{
    public class CSupportServices
    {
        public static bool LogCPGuid(string sPen, string sCPGuid, string sE2UK, string sEmail, string sDescription)
        {
            CRequestSupportMessage smRequest = new CRequestSupportMessage(EMail2Service.LogCPGuid, sCPGuid, sE2UK, sEmail);
            CLog.Log("\n * SESSION INFO *\n" + COlState.startingSessionInfo);
            if (CConfig.activations.existDummyAccount)
            {
                CLog.Log(" >>> Session Dummy Activations <<<\n" + CConfig.activations.serializedDummaySessions);
            }
            // Log current logs
            var logCurrentFolder = Path.Combine(CLog.baseLogsFolder, DateTime.Today.ToString(@"yyyyMMdd"));

            
                // The loop ends at the first name not yet on disk, trying libx-001.log, then
                // libx-002.log and so on. Earlier saves from the same day are therefore kept
                // rather than overwritten.
                var logCurrentLibFile = Path.Combine(logCurrentFolder, "libx-001.log");
                var iCounter = 2;
                while (File.Exists(logCurrentLibFile))
                {
                    logCurrentLibFile = Path.Combine(logCurrentFolder, string.Format("libx-{0:000}.log", iCounter++));
                }

                AddinExpress.OL.Log.Save(logCurrentLibFile);
                CLog.FlushLog();
            
            sDescription = null == sDescription ? "" : sDescription;
            const string onlyGuid = "<br><span style='color:white;'>[{0}]</span><br/>{1}";
            // The GUID goes into a white span ahead of the description, and Windows line breaks
            // become br tags, giving an HTML text.
            sDescription = String.Format(onlyGuid, sCPGuid, sDescription.Replace("\r\n", "<br/>"));
            // log
            var logFileName = CZipLogUtils.ZipLogFolders(CLog.baseLogsFolder, DateTime.Today, 7);
            smRequest.SetValue("log", logFileName);
            smRequest.SetValue("desc", sDescription);
            smRequest.SetValue("pen", sPen);
            // Success means only that CallSupportService returned a reply.
            return null != CallSupportService(smRequest);
        }

        public static bool SendCPLogs(string sLogFolder, string sPen, string sCPGuid, string sE2UK, string sEmail, string sTxId, string sDescription)
        {
            var smRequest = new CRequestSupportMessage(EMail2Service.LogCPGuid, sCPGuid, sE2UK, sEmail);
            // Without a log folder, the log field carries this placeholder text instead of a zip
            // result.
            string zipFile = @"No logs available";
            if (!String.IsNullOrEmpty(sLogFolder))
            {
                zipFile = CZipLogUtils.ZipLogFolder(sLogFolder);
            }
            smRequest.SetValue("pen", sPen);
            smRequest.SetValue("desc", sDescription);
            smRequest.SetValue("txid", sTxId);
            smRequest.SetValue("log", zipFile);
            return null != CallSupportService(smRequest);
        }

        public static bool PrepareLogZipData(string sDescription, out List<string> logFolders)
        {
            logFolders = null;
            CLog.Log("\n * SESSION INFO *\n" + COlState.startingSessionInfo);
            if (CConfig.activations.existDummyAccount)
            {
                CLog.Log(" >>> Session Dummy Activations <<<\n" + CConfig.activations.serializedDummaySessions);
            }
            // Log current logs
            var logCurrentFolder = Path.Combine(CLog.baseLogsFolder, DateTime.Today.ToString(@"yyyyMMdd"));

            
                var logCurrentLibFile = Path.Combine(logCurrentFolder, "libx-001.log");
                var iCounter = 2;
                while (File.Exists(logCurrentLibFile))
                {
                    logCurrentLibFile = Path.Combine(logCurrentFolder, string.Format("libx-{0:000}.log", iCounter++));
                }

                AddinExpress.OL.Log.Save(logCurrentLibFile);
                CLog.FlushLog();
            
            // get latest 3 folders
            var allFolders = Directory.GetDirectories(CLog.baseLogsFolder, "*", SearchOption.TopDirectoryOnly);
            if (null == allFolders || 0 == allFolders.Length)
            {
                // With no folders it returns false and logFolders stays null.
                return false;
            }
            var allFoldersSorted = new List<string>(allFolders);
            allFoldersSorted.Sort();
            var nCount = 0;

            logFolders = new List<string>();
            for (int i = allFoldersSorted.Count - 1; i >= 0 && nCount++ < 3; i--)
            {
                logFolders.Add(allFoldersSorted[i]);
            }
            return true;
        }

        private static string GetSupportUrl()
        {
            return "https://secure.messaging.example/support/";
        }

        /// <summary>
        /// Returns null for a null request, a transport error, a non-zero errCode in the reply or
        /// any exception, and logs every case except the null request.
        /// </summary>
        private static CResponseSupportMessage CallSupportService(CRequestSupportMessage smRequest)
        {
            CResponseSupportMessage response = null;
            if (null == smRequest)
            {
                return null;
            }
            try
            {
                var httpRequest = new CHttpPostRequest(EFormEncType.UrlEncoded);
                // The whole encoded request travels as a single form field named encodedData.
                httpRequest.AddPostData("encodedData", smRequest.Encode());
                string sErrDesc = "";
                string sUrlData = httpRequest.GetUrl(GetSupportUrl(), ref sErrDesc);
                if (sErrDesc.Length > 0)
                {
                    CLog.Log("Service " + smRequest.command + " returned error '" + sErrDesc + "'");
                    return null;
                }
                response = new CResponseSupportMessage(sUrlData);
                if (0 != response.errCode)
                {
                    sErrDesc = string.Format(@"SupportService '{0}' returned error code: '{1}'; description: '{2}'", smRequest.command, response.errCode, response.errDesc);
                    CLog.Log(sErrDesc);
                    return null;
                }
                return response;
            }
            catch (Exception ex)
            {
                CLog.Log(ex, @"CallSupportService", string.Format("Error when calling service command {0}.", smRequest.command));
            }
            return null;
        }
    }
}
