/*
 * Finds the open pellemex pane whose message GUID matches, then retrieves the message using the
 * command parameter as the password. Retrieval runs as a task. On failure its continuation logs
 * the error, configures the pane with the exception and sets the view model to the Exception
 * state. On success it stores the password in encrypted form, then on the UI thread unlocks the
 * message, updates the other open instances and assigns attachment and e-signature commands again.
 */
using torvelia.Client.ToolbarUi;
using Outlook = Microsoft.Office.Interop.Outlook;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;

using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;
using System.Linq;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;

namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    /// <summary>
    /// Unlocks a password-protected (FYEO) message in the pellemex pane that shows the same
    /// message GUID.
    /// </summary>
    internal class RetrieveFyeoCommand : BasicCommand
    {
        private SecureMessageViewModel message;
        private NLog.Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so every instance of this command shares one MessageRetriever.
        /// </summary>
        private static MessageRetriever retriever = new MessageRetriever();

        public RetrieveFyeoCommand(SecureMessageViewModel message)
        {
            this.message = message;
        }

        public override void OnExecute(object parameter)
        {
            // A parameter that is not a string gives a null password, which is passed on to the
            // retriever as is.
            var passwd = parameter as string;

             // Every form is cast to WpfPelleMexControl, so a form of any other type throws an
             // invalid cast exception here.
             var form = AddinModule.CurrentInstance.GetAllForms().Where(f => ((Panes.WpfPelleMexControl)f).MessageGuid == message.MessageGuid).FirstOrDefault();

            // When no pane shows this message, nothing is retrieved.
            if (form != null)
            {
                var ds = (Panes.WpfPelleMexControl)form;
                using (CComContainer ctr = new CComContainer())
                { 
                    // The continuation may run off the UI thread, so view-model changes below are
                    // sent through RunInUIThread. The COM container is disposed as soon as
                    // ContinueWith returns, before the retrieval completes.
                    retriever.RetrieveMessage(message, passwd).ContinueWith(rmr =>
                    {

                        if (rmr.Exception != null)
                        {
                            logger.Error(rmr.Exception, "FYEO didn't unlock...");

                            ds.ConfigureDS(rmr.Exception);

                            AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                            {
                                message.State = PelleMexState.Exception;
                            });

                            return;
                        }

                        //save our FYEO password for while the message is open.
                        message.Options.FyeoUnlockPassword = CCryptoEngine.Encrypt(passwd);

                        AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                        {
                            // Unlocking, updating other instances and assigning commands run in
                            // this order inside one UI-thread callback.
                            message.UnlockFyeo();
                            Implementation.Messages.MessageRetriever.UpdateOtherInstances(message,
                                    Implementation.Messages.MessageRetriever.GetOtherInstances(message));

                            foreach (var att in message.Attachments)
                            {
                                ViewModels.PelleMexVMFactory.AssignAttachmentCommands(message, att);
                            }

                            foreach (var d in message.ESignatureDocuments)
                            {
                                ViewModels.PelleMexVMFactory.AssignAttachmentCommands(message, d);
                            }


                        });
                    });
                }
            }
        }
    }
}
