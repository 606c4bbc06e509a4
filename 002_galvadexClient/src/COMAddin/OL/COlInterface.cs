/*
 * Declares a public class with no fields or methods beyond a parameterless constructor with an
 * empty body.
 */
using System.Resources;
using Microsoft.Win32;
using AddinExpress.MSO;
using AddinExpress.OL;
using System.Windows.Forms;
using galvadex.Client.COMAddin;

namespace galvadex.Client.COMAddin.OL
{
	public class COlInterface
    {
        public COlInterface()
        {
        }
	}
}
