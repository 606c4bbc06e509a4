using System;
using System.Threading;
using System.Threading.Tasks;

namespace galvadex.client.OL.OutlookToolbar.Wpf
{
    /// <summary>
    /// A command whose work is a task. Execute starts ExecuteAsync without waiting; callers that
    /// need the end await ExecuteAsync. With LockWhenExecuting, a second execution while one runs
    /// is dropped and CanExecute is false. IsAvailable is a flag for the subclasses (they decide
    /// what an unavailable command does); it does not stop execution.
    /// </summary>
    public class AsyncCommand : BasicCommand
    {
        private int executing;

        public bool LockWhenExecuting { get; set; }

        public bool IsAvailable { get; set; } = true;

        public bool IsExecuting => executing > 0;

        public virtual Task OnExecuteAsync(object parameter)
        {
            return Task.CompletedTask;
        }

        public override void OnExecute(object parameter)
        {
            _ = ExecuteAsync(parameter);
        }

        public override bool CanExecute(object parameter)
        {
            return !(LockWhenExecuting && IsExecuting);
        }

        public override void Execute(object parameter)
        {
            _ = ExecuteAsync(parameter);
        }

        /// <summary>
        /// Raises BeforeCommandExecute, asks BeforeExecuteFunc, awaits OnExecuteAsync and raises
        /// AfterCommandExecute. An exception is logged and raised through Error, not rethrown.
        /// </summary>
        public virtual async Task ExecuteAsync(object parameter)
        {
            if (LockWhenExecuting && Interlocked.CompareExchange(ref executing, 1, 0) != 0)
            {
                return;
            }

            if (!LockWhenExecuting)
            {
                Interlocked.Increment(ref executing);
            }

            RaiseCanExecuteChanged();
            try
            {
                RaiseBeforeCommandExecute(this);
                if (BeforeExecuteFunc != null && !BeforeExecuteFunc())
                {
                    return;
                }

                await OnExecuteAsync(parameter);
                RaiseAfterCommandExecute();
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
            finally
            {
                Interlocked.Decrement(ref executing);
                RaiseCanExecuteChanged();
            }
        }
    }
}
