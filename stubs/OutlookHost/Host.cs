// The host example: it plays Outlook and Add-in Express for the add-in. It creates the Outlook stand-in
// (stubs/Outlook) and the add-in module (found by its ProgId, as COM creation by ProgId would), raises the
// module's start-up events in the framework's order, then carries out typed commands (the user's actions) and
// prints what happened after each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using AddinExpress.MSO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace OutlookHost
{
    /// <summary>
    /// Drives the add-in from typed commands. Start builds the in-memory Outlook, hooks its events,
    /// creates the module found by FindModuleType and raises its start-up events. Execute then
    /// splits each line with Tokenize and turns it into user actions on explorers, inspectors and
    /// the module's controls. Outlook's events and the outcome of each step go through Say into a
    /// shared list, which Flush prints after every command together with new Add-in Express log
    /// lines and module errors; counters ensure each of these is printed once. Start must run first
    /// because the commands read Outlook and Module, and after quit Execute returns false.
    /// </summary>
    public class Host
    {
        public const string ProgId = "OutlookToolbar.AddinModule";
        public const string OutlookVersion = "16.0.0.17126";

        readonly TextWriter output;
        readonly List<string> happened = new List<string>();
        int errorsShown;
        int logShown;

        public Host(TextWriter output) { this.output = output; }

        public ApplicationClass Outlook { get; private set; }
        public ADXAddinModule Module { get; private set; }
        public bool Quitted { get; private set; }

        ExplorerClass Explorer => (ExplorerClass)Outlook.ActiveExplorer();
        NameSpaceClass Session => (NameSpaceClass)Outlook.Session;

        /// <summary>The add-in module class of an assembly: the Add-in Express module registered under <see cref="ProgId"/>.</summary>
        public static Type FindModuleType(Assembly assembly) => FindModuleType(assembly, out _);

        /// <summary>As above; <paramref name="loadError"/> tells why some types of the assembly could not be loaded (null if all could).</summary>
        public static Type FindModuleType(Assembly assembly, out string loadError)
        {
            Type[] types;
            loadError = null;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
                loadError = ex.LoaderExceptions.FirstOrDefault(e => e != null)?.Message;
            }
            return types.FirstOrDefault(t => typeof(ADXAddinModule).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(p => p.Value == ProgId));
        }

        /// <summary>
        /// Starts Outlook with one explorer on the Inbox, creates the module and raises, as the framework does:
        /// AddinInitialize, the explorer ribbon's load (OnRibbonBeforeLoad, OnRibbonLoaded), AddinStartupComplete.
        /// False when the module could not be created.
        /// </summary>
        public bool Start(Type moduleType, string userName, string userAddress, string profileName = "Outlook")
        {
            Outlook = new ApplicationClass(profileName, userName, userAddress, OutlookVersion);
            HookOutlook();
            var explorer = (ExplorerClass)Outlook.Explorers.Add(Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
            explorer.Activate();
            ((COMAddInsClass)Outlook.COMAddIns).List.Add(new COMAddInClass { ProgId = ProgId, Description = moduleType.FullName, Connect = true });
            try
            {
                Module = (ADXAddinModule)Activator.CreateInstance(moduleType);
            }
            catch (Exception ex)
            {
                var inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Say("the add-in could not be created: " + inner.GetType().Name + ": " + inner.Message);
                Flush();
                return false;
            }
            Say("created " + moduleType.FullName);
            Module.ConnectHost(Outlook, OutlookVersion);
            Step("AddinInitialize", Module.RaiseAddinInitialize);
            Say("ribbon Microsoft.Outlook.Explorer " + (Module.LoadRibbon("Microsoft.Outlook.Explorer") != null ? "loaded" : "not loaded"));
            Step("AddinStartupComplete", Module.RaiseAddinStartupComplete);
            Flush();
            return true;
        }

        void Step(string name, Func<bool> raise) => Say(name + (raise() ? "" : " (stopped by an error)"));

        void HookOutlook()
        {
            Outlook.ItemSend += (object item, ref bool cancel) => Say("Outlook: ItemSend \"" + (item as _MailItem)?.Subject + "\"");
            foreach (var folder in Session.AllFolders())
            {
                var f = folder;
                f.Items.ItemAdd += item => Say("Outlook: " + f.Name + " ItemAdd \"" + (item as _MailItem)?.Subject + "\"");
            }
            Outlook.Inspectors.NewInspector += i =>
            {
                Say("Outlook: NewInspector \"" + (i.CurrentItem as _MailItem)?.Subject + "\"");
                var ribbon = (i.CurrentItem as _MailItem)?.Sent == true ? "Microsoft.Outlook.Mail.Read" : "Microsoft.Outlook.Mail.Compose";
                if (Module != null && !Module.LoadedRibbons.Any(r => r.RibbonId == ribbon))
                {
                    Say("ribbon " + ribbon + (Module.LoadRibbon(ribbon) != null ? " loaded" : " not loaded"));
                }
            };
        }

        void Say(string line)
        {
            lock (happened)
                happened.Add(line);
        }

        /// <summary>Prints what happened since the last print, and the errors that reached the module's OnError.</summary>
        void Flush()
        {
            lock (happened)
            {
                foreach (var l in happened)
                    output.WriteLine("  " + l);
                happened.Clear();
            }
            var log = AddinExpress.OL.Log.Messages;
            for (; logShown < log.Count; logShown++)
                output.WriteLine("  Add-in Express log: " + log[logShown].Split('\n')[0].Trim());
            if (Module != null)
                for (; errorsShown < Module.Errors.Count; errorsShown++)
                {
                    var e = Module.Errors[errorsShown];
                    output.WriteLine("  error (OnError): " + e.GetType().Name + ": " + e.Message.Split('\n')[0].Trim());
                }
            output.Flush();
        }

        /// <summary>Runs one command line; false once the user has quit.</summary>
        public bool Execute(string line)
        {
            var words = Tokenize(line);
            if (words.Count == 0)
                return !Quitted;
            var command = words[0].ToLowerInvariant();
            var args = words.Skip(1).ToList();
            output.WriteLine("> " + line.Trim());
            try
            {
                switch (command)
                {
                    case "controls": ListControls(); break;
                    case "click": Click(Arg(args, 0, "control name")); break;
                    case "new": NewMail(args); break;
                    case "select": Select(int.Parse(Arg(args, 0, "item number"))); break;
                    case "open": Open(); break;
                    case "reply": Respond(m => m.Reply()); break;
                    case "replyall": Respond(m => m.ReplyAll()); break;
                    case "forward": Respond(m => m.Forward()); break;
                    case "send": Send(); break;
                    case "folder": SwitchFolder(string.Join(" ", args)); break;
                    case "pane": ShowReadingPane(Arg(args, 0, "show or hide") == "show"); break;
                    case "list": ListFolder(args.Count > 0 ? FindFolder(string.Join(" ", args)) : (FolderClass)Explorer.CurrentFolder); break;
                    case "quit": Quit(); break;
                    case "help": Help(); break;
                    default: output.WriteLine("  unknown command (help lists them)"); break;
                }
            }
            catch (Exception ex)
            {
                Say("failed: " + ex.Message);
            }
            Flush();
            return !Quitted;
        }

        void Help()
        {
            output.WriteLine("  controls | click <name> | new to=<addr;addr> [cc=..] subject=\"..\" body=\"..\" [attach=<file;file>]");
            output.WriteLine("  select <n> | open | reply | replyall | forward | send | folder <name> | pane show|hide | list [folder] | quit");
        }

        static string Arg(List<string> args, int i, string what) => i < args.Count ? args[i] : throw new ArgumentException("missing " + what);

        /// <summary>Splits a line into words; "double quotes" keep spaces; name="value" stays one word.</summary>
        public static List<string> Tokenize(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (var c in line ?? "")
            {
                if (c == '"') { quoted = !quoted; any = true; continue; }
                if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any) words.Add(sb.ToString());
                    sb.Clear();
                    any = false;
                    continue;
                }
                sb.Append(c);
                any = true;
            }
            if (any) words.Add(sb.ToString());
            return words;
        }

        // ---- controls ----

        object ContextFor(ADXRibbonControl c)
        {
            var top = c;
            while (top.Parent != null) top = top.Parent;
            var explorerRibbon = (top.Ribbons & ADXRibbons.msrOutlookExplorer) != 0;
            // The context is picked from the active windows, not from the window whose ribbon
            // holds the control as in Office. It is the explorer only when the control's top
            // element is on the explorer ribbon and no inspector is active; otherwise it is the
            // active inspector, falling back to the explorer.
            return explorerRibbon && !(Outlook.ActiveInspector() is object) ? (object)Outlook.ActiveExplorer() : (object)Outlook.ActiveInspector() ?? Outlook.ActiveExplorer();
        }

        void ListControls()
        {
            var all = Module.ModuleComponents().ToList();
            foreach (var tab in all.OfType<ADXRibbonControl>().Where(c => c.Parent == null && (c is ADXRibbonTab || c is ADXBackstageView)))
                WriteRibbon(tab, 0);
            foreach (var bar in all.OfType<ADXCommandBar>())
            {
                output.WriteLine("  command bar " + Module.ComponentName(bar) + " \"" + bar.CommandBarName + "\"" + (bar.Visible ? "" : " (hidden)") + (bar.UseForRibbon ? "" : " (not in ribbon Outlook)"));
                foreach (var c in bar.Controls)
                    WriteBarControl(c, 2);
            }
            foreach (var b in all.OfType<ADXBuiltInControl>())
                output.WriteLine("  built-in " + Module.ComponentName(b) + " id " + b.Id + (b.HasActionHandler ? " (handled)" : ""));
        }

        void WriteRibbon(ADXRibbonControl c, int depth)
        {
            var kind = c.GetType().Name.Replace("ADXRibbon", "").Replace("ADXBackstage", "backstage ").ToLowerInvariant();
            var shown = c.IsShown(ContextFor(c));
            var clickable = c as ADXRibbonClickable;
            output.WriteLine("  " + new string(' ', depth * 2) + kind + " " + Module.ComponentName(c) + " \"" + (c.Caption ?? c.IdMso) + "\""
                + (shown ? " visible" : " hidden") + (clickable != null && clickable.HasClickHandler ? " (click)" : ""));
            var children = c is ADXBackstageTab bt ? bt.FirstColumn.Concat(c.Controls)
                : c is ADXBackstageGroup bg ? bg.TopItems.Concat(c.Controls) : c.Controls;
            foreach (var child in children)
                WriteRibbon(child, depth + 1);
        }

        void WriteBarControl(ADXCommandBarControl c, int depth)
        {
            var button = c as ADXCommandBarButton;
            output.WriteLine("  " + new string(' ', depth * 2) + c.GetType().Name.Replace("ADXCommandBar", "").ToLowerInvariant() + " " + Module.ComponentName(c)
                + " \"" + c.Caption + "\"" + (c.Visible ? " visible" : " hidden") + (button != null && button.HasClickHandler ? " (click)" : ""));
            if (c is ADXCommandBarPopup p)
                foreach (var child in p.Controls)
                    WriteBarControl(child, depth + 1);
        }

        void Click(string name)
        {
            var component = Module.ModuleComponents().FirstOrDefault(c => Module.ComponentName(c) == name)
                ?? Module.ModuleComponents().OfType<ADXRibbonControl>().FirstOrDefault(c => c.Id == name)
                ?? throw new ArgumentException("no control named " + name);
            switch (component)
            {
                case ADXRibbonClickable r:
                    Say("clicked " + name + (r.RaiseClick(ContextFor(r)) ? "" : " (the handler failed)"));
                    break;
                case ADXCommandBarButton b:
                    Say("clicked " + name + (b.RaiseClick() ? "" : " (the handler failed)"));
                    break;
                case ADXBuiltInControl bic:
                    ClickBuiltIn(name, bic);
                    break;
                default:
                    throw new ArgumentException(name + " cannot be clicked");
            }
        }

        /// <summary>A built-in button of the explorer's Standard bar: ActionEx first; Outlook's own action unless cancelled.</summary>
        void ClickBuiltIn(string name, ADXBuiltInControl bic)
        {
            var window = (object)Outlook.ActiveInspector() ?? Outlook.ActiveExplorer();
            var bar = new CommandBarClass("Standard", window);
            var button = new CommandBarButtonClass(bar);
            if (!bic.RaiseAction(button))
            {
                Say("clicked " + name + ": the add-in took the action over (cancelled Outlook's)");
                return;
            }
            Say("clicked " + name + ": Outlook's own action runs");
            // Only the ids listed below get an Outlook action here; for any other id nothing
            // follows the handler, whereas Outlook would run that control's own command.
            switch (bic.Id)
            {
                case 1757: ((MailItemClass)Outlook.CreateItem(OlItemType.olMailItem)).Display(); break;
                case 354: Respond(m => m.Reply()); break;
                case 355: Respond(m => m.ReplyAll()); break;
                case 356: case 1970: case 13158: Respond(m => m.Forward()); break;
            }
        }

        // ---- mail ----

        void NewMail(List<string> args)
        {
            var values = args.Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(p => p[0].ToLowerInvariant(), p => p.Length > 1 ? p[1] : "");
            var mail = (MailItemClass)Outlook.CreateItem(OlItemType.olMailItem);
            if (values.TryGetValue("to", out var to)) mail.To = to;
            if (values.TryGetValue("cc", out var cc)) mail.CC = cc;
            if (values.TryGetValue("subject", out var subject)) mail.Subject = subject;
            if (values.TryGetValue("body", out var body)) mail.Body = body;
            if (values.TryGetValue("attach", out var files))
                foreach (var file in files.Split(';').Where(f => f.Length > 0))
                    mail.Attachments.Add(Path.GetFullPath(file), OlAttachmentType.olByValue);
            mail.Display();
            Say("new mail \"" + mail.Subject + "\" to " + mail.To + ", " + mail.Attachments.Count + " attachment(s), open in a window");
        }

        void Select(int n)
        {
            var items = ((FolderClass)Explorer.CurrentFolder).ItemsList.ToList();
            if (n < 1 || n > items.Count)
                throw new ArgumentException("no item " + n + " in " + Explorer.CurrentFolder.Name);
            Explorer.Activate();
            Explorer.Select(items[n - 1]);
            Say("selected \"" + items[n - 1].Subject + "\"");
        }

        MailItemClass Selected() =>
            Explorer.Selection.Cast<object>().OfType<MailItemClass>().FirstOrDefault() ?? throw new InvalidOperationException("nothing selected");

        /// <summary>The item the user acts on: the open window's, else the explorer's selection.</summary>
        MailItemClass Current() => Outlook.ActiveInspector()?.CurrentItem as MailItemClass ?? Selected();

        void Open()
        {
            var item = Selected();
            item.Display();
            Say(item.IsOpen ? "opened \"" + item.Subject + "\"" : "the open was cancelled");
        }

        void Respond(Func<MailItemClass, MailItem> action)
        {
            var item = Current();
            var response = (MailItemClass)action(item);
            response.Display();
            Say("\"" + response.Subject + "\" to " + response.To + " open in a window");
        }

        void Send()
        {
            var item = Outlook.ActiveInspector()?.CurrentItem as MailItemClass ?? throw new InvalidOperationException("no mail window open");
            item.Send();
            var sent = Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail).Items.Cast<object>().OfType<MailItemClass>().Any(m => m.Subject == item.Subject && m.Sent);
            Say(item.Sent ? "sent \"" + item.Subject + "\"" + (sent ? " (copy in Sent Items)" : "") : "not sent: the send was cancelled");
        }

        FolderClass FindFolder(string name) =>
            Session.AllFolders().FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
            ?? throw new ArgumentException("no folder " + name);

        void SwitchFolder(string name)
        {
            Explorer.Activate();
            Explorer.CurrentFolder = FindFolder(name);
            Say("folder " + Explorer.CurrentFolder.FolderPath);
        }

        /// <summary>The user shows or hides the explorer's reading pane; Add-in Express tells the forms managers.</summary>
        void ShowReadingPane(bool visible)
        {
            Explorer.ShowPane(OlPane.olPreview, visible);
            foreach (var forms in Module.ModuleComponents().OfType<AddinExpress.OL.ADXOlFormsManager>())
                if (visible) forms.RaiseReadingPaneShow(); else forms.RaiseReadingPaneHide();
            Say("reading pane " + (visible ? "shown" : "hidden"));
        }

        void ListFolder(FolderClass folder)
        {
            var items = folder.ItemsList.ToList();
            output.WriteLine("  " + folder.FolderPath + ": " + items.Count + " item(s)");
            for (var i = 0; i < items.Count; i++)
            {
                var m = items[i];
                output.WriteLine("  " + (i + 1) + ". \"" + m.Subject + "\" from " + m.SenderEmailAddress + " to " + m.To
                    + (m.Attachments.Count > 0 ? ", " + m.Attachments.Count + " attachment(s)" : "") + (m.Sent ? ", sent " + m.SentOn.ToString("g") : ", not sent"));
            }
        }

        /// <summary>Outlook closes: its Quit event, then the module's AddinBeginShutdown.</summary>
        void Quit()
        {
            Outlook.Quit();
            Step("AddinBeginShutdown", Module.RaiseAddinBeginShutdown);
            Quitted = true;
        }
    }
}
