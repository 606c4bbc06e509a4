/*
 * Groups one UniversalAccessItem per client platform or integration, each carrying an enabled
 * flag, a download link and an app id. The constructor sets none of them, so every entry starts
 * null and readers must check it before use.
 */
using System.Runtime.InteropServices;
 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	[ComVisible(false)]
	public class UniversalAccess {
		/// <summary>
		/// The properties are independent; adding a platform means adding another property of this
		/// same type.
		/// </summary>
		public virtual UniversalAccessItem OutlookToolbar { get; set; }

		public virtual UniversalAccessItem ChromeExtension { get; set; }

		public virtual UniversalAccessItem DesktopApp { get; set; }

		public virtual UniversalAccessItem DesktopAppMac { get; set; }

		public virtual UniversalAccessItem iOS { get; set; }

		public virtual UniversalAccessItem Android { get; set; }

		public virtual UniversalAccessItem BlackBerry { get; set; }

		public virtual UniversalAccessItem WindowsPhone8 { get; set; }

		public virtual UniversalAccessItem MacApp { get; set; }

		public virtual UniversalAccessItem Office365 { get; set; }

		public virtual UniversalAccessItem MSDynamicsApp { get; set; }

		public virtual UniversalAccessItem SalesforceApp { get; set; }

		public virtual UniversalAccessItem Quickbooks { get; set; }

		public UniversalAccess() {
		}
	}
}
