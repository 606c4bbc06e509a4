using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace torvelia.Client.ToolbarUi.Views.PelleMexViews.Controls
{
    /// <summary>
    /// One section of the secure-message panel: a header over the module's own view
    /// (ModuleContent), which callers reach to talk to that view.
    /// </summary>
    [ContentProperty("ModuleContent")]
    public class PelleMexModule : HeaderedContentControl
    {
        public FrameworkElement ModuleContent
        {
            get { return Content as FrameworkElement; }
            set { Content = value; }
        }
    }
}
