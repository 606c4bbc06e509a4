/*
 * Checks documents by looking them up as sent attachments, matched by content hash. Items come
 * from a dropped file path, files picked in a dialog, or a typed hash. Local files are hashed with
 * SHA-256. A client is opened for each account, and SearchAttachments is queried for each item
 * with each candidate algorithm until a match is found. Finally, through the runner, each item is
 * marked valid or not and given its commands. The view model's visibility flags move from form to
 * progress to report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.ESignature;
using MelraRia.ClientLib.Extensions;

namespace galvadex.Client.COMAddin.OL.Implementation.Audit
{
    public class OpenAndAuditDocCommand : AsyncCommand
    {
        private AuditDocumentViewModel vm;
        /// <summary>
        /// When null, every activated account is searched.
        /// </summary>
        private SecureAccountBinding binding;
        /// <summary>
        /// In advanced mode the typed vm.HashCode is searched instead of hashing files.
        /// </summary>
        private bool isAdvancedMode;
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public OpenAndAuditDocCommand(AuditDocumentViewModel vm, SecureAccountBinding binding = null, bool isAdvancedMode = false)
        {
            this.vm = vm;
            this.binding = binding;
            this.isAdvancedMode = isAdvancedMode;
        }

        public override async Task OnExecuteAsync(object arg)
        {
            // Cleared first so that results from a previous run are not mixed in.
            vm.Items.Clear();
            if (!isAdvancedMode)
            {
                // A string argument is taken as the path of one dropped file. Any other argument
                // opens the file picker.
                if (arg is string dragFile)
                {
                    await AddinModule.CurrentInstance.Runner.RunInUIThreadAsync(() =>
                    {
                        vm.Items.Add(new AuditDocumentItemViewModel { LocalPath = dragFile });
                        vm.FormVisibility = System.Windows.Visibility.Collapsed;
                        vm.ProgressVisibility = System.Windows.Visibility.Visible;
                        vm.ReportVisibility = System.Windows.Visibility.Collapsed;
                        vm.AdvancedFormVisibility = System.Windows.Visibility.Collapsed;
                    });
                }
                else
                {
                    await AddinModule.CurrentInstance.Runner.RunInUIThreadAsync(() =>
                    {
                        OpenFileDialog openDialog = new OpenFileDialog();
                        openDialog.Multiselect = true;
                        openDialog.CheckFileExists = true;
                        openDialog.CheckPathExists = true;

                        // When the picker is dismissed, Items stays empty and the flags are
                        // unchanged, but the method still opens sessions and finally switches to
                        // the report view.
                        if (!openDialog.ShowDialog(AddinModule.CurrentInstance.NativeWindowHandle))
                        {
                            return;
                        }

                        foreach (var path in openDialog.FileNames)
                        {
                            vm.Items.Add(new AuditDocumentItemViewModel { LocalPath = path });
                        }
                        vm.FormVisibility = System.Windows.Visibility.Collapsed;
                        vm.ProgressVisibility = System.Windows.Visibility.Visible;
                        vm.ReportVisibility = System.Windows.Visibility.Collapsed;
                        vm.AdvancedFormVisibility = System.Windows.Visibility.Collapsed;
                    });
                }

                // Hashing runs outside the UI thread callback; a file that cannot be opened is
                // logged and left without a hash, so it is reported as invalid.
                foreach (var item in vm.Items)
                {
                    var path = item.LocalPath;
                    try
                    {
                        using (SHA256Managed sha256 = new SHA256Managed())
                        {
                            using (Stream fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                            using (Stream cryptoStream = new CryptoStream(fileStream, sha256, CryptoStreamMode.Read))
                            {
                                // Reading through the CryptoStream feeds every byte to the hash.
                                // sha256.Hash is only final once the stream reaches its end.
                                while (cryptoStream.ReadByte() != -1)
                                {
                                    // just go through the whole thing, we didnt' write earlier
                                }

                                // For example, bytes AB 01 become "AB-01" and then "ab01". A
                                // 32-byte digest gives 64 lowercase hex characters.
                                item.HashCode = BitConverter.ToString(sha256.Hash).ToLower().Replace("-", "");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        logger.Error(e);
                    }
                }
            }
            else
            {
                // A single item with no local path, carrying the hash exactly as typed.
                vm.Items.Add(new AuditDocumentItemViewModel() { HashCode = vm.HashCode });
            }

            var bindings = new List<SecureAccountBinding>();

            if (binding != null)
            {
                bindings.Add(binding);
            } else
            {
                bindings.AddRange(SecureAccountBinding.Activated);
            }

            // The first ToArray creates every session before any GetClient call. The clients keep
            // the order of the bindings, and if any GetClient fails, WhenAll faults and the
            // command throws.
            var clients = await Task.WhenAll(bindings
                                                .Select((b) => { return AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(() => b); })
                                                .ToArray()
                                                .Select((s) => { return s.GetClient(true, false); })
                                                .ToArray());

            foreach (var c in clients)
            {
                // Every client is set up to authenticate automatically before any search is sent.
                AccountAuthentication.SetupAutoAuthenticationOnly(c, CancellationToken.None);
            }

            List<string> algos = new List<string>();

            if (isAdvancedMode)
            {
                // For example, 64 hex characters give 32 bytes, so both 256-bit algorithms are
                // tried. 128 characters give 64 bytes and select the 512-bit pair.
                byte[] hashCodeBytes = vm.HashCode.HexToBytes().ToArray();

                if (hashCodeBytes.Length == 32)
                {
                    algos.Add("SHA2_256");
                    algos.Add("SHA3_256");
                }
                else if (hashCodeBytes.Length == 64)
                {
                    algos.Add("SHA2_512");
                    algos.Add("SHA3_512");
                }
                else
                {
                    logger.Info("Not long enough.");
                    // Any other length ends the command without building a report or changing any
                    // visibility.
                    return;
                }
            } else
            {
                // Files are only searched as SHA2_256, which matches the SHA-256 digest computed
                // above.
                algos.Add("SHA2_256");
            }

            foreach (var item in vm.Items)
            {
                // Files that could not be hashed are skipped. Their Attachment stays null, so they
                // are reported invalid.
                if (item.HashCode == null)
                {
                    continue;
                }

                bool found = false;

                foreach (var c in clients)
                {
                    foreach (var algo in algos)
                    {
                        try
                        {
                            // Requests the first page of 25 results, most recently sent first, so
                            // the first result is the latest send.
                            var response = await c.ExecuteTaskAsync(new ZendaVo.Messaging.API.ServiceModel.Services.SearchAttachments()
                            {
                                Page = 1,
                                PageSize = 25,
                                Filter = new ZendaVo.Messaging.API.ServiceModel.Entities.SearchAttachmentFilter()
                                {
                                    HashAlgorithm = algo,
                                    HashValue = item.HashCode
                                },
                                Sort = new ZendaVo.Messaging.API.ServiceModel.Entities.SearchAttachmentSort()
                                {
                                    Type = "sentOn",
                                    Direction = "desc"
                                }
                            }, CancellationToken.None, null);

                            if (response.Response.Results.Any())
                            {
                                var result = response.Response.Results.First();

                                item.Attachment = result;
                                item.Binding = c.Account;

                                found = true;
                                // Leaves the algorithm loop. The check below then leaves the
                                // client loop, so the first client and algorithm in order that
                                // match win.
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            // A failed query is logged and the next algorithm or client is tried,
                            // so an error looks the same as no match.
                            logger.Error(e);
                        }
                    }

                    if (found)
                    {
                        // found it, break 2
                        break;
                    }
                }
            }

            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                foreach (var item in vm.Items)
                {
                    // Validity depends only on whether some search found an attachment.
                    item.IsValid = (item.Attachment != null);
                    // Returns the dialog to its starting form and clears any typed hash so another
                    // document can be checked.
                    item.AuditAnotherDocumentCommand = new SimpleCommand(() =>
                    {
                        vm.FormVisibility = System.Windows.Visibility.Visible;
                        vm.AdvancedFormVisibility = System.Windows.Visibility.Collapsed;
                        vm.ProgressVisibility = System.Windows.Visibility.Collapsed;
                        vm.ReportVisibility = System.Windows.Visibility.Collapsed;
                        vm.HashCode = "";
                    });
                    if (item.IsValid)
                    {
                        // A preview is only offered for matches. ServiceUrl is null if the account
                        // has no service settings, and FullPath is null for typed hashes.
                        item.ViewDocumentCommand = new ShowPreviewCommand((SecureAccountBinding)item.Binding, new ESignatureAttachmentViewModel()
                        {
                            ServiceUrl = item.Binding?.ServiceSettings?.WebAppLink,
                            AttachmentGuid = item.Attachment.Guid,
                            FullPath = item.LocalPath,
                            IsSigned = false
                        });
                    }
                }

                // Shown even when no item was searched, for example after the picker was
                // dismissed.
                vm.FormVisibility = System.Windows.Visibility.Collapsed;
                vm.AdvancedFormVisibility = System.Windows.Visibility.Collapsed;
                vm.ProgressVisibility = System.Windows.Visibility.Collapsed;
                vm.ReportVisibility = System.Windows.Visibility.Visible;
            });
        }
    }
}
