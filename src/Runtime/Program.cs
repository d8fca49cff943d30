using System;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Security.Permissions;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading;
using ZENSATIA.Common;

namespace Runtime
{
	class Program
	{
		private static RemoteDesktop remoteDesktop;
		private static object lockObject = new object();

		private static void RegisterEventCallback(string eventName, WaitOrTimerCallback callback, object state)
		{
			// Wait blocks, so each signal gets its own thread. The callback runs once on that
			// thread, with timedOut always false. The thread is a background one, so a helper
			// whose loop ended for another reason does not stay alive waiting for the signal.
			new Thread(() => {
				using (PosixSemaphore semaphore = new PosixSemaphore(eventName, false))
				{
					semaphore.Wait();
					Logger.Info(eventName + " received @ " + DateTime.Now.ToString());
				}
				callback(state, false);
			}) { Name = "Wait_" + eventName, IsBackground = true }.Start();
		}

		private static bool HasRemoteDesktopRequirements()
		{
			if (string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("DISPLAY")))
			{
				Logger.Error("The DISPLAY enviroment variable is not set");
				return false;
			}
			Logger.Info("Using DISPLAY " + Environment.GetEnvironmentVariable("DISPLAY"));

			return true;
		}

		static void Main(string[] args)
		{
			try
			{
				// Setup runs under lockObject, so a quit signal that arrives early blocks in
				// QuitCallback until remoteDesktop has been created.
				lock (lockObject)
				{
					RegisterEventCallback("Global\\UbiquityRuntimeEvent", QuitCallback, remoteDesktop);

					string logPath = LinuxPath.LogBasePath;
					string logLevel = Config.Instance.GetParam("LogLevel", "Info");
					Logger.Initialize(logPath, "RuntimeHelper", logLevel);

					Version version = Assembly.GetExecutingAssembly().GetName().Version;
					Logger.Info("------------------------------------------");
					Logger.Info("Runtime Helper " + string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build) + " started");
					Logger.Info("------------------------------------------");

					AppDomain.CurrentDomain.UnhandledException += UnhandledException;

					if (!HasRemoteDesktopRequirements())
					{
						return;
					}

					remoteDesktop = new RemoteDesktop();
					remoteDesktop.Init();
				}

				// The loop runs outside the lock, which leaves QuitCallback free to take it and
				// call StopLoop.
				remoteDesktop.StartLoop();

				remoteDesktop.Dispose();
			}
			catch (Exception ex)
			{
				Logger.LogCrashDump(ex);
			}
		}

		/// <summary>
		/// Ignores state and reads the static field under the lock instead; it is null when Main
		/// returned before creating the remote desktop.
		/// </summary>
		static void QuitCallback(object state, bool timedOut)
		{
			Logger.Info("Received Quit event");
			lock (lockObject)
			{
				remoteDesktop?.StopLoop();
			}
		}

		[HandleProcessCorruptedStateExceptions, SecurityCritical]
		static void UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Logger.LogCrashDump((Exception)e.ExceptionObject);
		}
	}
}
