/*
 * Downloads a set of secure-message attachments as one zip file chosen through a save dialog.
 * ExecuteAsync asks the user for a path on the UI thread, has the server build a zip from the
 * attachment GUIDs, polls its status every half second until it reports 100 percent, then streams
 * it into the file. Attachment progress flags are updated through the UI-thread runner before,
 * during and after the stream, and are reset if any step throws.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using NLog;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public class DownloadAllCommand : galvadex.client.OL.OutlookToolbar.Wpf.AsyncCommand
    {
        private SecureMessageViewModel message;
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Called afresh at each step, so every pass works on whatever attachments the caller
        /// supplies at that moment.
        /// </summary>
        private Func<IEnumerable<MailAttachment>> attachmentGetter;

        public string Name { get; set; }

        public DownloadAllCommand(SecureMessageViewModel message, string name, Func<IEnumerable<MailAttachment>> attachmentGetter)
        {
            this.Name = name;
            this.message = message;
            this.attachmentGetter = attachmentGetter;
        }

        private string GetFileNameBeforeDownload()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = $"Secure_Files_{DateTime.Now:MM-dd-yy}.zip";
            dialog.Filter = "Zip Files (.zip)|*.zip";
            dialog.Title = "Where would you like to save " + dialog.FileName;
            var res = dialog.ShowDialog();
            // ShowDialog returns a nullable bool; both false and null count as cancel and yield
            // null.
            if (res != true)
            {
                logger.Info($"{Name}: User cancelled.");
                return null;
            }
            return dialog.FileName;
        }

        private void AddDownloadingFlagUi()
        {
            foreach (var att in attachmentGetter())
            {
                att.IsDownloading = true;
                att.BytesDownloaded = 0;
            }
        }
        private void SimulateDownload()
        {
            foreach (var att in attachmentGetter())
            {
                att.IsDownloading = true;
                att.BytesDownloaded = att.Size;
                att.IsDownloaded = true;
            }
        }
        private void DownloadComplete()
        {
            foreach (var att in attachmentGetter())
            {
                att.IsDownloading = false;
                att.BytesDownloaded = 0;
            }
        }

        private void ResetDownloadAttachments()
        {
            foreach (var att in attachmentGetter())
            {
                att.IsDownloading = false;
                att.BytesDownloaded = 0;
            }
        }

        public override async Task ExecuteAsync(object parameter)
        {
            logger.Info($"{Name} clicked.");
            // The dialog must run on the UI thread; a null path ends the command before any server
            // call.
            var path = await AddinModule.CurrentInstance.Runner.RunInUIThread(GetFileNameBeforeDownload);
            if (path == null)
            {
                return;
            }
            logger.Info($"{Name}: Downloading to {path}.");
            var binding = message.Binding;
            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
            try
            {
                var client = await session.GetClient(true, false);

                AccountAuthentication.SetupAutoAuthenticationUi(message, client, message.Token);

                // The server builds a single zip from the GUIDs of the attachments the getter
                // returns now.
                var resp = await client.ExecuteTaskAsync(new ZendaVo.Messaging.API.ServiceModel.Services.CreateAttachmentZip
                {
                    AttachmentGuids = attachmentGetter().Select(a => a.AttachmentGuid).ToList()
                }, message.Token);
                Guid? guid = resp.Response?.ZipFileGuid;
                logger.Info($"{Name}: Created zip file, guid: {guid:D}");
                // A missing Response also lands here, and the command returns without changing any
                // attachment state.
                if (guid == null)
                {
                    logger.Error("ZipFileGuid was null...");
                    return;
                }
                // The linked token cancels when either the message token fires or 30 seconds pass,
                // so polling gives up then.
                var conservative = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                var token = CancellationTokenSource.CreateLinkedTokenSource(message.Token, conservative).Token;
                while (true)
                {
                    // Checked before each poll; a cancel throws OperationCanceledException, which
                    // the catch below turns into an attachment reset.
                    token.ThrowIfCancellationRequested();
                    await Task.Delay(TimeSpan.FromSeconds(.5));
                    var people = await client.ExecuteTaskAsync(new ZendaVo.Messaging.API.ServiceModel.Services.CheckAttachmentZipStatus
                    {
                        ZipFileGuid = guid.Value
                    }, message.Token);
                    logger.Info($"{Name}: Status is {people?.Response?.Status}, progress: {people?.Response?.PercentComplete}.");
                    // Only a reported 100 exits the loop; any other value, or a null response,
                    // keeps polling until the token cancels.
                    if (people?.Response?.PercentComplete == 100) break;
                }

                double prog = 0;

                // Progress display not tied to real byte counts: each call sets every attachment
                // to Size times prog, then steps prog by 0.1, returning to 0 once it exceeds 1;
                // for Size 1000 the shown values run 0, 100, 200 and so on before wrapping.
                void progFn()
                {
                    foreach (var att in attachmentGetter())
                    {
                        att.BytesDownloaded = (long)(att.Size * prog);
                    }
                    prog += 0.1;
                    if (prog > 1)
                    {
                        prog = 0;
                    }
                }

                // FileMode.Create replaces an existing file at path; EventStream wraps it so every
                // write raises BytesWritten.
                using (var fs = new FileStream(path, FileMode.Create))
                using (var sp = new EventStream(fs))
                {
                    sp.BytesWritten += (sender, args) =>
                    {
                        logger.Debug($"{Name}: Wrote {args.BytesWritten.FormatBytes()} to {path}.");
                        // Not awaited, so the write callback carries on without waiting for the UI
                        // update.
                        AddinModule.CurrentInstance.Runner.RunInUIThread(progFn);
                    };
                    await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                    {
                        foreach (var att in attachmentGetter())
                        {
                            att.IsDownloading = true;
                            att.BytesDownloaded = 0;
                        }
                    });
                    logger.Info($"{Name}: Calling DownloadAttachmentZip( guid:{guid}), path:{path}.");
                    // The zip body is written through sp, so progress events fire while this call
                    // runs.
                    await client.ExecuteTaskStream<ZendaVo.Messaging.API.ServiceModel.Services.DownloadAttachmentZipResponse>(
                        new ZendaVo.Messaging.API.ServiceModel.Services.DownloadAttachmentZip()
                        {
                            ZipFileGuid = guid.Value
                        },
                        sp,
                        message.Token
                    );
                    // After the stream finishes, every attachment is shown fully downloaded and
                    // marked IsDownloaded.
                    await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                    {
                        foreach (var att in attachmentGetter())
                        {
                            att.IsDownloading = true;
                            att.BytesDownloaded = att.Size;
                            att.IsDownloaded = true;
                        }
                    });
                    // Holds the full-progress state on screen for two seconds before the flags are
                    // cleared; IsDownloaded stays true.
                    await Task.Delay(TimeSpan.FromSeconds(2));
                    await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                    {
                        foreach (var att in attachmentGetter())
                        {
                            att.IsDownloading = false;
                            att.BytesDownloaded = 0;
                        }
                    });
                }
            }
            catch (Exception e)
            {
                // Any failure, including the 30-second poll timeout or message cancellation, ends
                // here; a file already created at path is not removed.
                logger.Error(e, "DownloadAll failed. Resetting attachments.");
                await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                {
                    foreach (var att in attachmentGetter())
                    {
                        att.IsDownloading = false;
                        att.BytesDownloaded = 0;
                    }
                });
            }
        }
    }
}
