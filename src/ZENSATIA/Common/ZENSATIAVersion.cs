namespace ZENSATIA.Common
{
    /// <summary>
    /// A product version as its three parts, the form ClientVersion is built from.
    /// </summary>
    internal class ZENSATIAVersion
    {
        public int Major { get; set; }

        public int Minor { get; set; }

        public int Build { get; set; }
    }
}
