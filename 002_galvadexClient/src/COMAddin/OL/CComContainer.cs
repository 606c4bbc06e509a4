using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using Microsoft.Office.Interop.Outlook;
using NLog;

namespace galvadex.Client.COMAddin.OL
{
    /// <summary>
    /// To be used as a container for unmanaged objects. The container will Release all these unmanaged objects when itself is Disposed.
    /// </summary>
    public class CComContainer : IDisposable
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Incremented before use, so the first container gets number 2. The numbers serve only as
        /// keys into all.
        /// </summary>
        private static long nextInstanceNo = 1;
        /// <summary>
        /// Registry of live containers so DisposeAll can reach them at shutdown. It is guarded by
        /// locking on the dictionary itself.
        /// </summary>
        private static readonly Dictionary<long, CComContainer> all = new Dictionary<long, CComContainer>();

        /// <summary>
        /// Disposes of all current instances of CComponent.
        /// </summary>
        public static void DisposeAll()
        {
            lock (all)
            {
                if (all.Count > 0)
                {
                    logger.Info($"Shutdown: Disposing of {all.Count} CComContainer instances.");
                    // Iterates a copy because each Dispose removes its own entry from all. Monitor
                    // locks are re-entrant, so Dispose taking the same lock here does not block.
                    foreach (var instance in all.Values.ToList())
                        instance.Dispose();

                    logger.Info("Shutdown: Finished disposing of CComContainer instances.");
                }
            }
        }

        /// <summary>
        /// Each entry pairs the caller location string used in trace logs with the stored object.
        /// </summary>
        private List<Tuple<string, object>> comObjs;
        /// <summary>
        /// Holds comObjs counts recorded by Push. Each Pop releases everything added after its
        /// matching Push.
        /// </summary>
        private Stack<int> stack;
        private long instanceNo;

        public CComContainer()
        {
            this.comObjs = new List<Tuple<string, object>>();
            this.stack = new Stack<int>();

            lock (all)
            {
                this.instanceNo = Interlocked.Increment(ref nextInstanceNo);
                all[this.instanceNo] = this;
            }
        }

        /// <summary>
        /// Add a COM object managed by this container. Pay attention that it returns the object passed in.
        /// </summary>
        /// <returns></returns>
        public object Add(object obj, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // A null is neither stored nor logged. The generic overload logs a warning for null
            // instead.
            if (obj == null)
                return null;

            var sourceStr = SourceFormatter.GetLocationString(obj.GetType(), memberName, sourceFilePath, sourceLineNumber);
            logger.Trace($"+{sourceStr} - Added COM object");

            this.comObjs.Add(Tuple.Create(sourceStr, obj));
            return obj;
        }

        /// <summary>
        /// Add a COM object managed by this container. Pay attention that it returns the object passed in.
        /// </summary>
        /// <returns></returns>
        public T Add<T>(T obj, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (obj == null)
            {
                logger.Warn("Trying to add a null object to CComContainer.");
                return obj;
            }

            var sourceStr = SourceFormatter.GetLocationString<T>(memberName, sourceFilePath, sourceLineNumber);
            logger.Trace($"+{sourceStr} - Added COM object");

            this.comObjs.Add(Tuple.Create(sourceStr, (object)obj));
            return obj;
        }

        /// <summary>
        /// Add a range of objects managed by this container.
        /// </summary>
        /// <returns>The original list of objects</returns>
        public List<T> AddRange<T>(System.Collections.IEnumerable objs)
        {
            var l = objs.Cast<T>().ToList();
            l.ForEach(co => this.Add(co));

            return l;
        }

        /// <summary>
        /// Add a range of objects managed by this container.
        /// </summary>
        /// <returns>The original list of objects</returns>
        public IEnumerable<T> AddRange<T>(IEnumerable<T> objs, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            var src = SourceFormatter.GetLocationString<T>(memberName, sourceFilePath, sourceLineNumber);
            logger.Trace($"+{src} - Adding COM objects");
            this.comObjs.AddRange(objs.Cast<object>().Select(o => Tuple.Create(src, o)));
            return objs;
        }

        public void AddRange(params object[] objs)
        {
            // Stored without a null check or caller location. Release skips null entries.
            this.comObjs.AddRange(objs.Select(o => Tuple.Create("AddRange(params object[] objs)", o)));
        }

        /// <summary>
        /// Increases the managed lifetime of unmanaged objects on method entry and decreases it on method exit.
        /// </summary>
        public void Push()
        {
            this.stack.Push(comObjs.Count);
        }

        /// <summary>
        /// Increases the managed lifetime of unmanaged objects on method entry and decreases it on method exit.
        /// </summary>
        public void Pop()
        {
            if (this.stack.Count > 0)
            {
                // Example: 5 objects at Push and 8 now releases the 3 newest, newest first, and
                // removes them. A Pop with no matching Push does nothing.
                for (int level = comObjs.Count - this.stack.Pop(); level > 0; level--)
                {
                    Release(this.comObjs[comObjs.Count - 1]);
                    this.comObjs.RemoveAt(comObjs.Count - 1);
                }
            }
        }

        ~CComContainer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Release an object
        /// </summary>
        /// <param name="items"></param>
        private void Release(params Tuple<string, object>[] items)
        {
            foreach (var item in items)
            {
                // IDisposable objects are disposed. Among the rest, only MailItem objects are
                // passed to Marshal.ReleaseComObject.
                if (item.Item2 is IDisposable)
                {
                    (item.Item2 as IDisposable).Dispose();
                    logger.Trace($"-{item.Item1} - Disposed IDisposable");
                }
                else if (item.Item2 != null)
                {
                    string whatHappened = null;
                    try
                    {
                        var mailItem = item.Item2 as MailItem;
                        if (mailItem != null)
                        {
                            // The subject is read before the release, because the wrapper cannot
                            // be used once it has been released.
                            whatHappened = $"Release MailItem with subject '{mailItem.Subject}'.";
                            var iReleaseCount = Marshal.ReleaseComObject(item.Item2);
                            whatHappened += $"\n-{item.Item1} - Released COM object - count: {iReleaseCount}";
                            logger.Info(whatHappened);
                        }
                    }
                    catch (System.Exception exp)
                    {
                        // Logs how far the release got. The exception does not escape, so the
                        // caller continues with the next entry.
                        logger.Error(exp, "Releasing failed, so far we had: \n" + whatHappened);
                    }
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.comObjs != null)
            {
                try
                {
                    // An exception thrown by an IDisposable ends this loop early, but the list is
                    // still cleared afterwards.
                    foreach (var computation in this.comObjs)
                    {
                        Release(computation);
                    }
                }
                catch (System.Exception exp)
                {
                    logger.Info(exp, nameof(Dispose), "Ignoring exception while disposing of COM object.");
                }

                this.comObjs.Clear();
            }

            // With comObjs null, a second Dispose skips the release loop. Removing the entry from
            // all again is harmless.
            this.comObjs = null;

            // The finalizer is suppressed only on an explicit Dispose, not on the finalizer path.
            if (disposing)
                GC.SuppressFinalize(this);

            lock (all)
            {
                all.Remove(this.instanceNo);
            }
        }
    }
}
