/*
 * Handles a newly added Outlook item. For a mail item whose X-Secure-Message-Id header parses as a
 * Guid, it logs the id and refreshes the item's categories. It stops there when a cached SELRETEC
 * item already exists.
 */
using MelraRia.ClientLib.Utilities;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using Microsoft.Office.Interop.Outlook;
using NLog;
using System;
using Exception = System.Exception;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public class MessagePreRetriever
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private Items items;

        public MessagePreRetriever()
        {
        }

        /// <summary>
        /// Non-mail items and missing or unparsable id headers are ignored. Categories are
        /// refreshed before the cache check, so every mail item with a valid id gets them.
        /// </summary>
        private void Items_ItemAdd(object itemObj)
        {
            if (itemObj is MailItem mailItem)
            {
                var messageIdValue = mailItem.GetXHeader("X-Secure-Message-Id");

                if (!string.IsNullOrEmpty(messageIdValue))
                {
                    Guid newMsgId;
                    if (Guid.TryParse(messageIdValue, out newMsgId))
                    {
                        logger.Info("X-Secure-Message-Id: {0}", newMsgId);

                        COlUtils.UpdateEmail2Categories(mailItem);

                        // A cached SELRETEC item means the message content is already available, so
                        // retrieval stops here.
                        if (COlState.GetSELRETECItem(mailItem, bAllowExConvDialog: false) != null)
                        {
                            // SELRETEC cached - no need to autoretrieve
                            return;
                        }
                    }
                }
            }
        }
    }
}
