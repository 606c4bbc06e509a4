using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using MelraRia.ClientLib;
using galvadex.Client.COMAddin.OL.Implementation.EventHandling;
using Exception = System.Exception;

namespace galvadex.Client.COMAddin.OL.Implementation
{
    /// <summary>
    /// The registry of the mail-item event handlers: one per Outlook explorer and inspector window
    /// (created as the windows open, dropped when they close), plus the handler of the item context
    /// menu. It knows which window was active last and hands the explorer's selection changes to
    /// its pellemex pane.
    /// </summary>
    public class CMailItemEventHandlerCollection : IEnumerable<CMailItemEvents>, IDisposable
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static CMailItemEventHandlerCollection Instance { get; private set; } = new CMailItemEventHandlerCollection();

        private readonly object sync = new object();
        private readonly List<CMailItemEvents> handlers = new List<CMailItemEvents>();
        private readonly List<Session> broadcastSessions = new List<Session>();
        private Explorers explorers;
        private Inspectors inspectors;

        /// <summary>
        /// The handler of the explorer that was active last.
        /// </summary>
        public CExplorerMailItemEventHandler ActiveExplorer { get; private set; }

        /// <summary>
        /// The handler of the window (explorer or inspector) that was active last.
        /// </summary>
        public CMailItemEvents ActiveItem { get; private set; }

        public CMailItemEvents.EAttachedTo ActiveType => ActiveItem?.AttachedTo ?? CMailItemEvents.EAttachedTo.Explorer;

        /// <summary>
        /// The handler of the item context menu; it takes part in the enumeration like the others.
        /// </summary>
        public CApplicationMailItemEventHandler Application { get; set; }

        /// <summary>
        /// True while the active explorer shows an inline response.
        /// </summary>
        public static bool IsInlineResponse => Instance.ActiveExplorer?.IsInlineResponse == true;

        public bool IsAttached => explorers != null;

        /// <summary>
        /// Creates the handlers of the open explorers and inspectors and follows the windows opened
        /// later. Runs once; later calls do nothing.
        /// </summary>
        public static void Attach(Microsoft.Office.Interop.Outlook.Application app)
        {
            Instance.AttachTo(app);
        }

        private void AttachTo(Microsoft.Office.Interop.Outlook.Application app)
        {
            if (app == null || IsAttached) return;
            logger.Info("Attaching mail item event handlers to Outlook's explorers and inspectors.");

            explorers = app.Explorers;
            inspectors = app.Inspectors;
            explorers.NewExplorer += Explorers_NewExplorer;
            inspectors.NewInspector += Inspectors_NewInspector;

            for (int i = 1; i <= explorers.Count; i++)
            {
                Add(new CExplorerMailItemEventHandler(explorers[i]));
            }
            for (int i = 1; i <= inspectors.Count; i++)
            {
                Add(new CInspectorMailItemEventHandler(inspectors[i]));
            }

            var active = app.ActiveExplorer();
            lock (sync)
            {
                ActiveExplorer = handlers.OfType<CExplorerMailItemEventHandler>().FirstOrDefault(h => active != null && h.Explorer == active)
                                 ?? handlers.OfType<CExplorerMailItemEventHandler>().FirstOrDefault();
                ActiveItem = ActiveItem ?? ActiveExplorer;
            }
        }

        /// <summary>
        /// Routes the selection changes of the form's explorer to the form. Safe to call again:
        /// the route is replaced, not added twice. Attaches the collection first when the start-up
        /// has not done it yet.
        /// </summary>
        public static void AttachPelleMexToSelectionChange(olfrmExplorerDS form)
        {
            if (!Instance.IsAttached)
            {
                Attach(AddinModule.CurrentInstance?.outlookApp as Microsoft.Office.Interop.Outlook.Application);
            }
            CExplorerMailItemEventHandler handler;
            lock (Instance.sync)
            {
                handler = Instance.handlers.OfType<CExplorerMailItemEventHandler>().FirstOrDefault(h => form.ExplorerObj != null && h.Explorer == form.ExplorerObj)
                          ?? Instance.ActiveExplorer;
            }
            if (handler == null)
            {
                logger.Info("AttachPelleMexToSelectionChange :: no explorer handler yet.");
                return;
            }
            handler.SelectionChange = args => form.ExplorerSelectionChange(args.Item);
        }

        private void Explorers_NewExplorer(Explorer explorer)
        {
            logger.Info("New explorer opened.");
            Add(new CExplorerMailItemEventHandler(explorer));
        }

        private void Inspectors_NewInspector(Inspector inspector)
        {
            logger.Info("New inspector opened.");
            var handler = new CInspectorMailItemEventHandler(inspector);
            Add(handler);
            // A new inspector comes up active.
            ActiveItem = handler;
        }

        private void Add(CMailItemEvents handler)
        {
            handler.Activate += Handler_Activate;
            handler.WindowClosed += Handler_WindowClosed;
            lock (sync)
            {
                handlers.Add(handler);
            }
        }

        private void Handler_Activate(CMailItemEvents handler)
        {
            lock (sync)
            {
                ActiveItem = handler;
                if (handler is CExplorerMailItemEventHandler explorerHandler)
                {
                    ActiveExplorer = explorerHandler;
                }
            }
        }

        private void Handler_WindowClosed(CMailItemEvents handler)
        {
            lock (sync)
            {
                handlers.Remove(handler);
                if (ActiveExplorer == handler)
                {
                    ActiveExplorer = handlers.OfType<CExplorerMailItemEventHandler>().FirstOrDefault();
                }
                if (ActiveItem == handler)
                {
                    ActiveItem = ActiveExplorer;
                }
            }
            handler.Activate -= Handler_Activate;
            handler.WindowClosed -= Handler_WindowClosed;
            handler.Dispose();
        }

        /// <summary>
        /// Registers an account session with the handlers; with replace, the sessions registered
        /// before are dropped.
        /// </summary>
        public void AddBroadcast(bool replace, Session session)
        {
            lock (sync)
            {
                if (replace)
                {
                    broadcastSessions.Clear();
                }
                if (session != null && !broadcastSessions.Contains(session))
                {
                    broadcastSessions.Add(session);
                }
            }
        }

        public IReadOnlyList<Session> BroadcastSessions
        {
            get
            {
                lock (sync)
                {
                    return broadcastSessions.ToList();
                }
            }
        }

        /// <summary>
        /// Gives the secure message guid to every handler attached to the same mail item.
        /// </summary>
        public void SetMessageGuid(_MailItem mailItem, string messageGuid)
        {
            if (mailItem == null) return;
            string entryId = null;
            try
            {
                entryId = mailItem.EntryID;
            }
            catch (Exception)
            {
                // An unsaved item has no entry id yet.
            }
            using (var cc = new CComContainer())
            {
                foreach (var handler in this)
                {
                    var current = handler.GetCurrentItem(cc);
                    if (current == null) continue;
                    try
                    {
                        if (ReferenceEquals(current, mailItem) || (!string.IsNullOrEmpty(entryId) && current.EntryID == entryId))
                        {
                            handler.MessageGuid = messageGuid;
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Info(ex, "SetMessageGuid :: cannot compare items.");
                    }
                }
            }
        }

        public IEnumerator<CMailItemEvents> GetEnumerator()
        {
            List<CMailItemEvents> snapshot;
            lock (sync)
            {
                snapshot = handlers.ToList();
            }
            if (Application != null)
            {
                snapshot.Add(Application);
            }
            return snapshot.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Stops following Outlook's windows and disposes every handler.
        /// </summary>
        public void Dispose()
        {
            if (explorers != null)
            {
                explorers.NewExplorer -= Explorers_NewExplorer;
                inspectors.NewInspector -= Inspectors_NewInspector;
                explorers = null;
                inspectors = null;
            }
            foreach (var handler in this)
            {
                try
                {
                    handler.Dispose();
                }
                catch (Exception ex)
                {
                    logger.Info(ex, "Dispose :: handler could not be disposed.");
                }
            }
            lock (sync)
            {
                handlers.Clear();
                broadcastSessions.Clear();
                ActiveExplorer = null;
                ActiveItem = null;
            }
            Application = null;
        }
    }
}
