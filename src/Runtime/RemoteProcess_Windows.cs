/*
 * Defines a process snapshot record and an interface for naming a process by id, listing
 * processes, reading a thread CPU figure, and resetting.
 */
using System;
using System.Collections.Generic;

namespace Runtime
{
    public struct ProcessInfo
    {
        public string Name;
        public int Id;
        public int Cpu;
        public int Memory;
    }

    /// <summary>
    /// With no access modifier this interface is internal, so only its own assembly can implement
    /// or use it.
    /// </summary>
    interface IRemoteProcess
    {
        String GetProcessNameByID(int id);
        Double UpdateAndGetCurrentThreadCPU();
        List<Runtime.ProcessInfo> GetProcessList();
        void Reset();
    }

}
