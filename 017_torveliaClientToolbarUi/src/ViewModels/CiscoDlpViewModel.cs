namespace torvelia.Client.ToolbarUi.ViewModels {
    /// <summary>
    /// Holds the results of the sender, spam and malware checks of a DLP gateway for display.
    /// </summary>
    public class CiscoDlpViewModel : MsForefrontViewModel {
    }
}
