/*
 * Shows a modal window with a secure message's tracking details: service name, creation date,
 * tracking number, status and a QR code. The view model is filled synchronously. A background task
 * then downloads the QR image through the message's client and sets it via the window's
 * dispatcher. The dialog therefore opens without waiting, and the image appears when the download
 * finishes.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.ZendaVoRestClient;
using NLog;
using RestSharp;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public class ShowMessageTrackingNumberDetailsCommand : galvadex.client.OL.OutlookToolbar.Wpf.BasicCommand
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private SecureMessageViewModel message;
        public ShowMessageTrackingNumberDetailsCommand(SecureMessageViewModel message)
        {
            this.message = message;
        }

        public override void OnExecute(object parameter)
        {
            var window = new TrackingNumberWindow();
            var vm = new MessageTrackingNumberViewModel();
            // Failures while filling fields are logged, and the window still opens with whatever
            // was set.
            try
            {
                vm.PortalName = message.Binding?.ServiceSettings?.ServiceName;
                // Missing tracking info or creation date falls back to today's date.
                vm.Date = message?.TrackingInfo?.DateCreated ?? DateTime.Today;
                vm.TrackingNumber = message.MessageGuid;
                vm.Status = message.TrackingInfo?.Status;
                // "N" copies the guid as 32 hex digits without hyphens.
                vm.CopyToClipboardCommand = new ActionCommand(() => Clipboard.SetText(message.MessageGuid.ToString("N")));
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            // The task is not awaited. A failed download only reaches the log, and the window
            // shows no QR code.
            Task.Run(async () =>
            {
                try
                {
                    var client = await message.GetClient();
                    byte[] imgBytes = await client.ExecuteTaskAsyncRaw(
                        new DownloadMessageQrCode
                        {
                            MessageGuid = message.MessageGuid
                        }, Method.GET, message.Token);
                    // The image source is built through the window's dispatcher, because WPF
                    // objects bound to the window belong to its thread.
                    await window.Dispatcher.InvokeAsync(() =>
                    {
                        var src = imgBytes.ToImage().ToImageSource();
                        vm.QrCodeImageSource = src;
                    });
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                }
            });
            window.DataContext = vm;
            vm.CancelCommand = window.CreateCloseCommand(false);
            window.SetOwnerToActiveOutlookWindow();
            // ShowDialog blocks until the window closes, for example through the CancelCommand set
            // above.
            window.ShowDialog();
        }

    }
}
