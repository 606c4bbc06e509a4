/*
 * Holds an HTML page for display; in the designer it is filled with a sample page, while at
 * runtime the owner must set Html.
 */
namespace torvelia.Client.ToolbarUi.ViewModels {
    public class SimpleHtmlPageViewModel : ViewModelBase {

        public SimpleHtmlPageViewModel() {
            if(IsInDesignModeStatic) {
                Html = string.Format(
                  @"<html><body><h2>Activation completed</h2>
					<br />
<p>
				You successfully activated with <b>{0}</b> using the email address <b>{1}</b>.</p></body></html>", "Demo Secure Portal", "test@test.com");
            }
        }
        public string Html {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
