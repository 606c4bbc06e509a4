/*
 * Creates zip files from folders and extracts zip files or streams into a folder using
 * SharpZipLib, with an optional password. Extraction skips directory entries, entries whose names
 * contain ".ini", and entries that resolve outside the output folder, and it overwrites existing
 * files. Errors are logged and then rethrown or turned into false depending on the shared static
 * raiseExceptionOnZipErrors flag.
 */
using System;
using System.Collections.Generic;

using System.IO;

using ICSharpCode.SharpZipLib.Zip;

namespace galvadex.Client.COMAddin.OL.Legacy.Utils
{
    public class CZipUtils
    {
        /// <summary>
        /// Process-wide switch read by the catch blocks of ZipFolder and UnZipFiles: true, the
        /// default, logs and rethrows, while false logs and returns false. Changing it affects
        /// every caller, CZipLogUtils included.
        /// </summary>
        public static Boolean raiseExceptionOnZipErrors = true;
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Resolves both paths to full paths and checks, case-insensitively, that the file lies
        /// under the folder. The added trailing separator keeps a sibling such as "C:\out2\f" from
        /// matching "C:\out". An empty folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string sFolder, string sFile)
        {
            string sBase = Path.GetFullPath(string.IsNullOrEmpty(sFolder) ? "." : sFolder);
            if (!sBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                sBase += Path.DirectorySeparatorChar;
            return Path.GetFullPath(sFile).StartsWith(sBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Entry names are relative to the input folder and do not include the folder's own name.
        /// </summary>
        public static bool ZipFolder(string inputFolderPath, string outputPathAndFile, string password)
        {
            return ZipFolder(inputFolderPath, outputPathAndFile, false, password);
        }

        /// <summary>
        /// Returns false without logging when the input folder is missing; otherwise the output
        /// file is created or overwritten.
        /// </summary>
        public static bool ZipFolder(string inputFolderPath, string outputPathAndFile, bool bIncludeParentFolder, string password)
        {
            if (!Directory.Exists(inputFolderPath))
                return false;

            try
            {
                List<String> args = CfsHelper.GenerateFileList(inputFolderPath);
                int TrimLength;

                // Example for "C:\data\in" and the file "C:\data\in\a.txt": with the parent, 7 + 1
                // characters are trimmed, giving "in\a.txt"; without it, 10 + 1 are trimmed,
                // giving "a.txt".
                if(bIncludeParentFolder)
                    TrimLength = (System.IO.Directory.GetParent(inputFolderPath).ToString()).Length;
                else
                    TrimLength = (inputFolderPath).Length;

                TrimLength += 1; //remove '\'
                
                using(ZipOutputStream oZipStream = new ZipOutputStream(File.Create(outputPathAndFile)))
                {
                    // A null or empty password leaves the archive unencrypted.
                    if(password != null && password != String.Empty)
                        oZipStream.Password = password;

                    oZipStream.SetLevel(9); // 9 highest compression 1 lowest compression

                    ZipEntry oEntry;

                    foreach (String file in args)
                    {
                        oEntry = new ZipEntry(file.Remove(0, TrimLength));
                        oEntry.DateTime = File.GetLastWriteTime(file);

                        oZipStream.PutNextEntry(oEntry);

                        byte[] buffer = null;

                        // Items ending in '/' get an entry with no data.
                        if(!file.EndsWith("/"))
                        {
                            using(FileStream fs = File.OpenRead(file))
                            {
                                buffer = new byte[fs.Length];
                                fs.Read(buffer, 0, buffer.Length);
                                oZipStream.Write(buffer, 0, buffer.Length);
                            }
                        }
                    }
                    oZipStream.Finish();
                    oZipStream.Close();
                }
                return true;
            }
            catch(Exception ex)
            {
                logger.Info(ex);
                if (raiseExceptionOnZipErrors)
                    throw;
                return false;
            }
        }

        /// <summary>
        /// Extracts each file entry of the zip at zipPathAndFile into outputFolder and can delete
        /// the zip afterwards; returns false if the zip does not exist.
        /// </summary>
        public static bool UnZipFiles(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile)
        {
            ZipInputStream iZipStream;
            ZipEntry oZipEntry;
            string pathToDecompress = string.Empty;

            if(!File.Exists(zipPathAndFile))
                return false;

            try
            {
                using(iZipStream = new ZipInputStream(File.OpenRead(zipPathAndFile)))
                {
                    if(password != null && password != String.Empty)
                        iZipStream.Password = password;

                    // An empty outputFolder keeps the current directory as the target. A null one
                    // reaches CreateDirectory, which throws, and is handled by the catch like any
                    // other error.
                    if(outputFolder != "")
                    {
                        pathToDecompress = outputFolder;
                        Directory.CreateDirectory(pathToDecompress);
                    }

                    while((oZipEntry = iZipStream.GetNextEntry()) != null)
                    {
                        // Entries with no file-name part, such as directory entries, are skipped;
                        // folders are created only as the files inside them need them.
                        if(Path.GetFileName(oZipEntry.Name) != String.Empty)
                        {
                            // Matches ".ini" anywhere in the name, case-sensitively, so
                            // "a.ini.bak" is also skipped but "A.INI" is not.
                            if (oZipEntry.Name.IndexOf(".ini") >= 0)
                                continue;
                            String sUnZipFile = Path.Combine(pathToDecompress, oZipEntry.Name);
                            // Drops a space that follows a backslash, so "out\ sub\f.txt" becomes
                            // "out\sub\f.txt".
                            sUnZipFile = sUnZipFile.Replace("\\ ", @"\");

                            // Entry names with ".." or a rooted path that resolve outside the
                            // target are logged and skipped instead of written.
                            if (!IsInsideFolder(pathToDecompress, sUnZipFile))
                            {
                                logger.Info("Skipping zip entry outside of output folder: " + oZipEntry.Name);
                                continue;
                            }

                            string directoryToCreate = Path.GetDirectoryName(sUnZipFile);
                            if(!Directory.Exists(directoryToCreate))
                            {
                                Directory.CreateDirectory(directoryToCreate);
                            }

                            // An existing file is deleted first, so extraction overwrites it.
                            if(File.Exists(sUnZipFile))
                            {
                                File.Delete(sUnZipFile);
                            }

                            using(FileStream iStream = File.Create(sUnZipFile))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];

                                // Copies the current entry in 2048-byte chunks; Read returns 0 at
                                // the end of that entry, not the end of the archive.
                                while(true)
                                {
                                    size = iZipStream.Read(data, 0, data.Length);
                                    if(size > 0)
                                    {
                                        iStream.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                // Closing first flushes the remaining data, so setting the entry's
                                // time afterwards is not undone by that write.
                                iStream.Close();
                                File.SetLastWriteTime(sUnZipFile, oZipEntry.DateTime);
                            }
                        }

                    }

                    // Closing the zip stream releases the file before the optional delete.
                    iZipStream.Close();
                    if (deleteZipFile)
                        File.Delete(zipPathAndFile);
                }
                return true;
            }
            catch(Exception ex)
            {
                logger.Info(ex);
                if (raiseExceptionOnZipErrors)
                    throw;
                return false;
            }
        }

        /// <summary>
        /// Same extraction as the file overload but from a stream the caller supplies, with no
        /// delete step; a null stream returns false.
        /// </summary>
        public static bool UnZipFiles(Stream zipStream, string outputFolder, string password)
        {
            ZipInputStream iZipStream;
            ZipEntry oZipEntry;
            string pathToDecompress = string.Empty;

            if (zipStream == null)
                return false;

            try
            {
                using (iZipStream = new ZipInputStream(zipStream))
                {
                    if (password != null && password != String.Empty)
                        iZipStream.Password = password;

                    if (outputFolder != "")
                    {
                        pathToDecompress = outputFolder;
                        Directory.CreateDirectory(pathToDecompress);
                    }

                    while ((oZipEntry = iZipStream.GetNextEntry()) != null)
                    {
                        if (Path.GetFileName(oZipEntry.Name) != String.Empty)
                        {
                            if (oZipEntry.Name.IndexOf(".ini") >= 0)
                                continue;
                            String sUnZipFile = Path.Combine(pathToDecompress, oZipEntry.Name);
                            sUnZipFile = sUnZipFile.Replace("\\ ", @"\");

                            if (!IsInsideFolder(pathToDecompress, sUnZipFile))
                            {
                                logger.Info("Skipping zip entry outside of output folder: " + oZipEntry.Name);
                                continue;
                            }

                            string directoryToCreate = Path.GetDirectoryName(sUnZipFile);
                            if (!Directory.Exists(directoryToCreate))
                            {
                                Directory.CreateDirectory(directoryToCreate);
                            }

                            if (File.Exists(sUnZipFile))
                            {
                                File.Delete(sUnZipFile);
                            }

                            using (FileStream iStream = File.Create(sUnZipFile))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];

                                while (true)
                                {
                                    size = iZipStream.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        iStream.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                iStream.Close();
                                File.SetLastWriteTime(sUnZipFile, oZipEntry.DateTime);
                            }
                        }

                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                if (raiseExceptionOnZipErrors)
                    throw;
                return false;
            }
        }
    }
}
