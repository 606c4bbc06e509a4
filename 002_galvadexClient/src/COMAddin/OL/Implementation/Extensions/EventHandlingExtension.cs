/*
 * Provides null-safe event raising and connects ICommand objects to the click events of Add-in
 * Express ribbon buttons.
 */
using AddinExpress.MSO;
using System;
using System.Windows.Input;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class EventHandlingExtension
    {
        public static void RaiseEvent(this EventHandler handler, object sender, EventArgs e)
        {
            // An extension method may be called on a null delegate, so an event with no
            // subscribers can be raised without a check at the call site.
            if (handler != null)
                handler(sender, e);
        }

        public static void RaiseEvent<T>(this EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            if (handler != null)
                handler(sender, e);
        }

        public static void AssignCommand(this ADXRibbonButton rb, ICommand command)
        {
            // Each call adds another handler, so assigning twice runs the command twice per click.
            // CanExecute is never consulted, and the parameter is always null.
            rb.OnClick += (sender, control, pressed) => { command.Execute(null); };
        }

        public static ADXRibbonOnAction_EventHandler AsHandler(this ICommand command)
        {
            return (sender, control, pressed) => { command.Execute(null); };
        }

    }
}
