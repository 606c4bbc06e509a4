/*
 * Carries the display values of a sent message's tracking-number window for binding, each property
 * stored through the base class's Get and Set. It builds nothing itself: the QR image and both
 * commands come from whoever creates the model, and stay null until they are set.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace torvelia.Client.ToolbarUi.ViewModels
{
    /// <summary>
    /// The tracking-number window of a sent message: portal, date, number, status and its QR code.
    /// </summary>
    public class MessageTrackingNumberViewModel : ViewModelBase
    {
        public string PortalName { get { return Get<string>(); } set { Set(value); } }

        public DateTime Date { get { return Get(default(DateTime)); } set { Set(value); } }

        public Guid TrackingNumber { get { return Get(default(Guid)); } set { Set(value); } }

        public string Status { get { return Get<string>(); } set { Set(value); } }

        public ImageSource QrCodeImageSource { get { return Get<ImageSource>(); } set { Set(value); } }

        public ICommand CopyToClipboardCommand { get { return Get<ICommand>(); } set { Set(value); } }

        public ICommand CancelCommand { get { return Get<ICommand>(); } set { Set(value); } }
    }
}
