/*
 * ServerReader and ServerWriter each create an inheritable anonymous pipe and move text lines
 * between it and a BlockingCollection on a background thread. Run returns the client end's handle
 * as a string. The reader's thread drops input until a HELLO line arrives, then queues every line
 * for ReadLine and ReadObject to take. The writer's thread takes lines queued by WriteLine or
 * WriteObject (serialized as JSON) and writes each one to the pipe. Run must come before any read
 * or write call because Create builds the queue there, and a second Run throws.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading;

using Newtonsoft.Json;

using NLog;

namespace BasicMq
{
	public class ServerReader : IDisposable
	{
		private AnonymousPipeServerStream server;
		private BlockingCollection<string> queue;

		/// <summary>
		/// Guards against a second call, so each instance owns exactly one pipe and one queue.
		/// </summary>
		private string Create()
		{
			if (server != null)
				throw new InvalidOperationException("Server already created.");

			server = new AnonymousPipeServerStream(PipeDirection.In, HandleInheritability.Inheritable);

			queue = new BlockingCollection<string>();

			return server.GetClientHandleAsString();
		}

		public string Run(CancellationToken token)
		{
			bool receivedHello = false;

			var handle = Create();

			const int millisecondDelay = 200;

			if (handle == null)
				return handle;

			var thread = new Thread(() =>
											   {
												   var current = Thread.CurrentThread;

												   // Aborting the thread is how cancellation breaks out
												   // of a ReadLine that is blocked on the pipe, since
												   // the loop condition is only checked between lines.
												   token.Register(() => current.Abort());

												   TimeSpan waitForHelloTimeout = TimeSpan.FromSeconds(60);

												   using (var reader = new StreamReader(server))
												   {
													   while (!token.IsCancellationRequested)
													   {
														   try
														   {
															   string line = reader.ReadLine();

															   // Handshake: lines read before HELLO are discarded.
															   // Each non-HELLO line, including a null at end of
															   // stream, costs 200 ms from a 60 s budget, so the
															   // loop gives up after 300 such reads. Time spent
															   // blocked in ReadLine is not counted.
															   if (!receivedHello)
															   {
																   if (line == "HELLO")
																   {
																	   receivedHello = true;
																   }
																   else
																   {
																	   Thread.Sleep(TimeSpan.FromMilliseconds(millisecondDelay));
																	   waitForHelloTimeout = waitForHelloTimeout.Subtract(TimeSpan.FromMilliseconds(millisecondDelay));
																	   if (waitForHelloTimeout.TotalMilliseconds <= 0)
																	   {
																		   logger.Error("Timed out waiting for reading pipe to receive HELLO from client.");
																		   break;
																	   }
																   }
																   continue;
															   }

															   // The null that marks end of stream is queued before
															   // the loop breaks, so consumers see null as the end
															   // signal.
															   queue.Add(line, token);

															   if (line == null)
																   break;
														   }
														   catch (ObjectDisposedException)
														   {
															   break;
														   }
														   catch (Exception ex)
														   {
															   logger.Error(ex);
															   break;
														   }
													   }
												   }
											   });
			thread.Start();

			return handle;
		}

		public string ReadLine(CancellationToken token)
		{
			// Blocks until a line is queued or the token is cancelled, which throws
			// OperationCanceledException.
			return queue.Take(token);
		}

		public T ReadObject<T>(CancellationToken token)
		{
			string data = ReadLine(token);

			// A null line means the stream has ended, so default(T) is returned instead of
			// deserializing.
			if (data == null)
				return default(T);

			return JsonConvert.DeserializeObject<T>(data);
		}

		public void Dispose()
		{
			if (server != null)
				server.Dispose();
		}

		public void DisposeLocalCopyOfClientHandle()
		{
			server.DisposeLocalCopyOfClientHandle();
		}

		private static Logger logger = LogManager.GetCurrentClassLogger();
	}

	public class ServerWriter : IDisposable
	{
		private AnonymousPipeServerStream server;
		private BlockingCollection<string> queue;

		private string Create()
		{
			if (server != null)
				throw new InvalidOperationException("Server already created.");

			server = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable);

			queue = new BlockingCollection<string>();

			return server.GetClientHandleAsString();
		}

		public string Run(CancellationToken token)
		{
			var handle = Create();

			if (handle == null)
				return handle;

			var thread = new Thread(() =>
											   {
												   var current = Thread.CurrentThread;

												   token.Register(() => current.Abort());

												   using (var writer = new StreamWriter(server))
												   {
													   // AutoFlush makes each WriteLine reach the pipe at
													   // once rather than sitting in the writer's buffer.
													   writer.AutoFlush = true;

													   while (!token.IsCancellationRequested)
													   {
														   try
														   {
															   string line = queue.Take(token);
															   writer.WriteLine(line);
															   // Blocks until the reading end has consumed the
															   // data, so the loop advances one delivered line at a
															   // time.
															   server.WaitForPipeDrain();
														   }
														   catch (ObjectDisposedException)
														   {
															   break;
														   }
														   catch (Exception ex)
														   {
															   logger.Error(ex);
															   break;
														   }
													   }
												   }

											   });
			thread.Start();

			return handle;
		}

		public void WriteLine(string line)
		{
			// Adds without a token, so this call never blocks. Lines added after the writer thread
			// has stopped stay queued and are never written.
			queue.Add(line);
		}

		public void WriteObject(object o)
		{
			WriteLine(JsonConvert.SerializeObject(o));
		}
		public void Dispose()
		{
			if (server != null)
				server.Dispose();
		}

		public void DisposeLocalCopyOfClientHandle()
		{
			server.DisposeLocalCopyOfClientHandle();
		}

		private static Logger logger = LogManager.GetCurrentClassLogger();
	}
}
