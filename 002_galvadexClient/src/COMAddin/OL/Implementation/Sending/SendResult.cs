/*
 * Carries the outcome of a send: cancel, close and delete flags, the content form and WPF pages.
 */
using System.Collections.Generic;
using System.Windows;
using galvadex.Client.COMAddin.OL.Panes;

namespace galvadex.Client.COMAddin.OL.Implementation.Sending {
	public class SendResult {
		public bool IsCancelled { get; set; }
		public bool CloseMailNow { get; set; }
		public bool DeleteMailNow { get; set; }
		public MessageContentPaneForm ContentForm { get; set; }
		public List<FrameworkElement> Pages { get; private set; }

		/// <summary>
		/// Pages starts empty and cannot be replaced from outside.
		/// </summary>
		public SendResult() {
			Pages = new List<FrameworkElement>();
		}
	}
}
