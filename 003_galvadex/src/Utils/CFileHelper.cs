using System;

using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace galvadex.Utils
{
   /// <summary>
   /// Repository of common file-related functions.
   /// </summary>
    public sealed class CFileHelper
    {
       public static long FileSize(string sFileName)
       {
          // A missing file reports 0, the same as an empty file.
          if (System.IO.File.Exists(sFileName))
          {
             FileInfo f = new FileInfo(sFileName);
             return f.Length;
          }
          return 0;
       }

        /// <summary>
        /// Will recursively create folders, silently ignoring errors.
        /// </summary>
        /// <param name="sPath">String - Full file path.</param>
        private static void CreateFolderRecursive(string sPath)
        {
            if (Directory.Exists(sPath))
                return;

            // Only backslash separators are recognised; a path with none is silently not created.
            int iFirst = sPath.IndexOf(@"\");
            if (iFirst < 0)
                return;

            int iLast = sPath.LastIndexOf(@"\");
            // When the first and last separators are the same one, the path is a root plus one
            // folder, so there is no parent to create.
            if (iFirst != iLast)
            {
                string sParent = sPath.Substring(0, iLast);
                if (!Directory.Exists(sParent))
                    CreateFolderRecursive(sParent);
            }

            try
            {
                // Any failure is swallowed; callers must check that the folder exists.
                Directory.CreateDirectory(sPath);
            }
            catch
            {

            }

        }

       /// <summary>
       /// Creates a uniquely named folder in the User's temp directory.
       /// </summary>
       /// <returns>Path of created folder.</returns>
       public static string CreateTempFolder()
       {
          // A new GUID name under the temp path avoids clashing with existing folders.
          String sContainerPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

          CreateFolderRecursive(sContainerPath);
          return sContainerPath;
       }

        // Removes a  temp folder and all its contents
        public static void RemoveTempFolder(string sFolder)
        {
          // Recursive delete; it can still throw on locked files or missing permissions, because
          // nothing here catches it.
          if (Directory.Exists(sFolder))
            Directory.Delete(sFolder, true);
        }
    }
}
