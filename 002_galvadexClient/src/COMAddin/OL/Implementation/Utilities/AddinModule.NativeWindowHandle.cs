namespace galvadex.Client.COMAddin.OL
{
    public partial class AddinModule
    {
        /// <summary>
        /// The native handle of Outlook's active window (inspector or explorer), or 0 when there
        /// is none; dialogs use it as their owner.
        /// </summary>
        public int NativeWindowHandle
        {
            get
            {
                using (var cc = new CComContainer())
                {
                    var window = outlookApp == null ? null : cc.Add(outlookApp.ActiveWindow());
                    return window == null ? 0 : GetWindowHandle(window);
                }
            }
        }
    }
}
