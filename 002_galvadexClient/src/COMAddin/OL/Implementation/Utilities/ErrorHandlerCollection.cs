/*
 * Maps error keys to handler actions and runs the handler registered for a given key. When no
 * handler is registered, it falls back to the default action passed to the constructor.
 * Enumeration yields each key/handler pair as a tuple. Together with Add, this lets the collection
 * be filled with collection-initializer syntax.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using galvadex.Client.COMAddin.OL.Implementation.Commands;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities {
    [ComVisible(false)]
    public class ErrorHandlerCollection<TKey, TContext> : IEnumerable<Tuple<TKey, Action<TContext>>> {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly Dictionary<TKey, Action<TContext>> actions = new Dictionary<TKey, Action<TContext>>();
        private readonly Action<TContext> defaultAction;

        public ErrorHandlerCollection(Action<TContext> defaultAction) {
            this.defaultAction = defaultAction;
        }

        public void Add(TKey key, Action<TContext> action) {
            // Indexer assignment means adding the same key twice replaces the earlier handler
            // rather than throwing.
            actions[key] = action;
        }

        public IEnumerator<Tuple<TKey, Action<TContext>>> GetEnumerator() {
            return actions.Select(kvp => new Tuple<TKey, Action<TContext>>(kvp.Key, kvp.Value)).GetEnumerator();
        }

        public void HandleError(TKey errorId, TContext context) {
            Action<TContext> action;
            // Unknown keys run defaultAction, so that action must be non-null for unregistered
            // errors to be handled.
            if (!actions.TryGetValue(errorId, out action))
                action = defaultAction;

            action(context);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return actions.Select(kvp => new Tuple<TKey, Action<TContext>>(kvp.Key, kvp.Value)).GetEnumerator();
        }
    }
}
