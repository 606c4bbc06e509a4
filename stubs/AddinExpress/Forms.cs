// Stand-in for Add-in Express (AddinExpress.OL): Outlook forms (regions embedded in explorer and inspector
// windows). ADXOlForm is a WinForms Form; the forms manager creates one per window from FormClassName (in the
// module's assembly) and raises the forms' events when the window's selection or folder changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.OL
{
    /// <summary>
    /// Where a form shows in explorers. InspectorPane is the default (0), which the module's designer leaves unset:
    /// such an item is a form of inspectors only (the module's GetInspectorForm looks for it there).
    /// </summary>
    public enum ADXOlExplorerLayout { InspectorPane = 0, BottomReadingPane = 11, BottomTodoBar = 13, RightReadingPane = 101 }
    /// <summary>Where a form shows in inspectors; Unknown (the default): in none.</summary>
    public enum ADXOlInspectorLayout { Unknown = 0, TopSubpane = 3, DockBottom = 103 }
    [Flags] public enum ADXOlExplorerItemTypes { olNone = 0, olMailItem = 1, olAppointmentItem = 2, olContactItem = 4, olTaskItem = 8 }
    [Flags] public enum ADXOlInspectorItemTypes { olNone = 0, olMail = 512 }
    public enum ADXOlCachingStrategy { None = 0, OneInstanceForAllFolders = 1, OneInstanceForAllFoldersAndExplorers = 2 }
    public enum ADXOlSplitterBehavior { Standard = 0, None = 1 }
    public enum ADXOlInspectorMode { Compose = 0, Read = 1, Both = 2 }
    public enum ADXRegionBorderStyle { None = 0, Single = 1 }
    public enum EmbeddedFormStates { Visible = 1, Hidden = 2, Minimized = 4, Any = 7 }

    public class BeforeFormInstanceCreateEventArgs : EventArgs
    {
        public ADXOlForm Form { get; set; }
    }
    public class ReadingPaneHideEventArgs : EventArgs { }
    public class ReadingPaneShowEventArgs : EventArgs
    {
        /// <summary>Where the reading pane shows; the stand-in's explorer has it on the right.</summary>
        public ADXOlExplorerLayout ReadingPaneLayout { get; set; } = ADXOlExplorerLayout.RightReadingPane;
    }
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }
    public class ADXFolderSwitchEventArgs : EventArgs { }
    public class ADXAfterFormHideEventArgs : EventArgs { }
    public class ADXPostMessageReceivedEventArgs : EventArgs { }

    /// <summary>A form embedded in an Outlook window.</summary>
    public class ADXOlForm : Form
    {
        public delegate void BeforeFormShow_EventHandler();
        public delegate void AfterFormShow_EventHandler();
        public delegate void SelectionChange_EventHandler();
        public delegate void ADXFolderSwitchEventHandler(object sender, ADXFolderSwitchEventArgs args);
        public delegate void AfterFormHide_EventHandler(object sender, ADXAfterFormHideEventArgs e);
        public delegate void PostMessageReceived_EventHandler(object sender, ADXPostMessageReceivedEventArgs e);
        public delegate void BeforeInspectorSubpaneClose_EventHandler();

        public event BeforeFormShow_EventHandler ADXBeforeFormShow;
        public event AfterFormShow_EventHandler ADXAfterFormShow;
        public event SelectionChange_EventHandler ADXSelectionChange;
        public event ADXFolderSwitchEventHandler ADXFolderSwitch;
        public event AfterFormHide_EventHandler ADXAfterFormHide;
        /// <summary>
        /// The stub never raises ADXPostMessageReceived, and the form has no ADXPostMessage to post
        /// one, unlike Add-in Express, where a posted message comes back through this event.
        /// </summary>
        public event PostMessageReceived_EventHandler ADXPostMessageReceived;
        public event BeforeInspectorSubpaneClose_EventHandler ADXBeforeInspectorSubpaneClose;

        public object ExplorerObj { get; internal set; }
        public object InspectorObj { get; internal set; }
        public object FolderObj { get; internal set; }
        public object OutlookAppObj { get; internal set; }
        public bool Active { get; internal set; }
        public bool EnableHeader { get; set; }
        public IntPtr CurrentOutlookWindowHandle { get; internal set; }
        public ADXOlFormsCollectionItem Item { get; internal set; }

        internal void RaiseBeforeFormShow() => ADXBeforeFormShow?.Invoke();
        internal void RaiseAfterFormShow() => ADXAfterFormShow?.Invoke();
        internal void RaiseSelectionChange() => ADXSelectionChange?.Invoke();
        internal void RaiseFolderSwitch() => ADXFolderSwitch?.Invoke(this, new ADXFolderSwitchEventArgs());
        internal void RaiseAfterFormHide() => ADXAfterFormHide?.Invoke(this, new ADXAfterFormHideEventArgs());
        internal void RaiseBeforeInspectorSubpaneClose() => ADXBeforeInspectorSubpaneClose?.Invoke();
    }

    /// <summary>One kind of form: where it shows (layouts, item types) and its live instances.</summary>
    public class ADXOlFormsCollectionItem : Component
    {
        internal readonly List<ADXOlForm> instances = new List<ADXOlForm>();

        public ADXOlFormsCollectionItem() { }
        public ADXOlFormsCollectionItem(IContainer container) { container?.Add(this); }

        public string FormClassName { get; set; }
        public ADXOlExplorerLayout ExplorerLayout { get; set; }
        public ADXOlInspectorLayout InspectorLayout { get; set; }
        public ADXOlExplorerItemTypes ExplorerItemTypes { get; set; }
        public ADXOlInspectorItemTypes InspectorItemTypes { get; set; }
        public ADXOlInspectorMode InspectorMode { get; set; } = ADXOlInspectorMode.Both;
        /// <summary>
        /// Cached, Splitter and RegionBorder are only stored here: the stub makes one form per
        /// window and never reuses it across folders or explorers, unlike Add-in Express, which
        /// shares an instance under the OneInstanceForAll caching strategies.
        /// </summary>
        public ADXOlCachingStrategy Cached { get; set; }
        public ADXOlSplitterBehavior Splitter { get; set; }
        public ADXRegionBorderStyle RegionBorder { get; set; }
        public bool Enabled { get; set; } = true;
        public bool IsHiddenStateAllowed { get; set; } = true;
        internal ADXOlFormsManager Manager { get; set; }

        public int FormInstanceCount => instances.Count;
        public ADXOlForm FormInstances(int index) => index >= 0 && index < instances.Count ? instances[index] : null;

        /// <summary>The instance in the active explorer (or the active inspector).</summary>
        public ADXOlForm GetCurrentForm() => GetCurrentForm(EmbeddedFormStates.Any);

        public ADXOlForm GetCurrentForm(EmbeddedFormStates state)
        {
            var app = Manager?.Application;
            var window = (object)app?.ActiveInspector() ?? app?.ActiveExplorer();
            return instances.FirstOrDefault(f => (f.ExplorerObj == window || f.InspectorObj == window) && Matches(f, state))
                ?? instances.FirstOrDefault(f => Matches(f, state));
        }

        static bool Matches(ADXOlForm f, EmbeddedFormStates state)
        {
            var current = f.Visible ? EmbeddedFormStates.Visible : EmbeddedFormStates.Hidden;
            return (state & current) != 0;
        }

        /// <summary>The instance in a given window (explorer or inspector), or null.</summary>
        public ADXOlForm GetForm(object window) => instances.FirstOrDefault(f => f.ExplorerObj == window || f.InspectorObj == window);

        /// <summary>Shows the form in the given window (explorer or inspector) now.</summary>
        public void ApplyTo(object window) => Manager?.EnsureForm(this, window);
    }

    /// <summary>Creates and drives the module's forms.</summary>
    public class ADXOlFormsManager : Component, IADXHostConnected
    {
        public delegate void BeforeFormInstanceCreate_EventHandler(object sender, BeforeFormInstanceCreateEventArgs args);
        public delegate void NewInspector_EventHandler(object inspectorObj);
        public delegate void ReadingPaneHide_EventHandler(object sender, ReadingPaneHideEventArgs args);
        public delegate void ReadingPaneShow_EventHandler(object sender, ReadingPaneShowEventArgs args);
        public delegate void Error_EventHandler(object sender, ErrorEventArgs args);

        public event BeforeFormInstanceCreate_EventHandler ADXBeforeFormInstanceCreate;
        public event NewInspector_EventHandler ADXNewInspector;
        public event ReadingPaneHide_EventHandler ADXReadingPaneHide;
        public event ReadingPaneShow_EventHandler ADXReadingPaneShow;
        public event Error_EventHandler OnError;

        public ADXOlFormsManager() { Items = new ADXOlFormsCollection(this); }
        public ADXOlFormsManager(IContainer container) : this() { container?.Add(this); }

        public ADXOlFormsCollection Items { get; }
        public ADXAddinModule Owner { get; private set; }
        internal Outlook._Application Application => Owner?.HostApplication as Outlook._Application;

        public void SetOwner(ADXAddinModule owner) { Owner = owner; }

        public void OnHostConnected(ADXAddinModule module)
        {
            Owner = Owner ?? module;
            var app = module.HostApplication as Outlook.Application;
            if (app == null)
                return;
            app.Explorers.NewExplorer += HookExplorer;
            app.Inspectors.NewInspector += i =>
            {
                Raise(() => ADXNewInspector?.Invoke(i));
                // Beyond the olNone check, the stub ignores InspectorItemTypes and InspectorMode,
                // so every new inspector gets the form. Add-in Express shows it only for matching
                // item types and for the compose or read mode chosen.
                foreach (var item in Items.Where(x => x.Enabled && x.InspectorItemTypes != ADXOlInspectorItemTypes.olNone && x.InspectorLayout != ADXOlInspectorLayout.Unknown))
                    EnsureForm(item, i);
                ((Outlook.InspectorEvents_10_Event)i).Close += () => CloseForms(i);
            };
        }

        /// <summary>Shows the forms in the explorers open at start-up (new explorers get theirs when they open).</summary>
        internal void ShowExplorerForms()
        {
            foreach (Outlook.Explorer e in Application?.Explorers ?? Enumerable.Empty<Outlook.Explorer>())
                HookExplorer(e);
        }

        readonly HashSet<object> hookedExplorers = new HashSet<object>();

        void HookExplorer(Outlook.Explorer e)
        {
            if (!hookedExplorers.Add(e))
                return;
            // Forms show in every explorer whatever its current folder, and a folder switch
            // neither hides nor shows them. Add-in Express matches the current folder's item type
            // against ExplorerItemTypes.
            foreach (var item in Items.Where(x => x.Enabled && x.ExplorerItemTypes != ADXOlExplorerItemTypes.olNone && x.ExplorerLayout != ADXOlExplorerLayout.InspectorPane))
                EnsureForm(item, e);
            e.SelectionChange += () =>
            {
                foreach (var f in FormsOf(e))
                    Raise(f.RaiseSelectionChange);
            };
            e.FolderSwitch += () =>
            {
                foreach (var f in FormsOf(e))
                {
                    f.FolderObj = e.CurrentFolder;
                    Raise(f.RaiseFolderSwitch);
                }
            };
        }

        IEnumerable<ADXOlForm> FormsOf(object window) =>
            Items.SelectMany(i => i.instances).Where(f => f.ExplorerObj == window || f.InspectorObj == window).ToList();

        void CloseForms(object inspector)
        {
            foreach (var f in FormsOf(inspector))
            {
                Raise(f.RaiseBeforeInspectorSubpaneClose);
                f.Item.instances.Remove(f);
                Raise(f.Close);
            }
        }

        /// <summary>Creates (once per window) and shows the item's form in a window, raising the forms' events in order.</summary>
        internal ADXOlForm EnsureForm(ADXOlFormsCollectionItem item, object window)
        {
            var existing = item.instances.FirstOrDefault(f => f.ExplorerObj == window || f.InspectorObj == window);
            if (existing != null)
                return existing;
            var args = new BeforeFormInstanceCreateEventArgs();
            Raise(() => ADXBeforeFormInstanceCreate?.Invoke(this, args));
            ADXOlForm form = args.Form;
            if (form == null)
            {
                var type = FindFormType(item.FormClassName);
                if (type == null)
                {
                    Raise(() => throw new TypeLoadException("Form class not found: " + item.FormClassName));
                    return null;
                }
                Raise(() => form = (ADXOlForm)Activator.CreateInstance(type));
                if (form == null)
                    return null;
            }
            form.Item = item;
            form.OutlookAppObj = Owner?.HostApplication;
            if (window is Outlook._Explorer ex)
            {
                form.ExplorerObj = window;
                form.FolderObj = ex.CurrentFolder;
            }
            else
            {
                form.InspectorObj = window;
            }
            form.Active = true;
            item.instances.Add(form);
            Raise(form.RaiseBeforeFormShow);
            Raise(form.Show);
            Raise(form.RaiseAfterFormShow);
            return form;
        }

        Type FindFormType(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            var asm = Owner?.GetType().Assembly;
            return asm?.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
        }

        /// <summary>Raised by the host when the user hides or shows the reading pane of the explorer.</summary>
        public void RaiseReadingPaneHide() => Raise(() => ADXReadingPaneHide?.Invoke(this, new ReadingPaneHideEventArgs()));
        public void RaiseReadingPaneShow() => Raise(() => ADXReadingPaneShow?.Invoke(this, new ReadingPaneShowEventArgs()));

        /// <summary>Runs a form event: an exception goes to this manager's OnError (and on to the module if not handled).</summary>
        void Raise(Action a)
        {
            try
            {
                a();
            }
            catch (Exception ex)
            {
                var inner = ex is System.Reflection.TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Log.Add("Error: " + inner);
                var args = new ErrorEventArgs(inner);
                try { OnError?.Invoke(this, args); } catch (Exception e2) { Log.Add("Error in OnError: " + e2); }
                if (!args.Handled)
                    Owner?.RaiseError(inner);
            }
        }
    }

    public class ADXOlFormsCollection : List<ADXOlFormsCollectionItem>
    {
        readonly ADXOlFormsManager owner;
        public ADXOlFormsCollection(ADXOlFormsManager owner) { this.owner = owner; }
        public new void Add(ADXOlFormsCollectionItem item)
        {
            item.Manager = owner;
            base.Add(item);
        }
    }

    /// <summary>The framework's own log of the forms manager.</summary>
    public static class Log
    {
        static readonly List<string> messages = new List<string>();

        public static void Add(string message)
        {
            lock (messages)
                messages.Add(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message);
        }

        /// <summary>The messages logged so far, oldest first.</summary>
        public static IList<string> Messages
        {
            get
            {
                lock (messages)
                    return messages.ToList();
            }
        }

        public static string GetMessages()
        {
            lock (messages)
                return string.Join(Environment.NewLine, messages);
        }

        public static void Save(string fileName)
        {
            File.WriteAllText(fileName, GetMessages(), Encoding.UTF8);
        }
    }
}
