// Stand-in for Add-in Express (AddinExpress.MSO): the add-in module (a Component), its events and event
// arguments. The host (stubs/OutlookHost) connects it to the Outlook stand-in and raises its events in the
// framework's order; an exception in a handler goes to OnError, as the framework does, and the host goes on.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;

namespace AddinExpress.MSO
{
    [Flags]
    public enum ADXOfficeHostApp { ohaNone = 0, ohaExcel = 1, ohaWord = 2, ohaOutlook = 4, ohaPowerPoint = 8, ohaAccess = 16, ohaProject = 32, ohaFrontPage = 64, ohaMapPoint = 128, ohaVisio = 256, ohaPublisher = 512, ohaInfoPath = 1024 }

    public enum OutlookShutdownBehavior { Normal = 0, Fast = 1 }

    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);
    public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);
    public delegate void ADXRibbonBeforeLoad_EventHandler(object sender, ADXRibbonBeforeLoadEventArgs e);
    public delegate void ADXRibbonLoaded_EventHandler(object sender, IRibbonUI ribbon);

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error) { ADXError = error; }
        public Exception ADXError { get; }
        public bool Handled { get; set; }
    }

    public class ADXSendMessageEventArgs : EventArgs
    {
        public ADXSendMessageEventArgs(int message, IntPtr wParam) { Message = message; WParam = wParam; }
        public int Message { get; }
        public IntPtr WParam { get; }
    }

    public class ADXRibbonBeforeLoadEventArgs : EventArgs
    {
        public ADXRibbonBeforeLoadEventArgs(string ribbonId, string xml) { RibbonId = ribbonId; Xml = xml; }
        public string RibbonId { get; }
        public string Xml { get; set; }
    }

    /// <summary>The ribbon as Office hands it to the add-in.</summary>
    public interface IRibbonUI { }

    /// <summary>The control a ribbon callback is raised for, with the window (explorer or inspector) it sits in.</summary>
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
    }

    /// <summary>
    /// The base of an Add-in Express module. The host sets <see cref="HostApplication"/> and raises the events
    /// through the Raise* members; every handler runs inside <see cref="Guard"/>, which hands an exception to OnError.
    /// </summary>
    public class ADXAddinModule : Component
    {
        static ADXAddinModule currentInstance;
        readonly List<ADXRibbonUI> loadedRibbons = new List<ADXRibbonUI>();
        SynchronizationContext mainContext;
        int mainThreadId;

        public ADXAddinModule()
        {
            currentInstance = this;
            mainContext = SynchronizationContext.Current;
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public ADXAddinModule(IContainer container) : this() { container?.Add(this); }

        public static ADXAddinModule CurrentInstance => currentInstance;

        public object HostApplication { get; private set; }
        public string HostVersion { get; private set; } = "";
        public int HostMajorVersion
        {
            get
            {
                int.TryParse((HostVersion ?? "").Split('.')[0], out var major);
                return major;
            }
        }
        public string AddinName { get; set; }
        public string Description { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public OutlookShutdownBehavior OutlookShutdownBehavior { get; set; }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXError_EventHandler OnError;
        public event ADXSendMessage_EventHandler OnSendMessage;
        public event ADXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad;
        public event ADXRibbonLoaded_EventHandler OnRibbonLoaded;

        /// <summary>The ribbons Office has loaded (one per ribbon id), after OnRibbonLoaded.</summary>
        public IList<ADXRibbonUI> LoadedRibbons => loadedRibbons;

        /// <summary>Errors that reached OnError (handled or not), as the host reports them.</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        // ---- the host's side ----

        /// <summary>Connects the module to its host, as Office does when it loads the add-in.</summary>
        public void ConnectHost(object application, string hostVersion)
        {
            HostApplication = application;
            HostVersion = hostVersion;
            mainContext = SynchronizationContext.Current ?? mainContext;
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            foreach (var c in ModuleComponents().OfType<IADXHostConnected>())
                c.OnHostConnected(this);
        }

        /// <summary>Runs a handler as the framework does: an exception goes to OnError; false if one was thrown.</summary>
        public bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                RaiseError(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
                return false;
            }
        }

        public void RaiseError(Exception ex)
        {
            Errors.Add(ex);
            var args = new ADXErrorEventArgs(ex);
            try
            {
                OnError?.Invoke(args);
            }
            catch (Exception inner)
            {
                Errors.Add(inner);
            }
            if (!args.Handled)
                Console.Error.WriteLine("Add-in Express: unhandled error in the add-in: " + ex);
        }

        public bool RaiseAddinInitialize() => Guard(() => AddinInitialize?.Invoke(this, EventArgs.Empty));
        /// <summary>AddinStartupComplete, then the module's forms are shown in the open explorers.</summary>
        public bool RaiseAddinStartupComplete()
        {
            var ok = Guard(() => AddinStartupComplete?.Invoke(this, EventArgs.Empty));
            foreach (var forms in ModuleComponents().OfType<AddinExpress.OL.ADXOlFormsManager>())
                forms.ShowExplorerForms();
            return ok;
        }
        public bool RaiseAddinBeginShutdown() => Guard(() => AddinBeginShutdown?.Invoke(this, EventArgs.Empty));

        /// <summary>
        /// Builds the ribbon XML of one ribbon id from the module's ribbon tabs (and context menus), lets
        /// OnRibbonBeforeLoad change it, loads it and raises OnRibbonLoaded, as Office and the framework do.
        /// </summary>
        public ADXRibbonUI LoadRibbon(string ribbonId)
        {
            var kind = ADXRibbonsExtensions.FromRibbonId(ribbonId);
            var xml = ADXRibbonXml.Build(this, kind);
            var args = new ADXRibbonBeforeLoadEventArgs(ribbonId, xml);
            Guard(() => OnRibbonBeforeLoad?.Invoke(this, args));
            var ui = new ADXRibbonUI(ribbonId, args.Xml);
            // Office loads only well-formed ribbon XML.
            if (!Guard(() => XDocument.Parse(ui.Xml)))
                return null;
            loadedRibbons.Add(ui);
            Guard(() => OnRibbonLoaded?.Invoke(this, ui));
            return ui;
        }

        /// <summary>The components the module's designer created (its fields), as the framework finds them.</summary>
        public IEnumerable<Component> ModuleComponents()
        {
            for (var t = GetType(); t != null && t != typeof(ADXAddinModule); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(this) is Component c)
                        yield return c;
        }

        /// <summary>The field name a designer component is kept under (what the host calls it by).</summary>
        public string ComponentName(object component)
        {
            for (var t = GetType(); t != null && t != typeof(ADXAddinModule); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (ReferenceEquals(f.GetValue(this), component))
                        return f.Name;
            return null;
        }

        // ---- what the add-in calls ----

        public ADXRibbonControl FindRibbonControl(string id) =>
            ModuleComponents().OfType<ADXRibbonControl>().FirstOrDefault(c => c.Id == id);

        /// <summary>Sends a message to the module's hidden window: OnSendMessage runs on the main thread; the call waits for it.</summary>
        public void SendMessage(int message) => SendMessage(message, IntPtr.Zero, IntPtr.Zero);

        public void SendMessage(int message, IntPtr wParam, IntPtr lParam)
        {
            var args = new ADXSendMessageEventArgs(message, wParam);
            if (mainContext == null || Thread.CurrentThread.ManagedThreadId == mainThreadId)
                Guard(() => OnSendMessage?.Invoke(this, args));
            else
                mainContext.Send(_ => Guard(() => OnSendMessage?.Invoke(this, args)), null);
        }

        public IntPtr GetOutlookWindowHandle(object window) => IntPtr.Zero;

        public virtual IContainer GetContainer() => Container;

        public virtual void UninstallControls() { }

        /// <summary>ClickOnce update check: this stand-in is not deployed through ClickOnce, so there is nothing to update.</summary>
        public void CheckForUpdates()
        {
            if (!IsNetworkDeployed())
                throw new InvalidOperationException("The add-in is not deployed through ClickOnce.");
        }

        /// <summary>True when the add-in was installed through ClickOnce (never, for this stand-in).</summary>
        public bool IsNetworkDeployed() => false;

        public bool IsMSINetworkDeployed() => false;
        public bool IsMSIAutoUpdateEnabled() => false;
        public string CheckForMSIUpdates() => string.Empty;
        public void LaunchMSIUpdates(string updateUrl)
        {
            throw new InvalidOperationException("The add-in is not deployed through MSI.");
        }

        public static void ADXRegister(Type t) { }
        public static void ADXUnregister(Type t) { }
    }

    /// <summary>Components that want the module and the host application once the host connects.</summary>
    public interface IADXHostConnected
    {
        void OnHostConnected(ADXAddinModule module);
    }

    /// <summary>A loaded ribbon: its id and XML.</summary>
    public class ADXRibbonUI : IRibbonUI
    {
        public ADXRibbonUI(string ribbonId, string xml)
        {
            RibbonId = ribbonId;
            Xml = xml;
        }
        public string RibbonId { get; }
        public string Xml { get; }
    }
}
