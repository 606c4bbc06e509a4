// Stand-in for EO.WebBrowser (browser control library, not obtainable): a view that fetches its page over
// HTTP with the engine's cookies, reports the status, and gives the page text. No page is rendered and no
// script runs.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EO.WebBrowser.DOM;
using EO.WebEngine;

namespace EO.WebBrowser
{
    public class WebView : IDisposable
    {
        private Engine engine;
        private string url;
        private string text = string.Empty;

        public event EventHandler<NewWindowEventArgs> NewWindow;
        public event EventHandler<WebViewClosedEventArgs> Closed;
        public event EventHandler<LoadCompletedEventArgs> LoadCompleted;
        public event EventHandler<ResponseEventArgs> AfterReceiveHeaders;

        public Engine Engine
        {
            get { return engine ?? (engine = Engine.FromName("Default", true)); }
            set { engine = value; }
        }

        /// <summary>The address of the current page; setting it loads that address.</summary>
        public string Url
        {
            get { return url; }
            set { LoadUrl(value); }
        }

        public bool IsLoading { get; private set; }

        /// <summary>
        /// Fetches the address on a pool thread. The events are raised on the thread that called LoadUrl
        /// when it has a synchronisation context (a UI thread), otherwise on the pool thread.
        /// </summary>
        public NavigationTask LoadUrl(string address)
        {
            if (string.IsNullOrEmpty(address)) throw new ArgumentNullException(nameof(address));
            url = address;
            var task = new NavigationTask(address);
            var context = SynchronizationContext.Current;
            IsLoading = true;
            Task.Run(() => Fetch(task, context));
            return task;
        }

        private void Fetch(NavigationTask task, SynchronizationContext context)
        {
            try
            {
                var current = Engine;
                current.EnsureStarted();
                var request = (HttpWebRequest)WebRequest.Create(task.Url);
                request.CookieContainer = current.Cookies;
                request.AllowAutoRedirect = true;
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException we) when (we.Response is HttpWebResponse)
                {
                    response = (HttpWebResponse)we.Response;
                }

                using (response)
                {
                    var req = new Request(task.Url);
                    Raise(context, () => AfterReceiveHeaders?.Invoke(this, new ResponseEventArgs(req)));
                    string body;
                    var encoding = string.IsNullOrEmpty(response.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(response.CharacterSet);
                    using (var reader = new StreamReader(response.GetResponseStream(), encoding))
                        body = reader.ReadToEnd();
                    text = body;
                    url = response.ResponseUri?.ToString() ?? task.Url;
                    task.Complete((int)response.StatusCode);
                    IsLoading = false;
                    Raise(context, () => LoadCompleted?.Invoke(this, new LoadCompletedEventArgs(task, (int)response.StatusCode)));
                }
            }
            catch (Exception ex)
            {
                // No HTTP answer at all (no connection, bad address): the load fails with status 0.
                text = string.Empty;
                task.Complete(0);
                IsLoading = false;
                Raise(context, () => LoadCompleted?.Invoke(this, new LoadCompletedEventArgs(task, 0)));
                EO.Base.Runtime.RaiseException(this, ex);
            }
        }

        private static void Raise(SynchronizationContext context, Action action)
        {
            if (context != null)
                context.Post(_ => action(), null);
            else
                action();
        }

        /// <summary>The body of the last page loaded, as the server sent it.</summary>
        public string GetText()
        {
            return text;
        }

        /// <summary>The page's document, read from the last body loaded.</summary>
        public Window GetDOMWindow()
        {
            return new Window(new Document(text));
        }

        /// <summary>No script engine is in this stand-in: the script is not run and nothing is returned.</summary>
        public object EvalScript(string script)
        {
            return null;
        }

        public void Dispose()
        {
            Closed?.Invoke(this, new WebViewClosedEventArgs(CloseReason.Normal));
        }
    }

    public class NavigationTask
    {
        private readonly ManualResetEvent done = new ManualResetEvent(false);

        public NavigationTask(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }

        public int HttpStatusCode { get; private set; }

        public bool IsCompleted { get; private set; }

        internal void Complete(int status)
        {
            HttpStatusCode = status;
            IsCompleted = true;
            done.Set();
        }

        /// <summary>Blocks until the load has finished (or failed).</summary>
        public bool WaitOne()
        {
            return done.WaitOne();
        }

        public bool WaitOne(int milliseconds)
        {
            return done.WaitOne(milliseconds);
        }
    }

    public class LoadCompletedEventArgs : EventArgs
    {
        private readonly NavigationTask task;

        public LoadCompletedEventArgs(NavigationTask task, int status)
        {
            this.task = task;
            HttpStatusCode = status;
        }

        public string Url => task.Url;

        /// <summary>The HTTP status of the page; 0 when no answer came.</summary>
        public int HttpStatusCode { get; private set; }
    }

    public class NewWindowEventArgs : EventArgs
    {
        public NewWindowEventArgs(string targetUrl)
        {
            TargetUrl = targetUrl;
            Accepted = true;
        }

        public string TargetUrl { get; private set; }

        public bool Accepted { get; set; }
    }

    public enum CloseReason { Normal, Unexpected }

    public class WebViewClosedEventArgs : EventArgs
    {
        public WebViewClosedEventArgs(CloseReason reason)
        {
            Reason = reason;
        }

        public CloseReason Reason { get; private set; }
    }

    public class Request
    {
        public Request(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }

    public class ResponseEventArgs : EventArgs
    {
        public ResponseEventArgs(Request request)
        {
            Request = request;
        }

        public Request Request { get; private set; }
    }
}
