using System;
using System.Runtime.InteropServices;

namespace Runtime
{
	/// <summary>
	/// A named POSIX semaphore, the Linux form of a named event: one process waits on it, another
	/// posts it. The name's backslashes become underscores, and it gets the leading slash POSIX
	/// asks for, so "Global\Event" is "/Global_Event".
	/// </summary>
	internal sealed class PosixSemaphore : IDisposable
	{
		private const int O_CREAT = 0x40;
		private const int EINTR = 4;

		[DllImport("libc", SetLastError = true)]
		private static extern IntPtr sem_open(string name, int oflag, uint mode, uint value);

		[DllImport("libc", SetLastError = true)]
		private static extern int sem_wait(IntPtr sem);

		[DllImport("libc", SetLastError = true)]
		private static extern int sem_post(IntPtr sem);

		[DllImport("libc", SetLastError = true)]
		private static extern int sem_close(IntPtr sem);

		private IntPtr handle;

		/// <summary>
		/// Opens the semaphore, creating it when it does not exist yet; a new one starts posted
		/// when initialState is true.
		/// </summary>
		public PosixSemaphore(string name, bool initialState)
		{
			handle = sem_open("/" + name.Replace('\\', '_'), O_CREAT, Convert.ToUInt32("666", 8), initialState ? 1u : 0u);
			if (handle == new IntPtr(-1))
				throw new InvalidOperationException("sem_open failed for " + name + ", errno " + Marshal.GetLastWin32Error());
		}

		/// <summary>
		/// Blocks until the semaphore is posted.
		/// </summary>
		public void Wait()
		{
			while (sem_wait(handle) != 0 && Marshal.GetLastWin32Error() == EINTR)
			{
			}
		}

		public void Post()
		{
			sem_post(handle);
		}

		public void Dispose()
		{
			if (handle != IntPtr.Zero)
			{
				sem_close(handle);
				handle = IntPtr.Zero;
			}
		}
	}
}
