/*
 * Reads the Mono runtime's display string through reflection and parses its leading version, with
 * both results null when the Mono.Runtime type is absent.
 */
using System;

namespace ZENSATIA.Common
{
	internal static class MonoUtils
	{
		public static string MonoVersionString
		{
			get
			{
				Type type = Type.GetType ("Mono.Runtime");
				if (type == null)
					return null;
				var displayName = type.GetMethod ("GetDisplayName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
				if (displayName == null)
					return null;

				return displayName.Invoke (null, null).ToString ();
			}
		}

		static Version versionCached;
		static bool isVersionCached;
		public static Version MonoVersion
		{
			get 
			{
				if (isVersionCached)
					return versionCached;
				
				// The flag is set before parsing, so off Mono a null result is cached; a parse
				// failure clears it so the next call retries, returning 0.0.1 meanwhile.
				isVersionCached = true;
				if (MonoVersionString == null)
					return null;

				try
				{
					string[] items = MonoVersionString.Split (' ');
					versionCached = new Version (items[0]);
					return versionCached;
				}
				catch (Exception)
				{
					isVersionCached = false;
					return new Version(0,0,1);
				}
			}
		}
	}
}
