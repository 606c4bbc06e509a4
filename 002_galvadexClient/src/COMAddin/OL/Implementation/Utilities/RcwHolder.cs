/*
 * Holds one COM wrapper of type T and releases it when the value is replaced or the holder is
 * disposed. SetValue releases the current value with ReleaseComObject, or with
 * FinalReleaseComObject after DisposeFinal. It then stores a CopyRCW copy of the new value and
 * records the caller's member, file and line for logging. Dispose and DisposeFinal first raise
 * Disposing, which RcwHolderFactory uses to drop the holder from its registry, and then call
 * SetValue(null). GetCopy registers a further copy with the given container.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Utilities;
using Microsoft.Office.Interop.Outlook;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities {
    /// <summary>
    /// This class contains an RCW and ensures that it gets released.
    /// It is basically a local variable that can be passed around.
    /// This class keeps some references, so it itself is also added to the <see cref="RcwHolderFactory.holders"/> dictionary.
    /// </summary>
    /// <typeparam name="T">the COM object wrapper type</typeparam>
    [ComVisible(false)]
    public class RcwHolder<T> : IDisposable, ICopyObjects<T> where T : class {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private T value;

        /// <summary>
        /// Set only by DisposeFinal. It makes SetValue use FinalReleaseComObject instead of
        /// ReleaseComObject.
        /// </summary>
        private bool useReleaseFinal;
        internal event EventHandler<RcwHolderDisposingEventArgs> Disposing;

        public long Id { get; private set; }
        private string Source { get; set; }

        /// <summary>
        /// cc must be a CComContainer instance, otherwise the cast throws. A null value returns
        /// null before the cast is reached.
        /// </summary>
        public T GetCopy(object cc) {
            if (value == null) return null;
            return ((CComContainer)cc).Add(value.CopyRCW(), "GetCopy");
        }

        public void SetValue(T newValue,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0) {
            // The subject is read from the value about to be replaced, before it is released, so
            // that the log lines can name the mail. A failing read leaves subject null and the
            // generic log message is used.
            var mailItem = value as MailItem;
            string subject = null;
            if (mailItem != null)
                try {
                    subject = mailItem.Subject;
                }
                catch (Exception) {
                }

            // Release happens only when newValue is a different reference. Passing the current
            // object skips release, and the else branch below overwrites value with a new copy.
            if (value != null && newValue != value)
                try {
                    // release current
                    int references = 0;
                    if (!useReleaseFinal) {
                        references = Marshal.ReleaseComObject(value);
                        if (subject != null) {
                            logger.Info($"-{Source} RcwHolder-{Id}<{typeof(T).Name}> - Released MailItem with subject '{subject}'.\r\n-{Source} - Released COM object - count: {references}");
                        }
                        else {
                            logger.Debug($"-{Source} RcwHolder-{Id}<{typeof(T).Name}> released. Remaining references: {references}.");
                        }
                    }
                    else {
                        // references is never updated on this path, so the count logged for a
                        // final release is always 0.
                        Marshal.FinalReleaseComObject(value);
                        if (subject != null) {
                            logger.Info($"-{Source} RcwHolder-{Id}<{typeof(T).Name}> - Released (FINAL) MailItem with subject '{subject}'.\r\nCount: {references}");
                        }
                        else {
                            logger.Debug($"--{Source} RcwHolder-{Id}<{typeof(T).Name}> released (FINAL). Remaining references: {references}.");
                        }
                    }

                    this.value = default(T);
                    HasValue = false;
                }
                catch (Exception ex) {
                    logger.Error(ex, "Cannot release currentItem. Will ignore and continue.");
                }

            // Source is replaced before assignment, so later log lines show the current caller.
            // Each call also draws a new number from SourceFormatter.
            Source = SourceFormatter.GetLocationString<T>(memberName, sourceFilePath, sourceLineNumber);

            // assign new
            if (value == null) {
                // HasValue follows whether the stored copy is non-null, which is how a
                // SetValue(null) from Dispose leaves the holder empty.
                value = newValue.CopyRCW();
                HasValue = value != null;

                if (subject != null)
                    logger.Info($"+{Source} RcwHolder-{Id}<{typeof(T).Name}> - Assigned MailItem with subject '{subject}'.");
                else logger.Info($"+{Source} RcwHolder-{Id}<{typeof(T).Name}> - Assigned object.");
            }
            else {
                if (subject != null)
                    logger.Info($"+{Source} RcwHolder-{Id}<{typeof(T).Name}> - Assigned MailItem with subject '{subject}'.");
                else logger.Info($"+{Source} RcwHolder-{Id}<{typeof(T).Name}> - Assigned object.");
                value = newValue.CopyRCW();
                HasValue = value != null;
            }
        }


        public bool HasValue { get; private set; }

        public T Value => value;


        internal RcwHolder(long id) {
            Id = id;
        }

        public void Dispose() {
            // Disposing is raised before release, so the factory drops the holder while it still
            // holds its value.
            Extensions.EventHandlingExtension.RaiseEvent(Disposing, this, new RcwHolderDisposingEventArgs(Id));
            SetValue(null);
        }

        public void DisposeFinal() {
            Extensions.EventHandlingExtension.RaiseEvent(Disposing, this, new RcwHolderDisposingEventArgs(Id));
            // The flag is set before SetValue(null) so that the release inside it uses
            // FinalReleaseComObject.
            useReleaseFinal = true;
            SetValue(null);
        }
    }
}
