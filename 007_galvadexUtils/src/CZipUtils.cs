/*
 * Writes a folder into a zip file, and extracts zip archives from a file or a stream into a
 * folder, each with an optional password. Extraction skips entries with no file name and entries
 * whose name contains .ini, and IsInsideFolder drops any entry whose resolved path would fall
 * outside the target folder. The static raiseExceptionOnZipErrors decides for all callers at once
 * whether a caught error, after going to CLog.Log, is rethrown or turned into false.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using CfsHelper = galvadex.Client.COMAddin.OL.Legacy.Utils.CfsHelper;

namespace galvadex.Utils
{
public class CZipUtils
{
    #region Members
    /// <summary>
    /// Defaults to true, so errors reach the caller as exceptions. As a public static field,
    /// changing it affects every caller, CZipLogUtils.UnzipBase64 included.
    /// </summary>
    public static bool raiseExceptionOnZipErrors = true;
    #endregion

    /// <summary>
    /// Both paths go through Path.GetFullPath, which resolves .. segments, and the base gets a
    /// trailing separator so that a sibling folder sharing the prefix fails. For target C:\out, the
    /// entry ..\x.txt resolves to C:\x.txt, and C:\out2\y.txt does not start with C:\out\, so both
    /// return false. An empty target means the current directory, and case is ignored.
    /// </summary>
    private static bool IsInsideFolder(string sTargetFolder, string sFilePath)
    {
        string sBase = Path.GetFullPath(string.IsNullOrEmpty(sTargetFolder) ? "." : sTargetFolder);
        if (!sBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            sBase += Path.DirectorySeparatorChar;
        string sFull = Path.GetFullPath(sFilePath);
        return sFull.StartsWith(sBase, StringComparison.OrdinalIgnoreCase);
    }
    #region ZipFolder
    public static bool ZipFolder(string inputFolderPath, string outputPathAndFile, string password)
    {
        return ZipFolder(inputFolderPath, outputPathAndFile, false, password);
    }

    /// <summary>
    /// Returns false without logging when inputFolderPath does not exist, and true once the archive
    /// is written. On error it returns false or rethrows, as raiseExceptionOnZipErrors decides.
    /// File.Create replaces any file already at outputPathAndFile.
    /// </summary>
    public static bool ZipFolder(string inputFolderPath, string outputPathAndFile, bool bIncludeParentFolder, 
                                 string password)
    {
        if (!Directory.Exists(inputFolderPath)) { return false; }
        try
        {
            List<string> lstFiles = CfsHelper.GenerateFileList(inputFolderPath);
            int iLength;
            // With bIncludeParentFolder set, names keep the folder's own name. For C:\data\in and
            // C:\data\in\a.txt the cut is 7 + 1 = 8 characters, giving in\a.txt; without the flag
            // the cut is 10 + 1 = 11, giving a.txt.
            if (bIncludeParentFolder)
            {
                iLength = Directory.GetParent(inputFolderPath).ToString().Length;  
            }
            else
            {
                iLength = inputFolderPath.Length;
            }  

            iLength++;

            byte[] buffer;
            
            using (ZipOutputStream ZipOutStream = new ZipOutputStream(File.Create(outputPathAndFile)))
            {
                // A null or empty password writes the archive without a password.
                if ((password != null)&&(password!=string.Empty)) 
                    ZipOutStream.Password = password;
                ZipOutStream.SetLevel(9);

                ZipEntry CurrentEntry;

                foreach (string sFileName in lstFiles)
                {
                    CurrentEntry = new ZipEntry(sFileName.Remove(0, iLength));
                    CurrentEntry.DateTime = File.GetLastWriteTime(sFileName);

                    ZipOutStream.PutNextEntry(CurrentEntry);

                    if (!sFileName.EndsWith("/"))   // no es carpeta
                    {
                        using (FileStream fileStream = File.OpenRead(sFileName))
                        {
                            buffer = new byte[fileStream.Length];
                            fileStream.Read(buffer, 0, buffer.Length);
                            ZipOutStream.Write(buffer, 0, buffer.Length);
                        }
                    }
                }

                ZipOutStream.Finish();
                ZipOutStream.Close(); 
            }
            return true;
        }
        catch(Exception ex)
        {
            CLog.Log(ex);
            if (raiseExceptionOnZipErrors) throw;
            return false;
        }
    }
    #endregion

    #region UnZipFiles
    /// <summary>
    /// Returns false without logging when the zip file is missing. deleteZipFile removes the
    /// archive only after every entry is processed, because an exception skips that step.
    /// </summary>
    public static bool UnZipFiles(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile)
    {
        if(!File.Exists(zipPathAndFile)) { return false; }
        try
        {
            using (ZipInputStream unzipStream = new ZipInputStream(File.OpenRead(zipPathAndFile)))
            {
                if ((password != null)&&(password!=string.Empty)) 
                    unzipStream.Password = password;
                ZipEntry CurrentEntry;
                
                string sTargetFolder = outputFolder;
                // An empty outputFolder skips folder creation, and entries then resolve against
                // the current directory.
                if (sTargetFolder != "")
                {
                    CFolder.CreateFolder(sTargetFolder);
                }
                
                while((CurrentEntry = unzipStream.GetNextEntry()) != null)
                {
                    // Skips entries whose name has no file part, such as folder entries, and any
                    // entry whose name contains .ini anywhere, e.g. cfg.ini or a.ini.bak.
                    if (Path.GetFileName(CurrentEntry.Name) != string.Empty && CurrentEntry.Name.IndexOf(".ini") < 0)
                    {
                        string sOutputFilePath = Path.Combine(sTargetFolder, CurrentEntry.Name);
                        sOutputFilePath = sOutputFilePath.Replace("\\ ", "\\");
                        if (!IsInsideFolder(sTargetFolder, sOutputFilePath))
                            continue;

                        string sNewFolder = Path.GetDirectoryName(sOutputFilePath);
                        if (!Directory.Exists(sNewFolder))
                            CFolder.CreateFolder(sNewFolder);


                        // An existing file is deleted first, so extraction overwrites it.
                        if (File.Exists(sOutputFilePath))
                            File.Delete(sOutputFilePath);


                        using (FileStream currentFile = File.Create(sOutputFilePath))
                        {
                            int iSize = 2048;
                            byte[] data = new byte[2048];

                            while (true)
                            {
                                // Copies in 2048-byte chunks until Read returns 0, which marks the
                                // end of the current entry, not of the archive.
                                iSize = unzipStream.Read(data, 0, data.Length);
                                if (iSize > 0)
                                    currentFile.Write(data, 0, iSize);
                                else
                                    break;
                            }
                            // Closing before SetLastWriteTime flushes the buffered writes first,
                            // so that flush cannot overwrite the entry time set next.
                            currentFile.Close();
                            File.SetLastWriteTime(sOutputFilePath, CurrentEntry.DateTime);
                        }
                    }
                }
                
                // Closing unzipStream also closes the file stream it reads, which the File.Delete
                // below needs.
                unzipStream.Close();
                if (deleteZipFile)
                    File.Delete(zipPathAndFile);
                return true;
            }
        }
        catch (Exception ex)
        {
            CLog.Log(ex);
            if (raiseExceptionOnZipErrors) throw;
            return false;
        }
    }
    #endregion

    #region UnZipFiles
    /// <summary>
    /// Applies the same extraction rules as the file overload, reading zipStream from its current
    /// position. Returns false for a null stream.
    /// </summary>
    public static bool UnZipFiles(Stream zipStream, string outputFolder, string password)
    {
        if (zipStream == null) { return false;  }
        try
        {
            using (ZipInputStream unzipStream = new ZipInputStream(zipStream))
            {
                if ((password != null) && (password != string.Empty))
                    unzipStream.Password = password;
                ZipEntry CurrentEntry;
                
                string sTargetFolder = outputFolder;
                if (sTargetFolder != "")
                {
                    CFolder.CreateFolder(sTargetFolder);
                }
                
                while ((CurrentEntry = unzipStream.GetNextEntry()) != null)
                {
                    if (Path.GetFileName(CurrentEntry.Name) != string.Empty && CurrentEntry.Name.IndexOf(".ini") < 0)
                    {
                        string sOutputFilePath = Path.Combine(sTargetFolder, CurrentEntry.Name);
                        sOutputFilePath = sOutputFilePath.Replace("\\ ", "\\");
                        if (!IsInsideFolder(sTargetFolder, sOutputFilePath))
                            continue;

                        string sNewFolder = Path.GetDirectoryName(sOutputFilePath);
                        if (!Directory.Exists(sNewFolder))
                            CFolder.CreateFolder(sNewFolder);

                        if (File.Exists(sOutputFilePath))
                            File.Delete(sOutputFilePath);

                        using (FileStream currentFile = File.Create(sOutputFilePath))
                        {
                            int iSize = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                iSize = unzipStream.Read(data, 0, data.Length);
                                if (iSize > 0)
                                    currentFile.Write(data, 0, iSize);
                                else
                                    break;
                            }
                            currentFile.Close();
                            File.SetLastWriteTime(sOutputFilePath, CurrentEntry.DateTime);
                        }
                    }
                }

                return true;
            }
        }
        catch (Exception ex)
        {
            CLog.Log(ex);
            if (raiseExceptionOnZipErrors) throw;
            return false;
        }
    }
    #endregion
}
}
