/*
 * Builds and shows the "new" popup menu with seven top-level entries: secure email, invite user,
 * share file, document for approval, audit, bulk campaign and install apps. Each entry's top-level
 * command, enabled state and tooltips come from the default account binding and its parsed user
 * group. Entries that aren't available get a do-nothing command and are disabled. Each available
 * account then adds a sub-item to the entries it qualifies for. An entry with exactly one sub-item
 * collapses back to a single command. The window is created and shown last, and the fields track
 * it until it closes.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.Windows;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.Audit;
using galvadex.Client.COMAddin.OL.Implementation.Bindings;
using galvadex.Client.COMAddin.OL.Implementation.ESignature;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.client.OL.OutlookToolbar.Wpf;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ShareSecureFileCommand = galvadex.Client.COMAddin.OL.Implementation.Messages.ShareSecureFileCommand;

namespace galvadex.Client.COMAddin.OL.Implementation.New
{
    public class NewCommand : AsyncCommand
    {
        /// <summary>
        /// Currently open menu window, or null once its Closed handler has run.
        /// </summary>
        private NewMenuWindow menu;
        /// <summary>
        /// Kept in a field so the Closed handler can unsubscribe itself.
        /// </summary>
        private EventHandler closeEventHandler;

        public override async System.Threading.Tasks.Task OnExecuteAsync(object arg)
        {
            // Closes any menu left from a previous run before a new one is built.
            this.menu?.Close();

            var vm = new NewMenuViewModel();

            var defaultBinding = SecureAccountBinding.Default;
            // When there is no default binding or no group type, the empty string fails to parse
            // and the group is left at the enum's default value. The pro-only choices below then
            // take their guest branch, unless pro is that default.
            UserGroupEnum.TryParse(defaultBinding?.UserSettings?.UserGroup.Type ?? "", out UserGroupEnum group);

            // Shared placeholder for unavailable entries, so no item's Command is null.
            var noAction = new ActionCommand(() => { });

            // Always enabled. With no default binding, its command carries a null account key.
            var newSecureItem = new NewMenuItemViewModel
            {
                Text = MelraRiaResources.Instance[MelraRiaResourceKey.Message.SECURE_EMAIL],
                ItemVisibility = Visibility.Visible,
                Colour = new SolidColorBrush(Color.FromRgb(90, 217, 88)),
                Icon = torvelia.Client.ToolbarUi.Resources.ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "secure-email"),
                Command = new NewSecureCommand(defaultBinding),
                TooltipHeader = MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Secure_Message.headerText],
                TooltipBody = MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Secure_Message.desc],
                IsEnabled = true,
            };

            // Only pro users get a working command. The header text has its "</br>" markers turned
            // into spaces for the tooltip.
            var inviteItem = new NewMenuItemViewModel
            {
                Text = MelraRiaResources.Instance[MelraRiaResourceKey.Message.INVITE_NEW_USER],
                ItemVisibility = Visibility.Visible,
                Colour = new SolidColorBrush(Color.FromRgb(234, 60, 225)),
                Icon = torvelia.Client.ToolbarUi.Resources.ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "secure-email"),
                Command = group == UserGroupEnum.pro ? new InviteUserCommand(defaultBinding) : (ICommand) noAction,
                TooltipHeader = group == UserGroupEnum.pro ? MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Invite_New_User.headerText_pro].Replace("</br>", " ") : MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Invite_New_User.headerText_guest].Replace("</br>", " "),
                TooltipBody = group == UserGroupEnum.pro ? MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Invite_New_User.desc_pro] : MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Invite_New_User.desc_guest],
                IsEnabled = group == UserGroupEnum.pro
        };

            var shareFileItem = new NewMenuItemViewModel
            {
                Text = MelraRiaResources.Instance[MelraRiaResourceKey.Message.SHARE_SECURE_FILE],
                ItemVisibility = Visibility.Visible,
                Colour = new SolidColorBrush(Color.FromRgb(38, 169, 224)),
                Icon = torvelia.Client.ToolbarUi.Resources.ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "lock-note"),
                Command = new ShareSecureFileCommand(defaultBinding),
                TooltipHeader = MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Share_Secure_Files.headerText],
                TooltipBody = MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Share_Secure_Files.desc],
                IsEnabled = true,
            };

            // Availability follows the default account's e-signature setting, while the tooltip
            // text follows the user group. So a pro user without e-signatures sees the pro text on
            // a disabled entry.
            var docForApprovalItem = new NewMenuItemViewModel
            {
                Text = MelraRiaResources.Instance[MelraRiaResourceKey.Message.DOCUMENT_FOR_APPROVAL],
                ItemVisibility = Visibility.Visible,
                Colour = new SolidColorBrush(Color.FromRgb(246, 147, 33)),
                Icon = torvelia.Client.ToolbarUi.Resources.ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "ribbon-b"),
                Command = defaultBinding?.ServiceSettings?.ESignatures?.Enabled == true ? new SendDocumentForApprovalCommand(defaultBinding) : (ICommand) noAction,
                TooltipHeader = group == UserGroupEnum.pro ? MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Document_For_Approval.headerText_pro] : MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Document_For_Approval.headerText_guest],
                TooltipBody = group == UserGroupEnum.pro ? MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Document_For_Approval.desc_pro] : MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Document_For_Approval.desc_guest],
                IsEnabled = defaultBinding?.ServiceSettings?.ESignatures?.Enabled == true,
            };

            // Enabled whenever any default binding exists, regardless of its settings.
            var auditDocItem = new NewMenuItemViewModel
            {
                Text = MelraRiaResources.Instance[MelraRiaResourceKey.Message.AUDIT_DOCUMENT],
                ItemVisibility = Visibility.Visible,
                Colour = new SolidColorBrush(Color.FromRgb(0, 0, 0)),
                Icon = torvelia.Client.ToolbarUi.Resources.ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "checkmark-circled"),
                Command = defaultBinding == null ? (ICommand) noAction : new AuditDocumentCommand(),
                IsEnabled = defaultBinding != null,
                TooltipHeader = MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Audit_Document.headerText],
                TooltipBody = MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Audit_Document.desc],
            };

            // Gated on the default account's campaign setting. This top-level web-app command sets
            // no Binding, unlike the per-account sub-items created in the loop.
            var bulkSendItem = new NewMenuItemViewModel
            {
                Text = MelraRiaResources.Instance[MelraRiaResourceKey.Message.BULK_CAMPAIGN],
                ItemVisibility = Visibility.Visible,
                Colour = new SolidColorBrush(Color.FromRgb(38, 74, 203)),
                Icon = torvelia.Client.ToolbarUi.Resources.ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "campaign"),
                IsEnabled = defaultBinding?.ServiceSettings?.Campaigns?.Enabled == true,
                Command = defaultBinding?.ServiceSettings?.Campaigns?.Enabled == true ? new SingleModeWebAppCommand {Path = "c/_/", Title = MelraRiaResources.Instance[MelraRiaResourceKey.Message.BULK_CAMPAIGN]} : (ICommand) noAction,
                TooltipHeader = MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Bulk_Campaign.headerText],
                TooltipBody = group == UserGroupEnum.pro ? MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Bulk_Campaign.desc_pro] : MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Bulk_Campaign.desc_guest],
            };

            // Opens the help page through the same web-app command type, given any default
            // binding.
            var installAppsItem = new NewMenuItemViewModel
            {
                Text = MelraRiaResources.Instance[MelraRiaResourceKey.View.UNIVERSAL_ACCESS],
                ItemVisibility = Visibility.Visible,
                Colour = new SolidColorBrush(Color.FromRgb(234, 60, 225)),
                Icon = torvelia.Client.ToolbarUi.Resources.ResourceHelper.Load<ImageSource>("/Toolbar.Ui;component/Resources/Icons.xaml", "install-apps"),
                Command = defaultBinding == null ? (ICommand) noAction : new SingleModeWebAppCommand {Path = "a/a/v/help/", Title = MelraRiaResources.Instance[MelraRiaResourceKey.View.UNIVERSAL_ACCESS]},
                TooltipHeader = MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Install_Apps.headerText],
                TooltipBody = MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Install_Apps.desc],
                IsEnabled = defaultBinding != null,
            };

            // One pass per available account builds the sub-menus. With N accounts, the
            // secure-email and share-file entries each get N sub-items, and the other entries get
            // only as many as qualify.
            foreach (var binding in SecureAccountBinding.Available)
            {
                // Accounts without service settings are looked up first. The returned view model
                // is discarded, and the settings checks below read binding.ServiceSettings after
                // this await.
                if (binding.ServiceSettings == null)
                {
                    var _ = await PortalInformationRetriever.RetrieveRegistrationViewModel(binding, false);
                }

                // Same parse fallback as the default group, applied per account, so an account
                // with no group type gets no invite sub-item unless the default value is pro.
                UserGroupEnum.TryParse(binding.UserSettings?.UserGroup.Type ?? "", out UserGroupEnum g);

                newSecureItem.SubItems.Add(CreateSubItem(binding, new NewSecureCommand(binding)));

                if (g == UserGroupEnum.pro)
                {
                    inviteItem.SubItems.Add(CreateSubItem(binding, new InviteUserCommand(binding)));
                }

                shareFileItem.SubItems.Add(CreateSubItem(binding, new ShareSecureFileCommand(binding)));
                if (binding.ServiceSettings?.ESignatures?.Enabled == true)
                {
                    docForApprovalItem.SubItems.Add(CreateSubItem(binding, new SendDocumentForApprovalCommand(binding)));
                }

                if (binding.ServiceSettings?.Campaigns?.Enabled == true)
                {
                    bulkSendItem.SubItems.Add(CreateSubItem(binding, new SingleModeWebAppCommand {Path = "c/_/", Title = MelraRiaResources.Instance[MelraRiaResourceKey.Message.BULK_CAMPAIGN], Binding = binding}));
                }
            }

            // With exactly one account, the sub-menu is dropped and the top-level command built
            // from the default binding stays in place.
            if (newSecureItem.SubItems.Count == 1)
            {
                newSecureItem.SubItems.Clear();
            }

            // The one pro account's command replaces the top-level command and the entry is
            // enabled. Example: the default binding is null, so the entry starts disabled with
            // noAction; one pro account then adds a sub-item; after this block the entry runs that
            // account's invite command. With zero or two or more sub-items, the entry is left
            // unchanged.
            if (inviteItem.SubItems.Count == 1)
            {
                inviteItem.Command = inviteItem.SubItems[0].Command;
                inviteItem.IsEnabled = true;
                inviteItem.SubItems.Clear();
            }

            if (shareFileItem.SubItems.Count == 1)
            {
                shareFileItem.SubItems.Clear();
            }

            // Same collapse as for invite: a single e-signature account's command replaces the
            // top-level one and enables the entry, even if the default binding had e-signatures
            // off.
            if (docForApprovalItem.SubItems.Count == 1)
            {
                docForApprovalItem.Command = docForApprovalItem.SubItems[0].Command;
                docForApprovalItem.IsEnabled = true;
                docForApprovalItem.SubItems.Clear();
            }

            // Same collapse for campaigns: the single sub-item's command carries that account's
            // Binding, unlike the top-level command it replaces.
            if (bulkSendItem.SubItems.Count == 1)
            {
                bulkSendItem.Command = bulkSendItem.SubItems[0].Command;
                bulkSendItem.IsEnabled = true;
                bulkSendItem.SubItems.Clear();
            }

            // The window is created, populated and shown inside the add-in runner's Run, which is
            // awaited. The view-models were all built before this point.
            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                this.menu = new NewMenuWindow();

                // On close, the handler removes itself and clears both fields, so the next run's
                // menu?.Close() finds nothing to close.
                this.menu.Closed += this.closeEventHandler = (sender, args) =>
                                                             {
                                                                 this.menu.Closed -= this.closeEventHandler;
                                                                 this.closeEventHandler = null;
                                                                 this.menu = null;
                                                             };

                // The order of these Add calls is the order of the entries in the menu.
                vm.Items.Add(newSecureItem);
                vm.Items.Add(inviteItem);
                vm.Items.Add(shareFileItem);
                vm.Items.Add(docForApprovalItem);
                vm.Items.Add(auditDocItem);
                vm.Items.Add(bulkSendItem);
                vm.Items.Add(installAppsItem);

                // The view-model is set as DataContext before Show, so the window has its items
                // when it first appears.
                this.menu.DataContext = vm;
                this.menu.Show();
            });
        }

        /// <summary>
        /// Sub-item showing an account's caption and 64-pixel branding icon. Colour, visibility and
        /// enabled state are left at the view-model's defaults.
        /// </summary>
        private NewMenuItemViewModel CreateSubItem(SecureAccountBinding binding, ICommand cmd)
        {
            return new NewMenuItemViewModel
            {
                Text = binding.CaptionWithUser,
                Icon = binding.Branding[PortalBrandingSize.Icon64].Image.ToImageSource(),
                Command = cmd,
            };
        }
    }
}
