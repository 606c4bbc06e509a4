// Stand-in for Add-in Express (AddinExpress.MSO): the Outlook event components. ADXOutlookAppEvents listens
// to the Outlook application (the stand-in's objects) and raises the framework's events; ADXOutlookItemsEvents
// and ADXOutlookItemEvents listen to one folder's items and one item, calling their Process* overrides.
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
    public delegate void ADXOlNewInspector_EventHandler(object sender, object inspector, string folderName);

    /// <summary>Outlook application-level events, raised through the module (errors go to OnError).</summary>
    public class ADXOutlookAppEvents : Component, IADXHostConnected
    {
        ADXAddinModule module;
        readonly HashSet<object> hookedExplorers = new HashSet<object>();

        public ADXOutlookAppEvents() { }
        public ADXOutlookAppEvents(IContainer container) { container?.Add(this); }

        public event ADXOlItemSend_EventHandler ItemSend;
        public event EventHandler Quit;
        public event EventHandler Startup;
        public event EventHandler CommandBarsUpdate;
        public event ADXOlExplorer_EventHandler ExplorerFolderSwitch;
        public event ADXOlExplorer_EventHandler ExplorerSelectionChange;
        public event ADXOlExplorer_EventHandler NewExplorer;
        public event ADXOlNewInspector_EventHandler NewInspector;
        public event ADXOlInspector_EventHandler InspectorClose;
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
            app.Explorers.NewExplorer += e =>
            {
                Hook(e);
                Raise(() => NewExplorer?.Invoke(this, e));
            };
            app.Inspectors.NewInspector += i =>
            {
                var folder = FolderNameOf(i.CurrentItem);
                Raise(() => NewInspector?.Invoke(this, i, folder));
                ((Outlook.InspectorEvents_10_Event)i).Close += () => Raise(() => InspectorClose?.Invoke(this, i, FolderNameOf(i.CurrentItem)));
            };
        }

        void Hook(Outlook.Explorer e)
        {
            if (!hookedExplorers.Add(e))
                return;
            e.FolderSwitch += () => Raise(() => ExplorerFolderSwitch?.Invoke(this, e));
            e.SelectionChange += () => Raise(() => ExplorerSelectionChange?.Invoke(this, e));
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
        Outlook.Items items;
        Outlook.MAPIFolder folder;

        protected ADXOutlookItemsEvents(ADXAddinModule module) { Module = module; }

        public ADXAddinModule Module { get; }
        public bool IsConnected => items != null;
        public object FolderObj => folder;

        public void ConnectTo(object folder, bool autoCleanup)
        {
            RemoveConnection();
            this.folder = folder as Outlook.MAPIFolder;
            if (this.folder == null)
                throw new ArgumentException("Not an Outlook folder.", nameof(folder));
            items = this.folder.Items;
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
            folder = null;
        }

        void Raise(Action a)
        {
            if (Module != null) Module.Guard(a); else a();
        }

        void OnItemAdd(object item) => Raise(() => ProcessItemAdd(item));
        void OnItemChange(object item) => Raise(() => ProcessItemChange(item));
        void OnItemRemove() => Raise(ProcessItemRemove);

        public virtual void ProcessItemAdd(object item) { }
        public virtual void ProcessItemChange(object item) { }
        public virtual void ProcessItemRemove() { }
        public virtual void ProcessBeforeFolderMove(object moveTo, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeItemMove(object item, object moveTo, ADXCancelEventArgs e) { }

        public void Dispose()
        {
            RemoveConnection();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>Events of one Outlook item: override the Process* members.</summary>
    public abstract class ADXOutlookItemEvents : IDisposable
    {
        Outlook.ItemEvents_10_Event item;
        readonly List<Action> unhook = new List<Action>();

        protected ADXOutlookItemEvents(ADXAddinModule module) { Module = module; }

        public ADXAddinModule Module { get; }
        public bool IsConnected => item != null;

        void Raise(Action a)
        {
            if (Module != null) Module.Guard(a); else a();
        }

        public void ConnectTo(object item, bool autoCleanup)
        {
            RemoveConnection();
            this.item = item as Outlook.ItemEvents_10_Event;
            if (this.item == null)
                return;
            Outlook.ItemEvents_10_ReplyEventHandler reply = (object r, ref bool c) => { var e = new ADXCancelEventArgs(item, c); Raise(() => ProcessReply(r, e)); c = e.Cancel; };
            Outlook.ItemEvents_10_ReplyAllEventHandler replyAll = (object r, ref bool c) => { var e = new ADXCancelEventArgs(item, c); Raise(() => ProcessReplyAll(r, e)); c = e.Cancel; };
            Outlook.ItemEvents_10_ForwardEventHandler forward = (object f, ref bool c) => { var e = new ADXCancelEventArgs(item, c); Raise(() => ProcessForward(f, e)); c = e.Cancel; };
            Outlook.ItemEvents_10_SendEventHandler send = (ref bool c) => { var e = new ADXCancelEventArgs(item, c); Raise(() => ProcessSend(e)); c = e.Cancel; };
            Outlook.ItemEvents_10_WriteEventHandler write = (ref bool c) => { var e = new ADXCancelEventArgs(item, c); Raise(() => ProcessWrite(e)); c = e.Cancel; };
            Outlook.ItemEvents_10_CloseEventHandler close = (ref bool c) => { var e = new ADXCancelEventArgs(item, c); Raise(() => ProcessClose(e)); c = e.Cancel; };
            Outlook.ItemEvents_10_OpenEventHandler open = (ref bool c) => { var e = new ADXCancelEventArgs(item, c); Raise(() => ProcessOpen(e)); c = e.Cancel; };
            Outlook.ItemEvents_10_PropertyChangeEventHandler prop = n => Raise(() => ProcessPropertyChange(n));
            var i = this.item;
            i.Reply += reply; i.ReplyAll += replyAll; i.Forward += forward; i.Send += send; i.Write += write; i.Close += close; i.Open += open; i.PropertyChange += prop;
            unhook.Add(() => { i.Reply -= reply; i.ReplyAll -= replyAll; i.Forward -= forward; i.Send -= send; i.Write -= write; i.Close -= close; i.Open -= open; i.PropertyChange -= prop; });
        }

        public void RemoveConnection()
        {
            foreach (var u in unhook)
                u();
            unhook.Clear();
            item = null;
        }

        public virtual void ProcessReply(object response, ADXCancelEventArgs e) { }
        public virtual void ProcessReplyAll(object response, ADXCancelEventArgs e) { }
        public virtual void ProcessForward(object forward, ADXCancelEventArgs e) { }
        public virtual void ProcessSend(ADXCancelEventArgs e) { }
        public virtual void ProcessWrite(ADXCancelEventArgs e) { }
        public virtual void ProcessClose(ADXCancelEventArgs e) { }
        public virtual void ProcessOpen(ADXCancelEventArgs e) { }
        public virtual void ProcessPropertyChange(string name) { }

        public void Dispose()
        {
            RemoveConnection();
            GC.SuppressFinalize(this);
        }
    }
}
