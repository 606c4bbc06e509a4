/*
 * Per-platform entry with an Enabled flag, a DownloadLink and an AppId, all unset by default.
 */
using System.Runtime.InteropServices;

 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	[ComVisible(false)]
	public class UniversalAccessItem {
		public virtual bool Enabled { get; set; }

		public virtual string DownloadLink { get; set; }

		public virtual string AppId { get; set; }

		public UniversalAccessItem() {
		}
	}
}
