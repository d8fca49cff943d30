using System.Windows.Forms;
using System.Runtime.InteropServices;
using ZENSATIA.Common;

namespace Runtime
{
    /*
     * This is used with screenshots, the idea is to balance between the user response time
     * and bandwidth, we can't send too frequent image updates, as each update might require up to 0.1-0.2 mb of
     * traffic, even with dynamic refresh rate, the user might have really slow connection, or high latency, and
     * we don't want to overload his connection with too much traffic.
     * In order to balance this, we measure current CPU usage of the process, and if it's above a given threshold, we
     * slow down the screenshots as well, doing it in case someone is compiling code intentionally to eat 100% CPU,
     * and doesn't want our data sending process to slow his compilation
     */
    internal class AdaptiveScreenRefresh
    {
        static int MinScreenRefreshInterval = 20;
        static int MaxScreenRefreshInterval = 800;
        /// <summary>
        /// Starts at the fastest rate until load readings say otherwise.
        /// </summary>
        int ScreenRefreshInterval = MinScreenRefreshInterval;
        IRemoteProcess baseProcess;
        double MaxCpuUsage;
        int LastThreadCpuUpdateTime;
        public AdaptiveScreenRefresh(IRemoteProcess p, double maxCpuUsage_)
        {
            baseProcess = p;
            MaxCpuUsage = maxCpuUsage_;
            LastThreadCpuUpdateTime = ZENSATIA.Common.Utils.TickCount;
        }
        public int UpdateAndGetScreenRefreshInterval()
        {
            if (ZENSATIA.Common.Utils.TickCount - LastThreadCpuUpdateTime < 1000)//check CPU load no more than once in a second
                return ScreenRefreshInterval;
            // Reset only when a reading is taken, so skipped calls never delay the next reading.
            LastThreadCpuUpdateTime = ZENSATIA.Common.Utils.TickCount;
            double CPU = baseProcess.UpdateAndGetCurrentThreadCPU();
            // A load exactly equal to the limit counts as idle and shortens the interval.
            if (CPU > MaxCpuUsage)
            {
                // The interval moves by one per check, so climbing from 20 to 800 takes at least
                // 780 checks, each 1000 ticks apart or more.
                if (ScreenRefreshInterval < MaxScreenRefreshInterval) ScreenRefreshInterval++;
            }
            else
            {
                if (ScreenRefreshInterval > MinScreenRefreshInterval) ScreenRefreshInterval--;
            }
            return ScreenRefreshInterval;
        }
    }

}
