/*
 * Checks a message's FYEO password on a background task, then sets the message's FYEO status from
 * the outcome inside a callback passed to the add-in's Runner.
 */
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.PelleMex;

namespace galvadex.Client.COMAddin.OL.Implementation {
	public class ReadingMessageDetailsImpl {

	    private FyeoPasswordValidator validator = new FyeoPasswordValidator();

        public void FyeoPasswordValidate(SecureMessageViewModel slip, string password) {
            Task.Factory.StartNew(() => {
                var guid = slip.PenInfo.ActivationGuid;
                var messageGuid = slip.MessageGuid.ToString();
                var passwordOk = validator.Validate(guid, messageGuid, password);
                AddinModule.CurrentInstance.Runner.Run(() => {
                    // A true result marks the message PasswordValidated; any false result sets it
                    // to PasswordRequired.
                    if (passwordOk) {
                        slip.Options.FYEOStatus = FyeoStatus.PasswordValidated;
                    }
                    else {
                        slip.Options.FYEOStatus = FyeoStatus.PasswordRequired;
                    }
                });
            });
        }
	}
}
