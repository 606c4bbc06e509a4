/*
 * Builds the secure-message view model used by the Outlook add-in's PelleMex control and wires
 * every command it exposes. Create makes the model and passes it through AssignCommands, then
 * subscribes to both attachment collections so attachments added later get their per-attachment
 * commands too. AssignAttachmentCommands decides, from the message's FYEO options and service
 * settings, whether each download-style command really saves or opens the file or only shows a
 * "feature unavailable" message. Changes to the mail options and leaving secure mode reach the
 * Outlook item through the add-in's runner, each inside a CComContainer scope.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Commands;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules.ReadingMessageAttachments;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.PelleMex;
using galvadex.Client.COMAddin.OL.Implementation.ESignature;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Models;
using galvadex.Client.COMAddin.OL.Implementation.SecureAttachments;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Panes;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Newtonsoft.Json;
using NLog;
using MelraRia.Common.ErrorCodes;
using ZendaVo.Messaging.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Web.UI.WebControls;
using System.Windows.Input;
using System.Xml.Serialization;

namespace galvadex.Client.COMAddin.OL.ViewModels
{
    public static class PelleMexVMFactory
    {
        /// <summary>
        /// Shows a save dialog prefilled with the attachment's display name. It returns false with
        /// a null path when the dialog is cancelled or closed.
        /// </summary>
        private static bool GetSaveFilePath(MailAttachment attachment, out string saveFilePath)
        {
            var dial = new SaveFileDialog
            {
                FileName = attachment.DisplayName,
                Filter = "All Files (.*)|*.*",
                Title = "Where would you like to save " + attachment.DisplayName,
            };

            // ShowDialog returns a nullable bool, so a null result is treated the same as a
            // cancel.
            if (!(dial.ShowDialog() ?? false))
            {
                saveFilePath = null;
                return false;
            }

            saveFilePath = dial.FileName;
            return true;
        }

        /// <summary>
        /// The model is returned fully wired. Commands are assigned first and the collection
        /// handlers are attached afterwards, so attachments already present are handled only by
        /// AssignCommands.
        /// </summary>
        public static SecureMessageViewModel Create(WpfPelleMexControl control, bool useDemoData = false)
        {
            var vm = new SecureMessageViewModel();
            AssignCommands(control, vm, null, useDemoData: useDemoData);
            // Both collections share one handler because e-signature documents are MailAttachment
            // items that need the same commands.
            vm.ESignatureDocuments.CollectionChanged += (s, e) => Attachments_CollectionChanged(s, e, vm);
            vm.Attachments.CollectionChanged += (s, e) => Attachments_CollectionChanged(s, e, vm);
            ((BasicCommand) vm.SwitchSecureCommand).AfterCommandExecute += (s, a) =>
            {
                // This runs after SwitchSecureCommand has executed. When the message is now not
                // secure, its body is emptied.
                if (!vm.IsSecure)
                    AddinModule.CurrentInstance.Runner.Run(() => {
                        try
                        {
                            using (var cont = new CComContainer())
                            {
                                var item = vm.GetMailItem(cont);
                                // Only the property matching the item's format is cleared:
                                // HTMLBody for HTML mail and Body for any other format.
                                if (item.BodyFormat == OlBodyFormat.olFormatHTML)
                                    item.HTMLBody = "";
                                else
                                    item.Body = "";
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure is logged and swallowed, leaving the secure switch in
                            // place.
                            logger.Error(e);
                        }
                    });
            };
            return vm;
        }

        private static void Attachments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e, SecureMessageViewModel vm)
        {
            // Only added items are handled. Removals and resets carry no NewItems, so they do
            // nothing here. New items get a null activation.
            if (e.NewItems != null && e.NewItems.Count > 0)
                foreach (var newItem in e.NewItems)
                    AssignAttachmentCommands(vm, newItem as MailAttachment, null);
        }

        /// <summary>
        /// Copies a valid attachment file to a location the user picks. It returns true whenever
        /// the attachment info is valid, even if the dialog is cancelled, and false only when the
        /// info is missing or fails CheckIfFileValid.
        /// </summary>
        private static bool SaveAs(MenuInfo inf)
        {
            if (inf.attachmentInfo != null && inf.attachmentInfo.CheckIfFileValid())
            {
                if (GetSaveFilePath(inf.attachment, out var savePath))
                {
                    // The file is copied over any existing target, and then the stored
                    // pellemex record is pointed at the new location. This way later opens
                    // use the saved copy.
                    File.Copy(inf.attachmentInfo.FullFileName, savePath, true);
                    // The in-memory record is updated as well as the copy stored on the mail item,
                    // so both point at the new path.
                    inf.attachmentInfo.FullFileName = savePath;

                    using (var cont = new CComContainer())
                    {
                        // The mail item is looked up by its Outlook entry id and added to the
                        // container for the rest of the using block.
                        var item = cont.Add(COlUtils.GetItemFromEntryID(inf.attachment.OutlookMailItemId) as _MailItem, "SaveAs");

                        var pelleMexInformation = PelleMexInformation.Load(item);

                        // The stored attachment entry is matched by Id, not by file name.
                        var attachment = pelleMexInformation.Attachments.FirstOrDefault(att => att.Id == inf.attachmentInfo.Id);
                        attachment.FullFileName = savePath;

                        // Writes the updated PelleMex information back onto the mail item.
                        pelleMexInformation.Save(item);
                    }

                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// A single logger shared by all the static methods here.
        /// </summary>
        static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Sets the permission flags and all item commands on the given attachment and returns the
        /// same instance. It is used for existing attachments and for ones added later.
        /// </summary>
        internal static MailAttachment AssignAttachmentCommands(SecureMessageViewModel vm, MailAttachment attachment, CActivation act = null)
        {
            var esig = attachment as ESignatureAttachmentViewModel;

            attachment.IsStoreInOlAllowed = vm.IsStoreInOlAllowed;
            // Example: a non-FYEO message always allows download. An FYEO message allows it only
            // when AllowDownloadOnFYEO is enabled and the status is OnClaimed. A null Binding or
            // null settings count as disabled.
            attachment.CanDownload = vm.Options.IsFYEO == false || (vm.Binding?.ServiceSettings?.AllowDownloadOnFYEO?.Enabled == true && vm.Options.FYEOStatus == FyeoStatus.OnClaimed);

            attachment.ShowPreviewCommand = new ShowPreview2Command(vm, attachment);

            // Both branches download as PDF. For an e-signature document the suffix is chosen when
            // the command runs: "_signed" once all signers have signed, otherwise none.
            attachment.DownloadCommand = (esig != null)
                ? (!attachment.CanDownload ? (ICommand)new DisplayMessageCommand(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TITLE], MelraRiaResources.Instance[$"*{MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TEXT}"]) : new SaveAsCommand(vm, attachment, AttachmentDownloadType.PDF, () => esig.AllSigned ? "_signed" : null))
                : (!attachment.CanDownload ? (ICommand)new DisplayMessageCommand(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TITLE], MelraRiaResources.Instance[$"*{MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TEXT}"]) : new SaveAsCommand(vm, attachment, AttachmentDownloadType.PDF));

            // The original-file download, open and save-in-Outlook commands all fall back to the
            // same unavailable message when CanDownload is false.
            attachment.DownloadOriginalCommand = !attachment.CanDownload ? (ICommand)new DisplayMessageCommand(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TITLE], MelraRiaResources.Instance[$"*{MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TEXT}"]) : new SaveAsCommand(vm, attachment, AttachmentDownloadType.OriginalFile);
            attachment.OpenAttachmentCommand = !attachment.CanDownload ? (ICommand)new DisplayMessageCommand(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TITLE], MelraRiaResources.Instance[$"*{MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TEXT}"]) : new OpenAttachmentCommand(vm, attachment);
            // Showing the folder is not gated by CanDownload. FullPath is read only when the
            // command executes.
            attachment.OpenLocationCommand = new ShowInFolderCommand(() => attachment.FullPath);
            attachment.SaveInOutlookCommand = !attachment.CanDownload ? (ICommand)new DisplayMessageCommand(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TITLE], MelraRiaResources.Instance[$"*{MelraRiaResourceKey.ViewCompose.FYEO.FEATURE_UNABLE_TEXT}"]) : new SaveInOutlookCommand(vm, attachment);
            // Deadline, remove and e-signature design commands are assigned whatever the download
            // permission is.
            attachment.DeadlineCommand = new SetDeadlineCommand(vm, attachment);

            attachment.RemoveCommand = new RemoveAttachmentCommand(vm, attachment);

            attachment.EsigDesignCommand = new EsigDesignCommand(vm, attachment, act);

            return attachment;
        }

        /// <summary>
        /// Sets the message-level commands on the model, gives existing attachments their commands
        /// when an activation can be found, and hooks each mail-option toggle to save the message.
        /// </summary>
        internal static void AssignCommands(WpfPelleMexControl control, SecureMessageViewModel vm, CActivation activation = null, bool useDemoData = false)
        {
            // A passed activation wins. Otherwise it is looked up by the pen's ActivationGuid, and
            // it stays null when there is no pen info.
            var act = activation ?? (vm.PenInfo == null ? null : CConfig.GetActivationByGUID(vm.PenInfo.ActivationGuid));

            vm.ShowPenInformationCommand = new ShowPenInfoCommand(vm);
            vm.AddSecureFileCommand = new AddSecureFileCommand(vm);
            vm.AddEsigDocumentCommand = new AddAnotherEsignatureDocumentCommand(vm);
            vm.RetrieveFyeoCommand = new RetrieveFyeoCommand(vm);
            vm.RecallCommand = new RecallMessageCommand(vm);
            vm.RetrieveCommand = new RetrieveMessageCommand(vm);
            vm.ReportAnErrorCommand = new ReportAnErrorCommand();
            vm.RefreshCommand = new RefreshPelleMexCommand(control, vm);
            // Log-in reuses the refresh command type, so logging in runs a refresh of the control.
            vm.LogInCommand = new RefreshPelleMexCommand(control, vm);
            vm.ShowTrackingNumberCommand = new ShowMessageTrackingNumberDetailsCommand(vm);
            vm.ShowInWebAppCommand = new ShowInWebAppCommand(vm);
            vm.UnblockActivationCommand = new UnblockActivationCommand(vm);

            // A check function is stored here, not a command, so the model can ask whether
            // e-signature documents can be added.
            vm.EsignatureEnabledCheckFunc = AddAnotherEsignatureDocumentCommand.CanAddEsignatureDocument;

            vm.NotifySender = new NotifySenderCommand(vm);

            // Does nothing when the service settings carry no banner link.
            vm.PoweredByCommand = new ActionCommand(() =>
            {
                if (vm.Binding?.ServiceSettings?.BannerLink != null)
                    COlUtils.OpenBrowser(vm.Binding.ServiceSettings.BannerLink, null);
            });

            // The collections are supplied through lambdas, so each command reads the current
            // contents when it runs.
            vm.DownloadAllCommand = new Implementation.Messages.DownloadAllCommand(vm, "Download all attachments", () => vm.Attachments);
            vm.DownloadAllDocsCommand = new Implementation.Messages.DownloadAllCommand(vm, "Download all e-sig docs", () => vm.ESignatureDocuments);

            // Attachment commands need an activation. Without one they stay unassigned and only an
            // info line is logged, and only when there are attachments.
            if (act != null)
            {
                foreach (var attachment in vm.Attachments.Concat(vm.ESignatureDocuments))
                    AssignAttachmentCommands(vm, attachment, act);
            }
            else if ((vm.Attachments != null && vm.Attachments.Any()) ||
                (vm.ESignatureDocuments != null && vm.ESignatureDocuments.Any()))
            {
                logger.Info($"AssignCommands cannot assign commands to attachments because the activation is null.");
            }


            // These seven option toggles all save the message after they change.
            var toggleCommands = new[]
            {
                vm.ToggleAllowForwardCommand,
                vm.ToggleAllowReplyCommand,
                vm.ToggleConfidentialCommand,
                vm.ToggleEnableTrackingCommand,
                vm.ToggleFyeoCommand,
                vm.ToggleMessageExpiryCommand,
                vm.ToggleShareTrackingCommand,
            };

            // Each call adds another handler, so running AssignCommands twice on the same model
            // would save twice per toggle.
            foreach (var command in toggleCommands)
                (command as ToggleMailOptionCommand).AfterToggle += SaveAfterToggle;
        }

        /// <summary>
        /// Gets the Outlook item for the toggled message and saves it to the web through the
        /// runner.
        /// </summary>
        private static void SaveAfterToggle(object sender, ToggleMailOptionCommand.AfterToggleEventArgs afterToggleEventArgs)
        {
            var msg = afterToggleEventArgs.Message;
            // RunAndWait blocks the caller until the save has finished on the runner.
            AddinModule.CurrentInstance.Runner.RunAndWait(() =>
            {
                using (var cont = new CComContainer())
                {
                    var item = msg.GetMailItem(cont);
                    msg.SaveToWeb(item);
                }
            });
        }

        [Obsolete("Don't use this. TODO: the existing callers are not used.")]
        internal static void AssignIcons(SecureMessageViewModel vm)
        {
        }
    }
}
