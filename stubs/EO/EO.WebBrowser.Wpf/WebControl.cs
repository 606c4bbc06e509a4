// Stand-in for EO.Wpf.WebControl (browser control library, not obtainable): a WPF element that hosts a
// WebView. It renders no page: it shows the address being loaded and the HTTP status of the last load.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using EO.WebBrowser;

namespace EO.Wpf
{
    [ContentProperty("WebView")]
    public class WebControl : ContentControl
    {
        public static readonly DependencyProperty WebViewProperty =
            DependencyProperty.Register("WebView", typeof(WebView), typeof(WebControl), new PropertyMetadata(null, OnWebViewChanged));

        public WebControl()
        {
            WebView = new WebView();
        }

        public WebView WebView
        {
            get { return (WebView)GetValue(WebViewProperty); }
            set { SetValue(WebViewProperty, value); }
        }

        private static void OnWebViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (WebControl)d;
            var old = e.OldValue as WebView;
            if (old != null) old.LoadCompleted -= control.WebView_LoadCompleted;
            var view = e.NewValue as WebView;
            if (view != null) view.LoadCompleted += control.WebView_LoadCompleted;
        }

        private void WebView_LoadCompleted(object sender, LoadCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke((System.Action)(() => Content = new TextBlock { Text = $"{e.Url} ({e.HttpStatusCode})", TextWrapping = TextWrapping.Wrap }));
        }
    }
}
