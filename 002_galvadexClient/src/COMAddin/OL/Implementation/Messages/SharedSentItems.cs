/*
 * Decides whether a secure message can be read through another account's shared sent items on the
 * same portal. When it can, the message and its pen info are rebound to that account and flagged
 * with shared read rights. Otherwise false is returned and the message is left unchanged.
 */
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using NLog;
using System;
using System.Linq;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public static class SharedSentItems
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public static bool TryAsSharedItem(SecureMessageViewModel message)
        {
            Guid msgPortalGuid;
            // This is checked first, so a message marked after an earlier failed attempt is not
            // tried again.
            if (message.DisableSharedSentItemsReadRights)
            {
                logger.Info("Not attempting shared sent item mode because previous attempt didn't work.");
                return false;
            }
            if (message?.PenInfo == null)
            {
                logger.Info("Message has no portal info. Not a shared sent item.");
                return false;
            }
            // The pen guid must parse to match bindings by portal. An unparsable value is logged
            // and treated as not shared.
            if (Guid.TryParse(message.PenInfo.PenGuid, out msgPortalGuid))
            {
                var existAccts = SecureAccountBinding.All.Where(b => b.PortalGuid == msgPortalGuid);
                SecureAccountBinding shareAcct = null;
                // A binding on the portal whose user equals the pen info's account email returns
                // false at once, even if a sharing-enabled binding came earlier. Otherwise the
                // last binding on the portal with ShareDS enabled is chosen.
                foreach (var acct in existAccts)
                {
                    if (acct.PortalGuid == msgPortalGuid && acct.PortalUser == message.PenInfo.AccountEmailAddress)
                    {
                        logger.Info("Found user from message in All. Not a shared sent item, user already owns it.");
                        return false;
                    }
                    if (acct.PortalGuid == msgPortalGuid)
                    {
                        if (acct.ServiceSettings?.ShareDS?.Enabled ?? false)
                        {
                            shareAcct = acct;
                        }
                    }
                }
                if (shareAcct == null)
                {
                    return false;
                }
                message.PenInfo.Binding = shareAcct;
                message.Binding = shareAcct;
                message.SharedSentItemsReadRights = true;
                return true;
            }
            logger.Info($"Message has penguid that doesn't parse: {message.PenInfo.PenGuid}. Not a shared sent item.");
            return false;
        }

        
    }
}
