// Stand-in for the product's sign-in web page that the add-in's auth UI opens in its browser
// (?redirect=payload[&email=..][&serviceGuid=..]): a form for the address and password; a good sign-in answers
// {"data":"{\"Username\":..,\"SessionToken\":..,\"AuthKey\":..,\"ServiceGuid\":..}"} as the add-in reads it,
// with a new session and authentication token of the user's portal.
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

namespace Server
{
    public class AuthPage
    {
        private readonly BackendServer server;

        public AuthPage(BackendServer server)
        {
            this.server = server;
        }

        /// <summary>The page's content type and text for the request.</summary>
        public (string ContentType, string Text) Answer(RequestContext rc)
        {
            var email = rc.Form["email"] ?? rc.Http.QueryString["email"];
            var serviceGuid = rc.Form["serviceGuid"] ?? rc.Http.QueryString["serviceGuid"];
            if (rc.Http.HttpMethod != "POST")
                return ("text/html", Form(email, serviceGuid, null));

            var portals = server.Store.Portals.Where(p => string.IsNullOrEmpty(serviceGuid) || p.Guid == Guid.Parse(serviceGuid));
            var user = portals.Select(p => p.FindUser(email)).FirstOrDefault(u => u != null);
            if (user == null || user.Password != rc.Form["password"])
                return ("text/html", Form(email, serviceGuid, "The address or password is not right."));

            var session = server.Store.NewSession(user);
            var auth = new AuthTokenInfo { Token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"), User = user, Expires = DateTime.UtcNow.AddDays(30) };
            lock (server.Store)
                server.Store.AuthTokens[auth.Token] = auth;
            var data = JsonConvert.SerializeObject(new { Username = user.Email, SessionToken = session.Token, AuthKey = auth.Token, ServiceGuid = user.Portal.Guid });
            return ("application/json", JsonConvert.SerializeObject(new { data }));
        }

        private static string Form(string email, string serviceGuid, string error) =>
            "<!DOCTYPE html><html><head><title>Sign in</title></head><body><h1>Sign in</h1>"
            + (error == null ? "" : $"<p id=\"error\">{WebUtility.HtmlEncode(error)}</p>")
            + "<form method=\"post\">"
            + $"<input type=\"hidden\" name=\"serviceGuid\" value=\"{WebUtility.HtmlEncode(serviceGuid)}\"/>"
            + $"<label>Email <input name=\"email\" value=\"{WebUtility.HtmlEncode(email)}\"/></label>"
            + "<label>Password <input type=\"password\" name=\"password\"/></label>"
            + "<button type=\"submit\">Sign in</button></form></body></html>";
    }
}
