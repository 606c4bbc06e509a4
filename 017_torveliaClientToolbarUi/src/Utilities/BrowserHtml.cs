using System.Windows;
using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Utilities
{
    /// <summary>
    /// An attached string property for a WebBrowser: the browser shows the HTML it is set to
    /// (bindable, so pages can show a view model's HTML text).
    /// </summary>
    public class BrowserHtml : DependencyObject
    {
        public static readonly DependencyProperty HtmlProperty =
            DependencyProperty.RegisterAttached("Html", typeof(string), typeof(BrowserHtml), new PropertyMetadata(null, OnHtmlChanged));

        public static void SetHtml(UIElement element, string value)
        {
            element.SetValue(HtmlProperty, value);
        }

        public static string GetHtml(UIElement element)
        {
            return element.GetValue(HtmlProperty) as string;
        }

        private static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browser = d as WebBrowser;
            var html = e.NewValue as string;
            browser?.NavigateToString(string.IsNullOrEmpty(html) ? "<html><body></body></html>" : html);
        }
    }
}
