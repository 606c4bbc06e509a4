/*
 * Subscribes the nested handler object to the Outlook events of the item held in _currentItem, and
 * unsubscribes and releases that item on disposal. AttachHandlers casts the current item to
 * ItemEvents_10_Event and keeps the result in _events, which DetachHandlers later uses to remove
 * the same nine handlers. Both DisposeMailItem and Dispose detach before releasing the item, so
 * the subscriptions are removed while the COM object is still held. The BeforeAutoSave handler
 * saves the secure draft when ShouldHandleEvent allows it.
 */
using System;

namespace galvadex.Client.COMAddin.OL
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    public abstract partial class CMailItemEvents
    {
        protected partial class MailItemEventsHandlers
        {
            /// <summary>
            /// The item whose events are subscribed; null while nothing is subscribed.
            /// </summary>
            private Outlook.ItemEvents_10_Event _events;

            /// <summary>
            /// Subscribes the current item's events to the MailItemEvents_* handlers. Nothing is
            /// subscribed for a null item.
            /// </summary>
            private void AttachHandlers()
            {
                // The as-cast gives null both for a null item and for an object without these
                // events, and either way _events stays null and nothing is attached.
                _events = _currentItem.Value as Outlook.ItemEvents_10_Event;
                if (_events == null)
                {
                    return;
                }
                // Each += here is paired with a -= of the same method in DetachHandlers; a handler
                // added twice to the same item would also run twice per event.
                _events.BeforeDelete += MailItemEvents_BeforeDelete;
                _events.CustomPropertyChange += MailItemEvts_CustomPropertyChange;
                _events.PropertyChange += MailItemEvts_PropertyChange;
                _events.Forward += MailItemEvents_Forward;
                _events.ReplyAll += MailItemEvents_ReplyAll;
                _events.Reply += MailItemEvents_Reply;
                _events.Write += MailItemEvents_Write;
                _events.Close += MailItemEvents_Close;
                _events.BeforeAutoSave += MailItemEvents_BeforeAutoSave;
            }

            private void DetachHandlers()
            {
                // The field is copied and cleared before unsubscribing, so a repeated or reentrant
                // call finds null and returns instead of removing the handlers a second time.
                var events = _events;
                _events = null;
                if (events == null)
                {
                    return;
                }
                events.BeforeDelete -= MailItemEvents_BeforeDelete;
                events.CustomPropertyChange -= MailItemEvts_CustomPropertyChange;
                events.PropertyChange -= MailItemEvts_PropertyChange;
                events.Forward -= MailItemEvents_Forward;
                events.ReplyAll -= MailItemEvents_ReplyAll;
                events.Reply -= MailItemEvents_Reply;
                events.Write -= MailItemEvents_Write;
                events.Close -= MailItemEvents_Close;
                events.BeforeAutoSave -= MailItemEvents_BeforeAutoSave;
            }

            /// <summary>
            /// Outlook's automatic save of an open item saves the secure draft as well.
            /// </summary>
            private void MailItemEvents_BeforeAutoSave(ref bool Cancel)
            {
                // The transaction starts before the item and ShouldHandleEvent are checked, so it
                // is recorded even when no draft is saved.
                OutlookTransaction.Start("BAS", "MailItem:BeforeAutoSave");
                var mailItem = _currentItem.Value;
                if (mailItem != null && ShouldHandleEvent())
                {
                    // Cancel is passed by reference so SaveDraft can cancel Outlook's own
                    // autosave; the last argument is true only when the owner is attached to an
                    // inline response.
                    SaveDraft(mailItem, ref Cancel, true, owner.AttachedTo == EAttachedTo.InlineResponse);
                }
            }

            /// <summary>
            /// Unsubscribes the events and releases the item; a final release drops every
            /// reference the add-in holds to it.
            /// </summary>
            public void DisposeMailItem(bool isFinal)
            {
                // Detaching comes first so the events are removed from the item before either
                // release below drops it.
                DetachHandlers();
                if (isFinal)
                {
                    _currentItem.DisposeFinal();
                }
                else
                {
                    _currentItem.Dispose();
                }
            }

            /// <summary>
            /// The flag is set before any work, so a second call returns at once; with disposing
            /// false only the flag changes and the COM wrappers are not touched.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                if (disposing)
                {
                    DetachHandlers();
                    _currentItem.Dispose();
                }
            }
        }
    }
}
