/*
 * Prepares a secure message view model for a new message: it resolves an account binding, makes
 * basic or unset messages secure with the default, then resets the options and strips linked
 * content.
 */
using System.Linq;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Legacy;
using Microsoft.Office.Interop.Outlook;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Workflow
{
    public static class MessageCreationWorkflow
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Turns on forward, reply, tracking and tracking sharing, switches For-Your-Eyes-Only off,
        /// and removes linked attachments and linked e-signature documents.
        /// </summary>
        static void SetNewSecureMessageInfo(SecureMessageViewModel message)
        {
            var o = message.Options;
            o.AllowForward = true;
            o.AllowReply = true;
            o.AllowTracking = true;
            o.ShareTracking = true;
            o.FYEOStatus = FyeoStatus.Off;
            o.IsFYEO = false;
            o.ForYourEyesOnlyType = "disabled";

            // remove linked attachments
            foreach (var att in message.Attachments.Where(a => a.IsLinked).ToArray())
            {
                // The matches were copied with ToArray, because removing items from a collection
                // while enumerating it would throw.
                message.Attachments.Remove(att);
            }
            foreach (var att in message.ESignatureDocuments.Where(edoc => edoc.IsLinked).ToArray())
            {
                message.ESignatureDocuments.Remove(att);
            }
        }

        public static bool PreCreateMessage(this SecureMessageViewModel message, SecureAccountBinding binding = null)
        {
            if (binding == null)
            {
                // When no binding is passed, the default binding is used.
                binding = SecureAccountBinding.Default;
            }

            if (binding == null)
            {
                
                logger.Info("No activation supplied and no default activation. Cannot call PreCreateNewSELRETEC.");
                // With no binding available, the message is left untouched and false tells the
                // caller not to continue.
                return false;
            }
            
            // A message with no pen info, or with basic pen info, is made secure using the default
            // before the new-message options are applied.
            if (message.PenInfo == null || message.PenInfo.IsBasic)
            {
                message.MakeSecureUsingDefault();
            }

            SetNewSecureMessageInfo(message);            

            return true;
        }
    }
}
