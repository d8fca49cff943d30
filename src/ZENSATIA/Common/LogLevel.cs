namespace ZENSATIA.Common
{
    /// <summary>
    /// The numeric values are not contiguous, and the gaps are part of the values.
    /// The numeric levels match syslog severities, with None at 0 for no logging.
    /// </summary>
    internal enum LogLevel : int
    {
        None = 0,
        Error = 3,
        Warning = 4,
        Info = 6,
        Debug = 7,
        Verbose = 8
    }
}
