/*
 * Packs log files into in-memory zip archives returned as Base64 strings, and unpacks such strings
 * to disk through the inherited CZipUtils extraction. Each zipping method writes entries at
 * maximum compression into a MemoryStream, calls Finish so the archive is complete, then reads the
 * whole stream out and encodes it. Failures are logged at Info level and reported as null or false
 * instead of being thrown, and ZipFile also returns an empty string for a missing file.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;

namespace galvadex.Client.COMAddin.OL.Legacy.Utils
{
    public class CZipLogUtils : CZipUtils
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// Decodes the Base64 zip and extracts it with no password. Any exception, including one
		/// rethrown by UnZipFiles, is caught here, so failure always shows as false. An empty
		/// outputFolder extracts relative to the current directory.
		/// </summary>
		public static bool UnzipBase64(string sData, string outputFolder)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(sData)))
                {
                    UnZipFiles(ms, outputFolder, "");
                }
                return true;
            }
            catch(Exception ex)
            {
                logger.Info(ex);
                return false;
            }
        }
		
		/// <summary>
		/// Zips one file under its bare file name; returns an empty string for an empty name or
		/// missing file and null on error.
		/// </summary>
		public static string ZipFile(string sFileName)
        {
            string sBase64Zip = null;

            try
            {
                if(string.IsNullOrEmpty(sFileName) || !File.Exists(sFileName))
                    return string.Empty;

                MemoryStream ms = new MemoryStream();
                using(ZipOutputStream oZipStream = new ZipOutputStream(ms))
                {
                    // Length of the directory part plus its separator, so the Remove below leaves
                    // only the file name. Example: "C:\logs\a.txt" has 13 characters and a
                    // 5-character name, giving 13 - 5 - 1 + 1 = 8 and the entry name "a.txt".
                    int iPathLength = sFileName.Length - System.IO.Path.GetFileName(sFileName).Length - 1;
                    iPathLength += 1; //to remove the slash from front

                    oZipStream.SetLevel(9); // 9 highest compression 1 lowest compression

                    ZipEntry oEntry = new ZipEntry(sFileName.Remove(0, iPathLength));
                    oEntry.DateTime = File.GetLastWriteTime(sFileName);

                    oZipStream.PutNextEntry(oEntry);

                    byte[] buffer = null;

                    using (FileStream fs = File.OpenRead(sFileName))
                    {
                        // Preallocate a buffer and read the file into it.
                        buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);

                        // Now write the buffer to the ZipOutputStream
                        oZipStream.Write(buffer, 0, buffer.Length);
                    }
					
					// Finish writes the zip's central directory into ms; reading ms before this
					// would give an incomplete archive.
					oZipStream.Finish();
                    buffer = new byte[ms.Length];
                    ms.Position = 0;
                    ms.Read(buffer, 0, Convert.ToInt32(ms.Length));
                    ms.Close();

                    sBase64Zip = Convert.ToBase64String(buffer);
                    oZipStream.Close();
                }
                return sBase64Zip;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return null;
            }
        }
		
		/// <summary>
		/// Zips every item listed for sLogFolder with names relative to its parent, so each entry
		/// starts with the folder's own name; returns null if the folder does not exist. Example:
		/// parent "C:\logs" gives 7 + 1 characters to strip, so "C:\logs\day1\app.log" becomes
		/// "day1\app.log".
		/// </summary>
		public static string ZipLogFolder(string sLogFolder)
        {
            string sBase64Zip = null;

            try
            {
                if (!Directory.Exists(sLogFolder))
                    return null;

                MemoryStream ms = new MemoryStream();
                using(ZipOutputStream oZipStream = new ZipOutputStream(ms))
                {
                    oZipStream.SetLevel(9); // 9 highest compression 1 lowest compression

                    List<string> oItems = CfsHelper.GenerateFileList(sLogFolder);

                    int iPathLength = System.IO.Directory.GetParent(sLogFolder).ToString().Length;
                    iPathLength += 1; //to remove the slash from front

                    foreach (String sItemFile in oItems)
                    {
                        ZipEntry oEntry = new ZipEntry(sItemFile.Remove(0, iPathLength));
                        oEntry.DateTime = File.GetLastWriteTime(sItemFile);

                        oZipStream.PutNextEntry(oEntry);

                        byte[] buffer = null;

                        // Items ending in '/' still get the entry added above, but no data.
                        if(!sItemFile.EndsWith("/"))
                        {
                            using(FileStream fs = File.OpenRead(sItemFile))
                            {
                                // Preallocate a buffer and read the file into it.
                                buffer = new byte[fs.Length];
                                fs.Read(buffer, 0, buffer.Length);

                                // Now write the buffer to the ZipOutputStream
                                oZipStream.Write(buffer, 0, buffer.Length);
                            }
                        }
                    }

                    oZipStream.Finish();
                    byte[] byres = new byte[ms.Length];
                    ms.Position = 0;
                    ms.Read(byres, 0, Convert.ToInt32(ms.Length));
                    ms.Close();

                    sBase64Zip = Convert.ToBase64String(byres);
                    oZipStream.Close();
                }
                return sBase64Zip;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return null;
            }
        }

        /// <summary>
        /// Zips the day folder for dLogDate plus up to iDaysToInclude - 1 earlier day folders, all
        /// named in yyyyMMdd form under sLogsBaseFolder. Returns null if the starting day's folder
        /// is missing.
        /// </summary>
        public static string ZipLogFolders(string sLogsBaseFolder, DateTime dLogDate, int iDaysToInclude)
        {
            string sBase64Zip = null;

            try
            {
                string sLogFolder = System.IO.Path.Combine(sLogsBaseFolder, dLogDate.ToString("yyyyMMdd"));
                if(!Directory.Exists(sLogFolder))
                    return null;

                MemoryStream ms = new MemoryStream();

                List<string> oLogFolders = new List<string>();
                oLogFolders.Add(sLogFolder);
                // Steps back one day at a time, counting only folders that exist, and stops after
                // checking iDaysToInclude + 3 days back even if fewer were found. Example: with
                // iDaysToInclude 3, day -1 missing and days -2 and -3 present, the archive holds
                // the start day, day -2 and day -3. A value of 1 or less includes only the start
                // day.
                int iRemaining = (iDaysToInclude - 1);

                int iCount = 1;
                while (iRemaining > 0)
                {
                    sLogFolder = System.IO.Path.Combine(sLogsBaseFolder, dLogDate.AddDays(-iCount).ToString("yyyyMMdd"));
                    if(System.IO.Directory.Exists(sLogFolder))
                    {
                        oLogFolders.Add(sLogFolder);
                        iRemaining -= 1;
                    }
                    iCount += 1;
                    if(iCount > (iDaysToInclude + 3))
                        break;
                }

                using(ZipOutputStream oZipStream = new ZipOutputStream(ms))
                {
                    oZipStream.SetLevel(9); // 9 highest compression 1 lowest compression

                    foreach (String sLogDirName in oLogFolders)
                    { 
                        List<string> oItems = CfsHelper.GenerateFileList(sLogDirName);

                        // Names are relative to the base folder, so each entry starts with its day
                        // folder's name and files from different days do not collide.
                        int iPathLength = System.IO.Directory.GetParent(sLogDirName).ToString().Length;
                        iPathLength += 1; //to remove the slash from front

                        foreach (String sItemFile in oItems)
                        {
                            ZipEntry oEntry = new ZipEntry(sItemFile.Remove(0, iPathLength));
                            oEntry.DateTime = File.GetLastWriteTime(sItemFile);

                            oZipStream.PutNextEntry(oEntry);

                            byte[] buffer = null;

                            if(!sItemFile.EndsWith("/"))
                            {
                                using(FileStream fs = File.OpenRead(sItemFile))
                                {
                                    // Preallocate a buffer and read the file into it.
                                    buffer = new byte[fs.Length];
                                    fs.Read(buffer, 0, buffer.Length);

                                    // Now write the buffer to the ZipOutputStream
                                    oZipStream.Write(buffer, 0, buffer.Length);
                                }
                            }
                        }
                    }
                    oZipStream.Finish();
                    byte[] byres = new byte[ms.Length];
                    ms.Position = 0;
                    ms.Read(byres, 0, Convert.ToInt32(ms.Length));
                    ms.Close();

                    sBase64Zip = Convert.ToBase64String(byres);
                    oZipStream.Close();
                }

                return sBase64Zip;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return null;
            }
        }
    }
}
