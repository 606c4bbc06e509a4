/*
 * Groups file-system helpers for local storage: folder creation, file listing, merging numbered
 * fragment files, and reading and writing CEncoding data. Folders are created either through the
 * managed API or recursively through the C runtime's _mkdir. LoadEncoding reads text with
 * LoadFileContent, strips a control character and parses it. UpdateEncoding builds on it to change
 * only selected keys and writes back through SaveEncoding. The storage-folder methods pick a
 * numbered dataNNNNN subfolder and move on to the next number once the newest one holds the
 * maximum file count. Failures are mostly logged and swallowed, while MergeFiles rethrows.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using NLog;
using System.Runtime.InteropServices;

namespace galvadex.Client.COMAddin.OL.Legacy.Utils
{
	public class CfsHelper
	{
		static private Logger logger = LogManager.GetCurrentClassLogger();
		//
		[DllImport("msvcrt.dll", EntryPoint = "_mkdir", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern int _mkdir(string path);

		public CfsHelper() { }
        /// <summary>
        /// Null, empty or existing paths return at once; bUseInteropMethod selects the recursive
        /// _mkdir route, which logs errors instead of throwing, while the default route lets
        /// Directory.CreateDirectory throw.
        /// </summary>
        public static void CreateFolder(string sPath, bool bUseInteropMethod = false)
		{
			if (sPath == null || sPath == string.Empty) return;
			if (Directory.Exists(sPath)) return;

            if (bUseInteropMethod)
            {
                CreateFolderInterop(sPath);
            }
            else
            {
                Directory.CreateDirectory(sPath);
            }
		}   // CreateFolder
		//
		private static void CreateFolderInterop(string sPath)
		{
			if (Directory.Exists(sPath)) return;

            // A path with no backslash is ignored, so single-segment relative names are not
            // created this way.
            if (sPath.IndexOf(@"\") < 0) return;

            // Get Path of Parent
            int parent = sPath.LastIndexOf(@"\");
            // When the first and last backslash coincide the parent is a root such as C:, so
            // recursion stops; for C:\a\b\c with only C:\a present, the call recurses to create
            // C:\a\b and then creates c.
            if (sPath.IndexOf(@"\") != parent)
            {
                string parentPath = sPath.Substring(0, parent);
                if (!Directory.Exists(parentPath))
                {
                    CreateFolderInterop(parentPath);
                }
            }
            try
            {
                CreateDirectory(sPath);
            }
            catch (Exception ex)
            {
                logger.Info(ex);
            }
		}
        //
        private static DirectoryInfo CreateDirectory(string sPath)
        {
            long iCode = _mkdir(sPath);
            // _mkdir returns 0 on success and -1 on failure, for example when the parent is
            // missing or the folder already exists.
            if (iCode != 0)	// 0 is returned when directory was created
            {
                throw new ApplicationException("Error calling [msvcrt.dll]:_mkdir(" + sPath + "), error code: " + iCode.ToString());
            }
            return new DirectoryInfo(sPath);
        }
        //
        public static List<string> GenerateFileList(string Dir)
        {
            // Walks the tree depth-first, listing a directory's own files before the entries of
            // its subfolders.
            List<string> fileList = new List<string>();

            bool Empty = true;
            foreach (string file in Directory.GetFiles(Dir)) // add each file in directory
            {
                fileList.Add(file);

                Empty = false;
            }

            // A directory with no files and no subfolders is reported as its path plus a trailing
            // slash, so empty folders still appear; a folder holding only subfolders contributes
            // nothing of its own.
            if (Empty)
            {
                if (Directory.GetDirectories(Dir).Length == 0) // if directory is completely empty, add it
                {
                    fileList.Add(Dir + "/");
                }
            }

            foreach (string dirs in Directory.GetDirectories(Dir)) // recursive
            {
                foreach (string obj in GenerateFileList(dirs))
                {
                    fileList.Add(obj);
                }
            }

            return fileList; // return file list
        }
		//
		public static long FileSize(string sFileName)
		{
			// A missing file and an empty file both give 0.
			if (File.Exists(sFileName))
			{
				FileInfo fileInfo = new FileInfo(sFileName);
				return fileInfo.Length;
			};
			return 0;
		}	// FileSize
		//
		public static string FileBaseName(string sFileName)
		{
			// Returns the name with extension but without the folder, or an empty string when the
			// file does not exist.
			if (File.Exists(sFileName))
			{
				FileInfo fileInfo = new FileInfo(sFileName);
				return fileInfo.Name;
			};
			return "";
		}	// FileBaseName
		//
		public static string CreateTempFolder()
		{
			// A fresh GUID as folder name keeps separate temporary folders apart.
			string sTemp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			CreateFolder(sTemp);
			return sTemp;
		}	// CreateTempFolder
		//
		public static void RemoveTempFolder(string sFolder)
		{
			// Deletes recursively, including every file inside; a missing folder is ignored.
			if (Directory.Exists(sFolder)) Directory.Delete(sFolder, true);
		}	// RemoveTempFolder
        //
		public static bool WaitForFile(string fullPath, int maxTries)
		{
			// Each try opens the file exclusively for read-write and reads one byte; each failure
			// is logged and followed by a 500 ms pause. numTries is checked after failing, so
			// maxTries 3 allows four attempts with three pauses, about 1.5 s, before returning
			// false.
			int numTries = 0;
			while (true)
			{
				numTries++;
				try
				{
					// Attempt to open the file exclusively.
					using (FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 100))
					{
						fs.ReadByte();

						// If we got this far the file is ready
						break;
					}
				}
				catch (Exception ex)
				{
					logger.Info(ex, "file");
					if (numTries > maxTries)
					{
						logger.Info("WaitForFile: Try count hit!");
						return false;
					}

					// Wait for the lock to be released
					System.Threading.Thread.Sleep(500);
				}
			}
			return true;
		}   // WaitForFile
		//
		public static void MergeFiles(int iFragments, string sSourceFolderName, string sSourceBaseName, string sOutFullFileName, int iPadLeft, bool bStartIn0)
		{
            // Create a new base to save the file
			CfsHelper.CreateFolder(Directory.GetParent(sOutFullFileName).ToString(), false);

			// Fragments are named sSourceBaseName, a dot, and the index left-padded with zeros to
			// iPadLeft digits; with base part, iPadLeft 3 and iFragments 3, bStartIn0 false reads
			// part.001 to part.003 and true reads part.000 to part.002.
			FileStream destFile = null;
			try
			{
                //
				destFile = new FileStream(sOutFullFileName, FileMode.Create, FileAccess.Write);
                //
				int r1l1 = bStartIn0 ? 0 : 1;
				for (int r1Len = bStartIn0 ? iFragments : iFragments + 1; r1l1 < r1Len; r1l1++)
				{
					int iBytesRead = 0;
					// Each fragment is copied in index order through a 10 KB buffer, appending to
					// the single output stream.
					byte[] Buffer = new byte[10 * 1024];	// 10Kb
					FileStream srcFile = null;
					try
					{
                        string sFileName = Path.Combine(sSourceFolderName, sSourceBaseName + "." + r1l1.ToString().PadLeft(iPadLeft, '0'));
                        // The first missing fragment ends the merge without error; the output
                        // keeps whatever earlier fragments wrote, since FileMode.Create truncated
                        // it at the start.
                        if (!File.Exists(sFileName))
                        {
                            return;
                        }
						srcFile = new FileStream(sFileName, FileMode.Open, FileAccess.Read);
						while ((iBytesRead = srcFile.Read(Buffer, 0, 10 * 1024)) > 0)
						{
							destFile.Write(Buffer, 0, iBytesRead);
						};	// WHILE ((iBytesRead = srcFile.Read(Buffer, 0, 10 * 1024)) > 0) ...
					}
					catch (Exception ex)
					{
                        logger.Info(ex);
                        // Errors are logged at both levels and rethrown, so the caller sees the
                        // original exception while the finally blocks close both streams.
                        throw;
					}
					finally
					{
						if (srcFile != null) srcFile.Close();
					}
				};	// FOR (int r1l1 = bStartIn0 ? 0 : 1, r1Len = bStartIn0 ? iFragments : iFragments + 1; r1l1 < r1Len; r1l1++) ...
			}
			catch (Exception ex)
			{
                logger.Info(ex);
                throw;
			}
			finally
			{
				if (destFile != null) destFile.Close();
			}
		}	// MergeFiles
        //
        /// <summary>
        /// Stores CEncoding into a file, rewritting if the file existed
        /// </summary>
        /// <param name="sFullFileName">Full file path/name</param>
        /// <param name="oData">Store the data in a file</param>
		public static void SaveEncoding(string sFullFileName, CEncoding oData)
		{
			// An empty path skips saving; errors while writing are logged, not thrown.
			// FileMode.Create truncates any existing file, so the file afterwards holds only
			// oData's output.
			if (string.IsNullOrEmpty(sFullFileName)) return;
            //
			CfsHelper.CreateFolder(Directory.GetParent(sFullFileName).ToString(), false);
            //
			try
			{
				using (FileStream oFStream = new FileStream(sFullFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
				{
					using (StreamWriter oSWriter = new StreamWriter(oFStream))
					{
						oData.WriteTo(oSWriter);
						oSWriter.Flush();
						oSWriter.Close();
						oFStream.Close();
					}	// USING StreamWriter oSWriter = new StreamWriter(oFStream) ...
				}	// USING FileStream oFStream = new FileStream (filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite) ...
			}
			catch (Exception ex)
			{
				logger.Info(ex);
			}
		}	// SaveEncoding
		
		//
		static Regex _regSpCh = null;
		static Regex regSpCh
		{
			// Built on first use and reused afterwards; it matches each \x01 control character.
			get { if (_regSpCh == null) _regSpCh = new Regex("\x01"); return _regSpCh; }
		}	// regSpCh
		//
		public static string RemoveSpecialChars(string sSrc)
		{
			// Null and empty input are returned unchanged.
			if (string.IsNullOrEmpty(sSrc)) return sSrc;
			return regSpCh.Replace(sSrc, "");
		}	// RemoveSpecialChars
		//
        //
        //
        public static string RemoveInvalidFileCharacters(string sSrc)
        {
            // Keeps each character that is not in Path.GetInvalidFileNameChars, in order; on
            // Windows a:b?.txt becomes ab.txt. A null argument throws.
            string s = string.Empty;
            foreach (char c in sSrc.ToCharArray())
            {
                bool b = true;
                foreach (char c1 in Path.GetInvalidFileNameChars())
                {
                    if (c == c1) b = false;
                }
                if (b)
                {
                    s += c.ToString();
                }
            }
            return s;
        }	// RemoveInvalidFileCharacters
        //
        /// <summary>
        /// Load an encoding from a file,
        /// </summary>
        /// <param name="sFullFileName">Filename to be loaded</param>
        /// <param name="oData">Data loaded</param>
        /// <returns>True if the file exists and correct, and data is loaded in oData </returns>
		public static bool LoadEncoding(string sFullFileName, ref CEncoding oData)
		{
			// A missing file, a read error and an empty file all end in false with oData
			// untouched.
			string sContent = LoadFileContent(sFullFileName);
            //
            if (string.IsNullOrEmpty(sContent))
            {
                logger.Info(string.Format("LoadEncoding. Cannot find file '{0}' or it's empty", sFullFileName));
                return false;
            }
            //
            sContent = RemoveSpecialChars(sContent);
			
			// try to preserve the "properties" in case of a failure
			try
			{
				// oData is replaced only after parsing succeeds, so on failure the caller keeps
				// its previous object while the unreadable file is deleted.
				oData = new CEncoding(sContent);
			}
            catch (Exception ex)
            {
                logger.Info(ex);
                File.Delete(sFullFileName);
                return false;
            }
			
			return true;
		}	// LoadEncoding
        //
        /// <summary>
        /// Update the file with only certain keys, leaving the others intact
        /// </summary>
        /// <param name="sFullFilename">Filename to be updated</param>
        /// <param name="oNewData">New data to be loaded</param>
        /// <param name="asEncodingKeys">keys to be updated</param>
        public static void UpdateEncoding(string sFullFilename, CEncoding oNewData, params string[] asEncodingKeys)
        {
            // With no keys nothing is written at all, not even a new file.
            if (asEncodingKeys == null || asEncodingKeys.Length < 1)
            {
                return;
            }

            CEncoding encodingData = null;
            // If the existing file loads, only the listed keys are copied from oNewData into it;
            // otherwise the whole of oNewData is saved, replacing a missing, empty or just-deleted
            // unreadable file.
            if (CfsHelper.LoadEncoding(sFullFilename, ref encodingData))
            {
                string key = null;
                for (int i = 0; i < asEncodingKeys.Length; i++)
                {
                    key = asEncodingKeys[i];
                    if (key != null && key.Length >= 1)
                    {
                        // The key prefix chooses how the value is read from oNewData: enc- as a
                        // child encoding, int- as an integer, anything else as a string; null or
                        // empty keys are skipped.
                        if (key.StartsWith("enc-"))
                        {
                            encodingData.SetValue(key, oNewData.GetValueAsChild(key));
                        }
                        else if (key.StartsWith("int-"))
                        {
                            encodingData.SetValue(key, oNewData.GetValueAsInt(key));
                        }
                        else
                        {
                            encodingData.SetValue(key, oNewData.GetValue(key));
                        }
                    }
                }

                CfsHelper.SaveEncoding(sFullFilename, encodingData);
            }
            else
            {
                CfsHelper.SaveEncoding(sFullFilename, oNewData);
            }
        }   // UpdateEncoding
        //
		public static void SaveFileContent(string sFullFileName, string sContent)
		{
			// Null becomes empty; the StreamWriter is opened with append false, so the file is
			// created or overwritten.
			if (sContent == null || sContent == string.Empty) sContent = "";
			using (StreamWriter sw = new StreamWriter(sFullFileName, false))
			{
				sw.Write(sContent);
				sw.Flush();
				sw.Close();
			}	// USING (StreamWriter sw = new StreamWriter(sFullFileName, false)) ...
		}	// SaveFileContent
		//
		public static string LoadFileContent(string sFullFileName)
		{
			// A missing file or a read error gives an empty string; read errors are logged, not
			// thrown.
			if (!File.Exists(sFullFileName)) return string.Empty;
			
			StreamReader sr = null;
			string sContent = string.Empty;
			try	// try...catch (Exception oEx) ...
			{
				sr = new StreamReader(sFullFileName);
				sContent = sr.ReadToEnd();
			}
			catch (Exception ex)
			{
				logger.Info(ex, "CfsHelper.LoadFileContent");
			}
			finally
			{
				if (sr != null) sr.Close();
			}
			return sContent;
		}	// LoadFileContent
		//
        public static string GetStorageSubFolder(string sBaseFolderName, string sPENGuid, int iMaxFileCount)
		{
			string sPath, sTargetFolder, sFolder;
			string[] asFolders;

            // Target folder is the year, a backslash, and the month padded to two digits, so month
            // 3 gives YYYY\03.
            sTargetFolder = DateTime.Today.Year.ToString() + "\\" + DateTime.Today.Month.ToString().PadLeft(2, '0');
			
			sPath = Path.Combine(Path.Combine(sBaseFolderName, sPENGuid), sTargetFolder);
			if (!Directory.Exists(sPath)) CreateFolder(sPath);
			
			asFolders = Directory.GetDirectories(sPath);
			// An empty month folder starts with data00001.
			if (asFolders.Length == 0)
			{
				sFolder = "data00001";
			}
			else
			{
				int iMaxSeq = -1;
				int iSeq = -1;
				sFolder = "";
				// Keeps the folder whose trailing number, from GetNumSequence, is highest; its
				// last path segment becomes sFolder.
				foreach (string folder in asFolders)
				{
					iSeq = GetNumSequence(folder);
					if (iSeq > iMaxSeq)
					{
						int r1l1 = folder.LastIndexOf(@"\");
						if (r1l1 < folder.Length)
						{
							sFolder = folder.Substring(r1l1 + 1);
						}
						else
						{
							sFolder = folder.Remove(folder.Length - 1, 1).Substring(folder.LastIndexOf(@"\"));
						}
						iMaxSeq = iSeq;
					}
				}
				
				string[] asFiles = Directory.GetFiles(Path.Combine(sPath, sFolder));
				// Once the newest folder holds iMaxFileCount or more files the next number is
				// used; with data00004 full the new folder is data00005.
				if (asFiles.Length >= iMaxFileCount)
				{
					sFolder = "data" + (iMaxSeq + 1).ToString().PadLeft(5, '0');
				}
			}
			sPath = Path.Combine(sPath, sFolder);
            //
			if (!Directory.Exists(sPath)) CreateFolder(sPath);
            //
			return Path.Combine(sTargetFolder, sFolder);
		}	// GetStorageSubFolder
        //
        // E2V2-551 Inbox Data Logic v2
        public static string GetStorageFolder(string sBaseFolderName, string sPENGuid, int iMaxFileCount)
        {
            // Full-path form of GetStorageSubFolder, combining base, PEN and the chosen relative
            // subfolder.
            return Path.Combine(Path.Combine(sBaseFolderName, sPENGuid), GetStorageSubFolder(sBaseFolderName, sPENGuid, iMaxFileCount));
        }   // GetStorageFolder
        //
        // E2V2-551 Inbox Data Logic v2
        public static string GetStorageFolder(string sBaseFolderName, string sPENGuid, string sStorageSubFolder)
        {
            return Path.Combine(Path.Combine(sBaseFolderName, sPENGuid), sStorageSubFolder);
        }   // GetStorageFolder
        //

        public static string GetStorageFolder(string sBaseFolderName, int iMaxFileCount)
        {
            // Same numbering and rotation as GetStorageSubFolder, but directly under
            // sBaseFolderName with no PEN or date levels, and it returns the full path.
            string sFolder = null;
            // Get an existent sub-folder under the base folder
            string sPath = sBaseFolderName;
            // Directory.GetDirectories throws when the base folder does not exist.
            string[] asFolders = Directory.GetDirectories(sBaseFolderName);
            if (asFolders.Length == 0)
            {
                sFolder = "data00001";
            }
            else
            {
                sFolder = string.Empty;
                int iMaxSeq = -1; 
                int iSeq = -1;
                foreach (string folder in asFolders)
                {
                    iSeq = GetNumSequence(folder);
                    if (iSeq > iMaxSeq)
                    {
                        int iIndex = folder.LastIndexOf(@"\");
                        if (iIndex < folder.Length)
                        {
                            sFolder = folder.Substring(iIndex + 1);
                        }
                        else
                        {
                            sFolder = folder.Remove(folder.Length - 1, 1).Substring(folder.LastIndexOf(@"\"));
                        }
                        iMaxSeq = iSeq;
                    }
                }
                // We want a new folder if the folder contains the max files count
                if (Directory.GetFiles(Path.Combine(sPath, sFolder)).Length >= iMaxFileCount)
                {
                    sFolder = "data" + (iMaxSeq + 1).ToString().PadLeft(5, '0');
                }
            }
            // Let's create the folder if it doesn't exist yet
            sPath = Path.Combine(sPath, sFolder);
            if (!Directory.Exists(sPath)) CfsHelper.CreateFolder(sPath, false);
            //
            // Return the path of the sub-folder we have scanned, create a new one if needed
            return sPath;
        }   // GetStorageFolder
        //
		private static int GetNumSequence(string sFolderName)
		{
			// find the last numeric character in the name of the folder
			int ipos = sFolderName.Length - 1;
			// Scans back from the end over digits only; for ...\data00012 it stops at the a, and
			// the loop below builds 0, 0, 0, 1, 12 and returns 12. A name without trailing digits
			// returns 0.
			for (; ipos >= 0 && sFolderName[ipos] <= '9' && sFolderName[ipos] >= '0'; ipos--) {/* empty*/};

			// convert the numerical sequence included in the string to an integer
			string sSubString = sFolderName.Substring(ipos + 1);
			int iResult = 0;
			for (int iIndex = 0; iIndex < sSubString.Length; iIndex++)
			{
				iResult = iResult * 10 + sSubString[iIndex] - '0';
			}
			return iResult;
		}
	}	// CfsHelper class
}	// galvadex.Client.COMAddin.OL.Legacy.Utils namespace
