/*
 * Downloads a secure attachment in chunks to a temporary file and then attaches that file to the
 * message's Outlook mail item. OnExecuteAsync finds the attachment by GUID and skips the work if
 * the mail item already has a file of that name. It then asks the client for the chunk count and
 * writes chunks 1 to ChunkCount in order, updating progress on the attachment. SaveToOutlook then
 * adds the file to the mail item, removes an earlier placeholder and deletes the temporary file.
 * Failures are logged, not rethrown.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules.ReadingMessageAttachments;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.client.OL.OutlookToolbar.Wpf;
using Microsoft.Win32;
using NLog;
using RestSharp;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Attachment = Microsoft.Office.Interop.Outlook.Attachment;
using galvadex.Client.COMAddin.OL.Implementation.ZendaVoRestClient;
using _MailItem = Microsoft.Office.Interop.Outlook._MailItem;

namespace galvadex.Client.COMAddin.OL.Implementation.SecureAttachments
{
	public class SaveInOutlookCommand 
		: AsyncCommand
	{
		private readonly MailAttachment attachment;
		private readonly SecureMessageViewModel message;

		public SaveInOutlookCommand( SecureMessageViewModel message, MailAttachment attachment )
		{
			this.attachment = attachment;
			this.message = message;
		}

		/// <summary>
		/// Searches the regular attachments first, then the e-signature documents, matching on
		/// AttachmentGuid. Returns null when neither list holds the GUID.
		/// </summary>
		private MenuInfo GetMenuInfo()
		{
			var mailAttachment = message.Attachments
										.FirstOrDefault( att => att.AttachmentGuid == attachment.AttachmentGuid )
										?? message.ESignatureDocuments
												  .FirstOrDefault( e => e.AttachmentGuid == attachment.AttachmentGuid );
			if( mailAttachment == null ) return null;

			var attachmentInfo = mailAttachment.AttachmentInfo;

			return new MenuInfo { attachment = mailAttachment, attachmentInfo = attachmentInfo };
		}

		private NLog.Logger logger = LogManager.GetCurrentClassLogger();

		public override async Task OnExecuteAsync( object parameter )
		{
			try
			{
                var inf = GetMenuInfo();
				
				var outpath = GetOutputPath( CfsHelper.CreateTempFolder(), inf.attachment.DisplayName );

				using( var cc = new CComContainer() )
				{
					var mailItem = message.GetMailItem( cc );

					// The comparison with the mail item's attachment file names is exact and
					// case-sensitive. On a match, nothing is downloaded or saved.
					if( IsAlreadyDownloaded( mailItem, inf.attachment.DisplayName ) )
					{
						logger.Debug( "Attachment {0} already downloaded.", inf.attachment.DisplayName );
						return;
                    }

                    var client = await message.GetClient();

				    var result = await client.ExecuteTaskAsync( new GetAttachment() { AttachmentGuid = attachment.AttachmentGuid }, System.Threading.CancellationToken.None );
					var getAttResp = result.Response;
					long downloaded = 0;
					using( var f = new FileStream( outpath, FileMode.Create ) )
					{
						attachment.IsDownloading = true;
						int offset = 0;

						// Chunks are numbered from 1 and fetched and written one at a time, so the
						// bytes land in the file in order.
						for( int i = 1; i <= getAttResp.ChunkCount; i++ )
						{
							byte[] bytes = await client.ExecuteTaskAsyncRaw( new DownloadAttachmentChunk { AttachmentGuid = attachment.AttachmentGuid, ChunkNumber = i }, RestSharp.Method.GET, System.Threading.CancellationToken.None );
							await Task.Factory.FromAsync( f.BeginWrite, f.EndWrite, bytes, 0, bytes.Length, null );

							offset += bytes.Length;
							downloaded += bytes.Length;
							

							// While the running total stays within FileSize, the raw byte count is
							// shown. Past it, progress becomes the share of chunks done times
							// attachment.Size. For example, with 4 chunks and Size 1000, passing
							// FileSize at chunk 3 gives 750, and the last chunk sets exactly 1000.
							if( downloaded > getAttResp.FileSize )
							{
								attachment.BytesDownloaded = i == getAttResp.ChunkCount ? attachment.Size : Convert.ToInt64( Convert.ToDouble( i ) / Convert.ToDouble( getAttResp.ChunkCount ) * Convert.ToDouble( attachment.Size ) );
							}
							else
							{
								attachment.BytesDownloaded = downloaded;
							}
						}

						attachment.IsDownloaded = true;
						attachment.FullPath = outpath;

						// This task is not awaited, so IsDownloading stays true for about three
						// seconds after completion and is then cleared on a background thread.
						Task.Factory.StartNew( () =>
						{
							System.Threading.Thread.Sleep( TimeSpan.FromSeconds( 3 ) );
							attachment.IsDownloading = false;
						} );
					}
				}

				// This runs after the container is disposed. Because SaveToOutlook is async void,
				// this method does not wait for it, and its errors are handled inside it.
				SaveToOutlook( inf.attachment.OutlookMailItemId, outpath );
			}
			catch( Exception ex )
			{
				logger.Error( ex );
			}
		}

		/// <summary>
		/// Path.GetFileName drops any directory part of the display name, and the combined path
		/// must stay inside the folder and name a file, or this throws. For example, "report.pdf"
		/// in C:\Tmp\a gives C:\Tmp\a\report.pdf, while ".." resolves to C:\Tmp and is rejected.
		/// </summary>
		private static string GetOutputPath( string folder, string displayName )
		{
			var fileName = Path.GetFileName( displayName );
			// Forcing exactly one trailing separator keeps the prefix test from accepting a
			// sibling folder such as C:\Tmp\ab when the folder is C:\Tmp\a.
			var folderPath = Path.GetFullPath( folder ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
			var fullPath = Path.GetFullPath( Path.Combine( folderPath, fileName ?? string.Empty ) );

			if( string.IsNullOrEmpty( fileName ) || !fullPath.StartsWith( folderPath, StringComparison.OrdinalIgnoreCase ) || fullPath.Length == folderPath.Length )
			{
				throw new InvalidOperationException( "Invalid attachment file name: " + displayName );
			}

			return fullPath;
		}

		private bool IsAlreadyDownloaded( _MailItem mailItem, string fileName )
		{
			using( var cc = new CComContainer() )
			{
				return cc.AddRange<Attachment>( cc.Add( mailItem.Attachments ) ).Any( att => att.FileName == fileName );
			}
		}

		private async void SaveToOutlook( string mailItemId, string fullPath )
		{
			await Task.Run( () =>
			{
				try
				{
					AddinModule.CurrentInstance.Runner.RunAndWait( () =>
					 {
						 using( var cc = new CComContainer() )
						 {
							 var mailitem = message.GetMailItem( cc );

							 // The placeholder is an attachment named the display name plus
							 // ".txt", compared ignoring case, so "Report.pdf" matches
							 // "report.pdf.txt".
							 var prevAttachment = cc.AddRange<Attachment>( mailitem.Attachments )
													.FirstOrDefault( a => a.FileName.ToLower() == attachment.DisplayName.ToLower() + ".txt" );

							 try
							 {
								 cc.Add( mailitem.Attachments.Add( fullPath ) );

								 // The placeholder is deleted only after the new file has been
								 // added. If adding fails, the placeholder stays and an error
								 // message is shown.
								 if( prevAttachment != null ) prevAttachment.Delete();
							 }
							 catch( Exception e )
							 {
								 logger.Error( "Attachment is probably too big.", e );
								 COlUtils.Show( MelraRiaResources.Instance["PelleMex.Errors.StoreInOutlookFileTooBigBody"],
												MelraRiaResources.Instance["PelleMex.Errors.StoreInOutlookFileTooBigTitle"] );
							 }
						 }

						 // The temporary file is deleted whether or not the add succeeded.
						 File.Delete( fullPath );
					 } );
				}
				catch( Exception exception )
				{
					logger.Error( exception, "Could not save attachment to mail item." );
				}
			} );
		}

		private static bool GetSaveFilePath( MailAttachment attachment, out string saveFilePath )
		{
			var saveFileDialog = new SaveFileDialog
			{
				FileName = attachment.DisplayName,
				Filter = "All Files (.*)|*.*",
				Title = "Where would you like to save " + attachment.DisplayName
			};

			var showDialog = saveFileDialog.ShowDialog();
			// ShowDialog returns bool?, so only an explicit true counts as confirmation. Cancel or
			// null returns false with a null path.
			if( showDialog == null || showDialog != true )
			{
				saveFilePath = null;
				return false;
			}

			saveFilePath = saveFileDialog.FileName;
			return true;
		}
	}
}
