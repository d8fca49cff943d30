using System.IO;
using ZENSATIA.Common;

namespace Runtime
{
	internal static class LinuxPath
	{
		public const string PersistentPath = "/persistent";
		public const string FirmwareVersionFilePath = "/etc/zensatia_version";
    	public const string VolatilePath = "/var/volatile";

		public static readonly string BinBasePath;
    	public static readonly string DataBasePath;
    	public static readonly string LogBasePath;
    	public static readonly string QPlatformPath;
		public static readonly string FileTransferBasePath;
		public static readonly string FileTransferBasePathName;
		public static readonly string SystemManagerConfigPath;
		
		static LinuxPath()
		{
			// If /persistent exists, data and logs live under it; otherwise everything sits under
			// /opt.
			if( Directory.Exists(PersistentPath) )
			{
				const string PersistentDataPath = "/persistent/data";
				string companyPath			= Path.Combine( PersistentDataPath, LocalizationResources.AppResources.CompanyName );
				
				BinBasePath					= "/usr/local/bin";
				// RelativeApplicationDataPath is converted to this platform's separators before
				// combining.
				DataBasePath				= Path.Combine( PersistentDataPath, Utils.ToPlatformSpecificPath( LocalizationResources.AppResources.RelativeApplicationDataPath ) );
				LogBasePath					= Path.Combine( PersistentPath + "/log", Utils.ToPlatformSpecificPath( LocalizationResources.AppResources.RelativeApplicationDataPath ) );
				QPlatformPath 				= Path.Combine( companyPath, LocalizationResources.AppResources.QPlatformName );
				FileTransferBasePath		= PersistentPath;
				FileTransferBasePathName	= "persistent";
				SystemManagerConfigPath		= Path.Combine( companyPath, "SystemManager" );
			}
			else
			{
				const string OptPath = "/opt/";
				string companyPath			= Path.Combine( OptPath, LocalizationResources.AppResources.CompanyName );
				string dataPath 			= Path.Combine( OptPath, Utils.ToPlatformSpecificPath( LocalizationResources.AppResources.RelativeApplicationDataPath ) );
				
				BinBasePath 				= dataPath + "/bin";
				DataBasePath				= dataPath + "/data";
				LogBasePath 				= dataPath + "/log";
				QPlatformPath 				= Path.Combine( companyPath, LocalizationResources.AppResources.QPlatformName );
				// Without /persistent, file transfer is rooted at "/" with an empty display name
				// and no SystemManager config path.
				FileTransferBasePath		= "/";
				FileTransferBasePathName	= string.Empty;
				SystemManagerConfigPath		= string.Empty;
			}
		}

	}
}
