/*
 * Follows one Outlook inspector window: it hooks Activate and Close and attaches the base class's
 * handlers once, at construction, to the inspector's current item. Activation marks the add-in UI
 * ready and calls OnActivate. Dispose releases the inspector reference before the base class
 * disposes.
 */
using System;

using AddinExpress.OL;
using Microsoft.Office.Interop.Outlook;
using Marshal = System.Runtime.InteropServices.Marshal;

namespace galvadex.Client.COMAddin.OL.Implementation
{
    public class CInspectorMailItemEventHandler : CMailItemEvents
    {
        private Inspector _inspector = null;
        public Inspector Inspector
        {
            get { return _inspector; }
        }

        /// <summary>
        /// Follows one inspector window (created by CMailItemEventHandlerCollection) and the mail
        /// item it shows.
        /// </summary>
        public CInspectorMailItemEventHandler(Inspector inspector)
        {
            _inspector = inspector;
            // The cast is needed because Inspector also has Activate and Close methods, which hide
            // the events of the same names.
            var events = (InspectorEvents_10_Event)inspector;
            events.Activate += Inspector_Activate;
            events.Close += OnWindowClosed;
            // A current item that is not a MailItem is passed as null.
            AttachHandlers(inspector.CurrentItem as MailItem);
        }
      
        public override CMailItemEvents.EAttachedTo AttachedTo
        { 
            get {
                return EAttachedTo.Inspector;
            }
        }

        private void Inspector_Activate()
        {
            logger.Trace("Inspector_Activate called.");
            if (!AddinModule.IsUiReady)
            {
                AddinModule.IsUiReady = true;
            }
            OnActivate();
        }

        protected override void Dispose(bool disposing)
        {
            if (_inspector != null)
            {
                COlUtils.ReleaseCOMObjects(_inspector);
                _inspector = null;
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Gives the name of the current item's parent folder; a parent that is not a MAPIFolder
        /// gives null, and so does any exception, including a null handlers reference.
        /// </summary>
        public String FolderName
        {
            get {
                try {
                    using (var c = new CComContainer())
                    {
                        var mailItem = handlers.GetCurrentItem(c);
                        var parent = mailItem.Parent as MAPIFolder;
                        if (parent != null)
                        {
                            return parent.Name;
                        }
                    }
                }
                catch (System.Exception)
                {
                    return null;
                }
                return null;
            }            
        }

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
