/*
 * Static helpers that turn the attachments and recipients of an outgoing Outlook mail into what
 * the sending service needs. PrepareOutlookAttachments filters the Outlook attachments and saves
 * each kept one to a temp folder through AddNewAttachmentInfo and SaveAttachment. For each, it
 * writes an enc-attach{index} entry into a shared outgoing CEncoding. The running index, upload
 * count and temp folder pass between calls through ref parameters. RemoveAttachments strips the
 * originals from the mail, optionally keeping copies in a draft cache, and
 * AddPlaceholderAttachments attaches one text file per name in their place. Saves fall back to
 * isolated storage when Outlook cannot write to the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Windows.Forms;
using NLog;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.Client.Utils;
using galvadex.Utils;
using CfsHelper = galvadex.Client.COMAddin.OL.Legacy.Utils.CfsHelper;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace galvadex.Client.COMAddin.OL.Implementation.Workflow
{
    public static class SendingWorkflow
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private static void PrintAttachmentNames(string header, Attachments olAttachmentsList, CComContainer cc)
        {
        }

        private static void RemoveAllAttachments(_MailItem mailItem)
        {
            COlUIHandler.ClearOlAttachments(mailItem);
        }

        /// <summary>
        /// Each kept attachment increments iNewAttachsToBeUploaded and gets index
        /// ++iTotalAttachmentIndex, so an index of 3 on entry makes the first new entry
        /// enc-attach4. iNewAttachCount caps how many are taken, and skipped attachments do not
        /// count toward it.
        /// </summary>
        public static void PrepareOutlookAttachments(_MailItem e1mItem, EInspectorAction action, int iNewAttachCount, Attachments olAttachmentsList, List<string> linkedAttachsNames, HashSet<string> linkedAttachsRealName,
                                                                           ref int iNewAttachsToBeUploaded, ref string sTempFolder, CEncoding oOutgoingAttachmentInfo, ref int iTotalAttachmentIndex, List<string> oTxtFilenamesToBeAdded, string sentItemId)
        {
            CLog.Log("Preparing Outlook Attachments. " + iNewAttachCount + " new attachments.");

            int iNewAttachmentCount = iNewAttachCount;
            // Null lists are replaced with empty ones locally only; the caller's arguments stay
            // null.
            if (linkedAttachsNames == null)
                linkedAttachsNames = new List<string>();
            if (linkedAttachsRealName == null)
                linkedAttachsRealName = new HashSet<string>();

            var hashUtil = new AttachmentHashing();
            ISet<string> parentSentHashes = null;
            using (var container = new CComContainer())
            {
                _MailItem parentItem = null;
                // Parent hashes are gathered only when forwarding and a parent item is found;
                // every other case gets an empty set, which sends the loop to the plain
                // linked-name check.
                if (action == EInspectorAction.WCI_EXECUTE_FORWARD && container.Add(parentItem = e1mItem.FindParent()) != null)
                    parentSentHashes = hashUtil.GetAttachmentHashes(parentItem);
                else
                    parentSentHashes = new HashSet<string>();
            }
            CLog.Log(parentSentHashes.Count + " parent MelraRiaAttachment hashes.");
            using (var container = new CComContainer())
            {
                foreach (Attachment item in container.AddRange<Attachment>(olAttachmentsList))
                {
                    // Checked before each attachment, so once the cap reaches zero the remaining
                    // attachments are left unprocessed.
                    if (iNewAttachmentCount <= 0)
                        return;
                    try
                    {
                        // When forwarding with parent hashes, an attachment is skipped only if its
                        // content hash matches a parent attachment and its name is linked, so a
                        // linked name with changed content is uploaded again. Without parent
                        // hashes, a linked name alone is enough. Outside forwards IsLinkedName is
                        // false, so neither rule skips anything.
                        if (parentSentHashes.Count > 0 && action == EInspectorAction.WCI_EXECUTE_FORWARD)
                        {
                            if (parentSentHashes.Contains(hashUtil.GetAttachmentHash(item)) && IsLinkedName(action, linkedAttachsNames, linkedAttachsRealName, item))
                            {
                                CLog.Log("Skipping MelraRiaAttachment because it's a match for a parent MelraRiaAttachment and it's a linked name.");
                                continue;
                            }
                        }
                        else if (IsLinkedName(action, linkedAttachsNames, linkedAttachsRealName, item))
                        {
                            CLog.Log("Skipping MelraRiaAttachment because it's a linked name.");
                            continue;
                        }

                        // Embedded images are recognised only on forwards, by a lowercase file
                        // name listed among the linked real names.
                        if (action == EInspectorAction.WCI_EXECUTE_FORWARD && linkedAttachsRealName.Contains(item.FileName.ToLower())
                             && e1mItem.IsEmbeddedAttachment(item))
                        {
                            CLog.Log("Skipping MelraRiaAttachment because it's an embedded image.");
                            continue;
                        }

                        // The counters change before the name and save steps, so an attachment
                        // with an empty name, or whose save throws a COMException, still uses up
                        // the cap and counts as to be uploaded.
                        iNewAttachmentCount--;
                        iNewAttachsToBeUploaded++;

                        string sNewAttachmentFileName = GetNewAttachmentFileName(item);
                        if (!String.IsNullOrEmpty(sNewAttachmentFileName))
                        {
                            string sNewAttachmentFileFullName = AddNewAttachmentInfo(sNewAttachmentFileName, item, sTempFolder, oOutgoingAttachmentInfo, ++iTotalAttachmentIndex, sentItemId);
                            CLog.Log("Saved MelraRiaAttachment to " + sNewAttachmentFileFullName + ".");
                            // sTempFolder follows the directory of the last saved file, which is
                            // the isolated storage folder when SaveAttachment had to fall back
                            // there.
                            sTempFolder = Path.GetDirectoryName(sNewAttachmentFileFullName);
                            oTxtFilenamesToBeAdded.Add(sNewAttachmentFileName);
                        }
                    }
                    catch (COMException exc1)
                    {
                        CLog.Log(exc1);
                        // ignore this one
                    }
                }
            }
        }

        /// <summary>
        /// Compares the lowercased file name, so list entries match only if stored in lowercase; an
        /// attachment named Report.PDF matches the entry report.pdf.
        /// </summary>
        private static bool IsLinkedName(EInspectorAction action, List<string> linkedAttachsNames, HashSet<string> linkedAttachsRealName, Attachment olAttach)
        {
            return action == EInspectorAction.WCI_EXECUTE_FORWARD && linkedAttachsNames != null
                && (linkedAttachsNames.Contains(olAttach.FileName.ToLower())
                    || linkedAttachsRealName.Contains(olAttach.FileName.ToLower()));
        }

        /// <summary>
        /// An empty result, for a null attachment or a FileName that throws, tells the caller there
        /// is no file to save.
        /// </summary>
        private static string GetNewAttachmentFileName(Attachment oAttachment)
        {
            if (oAttachment == null)
                return "";

            string sNewAttachmentFileName = null;
            try
            {
                sNewAttachmentFileName = oAttachment.FileName;
            }
            catch (Exception)
            {
                CLog.Log("Cannot get FileName of oAttachment with type " + oAttachment.Type + ". It threw an exception. Dropping MelraRiaAttachment.");
                return "";
            }
            return sNewAttachmentFileName;
        }

        /// <summary>
        /// Deletes every original attachment and returns the enc-attachments child of the response,
        /// or a new empty CEncoding when the response has none. With bAutoRetrieveSentItem each
        /// attachment is first saved into sDraftCacheFolderPath.
        /// </summary>
        private static CEncoding RemoveAttachments(CInspectorInfo oInfo, CResponseServiceMessage smResponse, Attachments olAttachmentsList, CComContainer cc, bool bAutoRetrieveSentItem, CActivation oAct, string sDraftCacheFolderPath)
        {
            CEncoding encAttachments = smResponse.GetValueAsChild("enc-attachments");

            // remove any original attachments
            if (olAttachmentsList != null && olAttachmentsList.Count > 0)
            {
                // Outlook indices run from 1 to Count; walking down from the end keeps the indices
                // of attachments not yet handled unchanged as others are removed.
                for (int i = olAttachmentsList.Count; i > 0; i--)
                {
                    Attachment oAttachment = null;
                    try
                    {
                        cc.Push();
                        oAttachment = cc.Add(olAttachmentsList[i]);
                        if (bAutoRetrieveSentItem)
                        {
                            string sFileName = oAttachment.FileName;
                            // dynamically update file extension to save file freeze reference files
                            if (oAct.pen.penProfile.enableFileFreeze
                                && !oAct.pen.penProfile.autoRetrieveAttachments && oInfo.currentNewSELRETECInfo.msgOpFileFreeze) // should only do this when there actually is an attachment on the original secure email
                            {
                                // Only the saved name changes, e.g. Plan.DOCX is written as
                                // Plan.pdf with the attachment's own bytes. The .docx test runs
                                // first and its result no longer ends in .doc, so at most one
                                // rename applies.
                                if (sFileName.EndsWith(".docx", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    sFileName = sFileName.Remove(sFileName.Length - 5) + ".pdf"; // remove .docx and add .pdf to end of file name
                                }
                                if (sFileName.EndsWith(".doc", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    sFileName = sFileName.Remove(sFileName.Length - 4) + ".pdf"; // remove .doc and add .pdf to end of file name
                                }
                            }
                            oAttachment.SaveAsFile(Path.Combine(sDraftCacheFolderPath, Path.GetFileName(sFileName)));
                        }

                        // On a COMException the attachment stays in the list and the loop goes on;
                        // finally releases the COM reference either way.
                        oAttachment.Delete();
                        cc.Pop();
                        olAttachmentsList.Remove(i);
                    }
                    catch (COMException exc2)
                    {
                        CLog.Log(exc2, "DoItemSend", "Trouble processing Outlook attachments.");
                        // ignore this one
                    }
                    finally
                    {
                        COlUtils.ReleaseCOMObjects(oAttachment);
                    }
                }
            }
            if (encAttachments == null)
            {
                encAttachments = new CEncoding();
            }
            return encAttachments;
        }

        // Handle the attachments on the Outlook side
        public static void AddPlaceholderAttachments(bool fileFreeze, IEnumerable<string> oTxtFilenamesToBeAdded, string wciUrl, string sTempFolder, Attachments olAttachmentsList)
        {
            // Create and add the text files that represent real attachments
            List<string> lFilenames = new List<string>();
            // One text file per name is made in sTempFolder through CreateBlankEmail2Attach and
            // added by value at position 1. The fileFreeze rename here is case-sensitive:
            // report.docx gives report.pdf.txt, while REPORT.DOCX gives REPORT.DOCX.txt.
            foreach (string sTxtFilename in oTxtFilenamesToBeAdded)
            {
                string szTxtFilename = sTxtFilename;
                if (fileFreeze)
                {
                    // dynamically update file extension to save file freeze reference files
                    if (szTxtFilename.EndsWith(".docx"))
                    {
                        szTxtFilename = szTxtFilename.Remove(szTxtFilename.Length - 5) + ".pdf"; // remove .docx and add .pdf to end of file name
                    }
                    if (szTxtFilename.EndsWith(".doc"))
                    {
                        szTxtFilename = szTxtFilename.Remove(szTxtFilename.Length - 4) + ".pdf"; // remove .doc and add .pdf to end of file name
                    }
                }
                string szText = Legacy.CAttachments.CreateBlankEmail2Attach(wciUrl, String.Empty, sTempFolder, szTxtFilename + ".txt", 1);
                lFilenames.Add(szText);
                // A failed add is logged and the loop continues with the next name.
                try
                {
                    olAttachmentsList.Add(szText, OlAttachmentType.olByValue, 1, String.Empty);
                }
                catch (Exception exc)
                {
                    CLog.Log(exc, "DoItemSend", "Attach placeholders failed. Retrying.");
                }
            }
        }

        internal static void ReplaceAllRecipientsWithVoid(_MailItem e1mItem)
        {
            // To empty the recipients and have new ones set later.
            using (CComContainer cc = new CComContainer())
            {
                Recipients recips = cc.Add(e1mItem.Recipients);
                // Removes from Count down to 1 so that each removal leaves the indices still to be
                // visited unchanged; the list then ends with a single placeholder recipient.
                for (int i = recips.Count; i >= 1; i--)
                {
                    recips.Remove(i);
                }
                cc.Add(recips.Add("void@mailer.example"));
                recips.ResolveAll();
            }
        }

        /// <summary>
        /// Uses the same enc-attach{index} key space as new attachments, so an index used here must
        /// not also be given to a new attachment.
        /// </summary>
        private static void AddLinkedAttachmentInfo(CEncoding oOutgoingAttachmentInfo, int iLinkedAttachmentID, int iAttachmentIndex)
        {
            CEncoding oLinkedAttach = new CEncoding();
            oLinkedAttach.SetValue("str-attachmentType", "linked");
            oLinkedAttach.SetValue("int-linkedAttachmentID", iLinkedAttachmentID);
            oOutgoingAttachmentInfo.SetValue("enc-attach" + iAttachmentIndex, oLinkedAttach);
        }

        // !!! DiskManipulation action
        private static void AddNewLocalAttachmentInfo(CLocalAttach lAttachment, string sTempFolder, CEncoding oOutgoingAttachmentInfo, int iAttachmentIndex)
        {
            // Copies a local file into sTempFolder under a free name; unlike AddNewAttachmentInfo,
            // the size comes from lAttachment.Size and the path name is the source path.
            var sAttachFileName = lAttachment.FileName;
            string sTmpFullFileName = Path.Combine(sTempFolder, sAttachFileName);
            int iDuplicateFileNameCounter = 1;
            // A clash adds a two-digit counter before the extension: if a.txt exists, the copy
            // tries a_01.txt, then a_02.txt; from 100 on the counter grows to three digits.
            while (File.Exists(sTmpFullFileName))
            {
                string sDirName = Path.GetDirectoryName(sTmpFullFileName);
                string sDuplicateBaseFileName = Path.GetFileNameWithoutExtension(sAttachFileName) + "_" + (iDuplicateFileNameCounter++).ToString("00") + Path.GetExtension(sAttachFileName);
                sTmpFullFileName = Path.Combine(sDirName, sDuplicateBaseFileName);
            }
            File.Copy(lAttachment.FullPath, sTmpFullFileName);

            CEncoding oAttachmentExtendedDataInfo = new CEncoding();
            oAttachmentExtendedDataInfo.SetValue("str-displayName", lAttachment.FileName);
            oAttachmentExtendedDataInfo.SetValue("str-pathName", lAttachment.FullPath);

            CEncoding oNewAttachmentInfo = new CEncoding();
            oNewAttachmentInfo.SetValue("str-attachmentType", "new");
            oNewAttachmentInfo.SetValue("str-fileName", lAttachment.FileName);
            oNewAttachmentInfo.SetValue("int-fileSize", lAttachment.Size);
            oNewAttachmentInfo.SetValue("enc-extendedProperties", oAttachmentExtendedDataInfo);
            oNewAttachmentInfo.SetValue("str-tmpFullFileName", sTmpFullFileName);

            oOutgoingAttachmentInfo.SetValue("enc-attach" + iAttachmentIndex, oNewAttachmentInfo);
        }

        // !!! DiskManipulation action
        private static string SaveAttachmentToIsolatedStorage(Attachment attachment, string sentItemId)
        {
            IsolatedStorageFile theStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, typeof(Url), typeof(Url));
            // Reads the store's non-public m_RootDir field by reflection to get a folder path that
            // SaveAsFile can write to; InvalidOperationException is thrown when the field is
            // absent.
            FieldInfo f = typeof(IsolatedStorageFile).GetField("m_RootDir", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f == null)
            {
                CLog.Log("SendingWorkFlow.SaveAttachmentToIsolatedStorage :: Could not find m_RootDir field from IsolatedStorage");
                throw new InvalidOperationException("Can't save to IsolatedStorage.");
            }
            string sDestPath = f.GetValue(theStore).ToString();


            // Without a sent item id, a GUID in N format (32 hex digits, no hyphens) names the
            // subfolder, so each such call gets its own folder.
            if (sentItemId == null)
            {
                sentItemId = Guid.NewGuid().ToString("N");
            }

            string sFileName = Path.GetFileName(attachment.FileName);
            sDestPath = Path.Combine(sDestPath, sentItemId);

            if (!Directory.Exists(sDestPath))
                Directory.CreateDirectory(sDestPath);

            sDestPath = Path.Combine(sDestPath, sFileName);

            // An existing file of the same name is deleted first so that SaveAsFile writes a fresh
            // copy.
            if (File.Exists(sDestPath))
                File.Delete(sDestPath);
            attachment.SaveAsFile(sDestPath);

            return sDestPath;
        }

        /// <summary>
        /// Returns path on success. On failure it logs, as a diagnostic only, whether plain .NET
        /// writes work there, then tries isolated storage and returns that location instead. If
        /// that also fails, the exception from the first SaveAsFile is rethrown.
        /// </summary>
        private static string SaveAttachment(Attachment attachment, string path, string id)
        {
            try
            {
                attachment.SaveAsFile(path);
                return path;
            }
            catch (Exception exc)
            {
                CLog.Log(exc, "SaveAttachment", "Cannot save MelraRiaAttachment to : " + path);
                try
                {
                    File.WriteAllText(path, "test"); // should work. if this is allowed we perform above save as file.
                    File.Delete(path);
                    CLog.Log("SaveAttachment is able to write to " + path + " using File.WriteAllText but not Outlook.MelraRiaAttachment.SaveAsFile.");
                }
                catch (Exception exc2)
                {
                    CLog.Log(exc2, "SaveAttachment", "This exception is generated when trying to write to a file at: " + path + " using .Net.");
                }
                CLog.Log("Trying isolated storage.");
                try
                {
                    return SaveAttachmentToIsolatedStorage(attachment, id);
                }
                catch (Exception exc3)
                {
                    CLog.Log(exc3, "SaveAttachment", "Even IsolatedStorage doesn't work.");
                }
                throw;
            }
        }

        /// <summary>
        /// The returned path is where the file really ended up, possibly in isolated storage, and
        /// the recorded entry points at that path.
        /// </summary>
        private static string AddNewAttachmentInfo(string sFileName, Attachment oAttachment, string sTempFolder, CEncoding oOutgoingAttachmentInfo, int iAttachmentIndex, string sentItemId)
        {
            // A null attachment returns an empty string and records nothing.
            if (oAttachment == null)
                return "";

            string sLocalFileName = Path.GetFileName(sFileName);
            string sTmpFullFileName = Path.Combine(sTempFolder, sLocalFileName);
            int iDuplicateFileNameCounter = 1;
            // Same clash rule as for local files: report.pdf becomes report_01.pdf, then
            // report_02.pdf.
            while (File.Exists(sTmpFullFileName))
            {
                string sDirName = Path.GetDirectoryName(sTmpFullFileName);
                string sDuplicateBaseFileName = Path.GetFileNameWithoutExtension(sLocalFileName) + "_" + (iDuplicateFileNameCounter++).ToString("00") + Path.GetExtension(sLocalFileName);
                sTmpFullFileName = Path.Combine(sDirName, sDuplicateBaseFileName);
            }

            string actualFileName = SaveAttachment(oAttachment, sTmpFullFileName, sentItemId);

            var oAttachmentExtendedDataInfo = new CEncoding();
            oAttachmentExtendedDataInfo.SetValue("str-displayName", sFileName);
            // The path name is kept only for by-value attachments and is empty for other types;
            // type and position are stored as integers.
            oAttachmentExtendedDataInfo.SetValue("str-pathName", oAttachment.Type == OlAttachmentType.olByValue ? oAttachment.PathName : "");
            oAttachmentExtendedDataInfo.SetValue("int-type", (int)oAttachment.Type);
            oAttachmentExtendedDataInfo.SetValue("int-position", oAttachment.Position);

            var oNewAttachmentInfo = new CEncoding();
            oNewAttachmentInfo.SetValue("str-attachmentType", "new");
            oNewAttachmentInfo.SetValue("str-fileName", sFileName);
            oNewAttachmentInfo.SetValue("int-fileSize", CfsHelper.FileSize(actualFileName)); // don't use Attachment.Size because it may include additional information outlook adds to the attachment
            oNewAttachmentInfo.SetValue("enc-extendedProperties", oAttachmentExtendedDataInfo);
            oNewAttachmentInfo.SetValue("str-tmpFullFileName", actualFileName);

            oOutgoingAttachmentInfo.SetValue("enc-attach" + iAttachmentIndex, oNewAttachmentInfo);
            return actualFileName;
        }

        // Validate attachments to ensure there's no issue with the attachments the user is trying to send.
        private static bool ValidateOutlookAttachments(Attachments attachments)
        {
            // Returns false only when OLE attachments are present and the user picks Cancel; with
            // none, or on OK, it returns true. Only the count of the collected indices is logged.
            using (CComContainer cc = new CComContainer())
            {
                // No OLE.
                var oleTypes = cc.AddRange<Attachment>(attachments.Cast<Attachment>())
                    .Where(a => a.Type == OlAttachmentType.olOLE).Select(a=>a.Index).ToArray();
                if (oleTypes.Length > 0)
                {
                    logger.Warn("Attachments contain {0} OLE attachments. Warning user.", oleTypes.Length);
                    var selection = MessageBox.Show(Properties.Toolbar.SendingWorkFlow_ValidateOutlookAttachments_ContainsOleWarning, 
                        Properties.Toolbar.SendingWorkFlow_ValidateOutlookAttachments_ContainsOleWarningCaption, MessageBoxButtons.OKCancel) == DialogResult.OK;
                    logger.Warn("Attachments contain {0} OLE attachments. Warned user. User picked {1}.", oleTypes.Length, selection ? "OK" : "Cancel");
                    return selection;
                }
            }
            return true;
        }

        /// <summary>
        /// Static, so one value is shared by all callers.
        /// </summary>
        public static bool ForceNextSecureConversion { get; set; }
    }
}
