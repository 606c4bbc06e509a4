// Stand-in for Outlook itself: explorer windows (a folder and a selection), inspector windows (one item),
// the collections that raise NewExplorer/NewInspector, categories and sync objects (in memory).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Keeps Outlook's windows in memory: explorers hold a folder, a selection and hidden panes,
    /// and inspectors hold one item. Opening, activating and closing update the application's
    /// active-window fields and raise the window and collection events synchronously from the
    /// calling method. The collections number windows from 1.
    /// </summary>
    public class ExplorerClass : Explorer
    {
        readonly ApplicationClass app;
        MAPIFolder folder;
        readonly List<object> selection = new List<object>();
        readonly HashSet<OlPane> hiddenPanes = new HashSet<OlPane>();

        public ExplorerClass(ApplicationClass app, MAPIFolder folder)
        {
            this.app = app;
            this.folder = folder;
        }

        public NameSpace Session => app.Session;
        public MAPIFolder CurrentFolder
        {
            get => folder;
            // No BeforeFolderSwitch is raised here, so a switch cannot be cancelled as it can in
            // Outlook; FolderSwitch and SelectionChange follow at once.
            set
            {
                if (value == folder)
                    return;
                folder = value;
                selection.Clear();
                FolderSwitch?.Invoke();
                SelectionChange?.Invoke();
            }
        }
        public Selection Selection => new SelectionClass(selection);
        public OlWindowState WindowState { get; set; } = OlWindowState.olNormalWindow;
        public int Left { get; set; }
        public int Top { get; set; }
        /// <summary>
        /// The size starts at a fixed 1024 by 768 and changes only when set, while Outlook reports
        /// the real window's size.
        /// </summary>
        public int Width { get; set; } = 1024;
        public int Height { get; set; } = 768;
        /// <summary>The reply or forward being written in the reading pane: none, as no reply is started there.</summary>
        public object ActiveInlineResponse => null;

        public void Activate()
        {
            app.activeExplorer = this;
            app.activeInspector = null;
            Activate_?.Invoke();
        }
        internal void Close()
        {
            Close_?.Invoke();
            ((ExplorersClass)app.Explorers).Remove(this);
            if (app.activeExplorer == this)
                app.activeExplorer = null;
        }
        /// <summary>Whether a pane of this explorer is shown: each is until ShowPane hides it.</summary>
        public bool IsPaneVisible(OlPane Pane) => !hiddenPanes.Contains(Pane);

        /// <summary>Shows or hides a pane (the user's View menu; e.g. olPreview is the reading pane).</summary>
        public void ShowPane(OlPane Pane, bool Visible)
        {
            if (Visible) hiddenPanes.Remove(Pane); else hiddenPanes.Add(Pane);
        }

        /// <summary>Selects items of the current folder (the user clicking them): SelectionChange.</summary>
        public void Select(params object[] items)
        {
            selection.Clear();
            selection.AddRange(items);
            SelectionChange?.Invoke();
        }

        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        public event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
        ExplorerEvents_10_CloseEventHandler Close_;
        ExplorerEvents_10_ActivateEventHandler Activate_;
        event ExplorerEvents_10_CloseEventHandler ExplorerEvents_10_Event.Close { add => Close_ += value; remove => Close_ -= value; }
        event ExplorerEvents_10_ActivateEventHandler ExplorerEvents_10_Event.Activate { add => Activate_ += value; remove => Activate_ -= value; }
        public event ExplorerEvents_10_InlineResponseEventHandler InlineResponse;
        public event ExplorerEvents_10_InlineResponseCloseEventHandler InlineResponseClose;
    }

    public class SelectionClass : Selection
    {
        readonly List<object> items;
        public SelectionClass(IEnumerable<object> items) { this.items = items.ToList(); }
        public int Count => items.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")] public object this[object Index] => items[(int)Index - 1];
        public IEnumerator<object> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ExplorersClass : Explorers
    {
        readonly ApplicationClass app;
        readonly List<ExplorerClass> list = new List<ExplorerClass>();
        public ExplorersClass(ApplicationClass app) { this.app = app; }
        public int Count => list.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")] public Explorer this[object Index] => list[(int)Index - 1];
        public Explorer Add(object Folder, OlFolderDisplayMode DisplayMode = OlFolderDisplayMode.olFolderDisplayNormal)
        {
            var e = new ExplorerClass(app, (MAPIFolder)Folder);
            list.Add(e);
            NewExplorer?.Invoke(e);
            return e;
        }
        internal void Remove(ExplorerClass e) => list.Remove(e);
        public IEnumerator<Explorer> GetEnumerator() => list.Cast<Explorer>().ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;
    }

    public class InspectorClass : Inspector
    {
        readonly ApplicationClass app;
        public InspectorClass(ApplicationClass app, object item)
        {
            this.app = app;
            CurrentItem = item;
            var commandBars = new CommandBarsClass();
            commandBars.ExecuteMsoHandler = ExecuteMso;
            CommandBars = commandBars;
        }

        /// <summary>The ribbon commands of a mail window that act on its item.</summary>
        void ExecuteMso(string idMso)
        {
            var mail = CurrentItem as MailItemClass;
            // Only these three idMso values act, and only on a mail item; any other does nothing
            // here, whereas Outlook runs the built-in command it names.
            switch (idMso)
            {
                case "SendDefault": mail?.Send(); break;
                case "FileSave": mail?.Save(); break;
                case "FileClose": mail?.Close(OlInspectorClose.olPromptForSave); break;
            }
        }

        public object CurrentItem { get; }
        public OlWindowState WindowState { get; set; } = OlWindowState.olNormalWindow;
        public CommandBars CommandBars { get; }

        internal void Activate()
        {
            app.activeInspector = this;
            Activate_?.Invoke();
        }

        /// <summary>Closes the window through its item (the item's Close event may cancel).</summary>
        public void Close(OlInspectorClose SaveMode)
        {
            if (CurrentItem is MailItemClass m && m.inspector == this)
                m.Close(SaveMode);
            else
                Closed();
        }

        internal void Closed()
        {
            Close_?.Invoke();
            ((InspectorsClass)app.Inspectors).Remove(this);
            if (app.activeInspector == this)
                app.activeInspector = null;
        }

        InspectorEvents_10_CloseEventHandler Close_;
        InspectorEvents_10_ActivateEventHandler Activate_;
        event InspectorEvents_10_CloseEventHandler InspectorEvents_10_Event.Close { add => Close_ += value; remove => Close_ -= value; }
        event InspectorEvents_10_ActivateEventHandler InspectorEvents_10_Event.Activate { add => Activate_ += value; remove => Activate_ -= value; }
    }

    public class InspectorsClass : Inspectors
    {
        readonly ApplicationClass app;
        readonly List<InspectorClass> list = new List<InspectorClass>();
        public InspectorsClass(ApplicationClass app) { this.app = app; }
        public int Count => list.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")] public Inspector this[object Index] => list[(int)Index - 1];

        /// <summary>Opens a window on an item: NewInspector, then it becomes the active window.</summary>
        internal InspectorClass Open(object item)
        {
            var i = new InspectorClass(app, item);
            list.Add(i);
            NewInspector?.Invoke(i);
            i.Activate();
            return i;
        }
        internal void Remove(InspectorClass i) => list.Remove(i);
        public IEnumerator<Inspector> GetEnumerator() => list.Cast<Inspector>().ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }

    /// <summary>The profile's categories (the add-in reaches them late-bound: Item, Add, then Color).</summary>
    public class CategoriesClass : List<Category>, Categories
    {
        public Category Item(object Index) => Index is int i ? base[i - 1] : Find(c => ((CategoryClass)c).Name == (string)Index);
        public Category Add(string Name, object Color = null, object ShortcutKey = null)
        {
            var c = new CategoryClass { Name = Name, Color = Color is OlCategoryColor col ? col : OlCategoryColor.olCategoryColorNone };
            base.Add(c);
            return c;
        }
    }

    public class CategoryClass : Category
    {
        public string Name { get; set; }
        public OlCategoryColor Color { get; set; }
    }

    public class SyncObjectsClass : List<SyncObject>, SyncObjects
    {
        public SyncObjectsClass() { AppFolders = new SyncObjectClass(); Add(AppFolders); }
        public SyncObject AppFolders { get; }
    }

    /// <summary>A send/receive group: Start runs it (nothing to transfer here) and raises SyncEnd.</summary>
    public class SyncObjectClass : SyncObject
    {
        /// <summary>
        /// SyncEnd is raised at once on the caller's thread with no SyncStart or Progress, unlike
        /// Outlook, whose send/receive runs in the background.
        /// </summary>
        public void Start() => SyncEnd?.Invoke();
        public event SyncObjectEvents_SyncEndEventHandler SyncEnd;
    }
}
