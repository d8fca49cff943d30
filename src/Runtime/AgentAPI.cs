using System.IO;
using Mono.Unix.Native;

namespace Runtime
{
    /// <summary>
    /// What the programs ask of the system they run on.
    /// </summary>
    internal static class AgentAPI
    {
        /// <summary>
        /// The POSIX session of this process, which tags the chat messages meant for it.
        /// </summary>
        public static uint GetCurrentProcessSessionId()
        {
            return (uint)Syscall.getsid(0);
        }

        public static string GetSystemTemporaryDirectory()
        {
            return Path.GetTempPath();
        }
    }
}
