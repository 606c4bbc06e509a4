// Stand-in for the product's back-end servers: starts BackendServer on 127.0.0.1 with one portal and its users.
//   Server.exe <port> [--portal <guid>] [--name <portal name>] [--icon <png file>] [--point-addin] [user@domain=password ...]
// --icon gives the portal's icon (default: a square in a colour taken from the portal guid).
// Prints the directory, messaging, support and sign-in URLs, then serves until Enter (or end of input).
// A registration's confirmation mail (body with the add-in's registration block) is printed and written to
// registration-<user>.txt in the working directory.
// --point-addin writes them where the add-in reads them: the runtime values of its registry key (CRuntimeOps
// cccUrl, supportUrl, authUiUrl) under HKCU (on Mono, the per-user registry files).
using System;
using System.Linq;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("usage: Server.exe <port> [--portal <guid>] [--name <portal name>] [--icon <png file>] [--point-addin] [user@domain=password ...]");
                return 2;
            }
            var portalGuid = Guid.NewGuid();
            var name = "Local portal";
            var users = new System.Collections.Generic.List<string[]>();
            var pointAddin = false;
            byte[] icon = null;
            for (var i = 1; i < args.Length; i++)
            {
                if (args[i] == "--portal" && i + 1 < args.Length)
                    portalGuid = Guid.Parse(args[++i]);
                else if (args[i] == "--name" && i + 1 < args.Length)
                    name = args[++i];
                else if (args[i] == "--icon" && i + 1 < args.Length)
                    icon = System.IO.File.ReadAllBytes(args[++i]);
                else if (args[i] == "--point-addin")
                    pointAddin = true;
                else if (args[i].Contains("="))
                    users.Add(args[i].Split(new[] { '=' }, 2));
            }

            using (var server = new BackendServer(port) { Log = Console.WriteLine, MailFolder = Environment.CurrentDirectory })
            {
                var portal = server.Store.AddPortal(portalGuid, name, new string(name.Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant());
                portal.Settings.WebAppLink = server.ServiceUrl(portal.Guid).Replace("/api", "/webapp");
                portal.Settings.WebmailLink = server.ServiceUrl(portal.Guid).Replace("/api", "/webmail");
                server.Brand(portal, icon);
                foreach (var user in users)
                    server.Store.AddUser(portal, user[0], user[1]);
                server.Start();
                if (pointAddin)
                    using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\galvadex\galvadex Toolbar for Outlook\runtime"))
                    {
                        key.SetValue("9D4C1E7A2B", server.DirectoryUrl);
                        key.SetValue("9D4C1E7A2C", server.SupportUrl);
                        key.SetValue("9D4C1E7A2D", server.AuthUiUrl);
                        Console.WriteLine($"add-in pointed here: HKCU\\{key.Name.Substring(key.Name.IndexOf('\\') + 1)}");
                    }
                Console.WriteLine($"directory: {server.DirectoryUrl}");
                Console.WriteLine($"portal {portal.Name} {portal.Guid:D}: {server.ServiceUrl(portal.Guid)}");
                Console.WriteLine($"support: {server.SupportUrl}");
                Console.WriteLine($"sign-in page: {server.AuthUiUrl}");
                Console.WriteLine("users: " + string.Join(", ", users.Select(u => u[0])));
                if (Console.In.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
