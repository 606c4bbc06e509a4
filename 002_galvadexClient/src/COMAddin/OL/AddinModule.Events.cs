/*
 * Runs the Outlook add-in's lifecycle and hands work to the main thread. At startup it hooks the
 * active explorer window and sets up the embedded browser worker, the task runner, the converters
 * and the caches, and starts an interactive or automation session depending on whether any
 * explorer windows exist. SetLogConfiguration builds the NLog targets and rules that the `logger`
 * calls write through. Shutdown can begin from AddinBeginShutdown, or from Quit under fast
 * shutdown. It saves logs and caches, waits for attachment uploads, releases COM references and
 * cancels ShutdownToken, and it shuts NLog down last. Deferred work goes into invokeQueue and is
 * paired with a WM_INVOKEINMAINTHREAD message, and AddinModule_OnSendMessage runs one queued entry
 * per message.
 */
using AddinExpress.MSO;

using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Utilities;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.SyncSentItems;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.Client.COMAddin.OL.Panes.Views.WPF;

using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using NLog.Targets.Wrappers;

using Microsoft.Office.Interop.Outlook;

using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

using MelraRia.Common.ErrorCodes;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Attachments.Queue;

using AddinExpress.OL;

using torvelia.Client.ToolbarUi.Resources;

using Exception = System.Exception;

namespace galvadex.Client.COMAddin.OL
{
   public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
   {
      #region Event Handlers

      #region AddinStartupComplete

      /// <summary>
      /// Runs once Outlook has finished loading the add-in. The order matters: Runner has to exist
      /// before the BasicCommand.ExecuteInMainThread and ProgressForm.HideAndRunFunc delegates call
      /// it, and the caches need the profile name read from the session.
      /// </summary>
      public void AddinModule_AddinStartupComplete(object sender, EventArgs e)
      {
         Sessions.AppName = CurrentInstance.AddinName;
         Sessions.AppVersion = COlState.toolbarVersionStr;
         Sessions.Timeout += ClientTimeouts.HandleTimeout;
         wndProcOverride = new SubclassHwnd();
         // The handler registered under smallIconSize closes, with discard, every open inspector
         // whose message model is in reading state. It always returns false, because ret is never
         // changed.
         wndProcOverride[smallIconSize] = (m) =>
         {
            var inspectors = GetInspectorForms();
            var ret = false;
            foreach (var inspector in inspectors)
            {
               var vmodel = inspector.Implementation.Message;
               if (vmodel != null && vmodel.IsReading)
               {
                  (inspector.InspectorObj as Inspector).Close(OlInspectorClose.olDiscard);
               }
            }
            return ret;
         };

         // Browser init callback. The worker executable path is registered and EOWP is switched on
         // when the browser was not yet initialized or the executable file is missing at that
         // path. A failure is only logged, so startup carries on.
         BrowserUtil.Init = (initialized) =>
         {
            try
            {
               var appLocation = Path.Combine(LocalApplicationDataPath, "PelleMex", "Toolbar");
               var busterLocation = Path.Combine(appLocation, "PelleMexBrowser.exe");

               if (!initialized || !File.Exists(busterLocation))
               {
                  global::EO.Base.Runtime.InitWorkerProcessExecutable(busterLocation);
                  global::EO.Base.Runtime.EnableEOWP = true;
               }
            }
            catch (Exception ex)
            {
               AddinModule.logger.Error(ex, "Failed to enable EOWP. Will use rundll instead.");
            }
         };

         // Errors raised by the EO runtime are logged and go no further.
         EO.Base.Runtime.Exception += (o, args) =>
         {
            AddinModule.logger.Error(args.ErrorException, "EO Browser had an error.");
         };

         var handle = GetActiveExplorerHandle();
         // Attaches the subclass to the window handle from GetActiveExplorerHandle, so the handler
         // above sees that window's messages.
         wndProcOverride.AssignHandle(new IntPtr(handle));

         Runner = new OutlookTaskRunner(this);

         // Commands that must touch Outlook send their actions through Runner, which was created
         // just above.
         BasicCommand.ExecuteInMainThread = async (action) =>
         {
            await Runner.Run(action);
         };

         AnyConverterFunctions.Initialize();
         UniversalConverter.Initialize();
         // Fills the converter's DefaultElementProperties map, so HTML converted to XAML gets this
         // font family and colour as defaults.
         HtmlToXamlConverter.DefaultElementProperties["font-family"] = "Arial";
         HtmlToXamlConverter.DefaultElementProperties["color"] = "#444";

         // The profile name puts the roaming general cache in a separate folder for each Outlook
         // profile. The session reference is added to the container and goes with it when the
         // using block ends.
         string toolbarProfileName = "_";
         using (var rcwContainer = new CComContainer())
         {
            toolbarProfileName = rcwContainer.Add(this.outlookApp.Session).CurrentProfileName;
         }
         // The drafts cache is passed a 90-day TimeSpan. The auto-retrieve cache lives under the
         // local root, and the general cache under the roaming root and the profile folder.
         DraftCache = new ApplicationPersistantCache(Path.Combine(ZendaVoClient.LocalCacheRootPath, "drafts"), TimeSpan.FromDays(90));
         AutoRetrieveCache = new ApplicationPersistantCache(Path.Combine(ZendaVoClient.LocalCacheRootPath, "auto"));
         GeneralCache = new ApplicationPersistantCache(Path.Combine(ZendaVoClient.RoamingCacheRootPath, toolbarProfileName, "general"));

         // This local logger hides the class-level logger for the rest of the method. Under
         // SetLogConfiguration, "LegacyLogger" events go to the "caf" file target and the
         // in-memory target, but not to the transaction target.
         NLog.Logger logger = NLog.LogManager.GetLogger("LegacyLogger");

         this.adxolEvents.ExplorerInlineResponseEx += new ADXOlExplorerInlineResponseEx_EventHandler(adxolEvents_ExplorerInlineResponseEx);
         this.adxolEvents.ExplorerInlineResponseCloseEx += new ADXOlExplorerInlineResponseCloseEx_EventHandler(adxolEvents_ExplorerInlineResponseCloseEx);

         logger.Info("AddinModule_AddinStartupComplete");
         this.ecbMainBar.Position = ADXMsoBarPosition.adxMsoBarTop;

         // The session kind depends on the explorer count. Zero explorers means Outlook is running
         // with no UI window, so configuration is left for later through
         // _bAutomationSessionNeedsConfiguration. SentSync is created before the branch, so it
         // exists in both cases.
         using (var rcwContainer = new CComContainer())
         {
            try
            {
               //Initialze Config stuff here
               var explorers = rcwContainer.Add(this.outlookApp.Explorers);
               SentSync = new SentItemSynchronizer(ShutdownToken);
               if (explorers.Count > 0)
               {
                  _bAutomationSessionNeedsConfiguration = false;
                  COlState.isInteractiveSession = true;

                  logger.Info("AddinModule_AddinStartupComplete :: Starting interactive session");
                  // If InitializeConfig fails, the method returns here. The attachment queues,
                  // HideAndRunFunc and StoreKeepers are then never set up.
                  if (!InitializeConfig())
                     return;
               }
               else
               {
                  _bAutomationSessionNeedsConfiguration = true;
                  COlState.isInteractiveSession = false;

                  logger.Info("AddinModule_AddinStartupComplete :: Starting Automation session");
               }

               string toolbarMailboxName, queueRoot;
               AttachmentQueues.Start(ShutdownToken, out toolbarMailboxName, out queueRoot);

               // AttachmentQueues.Start hands back the mailbox name and the queue root, and the
               // queue handler only starts when both are non-null.
               if (queueRoot != null && toolbarMailboxName != null)
               {
                  QueueHandlerLauncher.Start(toolbarMailboxName, queueRoot, false);
               }

               // HideAndRunFunc runs the action on the UI thread through Runner and waits for it.
               // An exception is logged and becomes false, so the caller never sees it.
               ProgressForm.HideAndRunFunc = action =>
               {
                  return CurrentInstance.Runner.RunAndWaitForUIThread(() =>
                      {
                         try
                         {
                            action();
                            return true;
                         }
                         catch (Exception ex)
                         {
                            logger.Info(ex);
                            return false;
                         }
                      });
               };

               StoreKeepers.Initialize();
            } //.Initialze Config stuff 
            catch (Exception ex)
            {
               logger.Info(ex);
            }
         }

      } //.AddinStartupComplete

      #endregion AddinStartupComplete

      /// <summary>
      /// Root folder for all the toolbar logs. LogPath and the file targets use subfolders of it.
      /// </summary>
      public static string BaseLogPath
      {
         get
         {
            return Path.Combine(LocalApplicationDataPath, @"PelleMex\Toolbar\logs");
         }
      }

      /// <summary>
      /// The in-memory target set up in SetLogConfiguration. It stays null until that method has
      /// run.
      /// </summary>
      internal static LimitedMemoryTarget DetailedLog { get; private set; }
      /// <summary>
      /// Today's log folder, named yyyyMMdd from the local date. This is the same folder the
      /// ${date} part of the filespec in SetLogConfiguration resolves to, and shutdown saves the
      /// ADX logs here.
      /// </summary>
      public static string LogPath
      {
         get
         {
            return Path.Combine(LocalApplicationDataPath, $@"PelleMex\Toolbar\logs\{DateTime.Today:yyyyMMdd}");
         }
      }

      /// <summary>
      /// Replaces the whole NLog configuration with three async targets. "cam" wraps the in-memory
      /// "mt" and takes events from every logger at Trace and above. "caf" takes only
      /// "LegacyLogger" at logLevel. "af" takes every other logger at logLevel and adds the
      /// transaction marker to its header. "caf" and "af" write to the same file pattern.
      /// </summary>
      public void SetLogConfiguration(LogLevel logLevel)
      {
         // The ${date} renderers are resolved for each event, so the file rolls over to a new
         // folder and file at local midnight. For example, on 2 Mar 2024 the file is
         // logs\20240302\galvadex-outlook-2024.03.02.log.
         string filespec = Path.Combine(LocalApplicationDataPath, @"PelleMex\Toolbar\logs\${date:format=yyyyMMdd}\galvadex-outlook-${date:format=yyyy.MM.dd}.log");

         var config = new LoggingConfiguration();
         Target TransactionFileTarget;
         Target FileTarget;
         Target ConsoleTarget;

         // The renderer has to be registered before the transaction layout string below is turned
         // into a layout, because that layout uses ${toolbar-transaction}.
         ConfigurationItemFactory.Default.LayoutRenderers.RegisterDefinition("toolbar-transaction", typeof(TransactionLayoutRenderer));
         var consoleTarget = new AsyncTargetWrapper(new LimitedMemoryTarget()
         {
            Layout = "          ----------------------====${date:format=yyyy\\-MM\\-dd hh\\:mm\\:ss tt K}====----------------------\r\n${level:upperCase=true} ${message}  \r\n${onexception:EXCEPTION OCCURRED\\:${exception:format=StackTrace,message,method:maxInnerExceptionLevel=5:innerFormat=shortType,message,method}}\r\n[${callsite:includSourcePath=true:skipFrames=2:cleanNamesOfAnonymousDelegates=true:cleanNamesOfAsyncContinuations=true}]\r\n\r\n${stacktrace:format=DetailedFlat}\r\n"
         });
         // DetailedLog points at the inner memory target, not the async wrapper, so callers can
         // read the retained events directly. MaxAge keeps about the last 30 minutes.
         DetailedLog = (LimitedMemoryTarget)consoleTarget.WrappedTarget;
         DetailedLog.Name = "mt";
         DetailedLog.MaxAge = TimeSpan.FromMinutes(30);
         consoleTarget.Name = "cam";
         ConsoleTarget = consoleTarget;
         config.AddTarget(consoleTarget);

         var fileTarget = new AsyncTargetWrapper(new NLog.Targets.FileTarget()
         {
            FileName = filespec,
            Layout = "          ----------------------====${date:format=yyyy\\-MM\\-dd hh\\:mm\\:ss tt K}====----------------------\r\n${level:upperCase=true} ${message}  \r\n${onexception:EXCEPTION OCCURRED\\:${exception:format=StackTrace,message,method:maxInnerExceptionLevel=5:innerFormat=shortType,message,method}}\r\n[${callsite:includSourcePath=true:skipFrames=2:cleanNamesOfAnonymousDelegates=true:cleanNamesOfAsyncContinuations=true}]\r\n\r\n${stacktrace:format=DetailedFlat}\r\n"
         });
         fileTarget.WrappedTarget.Name = "f";
         fileTarget.Name = "caf";
         FileTarget = fileTarget;
         config.AddTarget(fileTarget);

         var transactionFileTarget = new AsyncTargetWrapper(new NLog.Targets.FileTarget()
         {
            FileName = filespec,
            Layout = "          ----------------------====${date:format=yyyy\\-MM\\-dd hh\\:mm\\:ss tt K}  ${toolbar-transaction}====----------------------\r\n${level:upperCase=true} ${message}  \r\n${onexception:EXCEPTION OCCURRED\\:${exception:format=StackTrace,message,method:maxInnerExceptionLevel=5:innerFormat=shortType,message,method}}\r\n[${callsite:includSourcePath=true:cleanNamesOfAnonymousDelegates=true:cleanNamesOfAsyncContinuations=true}]\r\n                    \r\n${stacktrace:format=DetailedFlat}\r\n",
            AutoFlush = true
         });
         transactionFileTarget.WrappedTarget.Name = "f";
         transactionFileTarget.Name = "af";
         // With a batch size of 1 and AutoFlush, each transaction event is written and flushed on
         // its own rather than in groups.
         transactionFileTarget.BatchSize = 1;
         
         TransactionFileTarget = transactionFileTarget;
         config.AddTarget(transactionFileTarget);

         var rule = new LoggingRule("*", logLevel, TransactionFileTarget);
         var outlookLogger = new LoggingRule("LegacyLogger", logLevel, FileTarget);
         var everyLogger = new LoggingRule("*", NLog.LogLevel.Trace, ConsoleTarget);
         // Because this rule is Final, "LegacyLogger" events stop here and never reach the
         // transaction rule added after it. The catch-all memory rule is added first, so it still
         // receives them.
         outlookLogger.Final = true;

         config.LoggingRules.Add(everyLogger);
         config.LoggingRules.Add(outlookLogger);
         config.LoggingRules.Add(rule);

         // The new configuration takes effect at once, and calling the method again discards the
         // previous targets.
         NLog.LogManager.Configuration = config;
         logger.Info($"\n   **\n   **\n   ****  Starting new session   ****\n   **\n   **\n[{filespec}]\n");
      }

      #region SDK methods (Loading, Unloading)

      /// <summary>
      /// Forwards the close to the active explorer's handler when there is one, then calls
      /// GarbageCollection.SuperCollect.
      /// </summary>
      private void adxolEvents_ExplorerInlineResponseCloseEx(object sender, object explorerObject)
      {
         logger.Info("Inline response closing.");
         if (galvadex.Client.COMAddin.OL.Implementation.CMailItemEventHandlerCollection.Instance.ActiveExplorer != null)
            galvadex.Client.COMAddin.OL.Implementation.CMailItemEventHandlerCollection.Instance.ActiveExplorer.ExplorerInlineResponseCloseEx(explorerObject as Microsoft.Office.Interop.Outlook._Explorer);

         galvadex.Client.COMAddin.OL.Implementation.Utilities.GarbageCollection.SuperCollect();
      }

      /// <summary>
      /// Acts only when the item is a mail item and an active explorer handler exists. The mail
      /// item passed on is read again, by late binding, from the ActiveInlineResponse of Outlook's
      /// active explorer; the itemObject argument is not forwarded.
      /// </summary>
      private void adxolEvents_ExplorerInlineResponseEx(object sender, object itemObject, object explorerObject)
      {
         logger.Info("Inline response opening.");
         if (itemObject is Microsoft.Office.Interop.Outlook._MailItem && galvadex.Client.COMAddin.OL.Implementation.CMailItemEventHandlerCollection.Instance.ActiveExplorer != null)
         {
            object activeExplorer = CurrentInstance.outlookApp.ActiveExplorer();
            var _itemObject = ((dynamic)activeExplorer).ActiveInlineResponse as Microsoft.Office.Interop.Outlook._MailItem;
            galvadex.Client.COMAddin.OL.Implementation.CMailItemEventHandlerCollection.Instance.ActiveExplorer.ExplorerInlineResponseOpenEx(_itemObject, explorerObject as Microsoft.Office.Interop.Outlook._Explorer);
         }
      }

      /// <summary>
      /// When a sync starts, the queue handler launcher is started again.
      /// </summary>
      private void _syncObject_SyncStart()
      {
         QueueHandlerLauncher.Start(false);
      }

      private void AddinModule_AddinBeginShutdown(object sender, System.EventArgs e)
      {
         HandleAddinBeginShutdown();
      }

      private void adxolEvents_Quit(object sender, System.EventArgs e)
      {
         // Under fast shutdown, shutdown runs from Quit.
         if (OutlookShutdownBehavior == OutlookShutdownBehavior.Fast)
         {
            logger.Info("Workaround for ADX.OutlookShutdownBehavior.Fast");
            HandleAddinBeginShutdown();
         }
      }

      /// <summary>
      /// Cancelled near the end of HandleAddinBeginShutdown. SentItemSynchronizer and
      /// AttachmentQueues receive it at startup.
      /// </summary>
      [ComVisible(false)]
      public CancellationToken ShutdownToken
      {
         get
         {
            return shutdownTokenSource.Token;
         }
      }

      /// <summary>
      /// The steps run in this order: save logs and caches, wait for uploads, hide the message
      /// being read, drop cached items, release event connections and COM references, cancel
      /// ShutdownToken, and shut down logging. The finally block shuts NLog down even when a step
      /// throws.
      /// </summary>
      private void HandleAddinBeginShutdown()
      {
         using (var rcwContainer = new CComContainer())
         {
            try
            {
               logger.Info("AddinModule_AddinBeginShutdown :: Closing session started...");

               // Picks the first free file name. For example, if libx-001.log and libx-002.log
               // exist, the loop tests 002, then 003, and saves to libx-003.log. The "000" format
               // pads to three digits.
               string new_log_filename = Path.Combine(LogPath, "libx-001.log");
               int log_suffix = 2;
               while (File.Exists(new_log_filename))
               {
                  new_log_filename = Path.Combine(LogPath, string.Format("libx-{0:000}.log", log_suffix++));
               }

               AddinExpress.OL.Log.Save(new_log_filename);
               CConfig.SaveAliasesCache();
               CConfig.SaveCachedOlAccounts();

               /* Workaround - Waiting for pending websvc attchs upload */
               if (COlState.uploadAttachsInProgress)
               {
                  // Polls every 2 seconds for as long as the flag stays set, with no attempt
                  // limit, then waits another 2 seconds after it clears.
                  int nTo = 0;
                  while (COlState.uploadAttachsInProgress)
                  {
                     nTo++;
                     logger.Info("AddinModule_AddinBeginShutdown :: Waiting for attach to upload. Attempt " + nTo.ToString());
                     Thread.Sleep(2000);
                  }

                  Thread.Sleep(2000);
               }
               /* END .Workaround - Waiting for pending websvc attchs upload */

               //Proccess current msg being read
               var item = rcwContainer.Add(COlState.GetSelectedItem());
               // The message currently selected for reading has its content hidden through
               // UpdateHiddenMsgInfo. A failure here is logged and the rest of shutdown continues.
               if (item != null)
               {
                  logger.Info("COlState.e1mSelectedItem is available");
                  try
                  {
                     COlState.SelectedItem = null; //We need to flush after use, otherwise we will get an invalid state
                     var instance = COlState.GetSELRETECItem(item, /*getNew*/ false);
                     if (instance == null)
                     {
                        logger.Info($"System warning.  Removing local store content failed for message id '{item.EntryID}'.  selretec instance cannot be found");
                     }
                     else
                     {
                        string sInfo = $" <<<<<<<<<< Hiding selretecItem content.\n - Msg EntryID: {item.EntryID}\n - Msg ID: {instance.e2K.mailGUID}\n - xml Ref: {instance.e2K.msgRefId}\n - Status: {instance.retrievalStatus} / ";
                        COlUIHandler.UpdateHiddenMsgInfo(item, instance);
                        logger.Info(sInfo + instance.retrievalStatus.ToString());
                     }
                  }
                  catch (Exception ex)
                  {
                     logger.Info(ex, "AddinModule_AddinBeginShutdown", "System error. Unexpected error removing the local store content for selected msg ID");
                  }
               }

               // Cached right-click and upload items are added to the container, so they are
               // released when it is disposed, and the fields are cleared.
               if (COlState.rightClickSelectedItem != null)
               {
                  logger.Info("AddinModule_AddinBeginShutdown :: Detected cached e1m instance for rightClick");
                  rcwContainer.Add(COlState.rightClickSelectedItem);
                  COlState.rightClickSelectedItem = null;
               }
               if (COlState.uploadAttachSelectedItem != null)
               {
                  logger.Info("AddinModule_AddinBeginShutdown :: Detected cached e1m instance for uploadAttach");
                  rcwContainer.Add(COlState.uploadAttachSelectedItem);
                  COlState.uploadAttachSelectedItem = null;
               }
               SaveToolbarVisibility(this.ecbMainBar.Visible);
               COlState.ResetADXReferences();

               // The event handler collection is disposed first. Item events are disconnected
               // before their Dispose call, and the sync object's COM reference is released
               // explicitly.
               CMailItemEventHandlerCollection.Instance.Dispose();
               if (itemEvents != null)
               {
                  if (this.itemEvents.IsConnected)
                     this.itemEvents.RemoveConnection();

                  this.itemEvents.Dispose();
               }
               this.sentItemsEvents.ReleaseConnection();

               if (_syncObject != null)
                  Marshal.ReleaseComObject(_syncObject);

               RcwHolderFactory.DisposeAll();
               CComContainer.DisposeAll();
               // Cancellation comes after the COM holders are disposed and before the store
               // keepers are disposed.
               shutdownTokenSource.Cancel();
               StoreKeepers.DisposeAll();

               logger.Info("AddinModule_AddinBeginShutdown :: Session closed.");
            }
            catch (Exception ex)
            {
               logger.Info(ex);
            }
            finally
            {
               // Logging is shut down last, so log calls made after this point are not written.
               NLog.LogManager.Flush();
               NLog.LogManager.Shutdown();
            }
         }
      }

      /// <summary>
      /// Writes a fixed pattern string to a current-user registry value. When the toolbar is
      /// visible, TOOLBAR_VISIBLE is inserted at index 7, so the stored value differs between the
      /// two states.
      /// </summary>
      private void SaveToolbarVisibility(bool bVisible)
      {
         string pattern = "zxj871llhdf/asjfkls_ss2jlksd#hs1oad";
         if (bVisible)
         {
            pattern = pattern.Insert(7, TOOLBAR_VISIBLE);
         }

         CRegistry.SetCUValue("F988ED3DC2", pattern);
      }

      #endregion SDK methods (Loading, Unloading)

      #region Outlook ADX Events

      public void adxolEvents_ExplorerActivate(object sender, object explorer)
      {
         try
         {
            var _Explorer = explorer as _Explorer;
            // A null explorer is logged and the handler returns.
            if (_Explorer == null)
            {
               logger.Info("adxolEvents_ExplorerActivate :: System Error. Explorer instance is empty!");
               return;
            }
            if (_Explorer.WindowState == Microsoft.Office.Interop.Outlook.OlWindowState.olNormalWindow)
            {
               //When one webmail or other email addressing software is integrated to outlook, outlookmanageme_46013 Create fields do not show.
               //This is a workaround to fix it.
               if (_Explorer.Height == 0 || _Explorer.Width == 0)
               {
                  logger.Info(string.Format("Explorer size [{0}, {1}], position [{2}, {3}], and WindowState: {4}", _Explorer.Width, _Explorer.Height, _Explorer.Top, _Explorer.Left, _Explorer.WindowState));
                  _Explorer.Width = 480;
                  _Explorer.Height = 600;
                  _Explorer.Top = 10;
                  _Explorer.Left = 10;
               }
            }
            var isDisabled = CConfig.settings.checkIfMenuDisabledOnActivate;
         }
         catch (Exception ex)
         {
            logger.Info(ex, "adxolEvents_ExplorerActivate");
         }
      }


      [ComVisible(false)]
      public bool ReplyMode
      {
         get;
         set;
      }

      /// <summary>
      /// These caches are assigned in AddinModule_AddinStartupComplete and stay null before it
      /// runs.
      /// </summary>
      public ApplicationPersistantCache DraftCache { get; private set; }
      public ApplicationPersistantCache AutoRetrieveCache { get; private set; }
      public ApplicationPersistantCache GeneralCache { get; private set; }

      private void adxolEvents_InspectorClose(object sender, object inspector, string folderName)
      {
         logger.Info($"adxolEvents_InspectorClose :: Closing instance. Folder '{folderName}'");

         // A null inspector is logged, and in that case no collection runs.
         if (inspector == null)
         {
            logger.Info($"adxolEvents_InspectorClose ::  Warning. The 'inspector' instance passed as a parameter to InspectorClose event handler is a null reference (folderName = '{folderName}')");
            return;
         }
         galvadex.Client.COMAddin.OL.Implementation.Utilities.GarbageCollection.SuperCollect();
      }
      private void adxolfrmPanes_ADXNewInspector(object inspectorObj)
      {
         logger.Info("New Inspector event.");
      }

      /// <summary>
      /// Exposes the _itemEvents backing field. It can be null, which is why shutdown checks it
      /// before disconnecting.
      /// </summary>
      internal adxOlItemEvents itemEvents
      {
         get
         {
            return _itemEvents;
         }
      }

      private void adxolEvents_ExplorerFolderSwitch(object sender, object explorer)
      {
         // On major version 12 and later, switching folders clears the cached right-click item.
         if (COlState.majorOlVersion >= 12)
            COlState.rightClickSelectedItem = null;
      }

      #endregion Outlook ADX Events

      [ComVisible(false)]
      public void InvokeInMainThreadIfFailure(Func<bool> action, TimeSpan delay, int retries = 1, bool delayFirstCall = false)
      {
         InvokeWithRetry(action, delay, retries, delayFirstCall);
      }

      /// <summary>
      /// Returns true only on the delayFirstCall path. Otherwise it returns false even when the
      /// action succeeded. That false matters inside the scheduled lambdas, because a true result
      /// would make AddinModule_OnSendMessage queue the lambda again every 25 ms. Retries are
      /// scheduled as new queue entries instead.
      /// </summary>
      private bool InvokeWithRetry(Func<bool> action, TimeSpan delay, int retries, bool delayFirstCall = false)
      {
         var success = false;
         if (delayFirstCall)
         {
            InvokeFuncInMainThread(() =>
            {
               return InvokeWithRetry(action, delay, retries, false);
            }, Convert.ToInt32(delay.TotalMilliseconds));
            return true;
         }

         try
         {
            success = action.Invoke();
         }
         catch (Exception ex)
         {
            logger.Debug(ex);
            success = false;
         }

         if (!success && retries > 0)
         {
            InvokeFuncInMainThread(() =>
            {
               return InvokeWithRetry(action, delay, retries - 1, false);
            }, Convert.ToInt32(delay.TotalMilliseconds));
         }

         return false;
      }

      [ComVisible(false)]
      public void InvokeFuncInMainThread(Func<bool> action, int delay = 0)
      {
         var transaction = OutlookTransaction.GetCurrentTransaction();
         InvokeInMainThread(new InvokedMethodInformation()
         {
            InvokeAction = () =>
            {
               OutlookTransaction.Continue(transaction);
               return action();
            }
         }, delay);
      }

      [ComVisible(false)]
      public void InvokeInMainThread(int delay, object obj, MethodInfo mi, params object[] arguments)
      {
         InvokeInMainThread(new InvokedMethodInformation()
         {
            Method = mi,
            Obj = obj,
            Arguments = arguments
         }, delay);
      }

      /// <summary>
      /// The queue is locked because callers can come from any thread. Each entry is paired with
      /// one WM_INVOKEINMAINTHREAD message, either sent at once or sent from a new thread after
      /// sleeping. Only the message is delayed, not the enqueue, so a message sent earlier by
      /// another call can run this entry before its delay has passed.
      /// </summary>
      private void InvokeInMainThread(InvokedMethodInformation invokeInfo, int delay = 0)
      {
         lock (invokeQueue)
         {
            invokeQueue.Enqueue(invokeInfo);
         }

         if (delay == 0)
         {
            this.SendMessage(WM_INVOKEINMAINTHREAD);
         }
         else
         {
            var thread = new Thread(() =>
            {
               Thread.Sleep(delay);
               this.SendMessage(WM_INVOKEINMAINTHREAD);
            });
            thread.Start();
         }
      }

      private void AddinModule_OnSendMessage(object sender, AddinExpress.MSO.ADXSendMessageEventArgs e)
      {
         if (e.Message == WM_CREATENEWE1MESSAGETOADMIN)
         {
            //The parameter is unused. Not sure what it was for and probably not needed anymore so leaving it as is and ignoring it.
            if (e.WParam != IntPtr.Zero)
            {
               // The string is read and its memory freed before the new compose action is pushed
               // and run.
               Marshal.PtrToStringAnsi(e.WParam);
               Marshal.FreeHGlobal(e.WParam);
               Composing.DoAction(ComposeActionRegistry.Push(1757, string.Empty), null);
            }
         }
         else if (e.Message == WM_INVOKEINMAINTHREAD)
         {
            InvokedMethodInformation invokeInfo = null;
            lock (invokeQueue)
            {
               // One entry is dequeued per message, in FIFO order.
               invokeInfo = invokeQueue.Dequeue();
            }
            if (invokeInfo != null)
            {
               try
               {
                  if (invokeInfo.InvokeAction != null)
                  {
                     // An action that returns true goes back in the queue with a 25 ms delay, so
                     // it keeps running until it returns false. An exception is logged and the
                     // entry is dropped.
                     var again = invokeInfo.InvokeAction();
                     if (again)
                        InvokeInMainThread(invokeInfo, 25);
                  }
                  else
                  {
                     invokeInfo.Method.Invoke(invokeInfo.Obj, invokeInfo.Arguments);
                  }
               }
               catch (Exception ex)
               {
                  logger.Info(ex);
               }
            }
         }
      }

      private void adxolEvents_NewMailEx(object sender, string entryIDCollection)
      {
      }

      /// <summary>
      /// Entry ID and item waiting to be locked. RegisterE1mForLocking sets them and
      /// tmrLockE1mActions_Tick consumes them.
      /// </summary>
      [ComVisible(false)]
      public string lockingE1mItemEntryID { get; set; }

      [ComVisible(false)]
      public CE2mItem lockingSelretecItem { get; set; }

      [ComVisible(false)]
      public void RegisterE1mForLocking(string e1mItemEntryID, CE2mItem selretecItem)
      {
         this.tmrLockE1mActions.Stop();

         lockingE1mItemEntryID = e1mItemEntryID;
         lockingSelretecItem = selretecItem;
         this.tmrLockE1mActions.Interval = 1000;
         this.tmrLockE1mActions.Start();
      }

      private void tmrLockE1mActions_Tick(object sender, EventArgs e)
      {
         this.tmrLockE1mActions.Stop();
         logger.Info($"tmrLockE1mActions_Tick :: Locking e1mItem");

         //moved cached references
         var _lockingE1mItemEntryID = lockingE1mItemEntryID;
         var _lockingSelretecItem = lockingSelretecItem;
         lockingE1mItemEntryID = null;
         lockingSelretecItem = null;

         using (var rcwContainer = new CComContainer())
         {
            try
            {
               //interesting property, old flame from O2003
               var item = rcwContainer.Add(COlUtils.GetItemFromEntryID(_lockingE1mItemEntryID));

               // An entry ID that no longer resolves to an item is logged, and the item is
               // skipped.
               if (item == null)
               {
                  logger.Info($"tmrLockE1mActions_Tick :: Warning: e1mItem is null");
                  return;
               }
               COlUIHandler.UpdateHiddenMsgInfo(item as _MailItem, _lockingSelretecItem);
            }
            catch (Exception ex)
            {
               logger.Info(ex);
            }
         }
      }

      [ComVisible(false)]
      public void CreateNewE1mToPenAdminAsync(string sTo)
      {
         this.tmrNewAdminMsg.Stop();

         adminToRcpt = sTo;
         this.tmrNewAdminMsg.Interval = 100;
         this.tmrNewAdminMsg.Start();        
      }

      private void tmrNewAdminMsg_Tick(object sender, EventArgs e)
      {
         this.tmrNewAdminMsg.Stop();

         Composing.DoAction(ComposeActionRegistry.Push(1757, string.Empty), null);
      }

      private void adxolEvents_ItemContextMenuDisplay(object sender, object commandBar, object target)
      {
         try
         {
            // Each context menu display clears the cached right-click item, so a later menu does
            // not act on an earlier item.
            COlState.rightClickSelectedItem = null;  // right click on another item after, we reset the stored selected item
         }
         catch (Exception ex)
         {
            logger.Info(ex);
         }
      }

      /// <summary>
      /// The only effect of the tick is to disable the timer, so it fires once per enable.
      /// </summary>
      private void tmrInitialize_Tick(object sender, System.EventArgs e)
      {
         this.tmrInitialize.Enabled = false;
      }
      #endregion Event Handlers
   }
}
