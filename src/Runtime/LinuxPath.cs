namespace Runtime
{
    using System.IO;
    using Microsoft.Win32;
    using ZENSATIA.Common;
    using LocalizationResources;
    using ZENSATIA.Ubiquity.Network;

    internal static class LinuxPath
    {
        public static readonly string BinBasePath;
        public static readonly string DataBasePath;
        public static readonly string LogBasePath;
        public static readonly string QPlatformPath;
        public static readonly string FileTransferBasePath;
        public static readonly string FileTransferBasePathName;
        public static readonly string SystemManagerConfigPath;

        public const string PersistentPath = "/persistent";
        public const string FirmwareVersionFilePath = "/etc/zensatia_version";
        public const string VolatilePath = "/var/volatile";

        /// <summary>
        /// The paths are chosen once, at type load. If /persistent exists, the device layout is
        /// used; otherwise everything sits under /opt.
        /// </summary>
        static LinuxPath()
        {
            if (Directory.Exists(PersistentPath))
            {
                var rootPath = $"{PersistentPath}/data";
                var companyRootPath = Path.Combine(rootPath, AppResources.CompanyName);

                BinBasePath = @"/usr/local/bin";
                // RelativeApplicationDataPath is converted to this platform's separators before
                // combining.
                DataBasePath = Path.Combine(rootPath, AppResources.RelativeApplicationDataPath.ToPlatformSpecificPath());
                // Logs go to their own persistent log tree rather than under the data root.
                LogBasePath = Path.Combine(@"/persistent/log", AppResources.RelativeApplicationDataPath.ToPlatformSpecificPath());
                QPlatformPath = Path.Combine(companyRootPath, AppResources.QPlatformName);
                FileTransferBasePath = PersistentPath;
                FileTransferBasePathName = $"persistent";
                SystemManagerConfigPath = Path.Combine(companyRootPath, @"SystemManager");
            }
            else
            {
                var rootPath = @"/opt/";
                var companyRootPath = Path.Combine(rootPath, AppResources.CompanyName);
                var programRootPath = Path.Combine(rootPath, AppResources.RelativeApplicationDataPath.ToPlatformSpecificPath());

                BinBasePath = programRootPath + @"/bin";
                DataBasePath = programRootPath + @"/data";
                LogBasePath = programRootPath + @"/log";
                QPlatformPath = Path.Combine(companyRootPath, AppResources.QPlatformName);
                FileTransferBasePath = @"/";
            	// No persistent volume means no name for the file-transfer base and no system
            	// manager config path, so both are left empty.
            	FileTransferBasePathName = string.Empty;
                SystemManagerConfigPath = string.Empty;
            }

        }
    }
}
