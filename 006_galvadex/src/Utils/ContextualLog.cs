using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using galvadex.Server.Context;

namespace galvadex.Utils
{
    /// <summary>
    /// This class provides an easy way to create logs that can be passed around in a request or
    /// manually added to locally just like a regular log.
    /// </summary>
    public class ContextualLog
    {
        #region PRIVATE_DATA
        #endregion

        #region CONSTRUCTORS
        public ContextualLog()
        {
            this.startTime = DateTime.Now;
            this.startTick = this.startTime.Ticks;
            this.data = new StringBuilder();
            this.indentation = 1;
            this._indentations = new Stack<int>();
        }

        public ContextualLog(string sTxt) : this()
        {
            this.data.AppendLine(string.Format(":::::::::: {0} ::::::::::", sTxt));
        }
        #endregion

        #region PROPERTIES
        public StringBuilder data { get; private set; }
        public long startTick { get; private set; }
        public DateTime startTime { get; private set; }

        /// <summary>
        /// The amount of spaces an entry is indented by. This qutie literally adds that many spaces
        /// before an entry in the Add(...)
        /// </summary>
        public int indentation { get; set; }
        private Stack<int> _indentations;
        #endregion

        #region METHODS
        public string Add(string sTxt)
        {
            AddTimestamp();

            this.data.AppendLine(sTxt);
            return sTxt;
        }

        public string Add(string sFmt, params object[] values)
        {
            AddTimestamp();
            var str = string.Format(sFmt, values);
            this.data.AppendLine(str);
            return str;
        }

        private void AddTimestamp()
        {
            // Each line starts with the milliseconds since the log began, padded to ten digits,
            // then "::" and indentation spaces. PadLeft on " " gives max(1, indentation) spaces.
            this.data.AppendFormat("{0:0000000000}::{1}", (DateTime.Now - this.startTime).TotalMilliseconds, " ".PadLeft(this.indentation, ' '));
        }

        public void Indent()
        {
            this._indentations.Push(this.indentation);
            // The previous level is pushed so DeIndent can restore it exactly. Every Indent needs
            // a matching DeIndent, or Pop throws on an empty stack.
            this.indentation += 3;
        }

        public void DeIndent()
        {
            this.indentation = this._indentations.Pop();
        }

        public void AddEx(Exception ex)
        {
            // TargetSite can be null, for example on exceptions that were never thrown, and this
            // line would then throw. The inner-exception block below guards against this.
            var str = string.Format("  >> Exception of type '{0}' \n  >> Module: {4} ({1})\n  >> Source: {2}->{3}\n  >> Exception Message: {5}\n  >> Stack:\n{6}",
                ex.GetType().ToString(),
                ex.TargetSite.Module.Name,
                ex.TargetSite.DeclaringType.FullName,
                ex.TargetSite.Name,
                ex.Source,
                ex.Message,
                ex.StackTrace);
            // Get inner exception info if present
            if (ex.InnerException != null)
            {
                var modName = ex.InnerException.TargetSite == null ? string.Empty : ex.InnerException.TargetSite.Module == null ? string.Empty : ex.InnerException.TargetSite.Module.ScopeName;
                var methodName = ex.InnerException.TargetSite == null ? string.Empty : ex.InnerException.TargetSite.Name;
                var innerExMsg = ex.InnerException.Message == null ? string.Empty : ex.InnerException.Message;
                var innerStackTrace = ex.InnerException.StackTrace == null ? string.Empty : ex.InnerException.StackTrace;
                var innerExceptionType = ex.InnerException.GetType() == null ? string.Empty : ex.InnerException.GetType().ToString();
                str += string.Format("\n  ---- Inner exception ----\nException of type '{0}' on method '{1}.{2}'\n  >>> Message: {3}\n  >>> Stack:\n{4}",
                    innerExceptionType,
                    modName,
                    methodName,
                    innerExMsg,
                    innerStackTrace);
            }
            this.data.AppendLine(str);
        }

        public override string ToString()
        {
            return this.data.ToString();
        }
        #endregion

        #region STATIC_METHODS
        /// <summary>
        /// Begins the logging process, either by creating a new log locally, or by appending a string to the log that is passed in.
        /// </summary>
        public static bool Begin(ref ContextualLog flLog, string title)
        {
            // The return value must be passed to End. True means this call owns the log and must
            // commit it. False means it only indented a caller's log.
            var isLocalLog = flLog == null;
            if (isLocalLog)
            {
                // No log available; create a local one
                flLog = new ContextualLog(title);
            }
            else
            {
                // Log present, add to log
                flLog.Add("+{0}", title);
                flLog.Indent();
            }
            return isLocalLog;
        }

        /// <summary>
        /// Ends the statement by writing whatever is in the local log to CLog, or by decrementing the indentation on the log
        /// that is passed into the call.
        /// </summary>
        public static void End(ContextualLog flLog, bool isLocalLog)
        {
            // Only the owner writes to CLog. A nested caller just restores the indentation that
            // Begin pushed.
            if (isLocalLog)
            {
                // Local log, commit it to CLog
                CLog.Log(flLog.ToString());
            }
            else
            {
                // Return back to previous indentation
                flLog.DeIndent();
            }
        }
        #endregion
    }
}
