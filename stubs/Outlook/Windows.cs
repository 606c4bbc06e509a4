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
    public class ExplorerClass : Explorer
    {
        readonly ApplicationClass app;
        MAPIFolder folder;
        readonly List<object> selection = new List<object>();

        public ExplorerClass(ApplicationClass app, MAPIFolder folder)
        {
            this.app = app;
            this.folder = folder;
            CommandBars = new CommandBarsClass();
        }

        public Application Application => app;
        public OlObjectClass Class => OlObjectClass.olExplorer;
        public NameSpace Session => app.Session;
        public object Parent => app;
        public MAPIFolder CurrentFolder
        {
            get => folder;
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
        public Selection Selection => new SelectionClass(app, this, selection);
        public string Caption => folder?.Name + " - Outlook";
        public OlWindowState WindowState { get; set; } = OlWindowState.olNormalWindow;
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 1024;
        public int Height { get; set; } = 768;
        public CommandBars CommandBars { get; }
        /// <summary>The reply or forward being written in the reading pane, if any.</summary>
        public object ActiveInlineResponse { get; private set; }
        public object ActiveInlineResponseWordEditor => null;

        public void Activate()
        {
            app.activeExplorer = this;
            app.activeInspector = null;
            Activate_?.Invoke();
        }
        public void Close()
        {
            Close_?.Invoke();
            ((ExplorersClass)app.Explorers).Remove(this);
            if (app.activeExplorer == this)
                app.activeExplorer = null;
        }
        public void Display() => Activate();
        /// <summary>Every pane of this explorer is shown.</summary>
        public bool IsPaneVisible(OlPane Pane) => true;

        /// <summary>Selects items of the current folder (the user clicking them): SelectionChange.</summary>
        public void Select(params object[] items)
        {
            selection.Clear();
            selection.AddRange(items);
            SelectionChange?.Invoke();
        }

        /// <summary>Starts a reply/forward in the reading pane (inline response): InlineResponse.</summary>
        public void StartInlineResponse(object item)
        {
            ActiveInlineResponse = item;
            InlineResponse?.Invoke(item);
        }

        public void CloseInlineResponse()
        {
            if (ActiveInlineResponse == null)
                return;
            ActiveInlineResponse = null;
            InlineResponseClose?.Invoke();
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
        readonly ApplicationClass app;
        readonly List<object> items;
        public SelectionClass(ApplicationClass app, object parent, IEnumerable<object> items) { this.app = app; Parent = parent; this.items = items.ToList(); }
        public Application Application => app;
        public object Parent { get; }
        public int Count => items.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")] public object this[object Index] => Item(Index);
        public object Item(object Index) => items[(int)Index - 1];
        public IEnumerator<object> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ExplorersClass : Explorers
    {
        readonly ApplicationClass app;
        readonly List<ExplorerClass> list = new List<ExplorerClass>();
        public ExplorersClass(ApplicationClass app) { this.app = app; }
        public Application Application => app;
        public object Parent => app;
        public int Count => list.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")] public Explorer this[object Index] => Item(Index);
        public Explorer Item(object Index) => list[(int)Index - 1];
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
            switch (idMso)
            {
                case "SendDefault": mail?.Send(); break;
                case "FileSave": mail?.Save(); break;
                case "FileClose": mail?.Close(OlInspectorClose.olPromptForSave); break;
            }
        }

        public Application Application => app;
        public OlObjectClass Class => OlObjectClass.olInspector;
        public NameSpace Session => app.Session;
        public object Parent => app;
        public object CurrentItem { get; }
        public string Caption => (CurrentItem as _MailItem)?.Subject + " - Message";
        public OlEditorType EditorType => OlEditorType.olEditorHTML;
        public object WordEditor => null;
        public OlWindowState WindowState { get; set; } = OlWindowState.olNormalWindow;
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 800;
        public int Height { get; set; } = 600;
        public CommandBars CommandBars { get; }

        public void Activate()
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

        public void Display(object Modal = null) => Activate();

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
        public Application Application => app;
        public object Parent => app;
        public int Count => list.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")] public Inspector this[object Index] => Item(Index);
        public Inspector Item(object Index) => list[(int)Index - 1];
        public Inspector Add(object Item)
        {
            if (!(Item is MailItemClass m))
                return Open(Item);
            m.Display();
            return m.inspector;
        }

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

    public class CategoriesClass : List<Category>, Categories
    {
        [System.Runtime.CompilerServices.IndexerName("_Default")] public Category this[object Index] => Item(Index);
        public Category Item(object Index) => Index is int i ? base[i - 1] : Find(c => c.Name == (string)Index);
        public Category Add(string Name, object Color = null, object ShortcutKey = null)
        {
            var c = new CategoryClass { Name = Name, Color = Color is OlCategoryColor col ? col : OlCategoryColor.olCategoryColorNone };
            base.Add(c);
            return c;
        }
        public void Remove(object Index) => base.Remove(Item(Index));
    }

    public class CategoryClass : Category
    {
        public string Name { get; set; }
        public OlCategoryColor Color { get; set; }
        public string CategoryID { get; } = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
    }

    public class SyncObjectsClass : List<SyncObject>, SyncObjects
    {
        public SyncObjectsClass() { AppFolders = new SyncObjectClass("Application Folders"); Add(AppFolders); }
        public SyncObject AppFolders { get; }
        [System.Runtime.CompilerServices.IndexerName("_Default")] public SyncObject this[object Index] => Item(Index);
        public SyncObject Item(object Index) => base[(int)Index - 1];
    }

    /// <summary>A send/receive group: Start runs it (nothing to transfer here) and raises SyncStart and SyncEnd.</summary>
    public class SyncObjectClass : SyncObject
    {
        public SyncObjectClass(string name) { Name = name; }
        public string Name { get; }
        public void Start()
        {
            SyncStart?.Invoke();
            SyncEnd?.Invoke();
        }
        public void Stop() { }
        public event SyncObjectEvents_SyncStartEventHandler SyncStart;
        public event SyncObjectEvents_SyncEndEventHandler SyncEnd;
    }
}
