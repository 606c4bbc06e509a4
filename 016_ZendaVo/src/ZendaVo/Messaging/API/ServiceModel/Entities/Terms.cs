/*
 * Holds whether terms are enabled and the link to them, with no logic.
 */
using System.Runtime.InteropServices;

 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	[ComVisible(false)]
	public class Terms {
		public virtual bool Enabled { get; set; }

		public virtual string TermsLink { get; set; }

		public Terms() {
		}
	}
}
