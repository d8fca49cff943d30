using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Runtime
{
	/// <summary>
	/// IRemoteProcess on Linux, through System.Diagnostics.Process.
	/// </summary>
	internal class LinuxRemoteProcess : IRemoteProcess
	{
		private TimeSpan lastCpuTime;
		private DateTime lastReading = DateTime.UtcNow;

		public string GetProcessNameByID(int id)
		{
			using (Process process = Process.GetProcessById(id))
				return process.ProcessName;
		}

		/// <summary>
		/// The share of one core, in percent, that this process used since the last reading.
		/// </summary>
		public double UpdateAndGetCurrentThreadCPU()
		{
			TimeSpan cpuTime;
			using (Process process = Process.GetCurrentProcess())
				cpuTime = process.TotalProcessorTime;
			DateTime now = DateTime.UtcNow;
			double elapsed = (now - lastReading).TotalMilliseconds;
			double usage = elapsed > 0 ? 100.0 * (cpuTime - lastCpuTime).TotalMilliseconds / elapsed : 0;
			lastCpuTime = cpuTime;
			lastReading = now;
			return usage;
		}

		public List<ProcessInfo> GetProcessList()
		{
			var list = new List<ProcessInfo>();
			foreach (Process process in Process.GetProcesses())
			{
				using (process)
				{
					try
					{
						list.Add(new ProcessInfo { Name = process.ProcessName, Id = process.Id, Memory = (int)(process.WorkingSet64 / 1024) });
					}
					catch (InvalidOperationException)
					{
						// The process ended while the list was read.
					}
				}
			}
			return list;
		}

		public void Reset()
		{
			UpdateAndGetCurrentThreadCPU();
		}
	}
}
