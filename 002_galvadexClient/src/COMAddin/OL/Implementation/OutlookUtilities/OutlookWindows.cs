/*
 * Lazily yields every Outlook explorer window and then every inspector window. The using block
 * inside the iterator disposes the container when enumeration ends or when the caller disposes the
 * enumerator early.
 */
using System.Collections.Generic;

namespace galvadex.Client.COMAddin.OL.Implementation.OutlookUtilities
{
	public static class OutlookWindows
	{
		public static IEnumerable<object> AllWindows()
		{
			var outlookApp = AddinModule.CurrentInstance.outlookApp;

			using( var cc = new CComContainer() )
			{
				var explorers = cc.Add( outlookApp.Explorers );
				var inspectors = cc.Add( outlookApp.Inspectors );

				foreach( var explorer in explorers )
				{
					yield return explorer;
				}

				foreach( var inspector in inspectors )
				{
					yield return inspector;
				}
			}
		}
	}
}
