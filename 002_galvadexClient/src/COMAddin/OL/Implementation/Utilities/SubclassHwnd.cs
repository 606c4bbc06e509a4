/*
 * Subclasses a native window so callers can hook single window messages: handlers are keyed by
 * message id, and a handler returning true consumes the message, while false or no handler passes
 * it to the default window procedure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities
{
    public class SubclassHwnd : NativeWindow
    {
        /// <summary>
        /// Reading an unregistered id returns null; assigning replaces any earlier handler for that
        /// id.
        /// </summary>
        public Func<Message, bool> this[int index]
        {
            get { 
                Func<Message, bool> x; 
                this.overrides.TryGetValue(index, out x);
                return x;
            }
            set { this.overrides[index] = value; }
        }
        public void RemoveOverride(int index)
        {
            if (this.overrides.ContainsKey(index))
            {
                this.overrides.Remove(index);
            }
        }
        private bool Override(Message m)
        {
            Func<Message, bool> func;
            return this.overrides.TryGetValue(m.Msg, out func) && func(m);
        }
        protected override void WndProc(ref Message m)
        {
            if (!this.Override(m))
                base.WndProc(ref m);
        }

        private static Logger logger = LogManager.GetCurrentClassLogger();
        private Dictionary<int, Func<Message, bool>> overrides = new Dictionary<int, Func<Message, bool>>();
    }
}
