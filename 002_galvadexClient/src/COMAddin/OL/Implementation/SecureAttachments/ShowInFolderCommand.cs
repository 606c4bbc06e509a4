/*
 * Opens Windows Explorer with a file selected. The path is read from the delegate each time the
 * command runs, so it reflects the current value.
 */
using galvadex.client.OL.OutlookToolbar.Wpf;
using System;
using System.Diagnostics;

namespace galvadex.Client.COMAddin.OL.Implementation.SecureAttachments
{
	public class ShowInFolderCommand 
		: BasicCommand
	{
		private readonly Func<string> getFullPath;

		public ShowInFolderCommand( Func<string> getFullPath )
		{
			this.getFullPath = getFullPath;
		}

		public override void OnExecute( object parameter )
		{
			// The path is quoted so that paths containing spaces reach Explorer's /select switch
			// as one argument.
			var argument = string.Format( "/select, \"{0}\"", getFullPath() );

			Process.Start( "explorer.exe", argument );
		}
	}
}
