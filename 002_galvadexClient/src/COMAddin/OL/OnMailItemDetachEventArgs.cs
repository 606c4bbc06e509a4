/*
 * Event data that carries a CMailItemEvents instance. It is set once at construction and cannot be
 * changed afterwards.
 */
using System;

namespace galvadex.Client.COMAddin.OL
{
    class OnMailItemDetachEventArgs : EventArgs
    {
        public CMailItemEvents Events { get; private set; }

        internal OnMailItemDetachEventArgs(CMailItemEvents events)
        {
            this.Events = events;
        }
    }
}
