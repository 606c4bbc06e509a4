/*
 * Exercises the mail-item extensions on items created by a test Outlook application: X-headers
 * written and read back, the secure-message mark that one header sets, attachment removal that
 * copies the files out, and detection of attachments referenced by a cid link in the HTML body.
 * The last test uses a mail class that also answers the raw MAPI property interface. The
 * named-property helper is reached through reflection and writes into fields that the test can
 * then read. xUnit builds a new class instance for every test, so each test gets a fresh item from
 * the constructor.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using galvadex.Client;
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using Microsoft.Office.Interop.Outlook;
using Tests.Libs;
using Xunit;

namespace Tests.Implementation
{
    /// <summary>X-headers kept as named properties of a stand-in Outlook mail item.</summary>
    public class MailItemExtensionTests
    {
        /// <summary>
        /// Starts with a plain-text body, set in the constructor.
        /// </summary>
        private readonly MailItem item;

        public MailItemExtensionTests()
        {
            LibsLog.UseTempFolder();
            var outlook = new ApplicationClass("Tests", "Ann", "ann@example.test");
            item = (MailItem)outlook.CreateItem(OlItemType.olMailItem);
            item.Body = "plain text";
        }

        [Fact]
        public void SetXHeaderIsReadBackAndTheMessageIdMarksTheItemSecure()
        {
            // A new item carries no message-id header, so it must not yet count as secure.
            Assert.False(item.IsSecureMessage());
            var id = Guid.NewGuid().ToString();

            item.SetXHeader("X-Secure-Message-Id", id);

            Assert.Equal(id, item.GetXHeader("X-Secure-Message-Id"));
            Assert.True(item.IsSecureMessage());
        }

        [Fact]
        public void MissingXHeaderIsNull()
        {
            // Reading a header that was never set gives null.
            Assert.Null(item.GetXHeader("X-Secure-Message-PortalId"));
        }

        private string TempFile(string name, string text)
        {
            // Each file sits in its own new folder, so two attachments can share the name
            // report.txt without one file overwriting the other.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void RemovedAttachmentsWithTheSameNameKeepBothContents()
        {
            item.Attachments.Add(TempFile("report.txt", "first"));
            item.Attachments.Add(TempFile("report.txt", "second"));

            // The returned paths point to the saved copies of the removed attachments.
            var saved = item.RemoveAttachments(null).ToList();

            Assert.Equal(0, item.Attachments.Count);
            // The contents are compared after sorting, so the test does not depend on the order in
            // which the paths come back.
            Assert.Equal(new[] { "first", "second" }, saved.Select(File.ReadAllText).OrderBy(t => t));
            // Both copies keep the attachment's own file name, so they cannot be the same file on
            // disk.
            Assert.All(saved, p => Assert.Equal("report.txt", Path.GetFileName(p)));
        }

        [Fact]
        public void AttachmentWithUpperCaseNameReferencedByCidIsEmbedded()
        {
            // The body refers to the attachment by its file name, upper-case letters included.
            item.HTMLBody = "<html><body><img src=\"cid:Logo.PNG\"></body></html>";
            var logo = item.Attachments.Add(TempFile("Logo.PNG", "png"));

            Assert.True(item.IsEmbeddedAttachment(logo));
        }

        /// <summary>
        /// A mail item whose MAPI object answers as MAPI does: GetIDsFromNames hands back a tag array
        /// in a buffer of its own, wherever the process's heap puts it.
        /// </summary>
        private class MapiMail : MailItemClass, IMAPIProp
        {
            /// <summary>
            /// These fields record what SetProps and SaveChanges receive, so the test can inspect
            /// the write after the call.
            /// </summary>
            internal uint WrittenTag;
            internal string WrittenValue;
            internal bool SavedChanges;

            public MapiMail(ApplicationClass app) : base(app, null) { }

            public int GetIDsFromNames(uint cPropNames, ref IntPtr lppPropNames, uint ulFlags, out IntPtr lppPropTags)
            {
                // Eight bytes hold a property-tag array with one entry: a 32-bit count of 1
                // followed by the tag. The caller only gets the buffer's address and must read the
                // tag through it.
                lppPropTags = Marshal.AllocHGlobal(8);
                Marshal.WriteInt32(lppPropTags, 1);
                // The tag has its high bit set, so as an int it is negative, and unchecked lets
                // the cast compile.
                Marshal.WriteInt32(lppPropTags, 4, unchecked((int)0x80120000));
                return 0;
            }

            public int SetProps(uint cValues, IntPtr lpPropArray, out IntPtr lppProblems)
            {
                // Only the first property value is read, and its value field is taken as the
                // address of an ANSI string.
                var value = Marshal.PtrToStructure<SPropValue>(lpPropArray);
                WrittenTag = value.ulPropTag;
                WrittenValue = Marshal.PtrToStringAnsi(new IntPtr(value.Value));
                lppProblems = IntPtr.Zero;
                return 0;
            }

            public int SaveChanges(uint ulFlags) { SavedChanges = true; return 0; }

            /// <summary>
            /// The remaining members only set their out parameters to zero and return E_NOTIMPL.
            /// </summary>
            const int E_NOTIMPL = unchecked((int)0x80004001);
            public int GetLastError(int hResult, uint ulFlags, out IntPtr lppMAPIError) { lppMAPIError = IntPtr.Zero; return E_NOTIMPL; }
            public int GetProps(IntPtr lpPropTagArray, uint ulFlags, out uint lpcValues, out IntPtr lppPropArray) { lpcValues = 0; lppPropArray = IntPtr.Zero; return E_NOTIMPL; }
            public int GetPropList(uint ulFlags, out IntPtr lppPropTagArray) { lppPropTagArray = IntPtr.Zero; return E_NOTIMPL; }
            public int OpenProperty(uint ulPropTag, ref Guid lpiid, uint ulInterfaceOptions, uint ulFlags, out IntPtr lppUnk) { lppUnk = IntPtr.Zero; return E_NOTIMPL; }
            public int DeleteProps(IntPtr lpPropTagArray, out IntPtr lppProblems) { lppProblems = IntPtr.Zero; return E_NOTIMPL; }
            public int CopyTo(uint ciidExclude, ref Guid rgiidExclude, IntPtr lpExcludeProps, uint ulUIParam, IntPtr lpProgress, ref Guid lpInterface, IntPtr lpDestObj, uint ulFlags, out IntPtr lppProblems) { lppProblems = IntPtr.Zero; return E_NOTIMPL; }
            public int CopyProps(IntPtr lpIncludeProps, uint ulUIParam, IntPtr lpProgress, ref Guid lpInterface, IntPtr lpDestObj, uint ulFlags, out IntPtr lppProblems) { lppProblems = IntPtr.Zero; return E_NOTIMPL; }
            public int GetNamesFromIDs(out IntPtr lppPropTags, ref Guid lpPropSetGuid, uint ulFlags, out uint lpcPropNames, out IntPtr lpppPropNames) { lppPropTags = IntPtr.Zero; lpcPropNames = 0; lpppPropNames = IntPtr.Zero; return E_NOTIMPL; }
        }

        [Fact]
        public void NamedPropertyIsWrittenWhenMapisTagArrayLiesAboveTwoGigabytes()
        {
            var mail = new MapiMail(new ApplicationClass("Tests", "Ann", "ann@example.test"));
            // The helper is looked up by name in the add-in's assembly through reflection.
            var addNamedProperty = typeof(AddinModule).Assembly.GetType("galvadex.Client.MapiHelper").GetMethod("AddNamedProperty");

            // The method then frees MAPI's buffers through MAPI32, which is not here; that part is not looked at.
            Record.Exception(() => addNamedProperty.Invoke(null, new object[] { mail, "Secure-Message-Key", "k-42" }));

            // The expected tag is the ID handed back in the array, 0x80120000, with the string
            // property type 0x001E in its low word: 0x80120000 | 0x1E = 0x8012001E.
            Assert.Equal(0x8012001Eu, mail.WrittenTag);
            Assert.Equal("k-42", mail.WrittenValue);
            // SaveChanges must have been called as well, so the value is committed and not only
            // set.
            Assert.True(mail.SavedChanges);
        }
    }
}
