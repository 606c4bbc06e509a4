/*
 * Extension methods that attach a follow-up step to a task and pass it to the add-in's shared
 * runner through its Continue, ContinueInUIThread or ContinueInOutlookUI methods. Each one reads
 * AddinModule.CurrentInstance.Runner when it is called, so the add-in module must already be set
 * up.
 */
using System;
using System.Threading.Tasks;

namespace galvadex.Client.COMAddin.OL.Implementation.Async
{
    public static class AsyncExtensions
    {
        public static Task ContinueInOutlook(this Task fromTask, Action action)
        {
            return AddinModule.CurrentInstance.Runner.Continue(fromTask, action);
        }

        public static Task ContinueInUI(this Task fromTask, Action<Task> action)
        {
            return AddinModule.CurrentInstance.Runner.ContinueInUIThread(fromTask, () =>
            {
                action(fromTask);
            });
        }

        public static Task ContinueInUI(this Task fromTask, Action action)
        {
            return AddinModule.CurrentInstance.Runner.ContinueInUIThread(fromTask, action);
        }

        public static Task ContinueInUI<T>(this Task<T> fromTask, Action<Task<T>> action)
        {
            return AddinModule.CurrentInstance.Runner.ContinueInUIThread(fromTask, action);
        }

        public static Task<TTo> ContinueInOutlook<TFrom, TTo>(this Task<TFrom> fromTask, Func<Microsoft.Office.Interop.Outlook._Application, CComContainer, TFrom, TTo> toFunc)
        {
            return AddinModule.CurrentInstance.Runner.ContinueInOutlookUI(fromTask, () =>
            {
                // Reading Result rethrows the source task's failure, wrapped in an
                // AggregateException, so toFunc is never reached for a faulted task.
                var fromResult = fromTask.Result;
                TTo result;

                // The container exists only for the toFunc call. The using block disposes it when
                // toFunc returns or throws, so the returned value must not depend on it
                // afterwards.
                using (var container = new CComContainer())
                {
                    result = toFunc(AddinModule.CurrentInstance.outlookApp, container, fromResult);
                }

                return result;
            });
        }

        public static Task<TTo> ContinueInUI<TFrom, TTo>(this Task<TFrom> fromTask, Func<TFrom, TTo> toFunc)
        {
            // The cast selects the ContinueInUIThread overload that takes a plain Task, and the
            // typed result is read inside the lambda.
            return AddinModule.CurrentInstance.Runner.ContinueInUIThread((Task)fromTask, () =>
            {
                return toFunc(fromTask.Result);
            });
        }
    }
}
