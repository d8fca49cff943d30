namespace Runtime {
    using System.IO;

    internal static class LinuxConst {
        public const string BinBasePath = "/usr/local/bin";
        public const string DataBasePath = "/persistent/data";
        public const string LogBasePath = "/persistent/log";
        public const string FileTransferBasePath = "/persistent";
        /// <summary>
        /// Holds the same final segment as FileTransferBasePath without the leading slash, so the
        /// two must be changed together.
        /// </summary>
        public const string FileTransferBasePathName = "persistent";
        public const string VolatilePath = "/var/volatile";
        /// <summary>
        /// Computed at type initialization, because Path.Combine cannot appear in a const; the
        /// folder name depends on the localized company name.
        /// </summary>
        public static readonly string CompanyDataBasePath = Path.Combine(DataBasePath, LocalizationResources.AppResources.CompanyName);
        public static readonly string SystemManagerConfigPath = Path.Combine(CompanyDataBasePath, "SystemManager");
    }
}
