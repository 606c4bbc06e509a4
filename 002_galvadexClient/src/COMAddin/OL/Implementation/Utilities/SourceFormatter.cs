/*
 * Builds log location strings as "N (TypeName) - member [file:line]", with angle brackets around
 * the type in the generic form. N is a process-wide counter incremented atomically on each call,
 * so every string gets a distinct number.
 */
using System;
using System.Threading;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities {
    public static class SourceFormatter
    {
        private static long instanceNo;

        public static string GetLocationString(Type t, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            return $"{Interlocked.Increment(ref instanceNo)} ({t.Name}) - {memberName} [{sourceFilePath}:{sourceLineNumber}]";
        }

        public static string GetLocationString<T>(string memberName, string sourceFilePath, int sourceLineNumber)
        {
            return $"{Interlocked.Increment(ref instanceNo)} <{typeof(T).Name}> - {memberName} [{sourceFilePath}:{sourceLineNumber}]";
        }
    }
}
