// The host example's entry point: OutlookHost.exe [--user=address] [--name="Display Name"] [--profile=name]
// [--addin=path/MSOutlookToolbar.dll]. It starts the add-in and reads commands from standard input; the commands
// run on the main (UI) thread, which keeps a WinForms message loop as Outlook's does.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace OutlookHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            string Opt(string name, string fallback) =>
                args.Where(a => a.StartsWith("--" + name + "=")).Select(a => a.Substring(name.Length + 3)).FirstOrDefault() ?? fallback;

            var address = Opt("user", Environment.UserName + "@localhost");
            var name = Opt("name", Environment.UserName);
            var addinPath = Opt("addin", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MSOutlookToolbar.dll"));

            Application.EnableVisualStyles();
            var context = new WindowsFormsSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(context);

            var moduleType = Host.FindModuleType(Assembly.LoadFrom(addinPath), out var loadError);
            if (moduleType == null)
            {
                Console.Error.WriteLine("No add-in module registered as " + Host.ProgId + " in " + addinPath
                    + (loadError != null ? " (some of its types could not be loaded: " + loadError + ")" : ""));
                return 2;
            }
            var host = new Host(Console.Out);
            if (!host.Start(moduleType, name, address, Opt("profile", "Outlook")))
                return 1;
            Console.WriteLine("Outlook is running (" + address + "); type help for the commands.");

            // Standard input is read on its own thread; each line runs on the UI thread.
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    var more = true;
                    context.Send(_ => more = host.Execute(line), null);
                    if (!more)
                        break;
                }
                context.Post(_ =>
                {
                    if (!host.Quitted)
                        host.Execute("quit");
                    Application.ExitThread();
                }, null);
            }) { IsBackground = true };
            reader.Start();
            Application.Run();
            return 0;
        }
    }
}
