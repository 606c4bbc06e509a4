/*
 * DraftKey identifies a secure-message draft or sent item by storing a pipe-separated string in an
 * Outlook user property on the mail item, and the same key looks up its SecureMessageDraftInfo in
 * the session that belongs to the account binding. ToString writes the string, ToMailItem stores
 * it, and FromMessage reads it back. LoadDraft and RemoveDraft both start from FromMessage, then
 * find a binding and its session. RemoveDraft also removes the session entry, deletes the property
 * and saves the item. Drafts and sent items use separate property names, so one item can carry
 * both keys.
 */
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json;
using NLog;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace galvadex.Client.COMAddin.OL.Implementation.Drafts
{
    public class DraftKey
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public string Key { get; private set; }

        public string ActivationGuid { get; private set; }

        public string ServiceGuid { get; private set; }

        public string EmailAddress { get; private set; }

        public string MessageGuid { get; private set; }

        /// <summary>
        /// Used by FromMessage, whose object initializers can set the private setters because they
        /// run inside this class.
        /// </summary>
        public DraftKey() { }

        public DraftKey(
            System.Guid messageGuid,
            string serviceGuid,
            string accountEmailAddress)
        {
            // With no message guid yet, a random Key stands in as the identity and MessageGuid
            // stays null, so ToString gives the "kse" form when serviceGuid is non-empty. With a
            // guid, Key is left null.
            if(messageGuid == Guid.Empty)
            {
                Key = Guid.NewGuid().ToString();
                MessageGuid = null;
            }else
            {
                MessageGuid = messageGuid.ToString();
            }

            ServiceGuid = serviceGuid;
            EmailAddress = accountEmailAddress;
        }

        /// <summary>
        /// Copies the guid onto the view model only when this key carries one; keys holding only
        /// Key leave the message guid untouched.
        /// </summary>
        internal void Insert(SecureMessageViewModel message)
        {
            if(!string.IsNullOrEmpty(MessageGuid))
            {
                message.NewMessageDetails.MessageGuid = Guid.Parse(MessageGuid);
            }
        }


        public static DraftKey FromMessage(SecureMessageViewModel message, bool isSentItem)
        {
            var lUserPropName = isSentItem ? SentUserPropName : DraftUserPropName;

            using (var container = new CComContainer())
            {
                try
                {
                    var item = message.GetMailItem(container);
                    // The collection and the property are both added to the container, so their
                    // COM references are released when it is disposed.
                    var userProp = container.Add(container.Add(item.UserProperties, "FromMessage")[lUserPropName], "FromMessage");
                    if (userProp == null)
                    {
                        return null;
                    }
                    // Example: the text "mseM|S|E" splits into {"mseM","S","E"}, giving
                    // MessageGuid M, ServiceGuid S and EmailAddress E.
                    var posKeys = (userProp.Value as string).Split('|');
                    if (posKeys[0].StartsWith("mse"))
                    {
                        return new DraftKey
                        {
                            MessageGuid = posKeys[0].Substring(3),
                            ServiceGuid = posKeys[1],
                            EmailAddress = posKeys[2]
                        };
                    }
                    else if (posKeys[0].StartsWith("kse"))
                    {
                        return new DraftKey
                        {
                            Key = posKeys[0].Substring(3),
                            ServiceGuid = posKeys[1],
                            EmailAddress = posKeys[2]
                        };
                    }
                    else
                    {
                        // Any other first segment is read as activation guid then key, the
                        // two-part form ToString writes when neither MessageGuid nor ServiceGuid
                        // is set.
                        return new DraftKey
                        {
                            Key = posKeys[1],
                            ActivationGuid = posKeys[0]
                        };
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, such as too few segments or a non-string value, is logged and
                    // returns null, so callers treat the item as having no key.
                    logger.Error(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Adds or saves changes to a draft key to the mail item.
        /// </summary>
        /// <param name="mailItem"></param>
        /// <param name="saveChanges">If mail item should call save after modification</param>
        /// <returns>If draft was saved on the mail item. True if already exists and saved.</returns>
        public bool ToMailItem(_MailItem mailItem, bool isSentItem, bool saveChanges = true)
        {
            var userPropName = isSentItem ? SentUserPropName : DraftUserPropName;
            using (var container = new CComContainer())
            {
                try
                {
                    var props = container.Add(mailItem.UserProperties, "ToMailItem");
                    var userProp = container.Add(props[userPropName], "ToMailItem");
                    if (userProp == null)
                    {
                        // The property is created as olText when it is missing, so the first call
                        // adds it and later calls overwrite it.
                        userProp = container.Add(props.Add(userPropName, OlUserPropertyType.olText), "ToMailItem");
                    }

                    // The stored text is ToString's output, which is the format FromMessage
                    // parses.
                    userProp.Value = ToString();

                    if (saveChanges)
                    {
                        // With saveChanges false the property is set but the item is not saved,
                        // and the method still returns true.
                        mailItem.Save();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// MessageGuid takes precedence over ServiceGuid. Example: Key K, ServiceGuid S,
        /// EmailAddress E and no MessageGuid give "kseK|S|E"; adding MessageGuid M gives "mseM|S|E"
        /// and drops K.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(MessageGuid))
            {
                return $"mse{MessageGuid}|{ServiceGuid}|{EmailAddress}";
            }

            if (!string.IsNullOrEmpty(ServiceGuid))
            {
                return $"kse{Key}|{ServiceGuid}|{EmailAddress}";
            }

            return $"{ActivationGuid}|{Key}";
        }

        private const string DraftUserPropName = "melraRiaDraftKey";
        private const string SentUserPropName = "melraRiaSentKey";

        public static System.Tuple<DraftKey, SecureMessageDraftInfo> RemoveDraft(SecureMessageViewModel message, bool isSentItem)
        {
            var loaded = DraftKey.LoadDraft(message, isSentItem);

            // Removal happens only when both the key and its session info were found; otherwise
            // the lookup result is returned unchanged.
            if (loaded != null && loaded.Item2 != null && loaded.Item1 != null)
            {
                var loadedServiceGuid = loaded.Item1.ServiceGuid;
                var loadedEmailAddress = loaded.Item1.EmailAddress;
                // The message's own binding is preferred. Otherwise the service guid is parsed and
                // the first binding whose portal user matches the stored email, compared after
                // ToLower, is used.
                var loadedBinding = message.PenInfo?.Binding ?? SecureAccountBinding.FromPortalGuid(System.Guid.Parse(loadedServiceGuid)).FirstOrDefault((b) => b.PortalUser.ToLower() == loadedEmailAddress.ToLower());

                if (loadedBinding == null)
                {
                    logger.Info($"Can't find binding with service guid: {loadedServiceGuid} and email {loadedEmailAddress}.");
                    return null;
                }

                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(loadedBinding);
                // The session entry is removed before the property is deleted, so the key text is
                // still available for the removal.
                session.Remove<DraftKey, SecureMessageDraftInfo>(loaded.Item1);

                using (var container = new CComContainer())
                {
                    var m = message.GetMailItem(container);
                    var userPropName = isSentItem ? SentUserPropName : DraftUserPropName;
                    var props = container.Add(m.UserProperties, "RemoveDraft");
                    var userProp = container.Add(props[userPropName], "RemoveDraft");
                    if (userProp != null)
                    {
                        userProp.Delete();
                    }

                    // Saving keeps the deletion on the item, so IsDraft or IsSent returns false
                    // for it afterwards.
                    m.Save();
                }
            }

            
            // Returns what was loaded, which can be null or hold null info when nothing was
            // removed.
            return loaded;
            
        }

        /// <summary>
        /// Loads the draft information for a message if it's saved as one.
        /// The user props from the message are used to find the session to use to load the draft info.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static System.Tuple<DraftKey, SecureMessageDraftInfo> LoadDraft(SecureMessageViewModel message, bool isSentItem)
        {
            var draft = DraftKey.FromMessage(message, isSentItem);
            
            if (draft == null)
            {
                return null;
            }
            // Stays Guid.Empty in the log message when the stored service guid is missing or does
            // not parse.
            var serviceGuid = System.Guid.Empty;
            var binding = message.PenInfo?.Binding;
            // The service guid fallback applies only when the message has no binding.
            // Activation-form keys carry no ServiceGuid, so they depend on PenInfo.
            if (binding == null && !string.IsNullOrEmpty(draft.ServiceGuid) && Guid.TryParse(draft.ServiceGuid, out serviceGuid))
            {
                binding = SecureAccountBinding.FromUserAndPortalGuid(draft.EmailAddress, serviceGuid);
            }
            if (binding == null)
            {
                logger.Info($"Can't load draft. Can't finding binding ({draft.EmailAddress}/{serviceGuid})");
                // A tuple with null info means a key exists but no binding was found; a plain null
                // result means the item has no key at all.
                return new System.Tuple<DraftKey, SecureMessageDraftInfo>(draft, null);
            }

            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
            SecureMessageDraftInfo loaded = null;
            // The session is asked for the info stored under this key; a miss also returns the key
            // with null info.
            if (session.TryGet<DraftKey, SecureMessageDraftInfo>(draft, out loaded))
            {
                return new System.Tuple<DraftKey, SecureMessageDraftInfo>(draft, loaded);
            }

            return new System.Tuple<DraftKey, SecureMessageDraftInfo>(draft, null);
        }

        /// <summary>
        /// If the message has the draft key
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        internal static bool IsDraft(SecureMessageViewModel message)
        {
            // True whenever the draft property parses, whether or not any session holds info for
            // it.
            return DraftKey.FromMessage(message, false) != null;
        }

        /// <summary>
        /// If message has the "sent" draft key
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        internal static bool IsSent(SecureMessageViewModel message)
        {
            // Same check as IsDraft, but it reads the sent-item property.
            return DraftKey.FromMessage(message, true) != null;
        }

        public override bool Equals(object obj)
        {
            var key = obj as DraftKey;
            if (key == null) return false;

            // Message guids decide equality only when both keys have one. Otherwise both Keys must
            // be non-empty and equal, so a key holding only MessageGuid M never equals one holding
            // only Key K.
            if (!string.IsNullOrEmpty(this.MessageGuid) && !string.IsNullOrEmpty(key.MessageGuid))
            {
                return this.MessageGuid == key.MessageGuid;
            }

            // Use the "key" provided otherwise use the generalized key (this one might not have been)
            return (!string.IsNullOrEmpty(this.Key) && !string.IsNullOrEmpty(key.Key) && this.Key == key.Key);
        }
    }
}
