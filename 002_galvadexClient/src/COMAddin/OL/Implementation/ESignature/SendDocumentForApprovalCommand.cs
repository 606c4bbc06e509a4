/*
 * Starts a new secure message that sends chosen files for e-signature. It uses the given account
 * binding or the first default, unblocked one, asks the user for files, and creates and displays
 * an Outlook mail item whose X-headers tie it to that account and to a fresh key. It then waits
 * for the secure message view model reported under that key, expands its e-signature documents
 * section and hands the files to AddAnotherEsignatureDocumentCommand.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using MelraRia.ClientLib.Utilities;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;

namespace galvadex.Client.COMAddin.OL.Implementation.ESignature
{
    class SendDocumentForApprovalCommand : AsyncCommand
    {
        public SendDocumentForApprovalCommand(SecureAccountBinding binding = null)
        {
            this._binding = binding;
        }

        public override async Task OnExecuteAsync(object arg)
        {
            // Without a usable account the user sees the disabled-button message and nothing is
            // created.
            var binding = this._binding ?? SecureAccountBinding.All.FirstOrDefault(b => b.IsDefault && !b.IsBlocked);
            if (binding == null)
            {
                Dialogs.ToolbarMessage.ShowOk(MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.DisabledRibbonButtonBody],
                                      MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.DisabledRibbonButtonTitle]);
                return;
            }

            var dlg = new OpenFileDialog { Multiselect = true, CheckFileExists = true, CheckPathExists = true };
            // A cancelled dialog gives null, and the command then ends quietly.
            var fileNames = dlg.ShowDialog(AddinModule.CurrentInstance.GetActiveExplorerHandle())
                ? dlg.FileNames.ToList()
                : null;

            if (fileNames == null || !fileNames.Any())
            {
                return;
            }

            // The same key goes into the PreCreateTaskId header, and the hook is added before the
            // item exists so the awaited task is ready before anything reports under it.
            var key = Guid.NewGuid().ToString("D");
            var createTask = ZendaVoEventHook.AddHook<SecureMessageViewModel>(key);

            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                // The new item is added to the container, which is disposed when this block ends.
                using (var container = new CComContainer())
                {
                    dynamic item = AddinModule.CurrentInstance.outlookApp.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);
                    MailItem mailItem = container.Add(item) as MailItem;
                    mailItem.SetXHeader("X-Secure-Message-Action", "New");
                    mailItem.SetXHeader("X-Secure-Message-PreCreateTaskId", key);
                    mailItem.SetXHeader("X-Secure-Message-PortalId", binding.PortalGuid.ToString("D"));
                    mailItem.SetXHeader("X-Secure-Message-PortalUser", binding.PortalUser);
                    // The compose action is pushed before Display is called on the item.
                    ComposeActionRegistry.Push(ComposeAction.NewSecure, binding.GetKey());
                    mailItem.ChangeSender(binding.PortalUser);
                    mailItem.Display();
                }
            });
            // There is no timeout here; the command waits until a view model arrives for this key.
            var msg = await createTask;
            var addEsigCmd = new AddAnotherEsignatureDocumentCommand(msg);
            await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
            {
                msg.IsEsignatureDocsExpanded = true;
            });
            // The selected paths become the argument of the add-document command.
            await addEsigCmd.ExecuteAsync(fileNames);
        }

        private SecureAccountBinding _binding;
    }
}
