using System;
using Microsoft.Office.Interop.Outlook;
using System.Threading.Tasks;
using NLog;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;

namespace galvadex.Client.COMAddin.OL.Implementation.Activations
{
	/// <summary>
	/// A command for logging a user into S/MIMEv2 E2
	/// </summary>
	public class LogInCommand : galvadex.client.OL.OutlookToolbar.Wpf.AsyncCommand
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();
		private torvelia.Client.ToolbarUi.SecureMessageViewModel message;

		/// <summary>
		/// Creates a LogInCommand
		/// </summary>
		/// <param name="message">A SecureMessageViewModel to be used for login</param>
		public LogInCommand(torvelia.Client.ToolbarUi.SecureMessageViewModel message)
		{
			// Prevents the command from starting again while an execution is still in progress.
			this.LockWhenExecuting = true;
			this.message = message;
		}
		
		/// <summary>
		/// Setting this to True will cause this to bypass logging in manually
		/// </summary>
		public bool RefreshSsoOnly { get; set; }
		
		public override async Task OnExecuteAsync(object arg)
		{
			using(var cc = new CComContainer())
			{
				// Timers are cancelled before the lookup so they do not fire while the login runs.
				message.CancelTimers();
				
				var mail = message.GetMailItem(cc);
				var selretecItem = COlState.GetSELRETECItem(mail);
				// Mail that is not a secure message is ignored, and in that case nothing happens.
				if(selretecItem != null)
				{
					var binding = Accounts.SecureAccountBinding.FromMailItem(mail, Guid.Parse(selretecItem.e2K.penGuid));
					if(RefreshSsoOnly)
					{
						// Getting the client is what refreshes the session. The client itself is
						// not used afterwards, and the token logged below is read back from the
						// binding.
						var client = await AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding).GetClient();
						logger.Info($"Refreshed SSO account. Session Token is now {binding.SessionToken}.");
						// Retrieval uses the portal user and portal id taken from the message's
						// X-Headers, not from the binding.
						await Messages.MessageRetriever.RetrieveAll(message.XHeaders["X-Secure-Message-PortalUser"], message.XHeaders["X-Secure-Message-PortalId"]);
					}
					else if(await Accounts.AccountAuthentication.AuthenticateUser(message, binding, message.Token))
					{
						// The user has logged in manually on the login page; the messages are
						// retrieved again as after the refresh above.
						await Messages.MessageRetriever.RetrieveAll(message.XHeaders["X-Secure-Message-PortalUser"], message.XHeaders["X-Secure-Message-PortalId"]);
					}
				}
			}
		}
		
		static void SetEntryId(CE2mItem selretecItem, CActivation activation)
		{
			if(!String.IsNullOrEmpty(selretecItem.CurrentUserId))
			{
				// EntryId is set only when the current user is the recipient or the sender of the
				// item, and activations are saved immediately after.
				if(selretecItem.CurrentUserId == selretecItem.ReceivedById || selretecItem.CurrentUserId == selretecItem.SenderId)
				{
					activation.EntryId = selretecItem.CurrentUserId;
					logger.Info($"Set activation EntryId to {selretecItem.CurrentUserId}");
					CConfig.SaveActivations();
				}
			}
		}
	}
}
