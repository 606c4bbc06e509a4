using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using NLog;

namespace galvadex.client.OL.OutlookToolbar.Wpf
{
    /// <summary>
    /// Base of the add-in's commands. Execute raises the static BeforeCommandExecute, asks
    /// BeforeExecuteFunc and awaits BeforeExecuteAsynFunc (a false answer stops the command), runs OnExecute and then raises
    /// AfterCommandExecute. An exception from OnExecute is logged and raised through the static
    /// Error event instead of reaching the caller. When ExecuteInMainThread is set (the add-in sets
    /// it to its Outlook UI-thread runner), the command runs through it.
    /// </summary>
    public abstract class BasicCommand : ICommand
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public static event EventHandler<CommandErrorEventArgs> Error;

        public static event EventHandler<EventArgs> BeforeCommandExecute;

        public static Func<Action, Task> ExecuteInMainThread { get; set; }

        /// <summary>
        /// A handler that ends the window when a command asks to close: a window shown modally
        /// gets a true/false result as its DialogResult (which ends ShowDialog); otherwise the window
        /// is closed.
        /// </summary>
        public static EventHandler<CloseRequestedEventArgs> CreateCloseHandler(Window window)
        {
            return (sender, args) =>
            {
                window.Dispatcher.Invoke(() =>
                {
                    if (args.Result.HasValue)
                    {
                        try
                        {
                            window.DialogResult = args.Result;
                            return;
                        }
                        catch (InvalidOperationException)
                        {
                            // The window was not shown with ShowDialog: it is simply closed.
                        }
                    }

                    window.Close();
                });
            };
        }

        public event EventHandler<CloseRequestedEventArgs> CloseRequested;

        public event EventHandler<EventArgs> AfterCommandExecute;

        public event EventHandler CanExecuteChanged;

        /// <summary>Asked before each execution; returning false skips it.</summary>
        public Func<bool> BeforeExecuteFunc { get; set; }

        /// <summary>Awaited before each execution, after BeforeExecuteFunc; false skips it.</summary>
        public Func<Task<bool>> BeforeExecuteAsynFunc { get; set; }

        public abstract void OnExecute(object parameter);

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public virtual void Execute(object parameter)
        {
            var runner = ExecuteInMainThread;
            if (runner != null)
            {
                runner(() => Run(parameter));
            }
            else
            {
                Run(parameter);
            }
        }

        private async void Run(object parameter)
        {
            try
            {
                BeforeCommandExecute?.Invoke(this, EventArgs.Empty);
                if (BeforeExecuteFunc != null && !BeforeExecuteFunc())
                {
                    return;
                }

                if (BeforeExecuteAsynFunc != null && !await BeforeExecuteAsynFunc())
                {
                    return;
                }

                OnExecute(parameter);
                RaiseAfterCommandExecute();
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        protected void RaiseAfterCommandExecute()
        {
            AfterCommandExecute?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseError(Exception ex)
        {
            logger.Error(ex, "Command {0} failed.", GetType().Name);
            Error?.Invoke(this, new CommandErrorEventArgs(this, ex));
        }

        protected static void RaiseBeforeCommandExecute(BasicCommand command)
        {
            BeforeCommandExecute?.Invoke(command, EventArgs.Empty);
        }

        protected void RaiseCloseRequested(bool? result)
        {
            CloseRequested?.Invoke(this, new CloseRequestedEventArgs(result));
        }

        protected void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class CloseRequestedEventArgs : EventArgs
    {
        public CloseRequestedEventArgs(bool? result)
        {
            Result = result;
        }

        public bool? Result { get; private set; }
    }

    public class CommandErrorEventArgs : EventArgs
    {
        public CommandErrorEventArgs(BasicCommand command, Exception exception)
        {
            Command = command;
            Exception = exception;
        }

        public BasicCommand Command { get; private set; }

        public Exception Exception { get; private set; }
    }
}
