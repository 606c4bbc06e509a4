// Stand-in for the product's back-end servers on one HttpListener at 127.0.0.1:<port>:
//   /directory/...          the directory service (request classes of ZendaVo.API.ServiceModel, 011)
//   /{portal guid:N}/api/... the messaging REST service of one portal (ZendaVo.Messaging.API.ServiceModel, 016)
//   /{portal guid:N}/branding/icon.png  the portal's icon, where its settings' Branding links point
//   /support/               the legacy support service (form field encodedData holding a sys-msg)
//   /auth/                  the sign-in page that the add-in's auth UI opens
// Requests are matched to the request classes by their [Route]s (ServiceStack stand-in's RestPath) and answered
// by the "Any(Request)" method of the service class, from what the Store holds.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using ServiceStack;
using ServiceStack.Host;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace Server
{
    /// <summary>An error answer: the HTTP status and the ResponseStatus.ErrorCode the clients act on.</summary>
    public class ApiException : Exception
    {
        public ApiException(int httpStatus, string errorCode, string message) : base(message)
        {
            HttpStatus = httpStatus;
            ErrorCode = errorCode;
        }

        public int HttpStatus { get; }

        public string ErrorCode { get; }
    }

    /// <summary>One request as the services see it.</summary>
    public class RequestContext
    {
        public HttpListenerRequest Http { get; set; }
        public Portal Portal { get; set; }
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();
        public NameValueCollection Form { get; } = new NameValueCollection();
        public SessionInfo Session { get; set; }
        public string Header(string name) => Http.Headers[name];
    }

    public class BackendServer : IDisposable
    {
        /// <summary>The messaging API version sent in x-sm-msgapi-version and as the Ping build (four parts).</summary>
        public const string MessagingApiVersion = "6.5.0.0";

        private static readonly List<RestPath> messagingRoutes = RestPath.FromAssembly(typeof(Login).Assembly)
            .Where(p => p.RequestType.Namespace == typeof(Login).Namespace).ToList();

        private static readonly List<RestPath> directoryRoutes = RestPath.FromAssembly(typeof(Login).Assembly)
            .Where(p => p.RequestType.Namespace == typeof(ZendaVo.API.ServiceModel.PublicGetService).Namespace).ToList();

        private readonly HttpListener listener = new HttpListener();

        public BackendServer(int port, Store store = null)
        {
            Port = port;
            Store = store ?? new Store();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public int Port { get; }

        /// <summary>When this server started: the date of its pages.</summary>
        public DateTime Started { get; } = DateTime.UtcNow;

        public Store Store { get; }

        public string BaseUrl => $"http://127.0.0.1:{Port}";

        public string DirectoryUrl => BaseUrl + "/directory";

        public string SupportUrl => BaseUrl + "/support/";

        public string AuthUiUrl => BaseUrl + "/auth/";

        public string ServiceUrl(Guid portal) => $"{BaseUrl}/{portal:N}/api";

        /// <summary>
        /// Gives the portal its icon (by default a square in a colour taken from its guid) and Branding links to it
        /// beside its messaging API.
        /// </summary>
        public void Brand(Portal portal, byte[] icon = null)
        {
            if (icon == null)
                using (var bitmap = new System.Drawing.Bitmap(64, 64))
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                using (var ms = new MemoryStream())
                {
                    var g = portal.Guid.ToByteArray();
                    graphics.Clear(System.Drawing.Color.FromArgb(g[0], g[1], g[2]));
                    bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    icon = ms.ToArray();
                }
            var link = ServiceUrl(portal.Guid).Replace("/api", "/branding/icon.png");
            portal.Icon = icon;
            portal.UpdateSettings(s => s.Branding = new ZendaVo.Messaging.API.ServiceModel.Entities.Branding { ImageLink = link, ImageLink24x = link, ImageLink48x = link, ImageLink64x = link, PoweredBy = new ZendaVo.Messaging.API.ServiceModel.Entities.PoweredBy { Enabled = true, ImageLink = link } });
        }

        /// <summary>"VERB path" of every request served, oldest first.</summary>
        public ConcurrentQueue<string> RequestLog { get; } = new ConcurrentQueue<string>();

        public Action<string> Log { get; set; } = _ => { };

        /// <summary>Where the mails the service would send (registration confirmations) are written; none when null.</summary>
        public string MailFolder { get; set; }

        /// <summary>A free port on 127.0.0.1.</summary>
        public static int FreePort()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception) when (!listener.IsListening)
                    {
                        return;
                    }
                    catch (HttpListenerException)
                    {
                        continue;
                    }
                    _ = Task.Run(() => Handle(context));
                }
            });
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            var entry = $"{request.HttpMethod} {path}";
            RequestLog.Enqueue(entry);
            Log(entry);
            var rc = new RequestContext { Http = request };
            try
            {
                ReadBody(rc, out var json);
                var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (segments.Length > 0 && segments[0].Equals("directory", StringComparison.OrdinalIgnoreCase))
                {
                    Serve(context, rc, directoryRoutes, Rest(segments, 1), json, new DirectoryService(this, rc));
                }
                else if (segments.Length > 0 && segments[0].Equals("support", StringComparison.OrdinalIgnoreCase))
                {
                    WriteText(context, 200, "text/xml", new SupportService(this).Answer(rc.Form["encodedData"], rc));
                }
                else if (segments.Length > 0 && segments[0].Equals("auth", StringComparison.OrdinalIgnoreCase))
                {
                    var page = new AuthPage(this).Answer(rc);
                    context.Response.AddHeader("Last-Modified", Started.ToString("R"));
                    WriteText(context, 200, page.ContentType, page.Text);
                }
                else if (segments.Length > 1 && Guid.TryParseExact(segments[0], "N", out var portalGuid) && segments[1].Equals("api", StringComparison.OrdinalIgnoreCase))
                {
                    rc.Portal = Store.FindPortal(portalGuid) ?? throw new ApiException(404, "404", $"No portal {portalGuid}.");
                    Serve(context, rc, messagingRoutes, Rest(segments, 2), json, new MessagingService(this, rc));
                }
                else if (segments.Length == 3 && Guid.TryParseExact(segments[0], "N", out portalGuid) && segments[1].Equals("branding", StringComparison.OrdinalIgnoreCase) && segments[2] == "icon.png")
                {
                    var icon = Store.FindPortal(portalGuid)?.Icon ?? throw new ApiException(404, "404", $"No icon at {path}.");
                    context.Response.AddHeader("Last-Modified", Started.ToString("R"));
                    var notModified = DateTime.TryParse(request.Headers["If-Modified-Since"], null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var since) && since >= Started.AddSeconds(-1);
                    context.Response.StatusCode = notModified ? 304 : 200;
                    context.Response.ContentType = "image/png";
                    if (!notModified && request.HttpMethod != "HEAD")
                    {
                        context.Response.ContentLength64 = icon.Length;
                        context.Response.OutputStream.Write(icon, 0, icon.Length);
                    }
                    context.Response.Close();
                }
                else
                    throw new ApiException(404, "404", $"Nothing is served at {path}.");
            }
            catch (Exception ex)
            {
                // Any exception other than ApiException answers 500 here, with the error code
                // "500". ServiceStack instead maps some exception types to other statuses (an
                // ArgumentException to 400, a NotImplementedException to 405) and by default uses
                // the exception's type name as ResponseStatus.ErrorCode.
                var api = ex as ApiException ?? new ApiException(500, "500", ex.Message);
                if (!(ex is ApiException))
                    Log(ex.ToString());
                WriteJson(context, rc, api.HttpStatus, new GenericResponse { ResponseStatus = new ResponseStatus(api.ErrorCode, api.Message) });
            }
        }

        private static string Rest(string[] segments, int skip) => "/" + string.Join("/", segments.Skip(skip));

        private void Serve(HttpListenerContext context, RequestContext rc, List<RestPath> routes, string pathInfo, string json, object service)
        {
            var restPath = RestPath.Find(routes, rc.Http.HttpMethod, pathInfo)
                ?? throw new ApiException(404, "404", $"No route for {rc.Http.HttpMethod} {pathInfo}.");
            var requestDto = restPath.CreateRequest(pathInfo, rc.Http.QueryString, json);
            // Only a method named Any that takes the matched request type is looked up, whatever
            // the HTTP verb. ServiceStack services can also answer through verb-named methods such
            // as Get or Post, and this stub never calls those.
            var method = service.GetType().GetMethod("Any", new[] { restPath.RequestType })
                ?? throw new ApiException(405, "405", $"{restPath.RequestType.Name} is not served here.");
            object result;
            try
            {
                result = method.Invoke(service, new[] { requestDto });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
            if (result is byte[] bytes)
            {
                AddVersionHeaders(context, rc);
                context.Response.ContentType = "application/octet-stream";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            else
                WriteJson(context, rc, 200, result);
        }

        private void AddVersionHeaders(HttpListenerContext context, RequestContext rc)
        {
            if (rc.Portal == null)
                return;
            context.Response.AddHeader("x-sm-msgapi-version", MessagingApiVersion);
            context.Response.AddHeader("x-sm-service-settings-version", rc.Portal.SettingsVersion.ToString());
            if (rc.Session != null)
                context.Response.AddHeader("x-sm-user-settings-version", rc.Session.User.SettingsVersion.ToString());
        }

        private void WriteJson(HttpListenerContext context, RequestContext rc, int status, object body)
        {
            AddVersionHeaders(context, rc);
            WriteText(context, status, "application/json", JsonConvert.SerializeObject(body, JsonServiceClient.SerializerSettings));
        }

        private static void WriteText(HttpListenerContext context, int status, string contentType, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text ?? "");
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            if (context.Request.HttpMethod != "HEAD")
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The JSON body of the request; a multipart body gives its files (by field name) and its JSON part, a
        /// urlencoded form its fields.
        /// </summary>
        private static void ReadBody(RequestContext rc, out string json)
        {
            json = null;
            if (!rc.Http.HasEntityBody)
                return;
            byte[] body;
            using (var ms = new MemoryStream())
            {
                rc.Http.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            var contentType = rc.Http.ContentType ?? "";
            if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                var boundary = contentType.Split(';').Select(p => p.Trim()).First(p => p.StartsWith("boundary=")).Substring(9).Trim('"');
                foreach (var part in Multipart.Parse(body, boundary))
                {
                    if (part.FileName != null)
                        rc.Files[part.Name ?? part.FileName] = part.Data;
                    else if ((part.ContentType ?? "").Contains("json") || (part.Name ?? "").Contains("json"))
                        json = Encoding.UTF8.GetString(part.Data);
                    else
                        rc.Form[part.Name] = Encoding.UTF8.GetString(part.Data);
                }
            }
            else if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                rc.Form.Add(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body)));
            else
                json = Encoding.UTF8.GetString(body);
        }
    }

    /// <summary>The parts of a multipart/form-data body.</summary>
    internal static class Multipart
    {
        public class Part
        {
            public string Name;
            public string FileName;
            public string ContentType;
            public byte[] Data;
        }

        public static List<Part> Parse(byte[] body, string boundary)
        {
            var parts = new List<Part>();
            var delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            var pos = IndexOf(body, delimiter, 0);
            while (pos >= 0)
            {
                var start = pos + delimiter.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
                    break;
                var headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                var next = IndexOf(body, delimiter, start);
                if (headerEnd < 0 || next < 0)
                    break;
                var headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                var dataStart = headerEnd + 4;
                var dataEnd = next - 2; // the CRLF before the delimiter
                var part = new Part { Data = body.Skip(dataStart).Take(Math.Max(0, dataEnd - dataStart)).ToArray() };
                foreach (var line in headers.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (line.StartsWith("Content-Disposition", StringComparison.OrdinalIgnoreCase))
                    {
                        part.Name = Attribute(line, "name");
                        part.FileName = Attribute(line, "filename");
                    }
                    else if (line.StartsWith("Content-Type", StringComparison.OrdinalIgnoreCase))
                        part.ContentType = line.Substring(line.IndexOf(':') + 1).Trim();
                }
                parts.Add(part);
                pos = next;
            }
            return parts;
        }

        private static string Attribute(string line, string name)
        {
            foreach (var item in line.Split(';').Select(s => s.Trim()))
                if (item.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase))
                    return item.Substring(name.Length + 1).Trim('"');
            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (var i = from; i <= data.Length - pattern.Length; i++)
            {
                var j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }
    }
}
