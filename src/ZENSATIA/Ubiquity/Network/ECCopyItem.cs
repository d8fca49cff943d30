/*
 * Declares a protocol record of four indexed fields: a local path, a remote path, a name and a
 * folder flag.
 */
namespace ZENSATIA.Ubiquity.Network
{
    [ProtocolStruct]
    internal class ECCopyItem
    {
        [StructField(0)]
        public string LocalPath;

        [StructField(1)]
        public string RemotePath;

        [StructField(2)]
        public string Name;

        [StructField(3)]
        public bool IsFolder;
    }
}
