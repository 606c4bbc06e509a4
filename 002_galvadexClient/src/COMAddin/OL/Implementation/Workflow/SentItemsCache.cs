/*
 * Keeps secure-message view models for sent items so the auto-retrieve workflow can rebuild them.
 * SaveMessage HTML-encodes the body, inserts the model into the add-in's AutoRetrieveCache under
 * the item's ID, and copies existing local attachment files into LocalCacheRootPath\auto\<key>.
 * LoadMessage looks in that cache first and falls back to an encrypted .e2si file in the drafts
 * cache folder. GetOrSetSentItemID stores a random ID on the Outlook item itself, and the
 * remaining methods remove or alias cache keys.
 */
using System;
using System.IO;
using System.Linq;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Drafts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using Microsoft.Office.Interop.Outlook;
using NLog;
using MelraRia.ClientLib;
using ZendaVo.Common.Serialization;


namespace galvadex.Client.COMAddin.OL.Implementation.Workflow
{
    public static class SentItemsCache
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        // save in memory is not enough because Outlook may create a new instance of the item
        public static string GetOrSetSentItemID(_MailItem e1mItem)
        {
            // lets save this info directly in outlook item
            string sentItemID = MapiHelper.GetMapiProp(e1mItem, 1744830494u);
            // When the property is empty, a 10-character random value is generated and written
            // back, so later instances of the same item read the same ID.
            if (string.IsNullOrEmpty(sentItemID))
            {
                sentItemID = CUtils.GetRandomPassword(10);
                MapiHelper.SetMapiProp(e1mItem, 1744830494u, sentItemID);
            }

            return sentItemID;
        }

        public static string SaveMessage(_MailItem e1mItem, SecureMessageViewModel message, string sSource)
        {
            // With draft hooks disabled, nothing is cached and null is returned instead of a key.
            if (CConfig.defaultActivationDisableDraftHooks)
            {
                logger.Info(String.Format("ColUtils.SaveDraftInfo ({0}):: Action cancelled because Drafts is disabled => skip saving", sSource));
                return null;
            }

            var key = ((MailItem)e1mItem).GetTorveliaItemId();
            var body = COlUtils.GetMailItemBody(e1mItem);
            // An empty or null body is stored as "", and anything else is HTML-character-encoded
            // before it goes into NewMessageDetails.
            if (string.IsNullOrEmpty(body))
            {
                body = "";
            }
            else
            {
                body = CHttpPostRequest.HtmlCharEncode(body);
            }

            message.NewMessageDetails.Body = body;
            logger.Info(string.Format("Added message with key: {0} to auto retrieve cache.", key));
            // The model is inserted after its body is set, so the cached entry already carries the
            // encoded body.
            AddinModule.CurrentInstance.AutoRetrieveCache.Insert(key, message);

            if (message.Attachments.Any())
            {
                string draftCacheFolder = Path.Combine(ZendaVoClient.LocalCacheRootPath, "auto", key);
                bool isFolderCreated = false;
                // The folder is created only when the first unlinked attachment whose file exists
                // is found; linked or missing files are skipped and never create it.
                foreach (var attachment in message.Attachments)
                {
                    if (!attachment.IsLinked && File.Exists(attachment.FullPath))
                    {
                        if (!isFolderCreated)
                        {
                            Directory.CreateDirectory(draftCacheFolder);
                            isFolderCreated = true;
                        }

                        var destinationPath = Path.Combine(draftCacheFolder, Path.GetFileName(attachment.FullPath));
                        // A file of the same name already copied to this folder is overwritten.
                        File.Copy(attachment.FullPath,  destinationPath, true);
                    }
                }
            }
            // The key is returned whether or not any attachment was copied.
            return key;
        }

        public static SecureMessageViewModel LoadMessage(SecureMessageViewModel messageIn)
        {
            try
            {
                using (var container = new CComContainer())
                {
                    var mailItem = messageIn.GetMailItem(container);
                    var key = mailItem.GetTorveliaItemId();


                    SecureMessageViewModel result;

                    // A cache hit returns at once; a miss or any exception (logged) falls through
                    // to the file on disk.
                    if (AddinModule.CurrentInstance.AutoRetrieveCache.TryGet(key, out result))
                    {
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Can't load. ");
            }

            // look on HDD if we leaved this secure sent-item earlere yet to be generated
            // at the time when A/R kicked in - taken from secure sent items
            try
            {
                // The file name is the draft key plus ".e2si"; its content is decrypted, then
                // deserialized into a view model.
                var key = DraftKey.FromMessage(messageIn, true);
                string path = Path.Combine(CConfig.draftsCacheFolder, string.Format("{0}.e2si", key.Key));
                if (!File.Exists(path))
                {
                    // If no such file exists, the method returns null.
                    return null;
                }

                var decrypt = CCryptoEngine.DecryptBase(CfsHelper.LoadFileContent(path));
                var ret = Serializer.Deserialize<SecureMessageViewModel>(decrypt);

                return ret;
            }
            catch (Exception ex)
            {
                // Decryption or deserialization failures are logged and also return null.
                logger.Info(ex);
            }

            return null;
        }

        public static void RemoveSentItemTempInfo(string torveliaId)
        {
            // Removes the cache entry stored under this ID.
            AddinModule.CurrentInstance.AutoRetrieveCache.Remove(torveliaId);
        }

        public static void AddAlias(string newKey, string sentKey)
        {
            // Registers newKey as another key for the entry already stored under sentKey.
            AddinModule.CurrentInstance.AutoRetrieveCache.AddAlias(newKey, sentKey);
        }
    }
}
