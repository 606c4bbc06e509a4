/*
 * Builds a dated log folder with a nested subfolder under a unique temporary root and zips it with
 * CZipLogUtils.ZipLogFolder. The Base64 result is read back with SharpZipLib to check that entries
 * sit under the folder's own name and keep their contents, and a missing folder yields null. The
 * finally block removes the whole temporary root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using galvadex.Utils;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests.Libs
{
    public class LogZipTests
    {
        public LogZipTests()
        {
            LibsLog.UseTempFolder();
        }

        [Fact]
        public void LogFolderZipsToBase64UnderItsOwnName()
        {
            string baseFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string dayFolder = Path.Combine(baseFolder, "20260101");
            Directory.CreateDirectory(Path.Combine(dayFolder, "sub"));
            File.WriteAllText(Path.Combine(dayFolder, "a-errors.log"), "line one");
            File.WriteAllText(Path.Combine(dayFolder, "sub", "b.log"), "line two");
            try
            {
                string zip = CZipLogUtils.ZipLogFolder(dayFolder);

                var entries = new Dictionary<string, string>();
                using (var stream = new ZipInputStream(new MemoryStream(Convert.FromBase64String(zip))))
                {
                    ZipEntry entry;
                    // Backslashes are turned into '/' so entry names compare the same whichever
                    // separator the zip used.
                    while ((entry = stream.GetNextEntry()) != null)
                        entries[entry.Name.Replace('\\', '/')] = new StreamReader(stream).ReadToEnd();
                }
                Assert.Equal("line one", entries["20260101/a-errors.log"]);
                Assert.Equal("line two", entries["20260101/sub/b.log"]);
                // A folder that does not exist gives null rather than an exception.
                Assert.Null(CZipLogUtils.ZipLogFolder(Path.Combine(baseFolder, "missing")));
            }
            finally
            {
                Directory.Delete(baseFolder, true);
            }
        }
    }
}
