using galvadex.Client.COMAddin.OL.Views;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using torvelia.Client.ToolbarUi;
using System;
using System.Windows.Input;

namespace galvadex.Client.COMAddin.OL.ViewModels
{
  /// <summary>
  /// Provides a view model for the AboutDlg.
  /// </summary>
  public class AboutViewModel : torvelia.Client.ToolbarUi.ViewModelBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AboutViewModel"/> class.
    /// </summary>
    public AboutViewModel()
        {
            // Placeholder text for the designer only. At run time both properties read null until
            // something assigns them.
            if (IsInDesignModeStatic)
            {
                Copyright = "Copyright 2017. All Rights Reserved USPTO Patents: #7,783,711; #7,787,205; #7,730,142; #7,787,204; #7,822,820";
                // The value carries a <b> tag, so the view gets markup rather than plain text.
                Version = "<b>PelleMex Outlook® add-in</b>  (Version: 5.0)";
            }
        }

        /// <summary>
        /// The <value>Version</value> property value, displayed in the UI.
        /// </summary>
        public string Version
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// String containing copyright info.
        /// </summary>
        public string Copyright
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Command to close dialog and clean up.
        /// </summary>
        public ICommand CloseCommand { get; set; }
    }
}
