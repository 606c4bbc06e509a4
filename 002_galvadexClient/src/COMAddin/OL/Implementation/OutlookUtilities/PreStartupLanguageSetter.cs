/*
 * Sets the WPF localisation culture from the LastUILanguage value that Outlook stores in the
 * user's registry.
 */
using Infralution.Localization.Wpf;
using Microsoft.Win32;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

namespace galvadex.Client.COMAddin.OL.Implementation.OutlookUtilities
{
	public class PreStartupLanguageSetter
	{
		public void SetLanguage()
		{
			// Walks down from the running version to 11, skipping 13. The first version found
			// with LastUILanguage wins.
			for( int hostVersion = GetMajorVersion(); hostVersion > 10; hostVersion-- )
			{
				if( hostVersion == 13 )
				{
					continue;
				}

				var subKey = $@"SOFTWARE\Microsoft\Office\{hostVersion}.0\Outlook";

				using( var key = Registry.CurrentUser.OpenSubKey( subKey, true ) )
				{
					if( key == null )
					{
						continue;
					}

					var value = key.GetValue( "LastUILanguage" );

					if( value == null )
					{
						continue;
					}

					// The stored value is cast to int and used as a culture identifier, so a value
					// that is not a DWORD throws here.
					CultureManager.UICulture = new CultureInfo( ( int )value );
					return;
				}
			}
		}

		/// <summary>
		/// Takes the two digits after "Office" in the host executable's path, so
		/// ...\Office16\OUTLOOK.EXE gives 16. With no match it returns 0, the loop in SetLanguage
		/// then runs zero times, and the culture is left unchanged.
		/// </summary>
		public int GetMajorVersion()
		{
			var currentProcess = Process.GetCurrentProcess();
			var moduleName = currentProcess.MainModule.FileName;

			Match match = Regex.Match( moduleName, @"Office([0-9]{2})" );
			if( match.Success )
			{
				return int.Parse( match.Groups[1].Value );
			}

			return 0;
		}
	}
}
