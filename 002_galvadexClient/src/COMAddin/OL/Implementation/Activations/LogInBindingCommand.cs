/*
 * Validates a registration or login form held in a RegistrationViewModel, then either registers a
 * new user or logs an existing one in through the session client found for the
 * SecureAccountBinding. On success the binding is marked registered and activated, stored with its
 * session token through SecureAccountBinding.Add and Save, and the success callback runs. The
 * outcome is published through a TaskCompletionSource exposed by AsTask, so callers can await true
 * or false apart from the command's own task. Numeric service error codes are turned into UI
 * changes: a pending registration shows an HTML page in the active content pane, and an unknown
 * user switches the form into full registration mode.
 */
using System;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using System.Threading.Tasks;
using NLog;
using ServiceStack;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System.Windows.Media;
using AsyncCommand = galvadex.client.OL.OutlookToolbar.Wpf.AsyncCommand;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Panes;

namespace galvadex.Client.COMAddin.OL.Implementation.Activations
{
	public class LogInBindingCommand : AsyncCommand
	{
	    private static Logger logger = LogManager.GetCurrentClassLogger();
		
	    private readonly SecureAccountBinding binding;
		private RegistrationViewModel registrationView;
		private SecureMessageViewModel message;
		private Action sucessAction;
	    /// <summary>
	    /// Created with the command, so one instance reports a single outcome through AsTask; the
	    /// TrySetResult calls ignore any outcome after the first.
	    /// </summary>
	    private TaskCompletionSource<bool> taskSource = new TaskCompletionSource<bool>();

		public LogInBindingCommand(SecureAccountBinding binding, RegistrationViewModel registrationView, SecureMessageViewModel message, Action successAction)
		{
			this.binding = binding;
			this.sucessAction = successAction;
			this.registrationView = registrationView;
			this.message = message;
		}

		/// <summary>
		/// Returns the same task on every call. The validation failures at the top of
		/// OnExecuteAsync return without completing it, so the task stays pending while the user
		/// corrects the form.
		/// </summary>
		public Task<bool> AsTask()
		{
			return taskSource.Task;
		}

		public override async Task OnExecuteAsync(object arg)
		{
			// Both checks apply only in full registration mode; a plain login goes straight to the
			// session lookup.
			if (registrationView.State == RegistrationState.FullRegistration)
			{
				if (registrationView.Password != registrationView.ConfirmPassword)
				{
					registrationView.ErrorMessage = String.Format(
						torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["Registration.ErrorMessageHtmlTemplate"],
						torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["Registration.PasswordMismatch"]);
					// Both password fields are cleared so the user retypes them together.
					registrationView.Password = "";
					registrationView.ConfirmPassword = "";
					logger.Info("Password/Confirm fields don't match. Try again...");
					return;
				}

				// Whitespace-only names count as missing, as do null or empty ones.
				if (String.IsNullOrWhiteSpace(registrationView.FirstName) || String.IsNullOrWhiteSpace(registrationView.LastName))
				{
					registrationView.ErrorMessage = String.Format(torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["Registration.ErrorMessageHtmlTemplate"], torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["Registration.NameMissing"]);
					logger.Info("Missing last/first name for registration. Try again...");
					return;
				}
			}

			// These calls sit outside the try, so a ZendaVoServicesException raised here is not
			// handled by the catch below.
			var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
			var client = await session.GetClient();

			try
			{
				if (registrationView.State == RegistrationState.FullRegistration)
				{
					ZendaVoClientResult<RegisterUserResponse> response;

					try
					{
						// The form fields are posted as a RegisterUser request with no
						// cancellation token.
						response = await client.ExecuteTaskAsync(new RegisterUser
						                                         {
						                                         	EmailAddress = registrationView.EmailAddress,
						                                         	FirstName = registrationView.FirstName,
						                                         	LastName = registrationView.LastName,
						                                         	Password = registrationView.Password
						                                         }, RestSharp.Method.POST, System.Threading.CancellationToken.None);
					}
					catch (ZendaVoServicesException ex)
					{
						var selretecPane = MessageContentPaneForm.ActiveContentPane();

						// Unique error code for registration pending. 804 - MELRARIA_E2_REGISTRATION_PENDING
						int pendingCode;
						// ErrorCode is a string, and a null Response yields null, which fails the
						// parse. Example: an ErrorCode of "804" parses to 804 and pushes the
						// pending page onto the active pane.
						if (Int32.TryParse(ex.Response?.ErrorCode, out pendingCode) && pendingCode == 804)
						{
							var viewModel = new torvelia.Client.ToolbarUi.ViewModels.SimpleHtmlPageViewModel();
							viewModel.Html = String.Format(torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["Registration.RegistrationPending"], registrationView.PortalName, registrationView.EmailAddress);

							var page = new torvelia.Client.ToolbarUi.Views.ContentViews.Pages.SimpleHtmlMessagePage();
							page.DataContext = viewModel;
							selretecPane.Push(page);
							taskSource.TrySetResult(false);
						}
						logger.Error("Account is already pending.");
						taskSource.TrySetResult(false);
						// Rethrowing hands the exception to the outer catch, which parses the
						// error code again.
						throw;
					}
					
					// Registration counts as successful only when the response carries a session
					// token; otherwise the task completes with false and the binding is left
					// unchanged.
					if (response?.Response?.SessionToken != null)
					{
						binding.IsRegistered = true;
						binding.IsActivated = true;
						binding.IsBlocked = false;
						binding.SessionToken = response.Response.SessionToken;
						SecureAccountBinding.Add(binding);
						SecureAccountBinding.Save();
						sucessAction();
						taskSource.SetResult(true);
					}
					else
					{
						taskSource.TrySetResult(false);
					}
				}
				else
				{
					var success = await client.Login(registrationView.EmailAddress, registrationView.Password, System.Threading.CancellationToken.None);
					
					if (success)
					{
						if (client.SessionToken != null)
						{
							await client.GetAuthToken(System.Threading.CancellationToken.None);
							taskSource.SetResult(true);
						}
						// The binding update and save run through Runner.Run. The session token is
						// read again inside, so a null token still records the binding as
						// activated and registered but completes the task with false.
						await AddinModule.CurrentInstance.Runner.Run(()=> {
							binding.SessionToken = client.SessionToken; // will be null if the login fails
							binding.IsActivated = true;
							binding.IsRegistered = true;
							SecureAccountBinding.Add(binding); // Add or update the account
							SecureAccountBinding.Save();
							if (client.SessionToken != null)
							{
								taskSource.TrySetResult(true);
								sucessAction();
							}
							else
							{
								taskSource.TrySetResult(false);
							}
						});
					}
					else
					{
						// A false result from Login, with no exception, shows the generic failure
						// message.
						registrationView.ErrorMessage = String.Format(torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["Registration.ErrorMessageHtmlTemplate"], torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["Registration.Failed"]);
						taskSource.TrySetResult(false);
					}
				}
			}
			catch (ZendaVoServicesException ex)
			{
				// A missing or non-numeric error code completes the task with false and rethrows;
				// numeric codes are dispatched by the switch.
				var apiError = ex.Response?.ErrorCode;
				int errorId = 0;
				if (!Int32.TryParse(apiError, out errorId))
				{
					taskSource.TrySetResult(false);
					throw;
				}
				switch (errorId)
				{
					case 920: // MELRARIA_E2_USER_DOESNT_EXIST
						logger.Info("User tried to log in but they are not even registered. Switching to registration view.");
						registrationView.Password = String.Empty;
						registrationView.ConfirmPassword = String.Empty;
						// Clearing the passwords and switching state means the next execution
						// takes the registration branch and its validation.
						registrationView.State = RegistrationState.FullRegistration;
						message.Subject = torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["Registration.Register"];
						message.ErrorMessage = torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["Registration.RegistrationInfoMessage"];
										
						message.ShowRetryButton = false;
						message.ShowLogInButton = false;

						message.IsColourMode = true;
						message.BackgroundColor = new SolidColorBrush(Color.FromRgb(255, 134, 0));
						message.SetError();
						
						// Switch to registration
						this.sucessAction = () => AddinModule.CurrentInstance.Runner.Run(()=>{
						          	MessageContentPaneForm content = null;
						          	using(var cc = new CComContainer())
						          	{
						          		var activeWindow = cc.Add(AddinModule.CurrentInstance.outlookApp.ActiveWindow());
						          		content = AddinModule.CurrentInstance.GetContentPane(activeWindow);
						          	}
						          	MessageRetriever.RetrieveAll(binding.PortalUser, binding.PortalGuid.ToString("D"));
						          	var viewModel = new torvelia.Client.ToolbarUi.ViewModels.SimpleHtmlPageViewModel();
						          	viewModel.Html = String.Format(torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["Registration.RegistrationPending"], registrationView.PortalName, registrationView.EmailAddress);
						          	var page = new torvelia.Client.ToolbarUi.Views.ContentViews.Pages.SimpleHtmlMessagePage();
						          	page.DataContext = viewModel;
						          	content.Push(page);
						          });
						break;
					// Any other numeric code is logged with the exception and completes the task
					// with false without rethrowing.
					default:
						logger.Error(ex, "Unexpected API error");
						taskSource.TrySetResult(false);
						break;
				}
			}
		}
	}
}
