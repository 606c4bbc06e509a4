using galvadex.Client.COMAddin.OL.ViewModels;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.Pages;
using torvelia.Client.ToolbarUi.Resources;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace galvadex.Client.COMAddin.OL.Views
{
  /// <summary>
  /// A replacement wrapper for the true AuthenticationPage.
  /// </summary>
  public partial class AuthenticationWithProgressPage : System.Windows.Controls.UserControl
  {

    private string url;

    public AuthenticationWithProgressPage(string url="http://www.google.com")
    {
      this.url = url;
      InitializeComponent();
    }

    private System.Windows.FrameworkElement progressPage;
    private ProgressViewModel progressVm;
    private AuthenticationPage authPage;


    /// <summary>
    /// Only the first call creates and pushes the progress page. Later calls add another message to
    /// the same view model.
    /// </summary>
    private void ShowProgressMsg(string msg)
    {
      if (progressPage == null)
      {
        // Create ProgressPage.
        progressPage = new torvelia.Client.ToolbarUi.Dialogs.Pages.ProgressPage();

        // Create the ProgressVM
        progressVm = new ProgressViewModel();
        // The progress screen shows no cancel button. The authentication page is created with
        // CancellationToken.None, so nothing here could cancel it.
        progressVm.CancelVisibility = System.Windows.Visibility.Collapsed;

        // Connect PP to the PVM
        progressPage.DataContext = progressVm;

        // Show ProgressPage.
        containerPane.Push(this.progressPage, preserve: true);
      }

      // Add and show the message
      progressVm.AddProgressMessage(MelraRiaResources.Instance[MelraRiaResourceKey.ViewLogin.AUTHENTICATING]);
    }

    /// <summary>
    /// Each Loaded event creates and pushes a new AuthenticationPage, so loading this control again
    /// gives it another one.
    /// </summary>
    private void AuthenticationWithProgressPage_OnLoaded(object sender, RoutedEventArgs e)
    {
      // Create AuthenticationPage.
      authPage = new AuthenticationPage(CancellationToken.None);

      // Prepare to load requested page URL when the new AuthenticationPage appears
      authPage.Loaded += delegate (object o, System.Windows.RoutedEventArgs args)
      {
        // Navigation waits for the page's own Loaded event, so the URL is requested only once the
        // page is in place.
        authPage.Navigate(this.url);
      };

      // Prepare to remove the ProgressPage after the new AuthenticationPage appears.
      authPage.PageLoaded += delegate (object o, EventArgs args)
      {
        // PageLoaded is hooked before the push below, so the progress page comes off only once web
        // content has loaded. Pop takes the field by reference.
        containerPane.Pop(ref progressPage);
      };

      // Show AuthenticationPage.
      containerPane.Push(this.authPage);
      
    }
  }








  /// <summary>
  /// ViewModel is fixed when the args are created. IsCancelled stays writable so a failed or
  /// cancelled login can be flagged afterwards.
  /// </summary>
  public class LogInCompleteEventArgs : EventArgs
  {


    /// <summary>
    /// accompanies the LogInCompleteEvent, giving a reference to the ViewModel 
    /// (so the receiving function can mine the data for what it needs to know; 
    ///  including if the login is cancelled or didn't work, set IsCancelled=true)
    /// </summary>
    public LogInCompleteEventArgs(AuthUiViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public AuthUiViewModel ViewModel { get; private set; }

        public bool IsCancelled { get; set; }



    }

    }
