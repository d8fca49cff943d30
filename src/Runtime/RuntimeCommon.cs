/*
 * Reads the executing assembly's version once, at type initialization, and exposes its major,
 * minor and build parts through UbiquityVersion as a display string and a number.
 */
using System;
using System.Reflection;
using ZENSATIA.Ubiquity;

namespace Runtime
{
	internal static class RuntimeCommon
	{
		private static Version GetRuntimeVersion()
		{
			return Assembly.GetExecutingAssembly().GetName().Version;
		}

		/// <summary>
		/// Must stay above Version and ClientVersion, because static fields initialize in textual
		/// order and both read this one.
		/// </summary>
		private static readonly Version exeVersion = GetRuntimeVersion();

		public static readonly string Version = UbiquityVersion.ToString((uint) exeVersion.Major, (uint) exeVersion.Minor, (uint) exeVersion.Build);
		public static readonly uint ClientVersion = UbiquityVersion.ToNumber((uint) exeVersion.Major, (uint)exeVersion.Minor, (uint)exeVersion.Build);
	}
}
