/*
 * Opens the expiry dialog for a secure message and stores the chosen date, or explains why the
 * options are locked. The base toggle command gets a getter and setter bound to IsExpirySet and
 * the MessageExpiry feature, so the inherited ShowDialog uses the expiry texts. The base toggle
 * logic is not called; this class replaces execution entirely.
 */
using torvelia.Client.ToolbarUi.Dialogs;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using System;

namespace torvelia.Client.ToolbarUi.Commands
{
    public class OpenExpiryFormCommand : ToggleMailOptionCommand
    {
        private SecureMessageViewModel message;

        public OpenExpiryFormCommand(SecureMessageViewModel message) : base(
                   propertyGetter: () => message.Options.IsExpirySet,
                   propertySetter: v => message.Options.IsExpirySet = v,
                   message: message,
                   featureType: ToggleMailOptionFeatureType.MessageExpiry
           )
        {
            this.message = message;
        }

        public override void OnExecute(object parameter)
        {
            // When options are locked, this only shows the explanation for the current expiry
            // state and changes nothing.
            if (!message.CanUserModifyOptions)
            {
                ShowDialog(message.Options.IsExpirySet, message.Options.IsGuest);
                return;
            }

            var dateForm = new ExpiryDateForm();
            // The default is thirty days ahead at 17:00, whatever the current time: run at 09:30
            // on day D, it gives day D+30 at 17:00.
            DateTime expiryDate = DateTime.Now.AddDays(30).Date.AddHours(17);
            if (message.Options.ExpiryDate != null)
            {
                expiryDate = (DateTime)message.Options.ExpiryDate;
            }
            var viewModel = new ExpiryDateViewModel(expiryDate);
            viewModel.SetCaption = MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.SET_EXPIRY];
            viewModel.RemoveCaption = MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.REMOVE_EXPIRY];
            var closeCmd = new CloseCommand(true);
            closeCmd.CloseRequested += CreateCloseHandler(dateForm);
            viewModel.CloseCmd = closeCmd;
            dateForm.DataContext = viewModel;
            var shown = dateForm.ShowDialog();
            // Only a true dialog result saves the date. A false or null result, as when the dialog
            // is closed without choosing, also clears any expiry already set.
            if (shown.HasValue && shown.Value)
            {
                message.Options.ExpiryDate = viewModel.GetDateAndTime();
                message.Options.IsExpirySet = true;
            }
            else
            {
                message.Options.ExpiryDate = null;
                message.Options.IsExpirySet = false;
            }
        }
    }
}
