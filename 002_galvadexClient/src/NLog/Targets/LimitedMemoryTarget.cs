/*
 * Keeps recent NLog events in a locked queue and prunes them by age on every write. GetLogs
 * renders a copy taken under that lock.
 */
using System;
using System.Collections.Generic;
using NLog.Targets;
using System.Windows;
using NLog;

namespace NLog.Targets {
  [Target("LimitedMemory")]
  public sealed class LimitedMemoryTarget : TargetWithLayout {

    // The TimeSpan is the time that this message is stored in this target
    private Queue<LogEventInfo> logs = new Queue<LogEventInfo>();
    public LimitedMemoryTarget() {
    }

    public IEnumerable<String> GetLogs() {
      LogEventInfo[] snapshot;
      // The queue is copied under the lock, so rendering runs outside it. Being a lazy iterator,
      // the copy is only taken when enumeration starts.
      lock (logs) {
        snapshot = logs.ToArray();
      }
      foreach (var log in snapshot) {
        yield return Layout.Render(log);
      }
    }

    public TimeSpan MaxAge { get; set; }

    protected override void Write(LogEventInfo logEvent) {
      var now = DateTime.Now;
      lock (logs) {
        logs.Enqueue(logEvent);
        // Events are only removed here, oldest first, so entries past MaxAge stay until the next
        // write.
        while (logs.Count > 0 && now.Subtract(logs.Peek().TimeStamp) > MaxAge) {
          logs.Dequeue();
        }
      }
    }
  }
}
