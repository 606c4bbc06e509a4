/*
 * Starts a new secure message with files chosen in a file picker. It picks an account binding and
 * shows a multi-select open-file dialog on the UI thread. It then creates and displays a new
 * Outlook mail item whose X-headers mark it as a new secure message for that portal and user, with
 * a fresh pre-create task id. A hook registered under that id yields the new message's view model,
 * and the chosen files go to AddSecureFileCommand for it.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Extensions;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Linq;
using System.Threading.Tasks;
using OutlookInterop = Microsoft.Office.Interop.Outlook;
using MelraRiaStrings = torvelia.Client.ToolbarUi.Resources.MelraRiaResources;
using MelraRiaK = torvelia.Client.ToolbarUi.Resources.MelraRiaAddinResourceKey;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public class ShareSecureFileCommand : AsyncCommand
    {

        SecureAccountBinding _binding;
        public ShareSecureFileCommand(SecureAccountBinding binding = null)
        {
            _binding = binding;
        }
        public override async Task OnExecuteAsync(object arg)
        {

            // An explicit binding wins; otherwise the first default account that isn't blocked is
            // used. With neither, the user sees the disabled-button message and nothing else
            // happens.
            var binding = _binding ?? SecureAccountBinding.All.FirstOrDefault(b => b.IsDefault && !b.IsBlocked);
            if (binding == null)
            {
                Dialogs.ToolbarMessage.ShowOk(
                    MelraRiaStrings.Instance[MelraRiaK.Ribbon.DisabledRibbonButtonBody],
                    MelraRiaStrings.Instance[MelraRiaK.Ribbon.DisabledRibbonButtonTitle]);
                return;
            }

            System.Collections.Generic.List<string> fileNames = null;
            await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
            {
                var d = new Microsoft.Win32.OpenFileDialog();
                d.Multiselect = true;
                d.CheckFileExists = true;
                d.CheckPathExists = true;
                // The dialog is shown with the active explorer's handle as its owner.
                var explorerHandle = (IntPtr)AddinModule.CurrentInstance.GetActiveExplorerHandle();
                if (d.ShowDialog(explorerHandle))
                {
                    fileNames = d.FileNames.ToList();
                }
            });
            // Cancelling leaves fileNames null. A null or empty list ends the command before any
            // mail item is created.
            if (fileNames == null || !fileNames.Any())
            {
                return;
            }

            // The "D" format produces the hyphenated 36-character guid form, which is written into
            // the PreCreateTaskId header.
            var preCreateTaskId = Guid.NewGuid().ToString("D");
            // The hook is added before the item exists, and its task is awaited only after
            // Display. The shared id in the header links the two.
            var createTask = ZendaVoEventHook.AddHook<SecureMessageViewModel>(preCreateTaskId);

            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                // The mail item is added to the container, which is disposed at the end of this
                // block, after Display has been called.
                using (var comObj = new CComContainer())
                {
                    var newMsg = comObj.Add(AddinModule.CurrentInstance.outlookApp.CreateItem(OlItemType.olMailItem)) as MailItem;
                    newMsg.SetXHeader("X-Secure-Message-Action", "New");
                    newMsg.SetXHeader("X-Secure-Message-PreCreateTaskId", preCreateTaskId);
                    newMsg.SetXHeader("X-Secure-Message-PortalId", binding.PortalGuid.ToString("D"));
                    newMsg.SetXHeader("X-Secure-Message-PortalUser", binding.PortalUser);

                    // The compose action is registered under the binding's key before the sender
                    // is changed and the item displayed.
                    ComposeActionRegistry.Push(ComposeAction.NewSecure, binding.GetKey());

                    newMsg.ChangeSender(binding.PortalUser);
                    newMsg.Display();
                }
            });

            var message = await createTask;

            var addSecCmd = new AddSecureFileCommand(message);

            await addSecCmd.ExecuteAsync(fileNames);
        }
    }
}
