/*
 * Builds zip archives in memory from one file, one folder or a run of dated log folders, and
 * returns each archive as a Base64 string; it also unpacks such a string into a folder. The zip
 * methods follow one pattern: compression level 9, entry names made relative by cutting a computed
 * prefix length from each full path, whole files read into a buffer, Finish, then the memory
 * stream copied out and encoded. Unpacking decodes the string and hands a memory stream to
 * CZipUtils.UnZipFiles, so that method's entry filtering and folder containment check still apply.
 * Caught exceptions are passed to CLog.Log and become a null or false result.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using CfsHelper = galvadex.Client.COMAddin.OL.Legacy.Utils.CfsHelper;

namespace galvadex.Utils
{
    /// <summary>
    /// Derives from CZipUtils, so its static members, raiseExceptionOnZipErrors among them, are
    /// reachable through this class too.
    /// </summary>
    public class CZipLogUtils : CZipUtils
    {
        #region UnzipBase64
        /// <summary>
        /// Returns false when sData is not valid Base64 or when UnZipFiles throws. UnZipFiles
        /// throws on an extraction error only while raiseExceptionOnZipErrors is true. With that
        /// flag false, a failed extraction still ends here as true, because the bool UnZipFiles
        /// returns is not read.
        /// </summary>
        public static bool UnzipBase64(string sData, string outputFolder)
        {
            try
            {
                byte[] vData = System.Convert.FromBase64String(sData);
                using (MemoryStream UnZipStream = new MemoryStream(vData))
                {
                    // The empty password leaves the reader without a password.
                    CZipUtils.UnZipFiles(UnZipStream, outputFolder, "");
                }

                return true;
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return false;
            }
        }
        #endregion

        #region ZipFile
        /// <summary>
        /// Returns string.Empty when sFileName is null, empty or names no existing file, and null
        /// when any step throws. Otherwise it returns the Base64 text of an archive that holds that
        /// one file, so a caller can tell a missing file from a failure.
        /// </summary>
        public static string ZipFile(string sFileName)
        {
            string sResult = null;
            try
            {
                if ((string.IsNullOrEmpty(sFileName)==false)&&(File.Exists(sFileName)))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        using (ZipOutputStream CurrentStream = new ZipOutputStream(memoryStream))
                        {
                            // The prefix to cut is everything up to and including the last
                            // separator, which leaves the bare file name. For C:\logs\a.txt the
                            // value is 13 - 5 - 1 = 7, the increment makes it 8, and Remove(0, 8)
                            // gives a.txt.
                            int iParentFolderLength = sFileName.Length - Path.GetFileName(sFileName).Length - 1;
                            
                            iParentFolderLength++;       
                     
                            CurrentStream.SetLevel(9);

                            ZipEntry CurrentEntry = new ZipEntry(sFileName.Remove(0, iParentFolderLength));
                            // The entry keeps the file's last write time, not the time of zipping.
                            CurrentEntry.DateTime = File.GetLastWriteTime(sFileName);

                            CurrentStream.PutNextEntry(CurrentEntry);

                            byte[] buffer;
                            using (FileStream fileStream = File.OpenRead(sFileName))
                            {
                                // The whole file goes into one buffer sized to its length, so
                                // memory use grows with the file.
                                buffer = new byte[fileStream.Length];
                                fileStream.Read(buffer, 0, buffer.Length);
                                CurrentStream.Write(buffer, 0, buffer.Length);
                            }

                            // Finish completes the archive inside memoryStream. Bytes read before
                            // this call would not form a complete zip archive.
                            CurrentStream.Finish();
                            buffer = new byte[memoryStream.Length];

                            memoryStream.Position = 0;
                            // The copy starts at position 0. Convert.ToInt32 throws
                            // OverflowException for an archive larger than int.MaxValue bytes,
                            // which ends in the catch and a null result.
                            memoryStream.Read(buffer, 0, Convert.ToInt32(memoryStream.Length));
                            memoryStream.Close();
                            sResult = System.Convert.ToBase64String(buffer);
                            CurrentStream.Close();
                        }
                    }
                    return sResult;
                }
                else
                {
                    return string.Empty;
                }

            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return null;
            }
        }
        #endregion

        #region ZipLogFolder
        /// <summary>
        /// Returns null both when sLogFolder does not exist and when any step throws, so a caller
        /// cannot tell the two cases apart. Otherwise it returns the Base64 text of the archive.
        /// </summary>
        public static string ZipLogFolder(string sLogFolder)
        {
            string sResult = null;
            try
            {
                if (Directory.Exists(sLogFolder))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        using (ZipOutputStream ZipOutStream = new ZipOutputStream(memoryStream))
                        {
                            ZipOutStream.SetLevel(9);
                            List<string> lstFiles = CfsHelper.GenerateFileList(sLogFolder);

                            ZipEntry CurrentEntry;
                            // Cutting the parent's path plus one separator makes each entry name
                            // start with the folder's own name. For C:\logs\day1 the parent
                            // C:\logs has length 7, the increment makes 8, and C:\logs\day1\x.log
                            // becomes day1\x.log. This holds only when the listed paths begin with
                            // sLogFolder as written.
                            int iParentFolderLength = Directory.GetParent(sLogFolder).ToString().Length;

                            iParentFolderLength++;

                            foreach (string sFileName in lstFiles)
                            {
                                CurrentEntry = new ZipEntry(sFileName.Remove(0, iParentFolderLength));
                                CurrentEntry.DateTime = File.GetLastWriteTime(sFileName);

                                ZipOutStream.PutNextEntry(CurrentEntry);

                                // A path ending in / gets an entry but no data, so it stays in the
                                // archive as a folder entry.
                                if (!sFileName.EndsWith("/")) //no es Carpeta
                                {
                                    byte[] buffer;
                                    using (FileStream fileStream = File.OpenRead(sFileName))
                                    {
                                        buffer = new byte[fileStream.Length];
                                        fileStream.Read(buffer, 0, buffer.Length);
                                        ZipOutStream.Write(buffer, 0, buffer.Length);
                                    }
                                }
                            }

                            ZipOutStream.Finish();
                            byte[] abbuffer = new byte[memoryStream.Length];

                            memoryStream.Position = 0;
                            memoryStream.Read(abbuffer, 0, Convert.ToInt32(memoryStream.Length));
                            memoryStream.Close();
                            sResult = System.Convert.ToBase64String(abbuffer);
                            ZipOutStream.Close();
                        }
                    }
                    return sResult;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return null;
            }
        }
        #endregion

        #region ZipLogFolders
        /// <summary>
        /// Zips the folder named by dLogDate in yyyyMMdd form under sLogsBaseFolder and, when
        /// iDaysToInclude is above 1, earlier dated folders into one Base64 archive. Returns null
        /// when the first folder is missing or any step throws.
        /// </summary>
        public static string ZipLogFolders(string sLogsBaseFolder, DateTime dLogDate, int iDaysToInclude)
        {
            string sResult = null;
            string sLogFolder;
            try
            {
                sLogFolder = Path.Combine(sLogsBaseFolder, dLogDate.ToString("yyyyMMdd"));
                if (Directory.Exists(sLogFolder))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        List<string> lstActiveLogFolders = new List<string>();
                        lstActiveLogFolders.Add(sLogFolder);
                        // The search walks back one day at a time and counts only folders that
                        // exist, so missing days are skipped, not counted. For iDaysToInclude = 3
                        // it needs 2 more folders and checks days -1 to -6, breaking once iCont
                        // reaches 7, so fewer than 3 folders can result. A value of 1 or less
                        // skips the loop.
                        int iRemainLogFoldersToFind = iDaysToInclude - 1;
                        int iCont = 1;
                        while (iRemainLogFoldersToFind > 0)
                        {
                            sLogFolder = Path.Combine(sLogsBaseFolder, dLogDate.AddDays(-iCont).ToString("yyyyMMdd"));

                            if (Directory.Exists(sLogFolder))
                            {
                                lstActiveLogFolders.Add(sLogFolder);
                                iRemainLogFoldersToFind--;
                            }
                            iCont++;

                            //To avoid an infinity loop
                            if (iCont > (iDaysToInclude + 3))
                            {
                                break;
                            }
                        }
                        using (ZipOutputStream ZipOutStream2 = new ZipOutputStream(memoryStream))
                        {
                            ZipOutStream2.SetLevel(9);
                            // Folders were added newest first, so their entries appear in that
                            // order in the archive.
                            foreach (string currentLogFolder in lstActiveLogFolders)
                            {
                                List<string> lstFiles = CfsHelper.GenerateFileList(currentLogFolder);

                                ZipEntry CurrentEntry;
                                // Each folder sits directly under sLogsBaseFolder, so entry names
                                // start with the folder's yyyyMMdd name, and files with the same
                                // name from different days do not collide.
                                int iParentFolderLength = Directory.GetParent(currentLogFolder).ToString().Length;
                                iParentFolderLength++;
                                foreach (string sFileName in lstFiles)
                                {
                                    CurrentEntry = new ZipEntry(sFileName.Remove(0, iParentFolderLength));
                                    CurrentEntry.DateTime = File.GetLastWriteTime(sFileName);

                                    ZipOutStream2.PutNextEntry(CurrentEntry);

                                    if (!sFileName.EndsWith("/"))
                                    {
                                        byte[] buffer;
                                        using (FileStream fileStream = File.OpenRead(sFileName))
                                        {
                                            buffer = new byte[fileStream.Length];
                                            fileStream.Read(buffer, 0, buffer.Length);
                                            ZipOutStream2.Write(buffer, 0, buffer.Length);
                                        }
                                    }
                                }
                            }
                            ZipOutStream2.Finish();
                            byte[] abbuffer = new byte[memoryStream.Length];

                            memoryStream.Position = 0;
                            memoryStream.Read(abbuffer, 0, Convert.ToInt32(memoryStream.Length));
                            memoryStream.Close();
                            sResult = System.Convert.ToBase64String(abbuffer);
                            ZipOutStream2.Close();
                        }
                    }
                    return sResult;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return null;
            }
        }
        #endregion
    }
}
