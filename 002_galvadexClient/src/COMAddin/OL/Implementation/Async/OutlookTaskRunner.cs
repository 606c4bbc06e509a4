using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using AddinExpress;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;

namespace galvadex.Client.COMAddin.OL.Implementation.Async
{
	/// <summary>
	/// This class provides a wrapper for running actions within the Outlook UI thread for the addin.
	/// </summary>
	public class OutlookTaskRunner
	{
		/// <summary>
		/// Keeps the add-in module so calls made off the UI thread can be marshalled through
		/// InvokeFuncInMainThread, which is the fallback when no scheduler could be captured.
		/// </summary>
		private readonly AddinModule addin;
		static Logger logger = LogManager.GetCurrentClassLogger();
		private TaskFactory uiTaskFactory;
		private TaskScheduler uiScheduler;
		/// <summary>
		/// Static, so every runner instance shares one id, and the last constructed runner decides
		/// which thread counts as the UI thread. It stays 0 until a runner is built, and no managed
		/// thread has id 0, so IsOutlookUIThread is false until then.
		/// </summary>
		private static int outlookUiThreadId;
		
		public static bool IsOutlookUIThread
		{
			get { return Thread.CurrentThread.ManagedThreadId == outlookUiThreadId; }
		}
		
		/// <summary>
		/// Creates an instance of the task runner for the addin.
		/// </summary>
		/// <param name="addin">The active instance of the addin</param>
		public OutlookTaskRunner(AddinModule addin)
		{
			this.addin = addin;
			try
			{
				// This only captures the UI context when the constructor runs on the Outlook UI
				// thread with a synchronization context installed. It throws when there is no
				// current context, and the catch then leaves both fields null.
				uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
				uiTaskFactory = new TaskFactory(uiScheduler);
			}
			catch(Exception ex)
			{
				logger.Warn(ex, "Cannot create synchronization context. Falling back to Outlook thread synchronization.");
				uiScheduler = null;
				uiTaskFactory = null;
			}
			// The id is recorded whether or not the scheduler was created, so the UI-thread
			// shortcuts in every method still work when uiScheduler and uiTaskFactory are null.
			outlookUiThreadId = Thread.CurrentThread.ManagedThreadId;
		}

		/// <summary>
		/// Runs the specified action after the UI has been initialized and is ready.
		/// </summary>
		/// <param name="action">The action to execute</param>
		/// <returns>An awaitable task</returns>
		public async Task RunAfterUiReady(Action action)
		{
			if (AddinModule.IsUiReady)
			{
				action();
			}
			else
			{
				// Ten polls of 200 ms give the UI about two seconds to become ready. After that
				// the action runs anyway.
				int retries = 10;
				while(!AddinModule.IsUiReady && retries > 0)
				{
					logger.Info("Waiting for UI to be ready.");
					retries--;
					await Task.Delay(200);
					if (retries == 0)
					{
						logger.Info("Waiting for UI timed out. Assuming it's ok...");
					}
				}
				// This path always goes through Run, while the ready path above calls the action
				// inline. So an exception from the action is thrown directly there, but here it
				// comes back as a faulted task.
				await Run(action);
			}
		}
		
		/// <summary>
		/// Executes an Action in Outlook's UI Thread
		/// </summary>
		/// <param name="action">The action to execute</param>
		/// <returns>An awaitable task</returns>
		public Task Run(Action action)
		{
			var tcs = new TaskCompletionSource<bool>();
			// On the UI thread the action runs inline and its exception is stored in the task
			// rather than thrown. The caller only sees a failure by awaiting the returned task.
			if(IsOutlookUIThread)
			{
				try
				{
					action();
					tcs.SetResult(true);
					return tcs.Task;
				}
				catch(Exception ex)
				{
					tcs.SetException(ex);
					return tcs.Task;
				}
			}
			// Wait for the timer to run and get to the parent task
			addin.InvokeFuncInMainThread(() =>
			{
				try
				{
					action();
					// The task could have been cancelled after performing the action, so don't set the result because it has already been cancelled or set as Faulted above.
					if (tcs.Task.Status != TaskStatus.RanToCompletion)
					{
						tcs.SetResult(true);	
					}
				}
				catch (Exception ex)
				{
					tcs.SetException(ex);
				}
				// The callback always returns false, whether the action succeeded or threw.
				return false;
			}, 0);// Call immediately.
			return tcs.Task;
		}
		
		/// <summary>
		/// Run a method on Outlook's UI thread and wait for it to complete.
		/// </summary>
		/// <typeparam name="T">The result type of the method</typeparam>
		/// <param name="func">The method to perform</param>
		/// <returns>The result type returned by the method</returns>
		public T RunAndWait<T>(Func<T> func)
		{
			// The result stays default(T) only if func throws. RunAndWait then rethrows, so
			// callers never receive it.
			var result = default(T);
			this.RunAndWait(() => {
				result = func();
			});
			return result;
		}

		/// <summary>
		/// Runs a method on Outlook's UI thread and returns an awaitable Task yielding a method result. 
		/// </summary>
		/// <typeparam name="T">The result type of the method</typeparam>
		/// <param name="func">The method to run on the UI thread</param>
		/// <returns>An awaitable task holding the method result</returns>
		private async Task<T> RunWithResult<T>(Func<T> func)
		{
			var result = default(T);
			await this.Run(() => {
				result = func();
			});
			return result;
		}
		
		/// <summary>
		/// Execute an action on the Outlook thread while making sure to copy the supplied COM object before executing and releasing said object afterwards.
		/// </summary>
		/// <typeparam name="T">The type of the COM argument</typeparam>
		/// <param name="action">The action to perform</param>
		/// <param name="comArg1">The COM argument</param>
		public void RunAndWait<T>(Action<T> action, T comArg1)
		{
			// Only the first element is used, so comArg1 is the single argument the action
			// receives, as a copied RCW.
			RunAndWaitComArgs(objs=>action((T)objs.First()), new object[] { comArg1 });
		}
		
		/// <summary>
		/// Execute an action on the Outlook thread while making sure to copy the supplied COM object before executing and releasing said object afterwards.
		/// </summary>
		/// <typeparam name="T">The type of the COM argument</typeparam>
		/// <param name="action">The action to perform</param>
		/// <param name="comArg1">The COM argument</param>
		public async Task Run<T>(Action<T> action, T comArg1)
		{
			await RunComArgs(objs=>action((T)objs.First()), new object[] { comArg1 });
		}
		
		/// <summary>
		/// Execute an action on the Outlook thread while making sure to copy the supplied COM objects before executing and releasing said objects afterwards.
		/// </summary>
		/// <typeparam name="T1">The type of the first COM argument</typeparam>
		/// <typeparam name="T2">The type of the second COM argument</typeparam>
		/// <param name="action">The action to perform</param>
		/// <param name="comArg1">The first COM argument</param>
		/// <param name="comArg2">The second COM argument</param>
		public void RunAndWait<T1, T2>(Action<T1, T2> action, T1 comArg1, T2 comArg2)
		{
			RunAndWaitComArgs(objs=>
			                {
			                	// The order comArg1, comArg2 must match the order of the array
			                	// built below, because the casts are by position.
			                	var objs2 = objs.ToArray();
			                	action((T1)objs2[0], (T2)objs2[1]);
			                }, new object[] { comArg1, comArg2 });
		}

		/// <summary>
		/// Executes the action on Outlook's UI thread while copying the RCWs respectively before executing and ensures they are released afterwards.
		/// </summary>
		/// <param name="action">The action to perform</param>
		/// <param name="comArgs">The enumerable COM RCWs to handle as arguments to the action</param>
		void RunAndWaitComArgs(Action<IEnumerable<object>> action, IEnumerable<object> comArgs)
		{
			// The RCWs are copied on the calling thread before marshalling. The copies are what
			// the action sees, and the container releases them when the action returns or throws.
			var copies = comArgs.Select(co=>co.CopyRCW()).ToArray();
			RunAndWait(()=>{
			           	using(var cc = new CComContainer())
			           	{
			           		cc.AddRange(copies);
			           		action(copies);
			           	}
			           });
		}

		/// <summary>
		/// Executes the action on Outlook's UI thread while copying the RCWs respectively before executing and ensures they are released afterwards.
		/// </summary>
		/// <param name="action">The action to perform</param>
		/// <param name="comArgs">The enumerable COM RCWs to handle as arguments to the action</param>
		async Task RunComArgs(Action<IEnumerable<object>> action, IEnumerable<object> comArgs)
		{
			// Same copy-then-release pattern as RunAndWaitComArgs, but awaited instead of blocked
			// on.
			var copies = comArgs.Select(co=>co.CopyRCW()).ToArray();
			await this.Run(()=>{
			           	using(var cc = new CComContainer())
			           	{
			           		cc.AddRange(copies);
			           		action(copies);
			           	}
			           });
		}

		/// <summary>
		/// Runs an action in the background using a task, copies the supplied COM object (RCW) for isolation, and releases the object afterwards.
		/// </summary>
		/// <param name="action">the action to perform</param>
		/// <param name="comArg1">A short-lived COM object wrapper/reference (RCW)</param>
		/// <returns>An awaitable task</returns>
		/// <remarks>Note that the COM object is disposed of of when the task completes. The supplied action should block in order to avoid unpredictability.</remarks>
		public async Task RunBackgroundTask<T>(Action<T> action, T comArg1)
		{
			try
			{
				await this.RunBackgroundTaskWithComArgs(objs=>action((T)objs.First()), new object[] { comArg1 });
			}
			catch(Exception ex)
			{
				logger.Error(ex, "Background task failed.");
				throw;
			}
		}

		/// <summary>
		/// Executes a task that returns a result type with the supplied COM argument
		/// </summary>
		/// <typeparam name="T">The type of the COM argument</typeparam>
		/// <typeparam name="TResult">The type of the result</typeparam>
		/// <param name="func">The task function</param>
		/// <param name="comArg1">The COM RCW argument</param>
		/// <returns>An awaitable task containing the result of type TResult</returns>
		public async Task<TResult> RunTaskInBackground<T, TResult>(Func<T, Task<TResult>> func, T comArg1)
		{
			// The container is disposed only after the awaited func finishes, so the copy stays
			// alive for the whole asynchronous operation.
			var copy = comArg1.CopyRCW();
			using(var cc = new CComContainer())
			{
				cc.Add(copy);
				return await func(copy);
			}
		}

		/// <summary>
		/// Executes a task with the supplied COM argument
		/// </summary>
		/// <typeparam name="T">The type of the COM argument</typeparam>
		/// <param name="func">The task function</param>
		/// <param name="comArg1">The COM RCW argument</param>
		/// <returns>An awaitable task</returns>
		public async Task RunTaskInBackground<T>(Func<T, Task> func, T comArg1)
		{
			var copy = comArg1.CopyRCW();
			using(var cc = new CComContainer())
			{
				cc.Add(copy);
				// Task.Run moves the start of func onto a thread-pool thread. The copy is released
				// only once that inner task completes.
				await Task.Run(async ()=>{
				               	await func(copy);
				               });

			}
		}

		/// <summary>
		/// Runs a background task on a task and executes the action.
		/// </summary>
		/// <param name="action">The action to perform</param>
		/// <param name="comArgs">The enumerable COM RCW arguments</param>
		/// <returns>An awaitable task</returns>
		/// <remarks>Note that the COM object is disposed of of when the task completes. The supplied action should block in order to avoid unpredictability.</remarks>
		Task RunBackgroundTaskWithComArgs(Action<IEnumerable<object>> action, IEnumerable<object> comArgs)
		{
			/// Capture the transaction
			var transaction = OutlookTransaction.GetCurrentTransaction();
			// The copies are made on the caller's thread before the task starts. The transaction
			// captured above is re-entered on the worker so background work continues within it.
			var copies = comArgs.Select(co=>co.CopyRCW()).ToArray();
			
			// StartNew with the default scheduler runs the action off the UI thread. The copies
			// are released as soon as the action returns, which is why the action must block
			// instead of starting more work that still uses them.
			return Task.Factory.StartNew(()=>{
			                             	OutlookTransaction.Continue(transaction);
			                             	using(var cc = new CComContainer())
			                             	{
			                             		cc.AddRange(copies);
			                             		action(copies);
			                             	}
			                             });
		}
		
		/// <summary>
		/// Executes an Action in Outlook's UI Thread and blocks until completion
		/// </summary>
		/// <param name="action">The action to perform</param>
		public void RunAndWait(Action action)
		{
			var tcs = new TaskCompletionSource<bool>();
			if(IsOutlookUIThread)
			{
				// On the UI thread the action runs inline and exceptions are thrown directly.
				// Blocking here would deadlock, because the main-thread callback could never run
				// while this thread waits.
				action();
				return;
			}
			// Wait for the invoke function to run and get back to the task, then waita completion.
			addin.InvokeFuncInMainThread(() =>
			{
				try
				{
					action();
					// The task could have been cancelled after performing the action, so don't set the result because it has already been cancelled or set as Faulted above.
					if (tcs.Task.Status != TaskStatus.RanToCompletion)
					{
						tcs.SetResult(true);
					}
				}
				catch (Exception ex)
				{
					tcs.SetException(ex);
				}
				return false;
			}, 0);// Call immediately.
			// Blocks the calling thread until the UI thread has run the action. A failure surfaces
			// as an AggregateException wrapping the action's exception.
			tcs.Task.Wait();
		}
		
		/// <summary>
		/// Helper method which executes task synchronously on Outlook's UI thread
		/// </summary>
		/// <param name="action">The action to perform</param>
		/// <returns>An awaitable task</returns>
		/// <remarks>If the call occurs outside of the Outlook UI thread, then the call will be automatically marshaled.</remarks>
		public async Task RunInUIThreadAsync(Action action)
		{
			if (IsOutlookUIThread)
			{
				var tcs = new TaskCompletionSource<bool>();
				action();
				tcs.SetResult(true);
				await tcs.Task;
			}
			else if (uiTaskFactory != null)
			{
				// The action runs on the scheduler captured from the UI context at construction.
				await uiTaskFactory.StartNew(action);
			}
			/// Fallback on AddinExpress thread sync
			else
			{
				await this.Run(action);
			}
		}
		
		/// <summary>
		/// Synchronously runs an action in the UI thread via the active SynchronizationContext 
		/// </summary>
		/// <param name="action">An action to perform</param>
		/// <returns>An awaitable task</returns>
		/// <remarks>If the call occurs outside of the Outlook UI thread, then the call will be automatically marshaled using ActiveSyncronizationContext or a fallback method call</remarks>
		public Task RunInUIThread(Action action)
		{
			if (IsOutlookUIThread)
			{
				var tcs = new TaskCompletionSource<bool>();
				action();
				tcs.SetResult(true);
				return tcs.Task;
			}
			if (uiTaskFactory != null)
			{
				return uiTaskFactory.StartNew(action);
			}
			/// Fallback on AddinExpress thread sync
			return this.Run(action);
		}
		
		/// <summary>
		/// Executes the specified action on the Outlook UI Thread and waits
		/// </summary>
		/// <param name="action">The action to perform</param>
		/// <remarks>
		/// If the call occurs outside of the Outlook UI thread, then the call will be automatically marshaled using ActiveSyncronizationContext or a fallback method call.
		/// Consider using RunAndWait() instead.
		/// </remarks>
		public void RunAndWaitForUIThread(Action action)
		{
			if (IsOutlookUIThread)
			{
				action();
			}
			else if (uiTaskFactory != null)
			{
				var task = uiTaskFactory.StartNew(action);
				task.Wait();
			}
			/// Fallback on AddinExpress thread sync
			else
			{
				this.RunAndWait(action);
			}
		}
		
		/// <summary>
		/// Synchronously calls a method on the Outlook UI thread and returns a result.
		/// </summary>
		/// <typeparam name="T">The type of the result</typeparam>
		/// <param name="func">A method returning type T</param>
		/// <returns>A result of type T</returns>
		/// <remarks>
		/// If the call occurs outside of the Outlook UI thread, then the call will be automatically marshaled using ActiveSyncronizationContext or a fallback method call.
		/// </remarks>
		public T RunAndWaitForUIThread<T>(Func<T> func)
		{
			// Wait rethrows failures wrapped in an AggregateException. Calling this on the UI
			// thread is fine because RunInUIThread returns a task that has already completed.
			var task = this.RunInUIThread(func);
			task.Wait();
			return task.Result;
		}
		
		/// <summary>
		/// Runs a method which yields a result within the UI thread
		/// </summary>
		/// <typeparam name="T">The type of the result</typeparam>
		/// <param name="func">The method</param>
		/// <returns>An awaitable task which awaits until the result is returned</returns>
		/// <remarks>
		/// If the call occurs outside of the Outlook UI thread, then the call will be automatically marshaled using ActiveSyncronizationContext or a fallback method call.
		/// </remarks>
		public Task<T> RunInUIThread<T>(Func<T> func)
		{
			if (IsOutlookUIThread)
			{
				var tcs = new TaskCompletionSource<T>();
				// func runs inline, so any exception it throws propagates directly to the caller
				// instead of being stored in the task.
				tcs.SetResult(func());
				return tcs.Task;
			}
			if (uiTaskFactory != null)
			{
				return uiTaskFactory.StartNew(func);
			}
			/// Fallback on AddinExpress thread sync
			return this.RunWithResult(func);
		}
		
		/// <summary>
		/// Similar to Task.ContinueWith, but forces the action to be continued on UI thread via syncronization context or a fallback method
		/// </summary>
		/// <param name="fromTask">The parent task</param>
		/// <param name="action">An action to perform</param>
		/// <returns>A new task containing the action to perform on Outlook's UI thread</returns>
		public Task ContinueInUIThread(Task fromTask, Action action)
		{
			/// Attempt to use whatever synchronization context the task is running in. 
			if (uiScheduler != null)
			{
				return fromTask.ContinueWith(task=>{
				                             	action();
				                             }, uiScheduler);
			}
			/// Fall back to using the AddinExpress's method sync to make sure that the action takes place in the Outlook thread.
			else
			{
				return fromTask.ContinueInOutlook(()=>{
				                                  	action();
				                                  });
			}
		}
		
		/// <summary>
		/// Similar to Task.ContinueWith, but forces the action to be continued on UI thread 
		/// </summary>
		/// <typeparam name="T">The result type of the parent task</typeparam>
		/// <param name="fromTask">The parent task</param>
		/// <param name="action">An action to perform</param>
		/// <returns>A new task containing the action to perform on Outlook's UI thread</returns>
		internal Task ContinueInUIThread<T>(Task<T> fromTask, Action<Task<T>> action)
		{
			// The continuation itself runs on the default scheduler and only queues the action.
			// The returned task completes once the action is queued, without waiting for it to
			// run, and the action's failures are not observed.
			return fromTask.ContinueWith(t=>{ RunInUIThread(()=>action(t)); });
		}
		
		internal Task<T> ContinueInUIThread<T>(Task fromTask, Func<T> func)
		{
			var tcs = new TaskCompletionSource<T>();
			// The continuation runs whether fromTask succeeded, faulted or was cancelled.
			// fromTask's outcome is ignored, and func runs on the default scheduler rather than
			// the UI thread.
			fromTask.ContinueWith(task=>{
			                      	CallFunc(func, tcs);
			                      });
			return tcs.Task;
		}
		
		static void CallFunc<T>(Func<T> func, TaskCompletionSource<T> tcs)
		{
			try
			{
				var result = func();
				// TrySetResult avoids throwing if the source was already completed. The catch
				// below uses SetException, which would throw in that case.
				tcs.TrySetResult(result);
			}
			catch(Exception ex)
			{
				tcs.SetException(ex);
			}
		}
		
		internal Task Continue(Task fromTask, Action action)
		{
			var tcs = new TaskCompletionSource<bool>();
			// Runs after fromTask in any state, and a failure in fromTask does not pass through to
			// the returned task.
			fromTask.ContinueWith(task=>{
			                      	try
			                      	{
			                      		action();
			                      		tcs.SetResult(true);
			                      	}
			                      	catch(Exception ex)
			                      	{
			                      		tcs.SetException(ex);
			                      	}
			                      });
			return tcs.Task;
		}
		
		internal Task<T> ContinueInOutlookUI<T>(Task fromTask, Func<T> func)
		{
			var tcs = new TaskCompletionSource<T>();
			fromTask.ContinueWith(task=>{
			                      	// The continuation only queues func onto Outlook's main
			                      	// thread. The returned task completes when func has run there.
			                      	addin.InvokeFuncInMainThread(()=>{
			                      	                             	CallFunc(func, tcs);
			                      	                             	return false;
			                      	                             }, 0);
			                      });
			return tcs.Task;
		}
	}
}
