/*
 * Appends text lines to a small rotating pool of files and routes leveled messages to them.
 * LogWriter picks the most recently written file in its pool, moves on to the next slot once that
 * file grows past a size limit, and appends to it under a lock. Logger holds three writers built
 * by Initialize, filters messages by a verbosity level, prefixes each with a UTC timestamp and
 * level, and passes lines other than Debug and Verbose to an optional display callback. Crash
 * dumps are written to all three writers.
 */
using System;
using System.IO;
using Mono.Unix.Native;

namespace ZENSATIA.Common
{

	internal class LogWriter
	{
		/// <summary>
		/// LogNameFormat is formatted with the 1-based slot number as {0}, PoolSize is the number
		/// of slots, and MaxSize is compared against the file length in bytes to trigger rotation.
		/// </summary>
		internal struct Config
		{
			public string LogPath;
			public string LogNameFormat;
			public int PoolSize;
			public int MaxSize;
		}

		Config config;
		object lockObj;

		public LogWriter (Config config_)
		{
			lockObj = new object ();
			config = config_;
		}

		/// <summary>
		/// Only an unset LogPath throws here; any exception from WriteUnsafe, such as an I/O
		/// failure, is caught and discarded, so a failed write drops the line without telling the
		/// caller.
		/// </summary>
		public void Write (string s)
		{
			if (config.LogPath == null) {
				throw new Exception ("Log uninitialized");
			}

			try {
				WriteUnsafe (s);
			} catch {
			}

		}

		void WriteUnsafe (string s)
		{
			// The lock serializes callers that share this instance; it does not coordinate
			// separate LogWriter instances that point at the same files.
			lock (lockObj) {
				var path = config.LogPath;
				// Any existing file has a later write time than the 1900 starting value, so it
				// wins; the strict comparison keeps the lowest slot when write times are equal.
				var lastWrite = new DateTime (1900, 1, 1); 
				var emptyIndex = -1;
				
				for (int i = 0; i < config.PoolSize; i++) {
					var fp = Path.Combine (path, String.Format (config.LogNameFormat, (i + 1).ToString ()));
					if (File.Exists (fp)) {
						DateTime dt = File.GetLastWriteTime (fp);
						if (DateTime.Compare (dt, lastWrite) > 0) {
							emptyIndex = i;
							lastWrite = dt;
						}
					}
				}

				// When no file exists yet, slot 0 is used, which becomes file number 1.
				if (emptyIndex == -1)
					emptyIndex = 0;

				var filePath = Path.Combine (path, String.Format (config.LogNameFormat, (emptyIndex + 1).ToString ()));
				if (File.Exists (filePath)) {
					FileInfo file = new FileInfo (filePath);
					// Rotation example with PoolSize 3: if file 2 is newest and longer than
					// MaxSize, file 3 is deleted and then written fresh. If file 3 is the
					// oversized one, the index wraps to 0 and file 1 is reused. A file exactly at
					// MaxSize is still appended to.
					if (file.Length > config.MaxSize) {
						emptyIndex++;
						if (emptyIndex == config.PoolSize) {
							emptyIndex = 0;
						}
						filePath = Path.Combine (path, String.Format (config.LogNameFormat, (emptyIndex + 1).ToString ()));
						File.Delete (filePath);
					}
				}

				// New files get DEFFILEMODE permissions (read and write for owner, group and
				// others) through Mono.Unix.
				if (!File.Exists (filePath)) {
					File.Create (filePath).Dispose ();
					Syscall.chmod (filePath, FilePermissions.DEFFILEMODE);
				}

				using (StreamWriter sw = File.AppendText (filePath)) {
					sw.WriteLine(s);
					sw.Close ();
				}
			}
		}
	}

	internal static class Logger
	{
		public static string LogPath;

		private static LogWriter crashDumpOutgoingLog;
		private static LogWriter crashDumpLog;
		private static LogWriter debugLog;

		/// <summary>
		/// Stays Info until Initialize or SetLogVerbosityLevel changes it.
		/// </summary>
		private static LogLevel verbosityLevel = LogLevel.Info;

		internal delegate void OnDisplay(string msg);
		public static OnDisplay OnDisplayHandler;

		public static void Initialize (string logPath)
		{
			Initialize (logPath, string.Empty);
		}
		
		public static void Initialize (string logPath, string logFileNamePrefix)
		{
			Initialize (logPath, logFileNamePrefix, "Info");
		}

		/// <summary>
		/// Log writes nothing while debugLog is null, so this must run first. A directory created
		/// here gets ACCESSPERMS. A non-empty prefix adds an underscore, so prefix "app" yields
		/// names like app_log_1.txt.
		/// </summary>
		public static void Initialize (string logPath, string logFileNamePrefix, string logVerbosityLevel)
		{
			if (!Directory.Exists (logPath)) {
				Directory.CreateDirectory (logPath);
				Syscall.chmod (logPath, FilePermissions.ACCESSPERMS);
			}	
			
			string prefix = !string.IsNullOrEmpty (logFileNamePrefix) ? logFileNamePrefix + "_" : string.Empty;
			LogPath = logPath;
			crashDumpOutgoingLog = new LogWriter (new LogWriter.Config { LogPath = LogPath, LogNameFormat = prefix + "CrashDump_Outgoing_log_{0}.txt", PoolSize = 3, MaxSize = 50000 });
			crashDumpLog = new LogWriter (new LogWriter.Config { LogPath = LogPath, LogNameFormat = prefix + "CrashDump_log_{0}.txt", PoolSize = 3, MaxSize = 5000000 });
			debugLog = new LogWriter (new LogWriter.Config { LogPath = LogPath, LogNameFormat = prefix + "log_{0}.txt", PoolSize = 3, MaxSize = 5000000 });

			SetLogVerbosityLevel (logVerbosityLevel);
		}

		/// <summary>
		/// Matching ignores case, unrecognized names fall back to Info, and a null argument throws
		/// from ToUpper.
		/// </summary>
		public static void SetLogVerbosityLevel(string logVerbosityLevel) {
			switch (logVerbosityLevel.ToUpper ()) {
				case "NONE":
					verbosityLevel = LogLevel.None;
					break;
				case "ERROR":
					verbosityLevel = LogLevel.Error;
					break;
				case "WARNING":
					verbosityLevel = LogLevel.Warning;
					break;
				case "INFO":
					verbosityLevel = LogLevel.Info;
					break;
				case "DEBUG":
					verbosityLevel = LogLevel.Debug;
					break;
				case "VERBOSE":
					verbosityLevel = LogLevel.Verbose;
					break;
				default:
					verbosityLevel = LogLevel.Info;
					break;
			}
		}

		public static void Debug(string message) {
		}

		public static void Debug(Exception ex) {
		}

		public static void Verbose(string message) {
			Log (LogLevel.Verbose, message);
		}

		public static void Info(string message) {
			Log (LogLevel.Info, message);
		}

		public static void Warning(string message) {
			Log (LogLevel.Warning, message);
		}

		public static void Error(string message) {
			Log (LogLevel.Error, message);
		}

		public static void Error(Exception ex) {
			Log (LogLevel.Error, ex.ToString());
		}

		public static void Log(LogLevel level, string message)
		{
			// A message is written only when its level does not compare greater than
			// verbosityLevel in LogLevel's ordering.
			if (verbosityLevel < level) {
				return;
			}

			if (debugLog != null) {
				// Lines take the form timestamp;LEVEL;message, with the UTC time to milliseconds
				// and the level in upper case, such as WARNING.
				var msg = DateTime.UtcNow.ToString ("yyyy-MM-dd'T'HH:mm:ss.fff") + ";" + level.ToString().ToUpper() + ";" + message;
				debugLog.Write (msg);

				// Debug and Verbose lines go only to the file, never to the display callback.
				if (OnDisplayHandler != null && level != LogLevel.Debug && level != LogLevel.Verbose) 
				{
					OnDisplayHandler.Invoke (msg);
				}
			}


		}

		/// <summary>
		/// Crash dumps skip the verbosity filter. Each one goes to the debug log and the display,
		/// then to both crash-dump pools; the outgoing pool rotates at 50000 bytes instead of
		/// 5000000.
		/// </summary>
		public static void LogCrashDump (Exception exception)
		{
			var msg = DateTime.UtcNow.ToString ("yyyy-MM-dd'T'HH:mm:ss.fff") + ";" + LogLevel.Error.ToString ().ToUpper () + ";" + exception.ToString ();
			LogWithoutTimeStampAndLevel(msg);

			if (crashDumpOutgoingLog != null) {
				crashDumpOutgoingLog.Write (msg);
			}

			if (crashDumpLog != null) {
				crashDumpLog.Write (msg);
			}
		}

		/// <summary>
		/// Unlike Log, this uses debugLog without a null check, so LogCrashDump expects Initialize
		/// to have run.
		/// </summary>
		static void LogWithoutTimeStampAndLevel(string message)
		{
			debugLog.Write (message);

			if (OnDisplayHandler != null) 
			{
				OnDisplayHandler.Invoke(message);
			}
		}
	}
}
