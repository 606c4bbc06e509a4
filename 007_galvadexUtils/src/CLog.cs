using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Collections.Generic;

using galvadex.Server.Context;

namespace galvadex.Utils
{
    /// <summary>
    /// Handle logging of text into file
    /// </summary>
    public sealed class CLog
    {
        /// <summary>
        /// Defines the lof format to be used when generating it
        /// </summary>
        public enum ELogFormat { lfTEXT, lfXML }

        // Location of all the log files
        private const string LOGS_DIR = @"C:\galvaDex\Logs";
        /// <summary>
        /// Error logs are kept in a folder separate from the regular log root.
        /// </summary>
        private const string ERROR_LOGS_DIR = @"C:\galvaDex\ErrorLogs";
        private const string DEBUG_LOGS_PATH = "debug";

        // Internal variables
        private ELogFormat _eFormat;
        private string _sLogDir;
        private string _sDefaultLogFileName;
        private int _iBufferSize;
        private Hashtable _htFrontBuffer;
        private DateTime _dLastLogAction;
        private bool _bEnableDebug;

        /// <summary>
        /// Each thread has its own trace list. InitializeElapsedTimeLog must run on the same thread
        /// that later calls AddElapsedEvent and WriteElapsedEventsToLog; on any other thread the
        /// list is null and events are dropped.
        /// </summary>
        [ThreadStatic]
        static List<Tuple<DateTime, string>> elapsedTimeLog = null;

        public static Assembly DefaultAssembly = null;

        /// <summary>
        /// The service code is put in front of every buffered file name. When it is empty, names
        /// carry no prefix.
        /// </summary>
        private string fileNamePrefix
        {
            get
            {
                return PortalContext.Settings.ServiceCode;
            }
        }
        /// <summary>
        /// Private constructor to avoid instancing
        /// </summary>
        private CLog()
        {
            // General settings for all cases
            _eFormat = ELogFormat.lfTEXT;
            _sLogDir = string.Empty;
            _sDefaultLogFileName = string.Empty;
            _iBufferSize = 0;
            _htFrontBuffer = null;
            _dLastLogAction = DateTime.Now;
            _bEnableDebug = false;
        }

        /// <summary>
        /// Destructor for flushing the buffer.
        /// </summary>
        ~CLog()
        {
            // A finalizer must not throw, so any failure while flushing at collection time is
            // discarded.
            try
            {
                CloseLogBuffers();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Provide a singleton instance with the default functionality
        /// </summary>
        private static CLog _oCLogSingleton
        {
            get
            {
                // The singleton is kept in VPSContext settings rather than in a static field, so
                // its lifetime and scope follow that context.
                return (VPSContext.Settings.CLogSingletonObj == null ? null : (CLog)VPSContext.Settings.CLogSingletonObj);
            }
            set
            {
                VPSContext.Settings.CLogSingletonObj = value;
            }
        }

        #region Public Methods

        private static CLog logInstance
        {
            get
            {
                // The instance is created on demand the first time a static member needs it, and
                // the creation itself runs under the class lock.
                if (_oCLogSingleton == null)
                {
                    lock (typeof(CLog))
                    {
                        _oCLogSingleton = new CLog();
                    }
                }
                return _oCLogSingleton;
            }
        }

        /// <summary>
        /// Get the full path pattern to the default log file in the log directory.
        /// </summary>
        /// <returns></returns>
        public static string FullLogFilePath
        {
            get
            {
                // Test if extension is correct for format.
                string sFileName = logInstance.logDefaultFileName;
                // The name is lowercased before the prefix is added, so the service code keeps its
                // own casing.
                sFileName = sFileName.ToLower();
                if (!string.IsNullOrEmpty(logInstance.fileNamePrefix))
                {
                    sFileName = logInstance.fileNamePrefix + "-" + sFileName;
                }

                string tempExtensionHolder = string.Empty;

                if (logInstance._eFormat == ELogFormat.lfXML)
                {
                    tempExtensionHolder = ".xml";
                }
                else
                {
                    // In text format the caller's extension is kept, and ".log" is used when there
                    // is none. XML format always forces ".xml".
                    tempExtensionHolder = Path.GetExtension(sFileName);
                    if (tempExtensionHolder == null || tempExtensionHolder.Length == 0)
                    {
                        tempExtensionHolder = ".log";
                    }

                }

                // The result is a pattern, not a real path. The ${date:...} tokens are left for a
                // consumer to expand. For example, with prefix "abc" and default name "app.log" it
                // gives <base>\${date:format=yyyyMMdd}\abc-app-${date:format=yyyy.MM.dd}.log.
                return Path.Combine(Path.Combine(logInstance.baseLogDir, "${date:format=yyyyMMdd}"), Path.GetFileNameWithoutExtension(sFileName) + "-${date:format=yyyy.MM.dd}" + tempExtensionHolder);
            }
        }



        #endregion

        #region Public Class Members

        /// <summary>
        /// For testing purposes only, creates an extensive log with microsecond tracing.
        /// </summary>
        public static bool VerboseLogging { get; set; }

        /// <summary>
        /// For testing purposes only, this starts the lift of trace logs
        /// </summary>
        public static void InitializeElapsedTimeLog()
        {
            if (VerboseLogging)
            {
                // A new list replaces any earlier one, so calling this again restarts the trace
                // from zero.
                elapsedTimeLog = new List<Tuple<DateTime, string>>();
                AddElapsedEvent("Initialized");
            }
            return;
        }

        /// <summary>
        /// For testing purposes only, this adds a trace log
        /// </summary>
        public static void AddElapsedEvent(string msg)
        {
            if (VerboseLogging)
            {
                elapsedTimeLog?.Add(new Tuple<DateTime, string>(DateTime.Now, msg));
            }
            return;
        }

        /// <summary>
        /// For testing purposes only, flushes the trace log
        /// </summary>
        public static void WriteElapsedEventsToLog(string logFile)
        {
            if (VerboseLogging)
            {
                // the print
                var plog = "";

                // Every step is measured from the previous event, not from the start. For example,
                // events at 0s, 1.5s and 4s print as 0, 1.5 and 2.5. The total is measured from
                // the first event up to now.
                if (elapsedTimeLog != null && elapsedTimeLog.Count > 0)
                {
                    // start
                    DateTime dstart = elapsedTimeLog[0].Item1;
                    // iterator
                    DateTime dsub = elapsedTimeLog[0].Item1;

                    plog = string.Format("ElapsedTimeLog Start {0} - ", dstart);

                    foreach (Tuple<DateTime, string> t in elapsedTimeLog)
                    {
                        var sec = (t.Item1 - dsub).TotalSeconds;
                        plog += string.Format("{0}s\t\t-> {1}... ", Math.Round(sec, 2), t.Item2) + Environment.NewLine;
                        dsub = t.Item1;
                    }
                    plog += string.Format("Total:{0}s", Math.Round(DateTime.Now.Subtract(dstart).TotalSeconds, 2)) + Environment.NewLine;

                    Log(plog, logFile);
                }
            }
            return;
        }

        /// <summary>
        /// Get the log folder where logs are stored.
        /// </summary>
        public string baseLogDir
        {
            get
            {
                // An empty directory means SetLogSettings was never called, so the fixed root is
                // used. After that IsConfigured reports true, because the directory is no longer
                // empty.
                if (_sLogDir == string.Empty)
                {
                    lock (typeof(CLog))
                    {
                        _sLogDir = CLog.LOGS_DIR;
                        if (!Directory.Exists(_sLogDir))
                        {
                            CFolder.CreateFolder(_sLogDir);
                        }
                    }
                }
                return _sLogDir;
            }
        }

        private string logDir
        {
            get
            {
                // The daily folder comes from the time of the last logged entry, not the current
                // clock, so buffered data flushed after midnight still goes to the previous day's
                // folder.
                string todaysFolder = Path.Combine(baseLogDir, lastLogAction.ToString("yyyyMMdd"));
                if (!Directory.Exists(todaysFolder))
                {
                    CFolder.CreateFolder(todaysFolder);
                }

                return todaysFolder;
            }
        }

        /// <summary>
        /// Set this property to have all the info of this process,
        /// specifically the serviceguid and the thread id, be copied into an external log file.
        /// Used in OperationLogTracing in VAService.
        /// Must set back to null after the log is being used.
        /// </summary>
        public static string OverrideDefaultFileName { get; set; }

        /// <summary>
        /// Return default file name for the log.
        /// By default file name is the name of this assembly. Also, it could
        /// be defined following this pattern 'ProcessName-DATE.log'
        /// </summary>
        /// <returns></returns>
        private string logDefaultFileName
        {
            get
            {
                // An override wins over every other source and also replaces the cached name, so
                // the cached name stays changed after the override is reset to null.
                if (CLog.OverrideDefaultFileName != null)
                {
                    return _sDefaultLogFileName = CLog.OverrideDefaultFileName;
                }
                if (CLog.DefaultAssembly != null)
                {
                    // When DefaultAssembly is set, the name is rebuilt on each call, so its date
                    // part follows the current day.
                    _sDefaultLogFileName = CLog.DefaultAssembly.GetName().Name + "-errors" + DateTime.Now.ToString("yyyyMMdd") + ".log";
                }
                if (_sDefaultLogFileName == string.Empty)
                {
                    lock (typeof(CLog))
                    {
                        // The calling assembly here is the one that called this getter.
                        _sDefaultLogFileName = Assembly.GetCallingAssembly().GetName().Name
                            + "-errors" + DateTime.Now.ToString("yyyyMMdd") + ".log";
                    }
                }
                return _sDefaultLogFileName;
            }
        }

        /// <summary>
        /// Get the amount of data to be stored before saving into the file system
        /// </summary>        
        private int bufferSize
        {
            get
            {
                // Zero means "use the default". SetLogSettings with two arguments passes 0, so it
                // gets 5 * 1024 = 5120 characters of buffered text per file.
                if (_iBufferSize == 0)
                {
                    lock (typeof(CLog))
                    {
                        _iBufferSize = 5 * 1024;
                    }
                }
                return _iBufferSize;
            }
        }

        private bool? _isDebugging = null;

        /// <summary>
        /// Avoid issue when we are debbuging this will flush the Log file 
        /// so that it does not get locked.
        /// </summary>
        private bool isDebugging
        {
            get
            {
                // The debugger check runs once. A debugger attached later does not switch to
                // immediate flushing.
                if (!_isDebugging.HasValue)
                    _isDebugging = System.Diagnostics.Debugger.IsAttached;
                return _isDebugging.Value;
            }
        }

        /// <summary>
        /// Have is in memory hashtableos per file so that log entries can be concurrent.
        /// 
        /// </summary>
        private Hashtable frontBuffer
        {
            get
            {
                if (_htFrontBuffer == null)
                {
                    lock (typeof(CLog))
                    {
                        _htFrontBuffer = new Hashtable();
                    }
                }
                return _htFrontBuffer;
            }
        }

        /// <summary>
        /// Get the log format used for this class
        /// </summary>
        private ELogFormat format
        {
            get
            {
                return _eFormat;
            }
        }

        /// <summary>
        /// Get the current date time
        /// </summary>
        private DateTime lastLogAction
        {
            get
            {
                return _dLastLogAction;
            }
        }

        /// <summary>
        /// Get if the debug level is enabled or not
        /// </summary>
        private bool enableDebug
        {
            get
            {
                return _bEnableDebug;
            }
            set
            {
                _bEnableDebug = value;
            }
        }

        /// <summary>
        /// Tell if the logger is configured
        /// </summary>
        /// <returns>TRUE if it is configured, FALSE otherwise</returns>
        public static bool IsConfigured()
        {
            // This never creates the singleton, unlike most static members; it returns false until
            // some call has made it.
            return (_oCLogSingleton != null && _oCLogSingleton._sLogDir.Length > 0);
        }

        /// <summary>
        /// Get the directory for the logs
        /// </summary>
        public static string logsFolder
        {
            get
            {
                if (_oCLogSingleton != null)
                {
                    // Reading this property creates the daily folder if it is missing.
                    return _oCLogSingleton.logDir;
                }
                return "";
            }
        }

        /// <summary>
        /// Return the log file name absolute path
        /// </summary>
        /// <returns></returns>
        public static string baseLogsFolder
        {
            get
            {
                if (_oCLogSingleton != null)
                {
                    return _oCLogSingleton.baseLogDir;
                }
                return "";
            }
        }

        /// <summary>
        /// Helper method to get {file}.log file path in the current log directory 
        /// </summary>
        public static string GetLogNameFullPath(string sLogFile)
        {
            if (string.IsNullOrEmpty(sLogFile)) return string.Empty;

            return logInstance.GetFullPathToFileLog(sLogFile);
        }

        /// <summary>
        /// Set the configuration for the log manager IMPORTANT!!
        /// </summary>
        /// <param name="sLogFolder">Folder for the logs</param>
        /// <param name="sLogFileName">Name of the log file to be used (based on extension: csv,txt,log,xml)</param>        
        public static void SetLogSettings(string sLogFolder, string sLogFileName)
        {
            if (string.IsNullOrEmpty(sLogFolder) || string.IsNullOrEmpty(sLogFileName))
                return;

            logInstance.SetSettings(sLogFolder, sLogFileName, 0, CLog.ELogFormat.lfTEXT);
        }

        /// <summary>
        /// Set the configuration for the log manager IMPORTANT!!
        /// </summary>
        /// <param name="sLogFolder">Folder for the logs</param>
        /// <param name="sLogFileName">Name of the log file to be used (based on extension: csv,txt,log,xml)</param>
        /// <param name="iBufferSize">Buffer size for each log file</param>
        /// <param name="eFormat">Output format for each log file</param>
        public static void SetLogSettings(string sLogFolder, string sLogFileName, int iBufferSize, CLog.ELogFormat eFormat)
        {
            if (string.IsNullOrEmpty(sLogFolder) || string.IsNullOrEmpty(sLogFileName))
                return;

            logInstance.SetSettings(sLogFolder, sLogFileName, iBufferSize, eFormat);
        }

        /// <summary>
        /// Set debug enabled / disabled
        /// </summary>
        /// <param name="bEnabled"></param>
        public static void SetEnabledDebug(bool bEnabled)
        {
            logInstance.enableDebug = bEnabled;
        }

        #endregion


        #region Static Methods

        public static Action<string> AlternativeLogMethod = null;

        public static Action<string, Exception> AlternativeLogExceptionMethod = null;

        /// <summary>
        /// Log a string value using the default log file name
        /// If the string value passed is NULL or empty, it is ignored
        /// </summary>
        /// <param name="sLogText">String value to be logged</param>
        public static void Log(string sLogText)
        {
            if (string.IsNullOrEmpty(sLogText))
                return;

            var alt = AlternativeLogMethod;
            if (alt != null)
            {
                alt(sLogText);
                return;
            }

            logInstance.AddToFrontBuffer(sLogText, logInstance.logDefaultFileName, true);
        }

        /// <summary>
        /// Log a string value to a specified log file
        /// </summary>
        /// <param name="sLogText">Value to be logged</param>
        /// <param name="sLogFile">Log file name (specify full path)</param>
        public static void Log(string sLogText, string sLogFile)
        {
            if (string.IsNullOrEmpty(sLogText) || string.IsNullOrEmpty(sLogFile))
                return;

            logInstance.AddToFrontBuffer(sLogText, sLogFile, true);
        }

        /// <summary>
        /// Log an exception object
        /// </summary>
        /// <param name="ex">Exception to be logged</param>
        public static void Log(Exception ex)
        {
            var alt = AlternativeLogExceptionMethod;
            if (alt != null)
            {
                alt("Exception occured.", ex);
                return;
            }

            CLog.Log(logInstance.logDefaultFileName, ex, "unspecified", string.Empty);
        }

        /// <summary>
        /// Log an exception object to a specified log file
        /// </summary>
        /// <param name="sLogFile">File name to log to (specify full path)</param>        
        /// <param name="ex">Exception to be logged</param>
        // No need to receive method name, we have the TargetSite for this exception which can tell us where it came from
        public static void Log(string sLogFile, Exception ex)
        {
            CLog.Log(sLogFile, ex,
                    ex.TargetSite == null ? string.Empty : ex.TargetSite.ToString(),
                    string.Empty);
        }

        /// <summary>
        /// Log an exception according to the defaul log file
        /// </summary>
        /// <param name="ex">Exception to be logged</param>
        /// <param name="sMethodName">Location where the exception occurred</param>
        public static void Log(Exception ex, string sMethodName)
        {
            CLog.Log(logInstance.logDefaultFileName, ex, sMethodName, string.Empty);
        }

        /// <summary>
        /// Log an exception according to the defaul log file
        /// </summary>
        /// <param name="ex">Exception to be logged</param>
        /// <param name="sMethodName">Location where the exception occurred</param>
        /// <param name="sExtraMsg">Info about where the exception occurred</param>
        public static void Log(Exception ex, string sMethodName, string sExtraMsg)
        {
            CLog.Log(logInstance.logDefaultFileName, ex, sMethodName, sExtraMsg);
        }

        /// <summary>
        /// Log an exception to a specified log file specifying the context info about the exception
        /// </summary>
        /// <param name="sLogFile">File name to log to (specify full path)</param>
        /// <param name="ex">Exception to be logged</param>
        /// <param name="sMethodName">Location where the exception occurred</param>
        /// <param name="sExtraMsg">Info about where the exception occurred</param>
        public static void Log(string sLogFile, Exception ex, string sMethodName, string sExtraMsg)
        {
            var alt = CLog.AlternativeLogExceptionMethod;
            if (alt != null)
            {
                alt(sExtraMsg, ex);
                return;
            }

            // Add stack and inner exceptions
            string sLogValue = string.Format("Exception of type '{0}' at " +
                "'{1}'\n" +
                "  >> Module: {5} ({2})\n" +
                "  >> Source: {3}->{4}\n" +
                "  >> Exception Message: {6}\n" +
                "  >> Extra Info: {8}\n" +
                "  >> Stack:\n{7}",
                ex.GetType().ToString(),
                sMethodName,
                ex.TargetSite == null ? string.Empty : ex.TargetSite.Module.Name,
                ex.TargetSite == null || ex.TargetSite.DeclaringType == null ? string.Empty : ex.TargetSite.DeclaringType.FullName,
                ex.TargetSite == null ? string.Empty : ex.TargetSite.Name,
                ex.Source, ex.Message, ex.StackTrace, sExtraMsg);

            if (ex.InnerException != null)
            {
                // The inner exception reports the module ScopeName, while the outer one reports
                // Module.Name.
                string sInnerModule = ex.InnerException.TargetSite == null ? string.Empty : ex.InnerException.TargetSite == null ? string.Empty : ex.InnerException.TargetSite.Module.ScopeName;
                string sInnerMethodName = ex.InnerException.TargetSite == null ? string.Empty : ex.InnerException.TargetSite.Name;
                string sInnerMessage = ex.InnerException.Message;
                string sInnerStack = ex.InnerException.StackTrace == null ? string.Empty : ex.InnerException.StackTrace;
                string sInnerException = ex.InnerException.GetType().ToString();

                sLogValue += "\n  ---- Inner exception ----\n" +
                    "Exception of type '" + sInnerException + "' on method " +
                    "'" + sInnerModule + "." + sInnerMethodName + "'\n  >>> Message: "
                    + sInnerMessage + "\n  >>> Stack:\n" +
                    sInnerStack;
            }
            logInstance.AddToFrontBuffer(sLogValue, sLogFile, true);
            // Exceptions are flushed right away instead of waiting for the buffer to fill, so they
            // reach the disk even if the process ends soon after.
            CLog.FlushLog();            
        }

        /// <summary>
        /// Log a string value to a specified log file indicating if the output should be wrapped into a CDATA section
        /// This function is added for testing purposes so double logging can be avoided
        /// </summary>
        /// <param name="sLogText">String to be logged into the specified log file</param>
        /// <param name="sLogFile">Log file name to be used (specify full path)</param>
        /// <param name="bUseCData">TRUE if the function should wrap the data into a CDATA section (for-match formatted logs)</param>
        public static void Log(string sLogText, string sLogFile, bool bUseCData)
        {
            logInstance.AddToFrontBuffer(sLogText, sLogFile, bUseCData);
        }

        /// <summary>
        /// Log debug text only
        /// </summary>
        /// <param name="sLogText">Text value to be logged</param>
        /// <param name="sLogFile">Log file to be used (specify full path)</param>
        public static void DebugLog(string sLogText, string sLogFile)
        {
            if (logInstance.enableDebug)
            {
                if (string.IsNullOrEmpty(sLogText) || string.IsNullOrEmpty(sLogFile)) return;

                // Debug entries go to a separate file whose name starts with "debug-". The prefix
                // is added before the service code, so the result is "<code>-debug-<name>".
                sLogFile = String.Format("{0}{1}", "debug-", sLogFile);
                logInstance.AddToFrontBuffer(sLogText, sLogFile, true);
            }
        }

        /// <summary>
        /// Log an exception object to a specified log file
        /// </summary>
        /// <param name="ex">Exception to be logged</param>        
        public static void DebugLog(Exception ex, string sLogFile)
        {
            if (logInstance.enableDebug)
            {
                // Unlike the string overload, an empty file name is not rejected here; it becomes
                // just "debug-".
                sLogFile = String.Format("{0}{1}", "debug-", sLogFile);
                CLog.Log(sLogFile, ex);
                FlushLog();
            }
        }

        /// <summary>
        /// Process log buffers
        /// </summary>
        public static void FlushLog()
        {
            logInstance.FlushLogBuffers();
        }

        /// <summary>
        /// Method to CLose all the log files by setting the buffer size to 1 byte
        /// then FlushLog is called
        /// </summary>
        public static void CloseLogs()
        {
            logInstance.CloseLogBuffers();
        }

        /// <summary>
        /// Write a log text that is majorily used for debugging purposes
        /// </summary>
        /// <param name="sLogText">Text to be logged</param>
        public static void Debug(string sLogText)
        {
            if (logInstance.enableDebug)
            {
                CLog.Log(sLogText, CLog.DEBUG_LOGS_PATH);
                FlushLog();
            }
        }

        /// <summary>
        /// Log a debug exception - majorily used for debugging purposes
        /// </summary>
        /// <param name="ex">Object exception to be logged</param>
        public static void Debug(Exception ex)
        {
            if (logInstance.enableDebug)
            {
                CLog.Log(CLog.DEBUG_LOGS_PATH, ex);
                FlushLog();
            }
        }

        /// <summary>
        /// Disable logger debug
        /// </summary>
        public static void DisableDebug()
        {
            logInstance.enableDebug = false;
        }

        /// <summary>
        /// Enable logger debug
        /// </summary>        
        public static void EnableDebug()
        {
            logInstance.enableDebug = true;
        }

        #endregion

        #region Internal Methods

        private string GetFullPathToFileLog(string sLogFile)
        {
            // Test if extension is correct for format.
            sLogFile = sLogFile.ToLower();

            string tempExtensionHolder = ""; ;

            if (_eFormat == ELogFormat.lfXML)
            {
                tempExtensionHolder = ".xml";
            }
            else
            {
                tempExtensionHolder = Path.GetExtension(sLogFile);
                if (tempExtensionHolder == null || tempExtensionHolder.Length == 0)
                {
                    tempExtensionHolder = ".log";
                }
            }

            // For example, "Foo.TXT" in text format becomes "<daily folder>\foo-yyyy.MM.dd.txt",
            // with the date of the last logged entry. Any directory part of the input is dropped.
            return Path.Combine(logsFolder, Path.GetFileNameWithoutExtension(sLogFile) + "-" + lastLogAction.ToString("yyyy.MM.dd") + tempExtensionHolder);
        }

        private void SetSettings(string sLogFolder,
            string sLogFileName, int iBufferSize, CLog.ELogFormat eFormat)
        {
            // Granpa's protection...
            lock (typeof(CLog))
            {
                // Flush before changing options
                FlushLogBuffers();

                _eFormat = eFormat;
                _sLogDir = sLogFolder;
                _sDefaultLogFileName = sLogFileName;
                Path.GetExtension(sLogFileName);

                // A size of 0 falls back to the 5120 default on the next read.
                _iBufferSize = iBufferSize;

                CFolder.CreateFolder(_sLogDir);
            }
        }

        /// <summary>
        /// Add a string into a front buffer using a hashtable to allow 
        /// concurrent logging. Once the size of the buffer is reached the
        /// content is flushed and copy into a file.
        /// </summary>
        /// <param name="sLogText">Text to be logged</param>
        /// <param name="sLogFile">File to log to</param>
        private void AddToFrontBuffer(string sLogText, string sLogFile, bool bUseCData)
        {
            // Remove upercases to avoid having the same name in different formats
            sLogFile = sLogFile.ToLower();
            // The prefix is applied here, after lowercasing, so the prefix keeps its casing and
            // becomes part of the hashtable key and the file name.
            if (!string.IsNullOrEmpty(fileNamePrefix))
            {
                sLogFile = fileNamePrefix + "-" + sLogFile;
            }
            // Avoid concurrent access to shared hashtable
            lock (typeof(CLog))
            {
                Hashtable htFrontBuffer = frontBuffer;
                DateTime tNow = DateTime.Now;
                // Flush all if date has changed to create a new log entry
                if (tNow.Date > _dLastLogAction.Date)
                    FlushLogBuffers();

                _dLastLogAction = tNow;

                // Restore the object back per file
                StringBuilder sbLogData;
                if (!htFrontBuffer.Contains(sLogFile))
                {
                    htFrontBuffer.Add(sLogFile, sbLogData = new StringBuilder());
                }
                else
                {
                    sbLogData = (StringBuilder)htFrontBuffer[sLogFile];
                }

                // Write string to file
                // Avoid having problems between carriage returns
                sLogText = sLogText.Replace("\r\n", "$%^%$").Replace("\n", "$%^%$").Replace("$%^%$", "\r\n");

                if (_eFormat == CLog.ELogFormat.lfXML)
                {
                    // Append the value using XML styles
                    if (bUseCData)
                    {
                        // The timestamp uses a 12-hour clock with AM/PM, so the tt part is needed
                        // to tell morning from evening.
                        sbLogData.AppendFormat("<item timestamp=\"{0}\"><![CDATA[\r\n{1}\r\n]]></item>\r\n",
                            _dLastLogAction.ToString("yyyy/MM/dd hh:mm:ss tt"), sLogText);
                    }
                    else
                    {
                        sbLogData.AppendFormat("<item timestamp=\"{0}\">\r\n{1}\r\n</item>\r\n",
                            _dLastLogAction.ToString("yyyy/MM/dd hh:mm:ss tt"), sLogText);
                    }
                }
                else
                {
                    // Append the value using plain text styles
                    // String splitter is:
                    // ---------------------------------------------[date]--------------------------------------------
                    //
                    var OperationGuid = "OperationGuid:NULL";
                    // Each text entry records the operation GUID, or NULL when there is none, and
                    // the thread, so entries from concurrent requests can be told apart.
                    if (RequestContext.OperationGuid.HasValue)
                        OperationGuid = string.Format("OperationGuid:{0}", RequestContext.OperationGuid.Value.ToString("N"));
                    OperationGuid = OperationGuid + string.Format(" ThreadID:{0}", Thread.CurrentThread.ManagedThreadId);

                    sbLogData.AppendFormat("           ----------------------==== {0} ====----------------------{1}\r\n" +
                        "{2}\r\n",
                        _dLastLogAction.ToString("yyyy/MM/dd hh:mm:ss tt"), OperationGuid,
                        sLogText);
                }

                // Flush the content of the buffer into the log file once its storing size is reached
                if (sbLogData.Length >= bufferSize || isDebugging)
                {
                    // Reset the current buffer for this log file in case this file is used again in other class
                    htFrontBuffer[sLogFile] = new StringBuilder();

                    FlushBuffer(sLogFile, sbLogData);
                }
            }
        }

        /// <summary>
        /// Method that process the content of the front buffers per file into the
        /// destination default log file
        /// </summary>
        public void FlushLogBuffers()
        {
            // The empty check runs without the lock, so it can miss entries that another thread is
            // adding at that moment.
            if (_htFrontBuffer == null || _htFrontBuffer.Count <= 0) return;

            lock (typeof(CLog))
            {
                Hashtable htFrontBuffer = frontBuffer;
                foreach (string key in htFrontBuffer.Keys)
                {
                    // Buffers are written on the calling thread here, unlike FlushBuffer, so the
                    // data is on disk when this returns.
                    CLogWriter logWriter = new CLogWriter(_sLogDir, key, _eFormat, (StringBuilder)htFrontBuffer[key], _dLastLogAction);
                    logWriter.AppendBufferToLog();
                }
                // Every key is removed after writing. The next entry for a file starts a new
                // builder.
                htFrontBuffer.Clear();
            }
        }

        /// <summary>
        /// Append or flush a target log file using a background thread
        /// </summary>
        /// <param name="sFileName">Name of file to use</param>
        /// <param name="sbData">StringBuilder object to be flushed</param>
        private void FlushBuffer(string sFileName, StringBuilder sbData)
        {
            if (isDebugging && string.IsNullOrWhiteSpace(_sLogDir))
            {
                // This fallback folder is used only under a debugger when no folder was set.
                _sLogDir = "C:\\ZendaVo\\Logs\\VPS\\debug";
            }
            CLogWriter logWriter = new CLogWriter(_sLogDir, sFileName, _eFormat, sbData, _dLastLogAction);

            // Remove current object from hashtable to avoid having repeated entries
            _htFrontBuffer.Remove(sFileName);

            // Avoid having contents into the string builder passed to this log class
            sbData = null;

            // Append string values from the front buffer into a disk file
            ThreadStart tsAppend = new ThreadStart(logWriter.AppendBufferToLog);
            Thread tAppend = new Thread(tsAppend);
            // Each write runs on its own thread. Writers are serialized by a lock on CLogWriter,
            // but the order in which threads take that lock is not fixed.
            tAppend.Start();
        }

        /// <summary>
        /// Method to CLose all the log files by setting the buffer size to 1 byte
        /// then FlushLog is called
        /// </summary>
        public void CloseLogBuffers()
        {
            lock (typeof(CLog))
            {
                // With a limit of 1, every later entry is written as soon as it is added, and the
                // flush below empties what is pending.
                _iBufferSize = 1;
            }
            FlushLog();
        }
        #endregion

        #region Helper Classes
        /// <summary>
        /// A writer holds one buffer snapshot and one target file. The path itself is resolved
        /// through the singleton when the write happens.
        /// </summary>
        private class CLogWriter
        {
            private StringBuilder _sbBuffer;
            private string _sFileName;
            private string _sFolderName;
            private DateTime _dLogTimestamp;
            private CLog.ELogFormat _eFormat;
            internal CLogWriter(string sFolderName, string sFileName, CLog.ELogFormat eFormat, StringBuilder sbData, DateTime dLogTimestamp)
            {
                _sbBuffer = sbData;
                _sFileName = sFileName;
                _sFolderName = sFolderName;
                _dLogTimestamp = dLogTimestamp;
                _eFormat = eFormat;
            }

            public void AppendBufferToLog()
            {
                // A lock on the type, not the instance, ensures that only one writer touches any
                // log file at a time.
                lock (typeof(CLogWriter))
                {
                    // Avoid logging empty strings
                    if (_sbBuffer == null || _sbBuffer.Length == 0 || _sFileName == null || _sFileName.Length == 0)
                        return;

                    // Do operations without writer:
                    StreamWriter swLog = null;
                    StreamReader srLog = null;
                    try
                    {
                        // Get the log name using only the file name
                        string sFileLogAbsolutePath = CLog.GetLogNameFullPath(_sFileName);

                        if (!File.Exists(sFileLogAbsolutePath))
                        {
                            // A new file is created. An XML file gets the header and opening <log>
                            // element first.
                            swLog = new StreamWriter(sFileLogAbsolutePath, false);
                            if (_eFormat == CLog.ELogFormat.lfXML)
                            {
                                // Write header of file
                                swLog.WriteLine("<?xml version=\"1.0\"?>\r\n<log>\r\n");
                            }
                        }
                        else
                        {
                            // Append text corresponding to the file format
                            if (_eFormat == CLog.ELogFormat.lfXML)
                            {
                                // Remove closing element
                                srLog = new StreamReader(sFileLogAbsolutePath);
                                // The closing footer was written by WriteLine as "</log>\r\n",
                                // which is 6 + 2 = 8 characters. The file is read back without
                                // those 8 so new items can go before a new footer.
                                string sOldLog = srLog.ReadToEnd();
                                char[] carLog = sOldLog.ToCharArray(0, sOldLog.Length - 8);
                                srLog.Close();

                                // The whole file is rewritten in place of the trimmed content.
                                // Text format just appends.
                                swLog = new StreamWriter(sFileLogAbsolutePath, false);
                                // Write the content
                                swLog.Write(carLog);
                            }
                            else
                            {
                                swLog = new StreamWriter(sFileLogAbsolutePath, true);
                            }

                        }

                        // Append data
                        swLog.Write(_sbBuffer.ToString());

                        if (_eFormat == CLog.ELogFormat.lfXML)
                        {
                            // Append or add footer again...
                            swLog.WriteLine("</log>");
                        }
                        swLog.Flush();
                    }
                    catch (Exception)
                    {
                        // Just consume any exception that can happen here
                        // Like file in use, and such
                    }
                    finally
                    {
                        if (swLog != null) swLog.Close();
                        if (srLog != null) srLog.Close();
                    }

                }
            }
        }
        #endregion
    }
}
