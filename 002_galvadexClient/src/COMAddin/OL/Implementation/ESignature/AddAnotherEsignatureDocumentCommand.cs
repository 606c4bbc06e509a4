/*
 * Adds files to a secure message as e-signature documents, picked from an open-file dialog or
 * passed in as the command argument. BeforeExecuteFunc first checks that the sender is not a
 * guest, then takes the message's send lock. OnExecuteAsync releases that lock in its finally
 * block. Between those points it makes the message secure, resolves the account binding, filters
 * the files and calls AddAttachments. AddAttachments shows the new documents on the message, sets
 * their deadline and uploads them, and takes them off the message again if the upload throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.ZendaVoRestClient;
using galvadex.Client.COMAddin.OL.Implementation.Sending;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using Microsoft.Win32;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Utilities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ServiceStack;
using ServiceStack.Text;
using torvelia.Client.ToolbarUi.Resources;

namespace galvadex.Client.COMAddin.OL.Implementation.ESignature
{
	public class AddAnotherEsignatureDocumentCommand : AsyncCommand
	{
		public AddAnotherEsignatureDocumentCommand(SecureMessageViewModel message)
		{
			this.message = message;
			// Because of the && order, the send lock is only requested after the guest check
			// passes, so a refused guest never holds the lock.
			BeforeExecuteFunc = () => CanAddEsignatureDocument(message) && SetLockSend();
		}

		/// <summary>
		/// Returns false while a lock from an earlier execution is still held, which refuses
		/// overlapping runs; otherwise it stores the lock for OnExecuteAsync to release.
		/// </summary>
		bool SetLockSend()
		{
			if (lockSend != null) return false;
			lockSend = message.LockSend();
			return true;
		}

		public override async Task OnExecuteAsync(object arg)
		{
			try
			{
				if(!message.MakeSecureWithUi())
				{
					logger.Info("Cancelling add e-sig doc because no default.");
					return;
				}

                // Prefers the binding of the sending identity in PenInfo and falls back to the
                // message's own binding.
                IAccountBinding binding = message?.PenInfo?.Binding ?? message?.Binding;
				if (binding == null)
				{
					ToolbarMessage.ShowOk(
						MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.DisabledRibbonButtonBody],
						MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.DisabledRibbonButtonTitle]
					);
					return;
				}

				// A caller can pass file paths as any IEnumerable<string>; any other argument,
				// including null, leads to the file dialog.
				List<string> filenames = (arg as IEnumerable<string>)?.ToList();

				if (filenames == null)
				{
					OpenFileDialog dlg = CreateOpenDialog();
					bool? dialogResult = dlg.ShowDialog();
					if (dialogResult != true) return;
					filenames = new List<string>(dlg.FileNames);
					if (filenames == null || filenames.Count == 0) return;
				}

				List<string> filtered = FileUtils.FilterFiles(filenames).ToList();
				if (!filtered.Any()) return;

				// Activation is frozen before the upload starts, and it stays frozen even if the
				// upload fails later.
				await AddinModule.CurrentInstance.Runner.Run(() => message.CanUserChangeActivation = false);

				await AddAttachments(binding, filtered);
			}
			catch (Exception e)
			{
				logger.Warn(e, "Can't add another e-sig doc.");
				throw;
			}
			finally
			{
				// Runs on success, cancel and failure alike, so the lock taken in
				// BeforeExecuteFunc is always released and the next execution can take it again.
				lockSend.Dispose();
				lockSend = null;
			}

		}
		protected async Task AddAttachments(IAccountBinding binding, IEnumerable<string> filenames, bool linked = false, bool autoInclude = true)
		{
			if (message.EsigDocumentsState == SecureMessageModuleState.Disabled)
			{
				ToolbarMessage.ShowOk(
					MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.DISABLED_FEATURE.BODY_NOTE],
					MelraRiaResources.Instance[MelraRiaResourceKey.Compose.GUEST_CHANGE_SUBJECT_LOCKED.TITLE]
				);
				return;
			}

			Session session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
			var settings = binding.ServiceSettings;

			// Size and full path are read through FileInfo, and DisplayName is only the file name
			// part. Every new document starts inactive and Populated and has the account's web app
			// link as ServiceUrl.
			var newAttachments =
				filenames.Select(fn => new
									{
										fn,
										fi = new FileInfo(fn)
									}).Select(a =>
										new ESignatureAttachmentViewModel()
										{
											IsActive = false,
											Size = a.fi.Length,
											DisplayName = Path.GetFileName(a.fi.FullName),
											FullPath = a.fi.FullName,
											IsIncluded = autoInclude,
											IsLinked = linked,
											AttachmentStatus = AttachmentStatusEnum.Populated,
											IsCompose = true,
											ServiceUrl = settings.WebAppLink
										}).ToList();

			newAttachments.ForEach(doc => PelleMexVMFactory.AssignAttachmentCommands(message, doc));
			// Each document is inserted at index 0, which reverses the batch: adding a then b
			// shows b above a at the top of the list.
			newAttachments.ForEach(na => message.ESignatureDocuments.Insert(0, na));

			await message.WaitForPrecreate();

			// All documents in the batch share one deadline. With DefaultESignatureDeadline 7, for
			// example, the deadline is the current local time plus seven days; otherwise it stays
			// null.
			DateTime? deadline = null;
			if (settings.EnableESignatureDeadline.Enabled)
			{
				deadline = DateTime.Now.AddDays(settings.DefaultESignatureDeadline);
			}

			foreach (var newAttachment in newAttachments)
			{
				newAttachment.Deadline = deadline;
			}

			AttachmentHandler handler = new AttachmentHandler(true, 0);

			ZendaVoClient client = await message.GetClient();
			if (!message.IsEsignatureDocsExpanded)
			{
				await AddinModule.CurrentInstance.Runner.RunInUIThread (
					() => message.IsEsignatureDocsExpanded = true
				);
			}

			try
			{
				// The upload targets the message GUID that exists once WaitForPrecreate has
				// finished, and it runs with no progress page.
				await handler.UploadAttachments(client,
												binding, message.NewMessageDetails.MessageGuid,
												newAttachments, progressPage: null, forceAsync: false);
			}
			catch (Exception ex)
			{
				logger.Error(ex, "Failed to add e-sig documents. Removing documents from slip.");
				// The documents inserted above are removed again so the message does not list
				// files that never reached the server, and the exception is rethrown.
				newAttachments.ForEach(na => message.ESignatureDocuments.Remove(na));
				throw;
			}
		}

		/// <summary>
		/// A missing PenInfo counts as not allowed, just like a guest; in both cases the user sees
		/// the deactivated notice.
		/// </summary>
		public static bool CanAddEsignatureDocument(SecureMessageViewModel message)
		{
			if (message.PenInfo == null || message.PenInfo.IsGuest)
			{
				ToolbarMessage.ShowOk(MelraRiaResources.Instance["ESignature.AddDocument.DeactivatedBody"],
									  MelraRiaResources.Instance["ESignature.AddDocument.DeactivatedTitle"]);
				return false;
			}

			return true;
		}

		private OpenFileDialog CreateOpenDialog()
		{
			OpenFileDialog dlg = new OpenFileDialog
				{
					CheckFileExists = true,
					CheckPathExists = true,
					Multiselect = true,
					Title = MelraRiaResources.Instance["ESignature.AddDocument.Title"],
					ValidateNames = true,
					Filter =
						new[]
							{
								new[] { MelraRiaResources.Instance["ESignature.AddDocument.Types.AllTypes"],
									"doc", "docx", "xls", "xlsx", "ppt", "pptx", "jpg", "jpeg", "gif", "png", "pdf"
								},
								new[] { MelraRiaResources.Instance["ESignature.AddDocument.Types.OfficeDocs"], 
									"doc", "docx", "xls", "xlsx", "ppt", "pptx"
								},
								new [] { MelraRiaResources.Instance["ESignature.AddDocument.Types.Images"],
									"jpg", "jpeg", "gif", "png"
								},
								new [] { MelraRiaResources.Instance["ESignature.AddDocument.Types.PDF"],
									"pdf"
								}
							}.AsDialogFilter()
				};

			return dlg;
		}

		static NLog.ILogger logger = NLog.LogManager.GetCurrentClassLogger();
		readonly SecureMessageViewModel message;
		/// <summary>
		/// Non-null only between a successful SetLockSend and the finally block of OnExecuteAsync.
		/// </summary>
		IDisposable lockSend;
	}
}
