/*
 * Declares two log-entry message shapes and their two enums, with each field tagged by a
 * StructField index starting at 0. ECPHMILogCategory starts at 1, so a zero-initialized Category
 * matches no member, while ECPHMILogResultCode's zero is Ok.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
    [ProtocolStruct]
    internal struct ECPHMILogItem {
        [StructField(0)]
        public string Name;
        [StructField(1)]
        public System.DateTime DateTimeModified;
        [StructField(2)]
        public ZENSATIA.Ubiquity.Network.ECPHMILogCategory Category;
    };

    [ProtocolStruct]
    internal struct ECPHMIExportLogItem {
        [StructField(0)]
        public string Name;
        [StructField(1)]
        public ZENSATIA.Ubiquity.Network.ECPHMILogCategory Category;
    };

    internal enum ECPHMILogCategory {
        Datalogger = 1,
        Historical = 2,
        VariableTrace = 3,
    };

    internal enum ECPHMILogResultCode {
        Ok = 0,
        UnknownError = 1,
        PremiumHMINotRunning = 2,
        UnavailableLog = 3,
        WebServerNotConfigured = 4,
        PremiumHMINotResponding = 5,
    };
}
