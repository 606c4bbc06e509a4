// Stand-in for Add-in Express (AddinExpress.MSO): the Outlook event components. ADXOutlookAppEvents listens
// to the Outlook application (the stand-in's objects) and raises the framework's events; ADXOutlookItemsEvents
// listens to one folder's items, calling its Process* overrides; ADXOutlookItemEvents is kept, connected to no item.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.MSO
{
    public class ADXOlItemSendEventArgs : EventArgs
    {
        public ADXOlItemSendEventArgs(object item, bool cancel) { Item = item; Cancel = cancel; }
        public object Item { get; }
        public bool Cancel { get; set; }
    }

    public delegate void ADXOlItemSend_EventHandler(object sender, ADXOlItemSendEventArgs e);
    public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);
    public delegate void ADXOlInspector_EventHandler(object sender, object inspector, string folderName);
    public delegate void ADXOlContextMenu_EventHandler(object sender, object commandBar, object target);
    public delegate void ADXOlExplorerInlineResponseEx_EventHandler(object sender, object itemObject, object explorerObject);
    public delegate void ADXOlExplorerInlineResponseCloseEx_EventHandler(object sender, object explorerObject);

    /// <summary>Outlook application-level events, raised through the module (errors go to OnError).</summary>
    public class ADXOutlookAppEvents : Component, IADXHostConnected
    {
        ADXAddinModule module;
        readonly HashSet<object> hookedExplorers = new HashSet<object>();

        public ADXOutlookAppEvents() { }
        public ADXOutlookAppEvents(IContainer container) { container?.Add(this); }

        public event ADXOlItemSend_EventHandler ItemSend;
        public event EventHandler Quit;
        public event EventHandler CommandBarsUpdate;
        public event ADXOlExplorer_EventHandler ExplorerFolderSwitch;
        public event ADXOlInspector_EventHandler InspectorClose;
        /// <summary>
        /// ItemContextMenuDisplay and CommandBarsUpdate are declared but never raised in this stub,
        /// unlike Add-in Express.
        /// </summary>
        public event ADXOlContextMenu_EventHandler ItemContextMenuDisplay;
        public event ADXOlExplorerInlineResponseEx_EventHandler ExplorerInlineResponseEx;
        public event ADXOlExplorerInlineResponseCloseEx_EventHandler ExplorerInlineResponseCloseEx;

        void Raise(Action a)
        {
            if (module != null) module.Guard(a); else a();
        }

        public void OnHostConnected(ADXAddinModule module)
        {
            this.module = module;
            if (!(module.HostApplication is Outlook.Application app))
                return;
            app.ItemSend += (object item, ref bool cancel) =>
            {
                var args = new ADXOlItemSendEventArgs(item, cancel);
                Raise(() => ItemSend?.Invoke(this, args));
                cancel = args.Cancel;
            };
            ((Outlook.ApplicationEvents_11_Event)app).Quit += () => Raise(() => Quit?.Invoke(this, EventArgs.Empty));
            foreach (Outlook.Explorer e in app.Explorers)
                Hook(e);
            app.Explorers.NewExplorer += Hook;
            app.Inspectors.NewInspector += i =>
                ((Outlook.InspectorEvents_10_Event)i).Close += () => Raise(() => InspectorClose?.Invoke(this, i, FolderNameOf(i.CurrentItem)));
        }

        void Hook(Outlook.Explorer e)
        {
            if (!hookedExplorers.Add(e))
                return;
            e.FolderSwitch += () => Raise(() => ExplorerFolderSwitch?.Invoke(this, e));
            e.InlineResponse += item => Raise(() => ExplorerInlineResponseEx?.Invoke(this, item, e));
            e.InlineResponseClose += () => Raise(() => ExplorerInlineResponseCloseEx?.Invoke(this, e));
        }

        static string FolderNameOf(object item)
        {
            try
            {
                return ((item as Outlook._DocumentItem)?.Parent as Outlook.MAPIFolder)?.Name ?? "";
            }
            catch
            {
                return "";
            }
        }

    }


    /// <summary>Events of one folder's items (ItemAdd/ItemChange/ItemRemove, folder and item moves): override the Process* members.</summary>
    public abstract class ADXOutlookItemsEvents : IDisposable
    {
        readonly ADXAddinModule module;
        Outlook.Items items;

        protected ADXOutlookItemsEvents(ADXAddinModule module) { this.module = module; }

        public bool IsConnected => items != null;

        /// <summary>
        /// The stub ignores autoCleanup and accepts only a folder object. Add-in Express also takes
        /// a default-folder value and uses autoCleanup to release the connected COM objects itself.
        /// </summary>
        public void ConnectTo(object folder, bool autoCleanup)
        {
            RemoveConnection();
            items = (folder as Outlook.MAPIFolder ?? throw new ArgumentException("Not an Outlook folder.", nameof(folder))).Items;
            items.ItemAdd += OnItemAdd;
            items.ItemChange += OnItemChange;
            items.ItemRemove += OnItemRemove;
        }

        public void RemoveConnection()
        {
            if (items == null)
                return;
            items.ItemAdd -= OnItemAdd;
            items.ItemChange -= OnItemChange;
            items.ItemRemove -= OnItemRemove;
            items = null;
        }

        void Raise(Action a)
        {
            if (module != null) module.Guard(a); else a();
        }

        void OnItemAdd(object item) => Raise(() => ProcessItemAdd(item));
        void OnItemChange(object item) => Raise(() => ProcessItemChange(item));
        void OnItemRemove() => Raise(ProcessItemRemove);

        public virtual void ProcessItemAdd(object item) { }
        public virtual void ProcessItemChange(object item) { }
        public virtual void ProcessItemRemove() { }
        /// <summary>
        /// The stub never calls ProcessBeforeFolderMove or ProcessBeforeItemMove, which Add-in
        /// Express raises from the folder's move events.
        /// </summary>
        public virtual void ProcessBeforeFolderMove(object moveTo, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeItemMove(object item, object moveTo, ADXCancelEventArgs e) { }

        public void Dispose()
        {
            RemoveConnection();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>Events of one Outlook item: the add-in keeps one and connects no item to it.</summary>
    public abstract class ADXOutlookItemEvents : IDisposable
    {
        /// <summary>
        /// The stub has no ConnectTo and IsConnected is fixed at false, so no item event ever
        /// arrives. In Add-in Express this class connects to an item and raises its events.
        /// </summary>
        protected ADXOutlookItemEvents(ADXAddinModule module) { }

        public bool IsConnected => false;

        public void RemoveConnection() { }

        public void Dispose() => GC.SuppressFinalize(this);
    }
}
