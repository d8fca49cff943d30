namespace ZENSATIA.Ubiquity
{
    /// <summary>
    /// Machine descriptors whose numeric values are shared with native code and stored config, so
    /// existing values must not be renumbered.
    /// </summary>
    class MachineInfoExtended
    {
        /// <summary>
        /// The numbers are persisted in a proxy config file, so reordering or inserting entries
        /// would misread saved settings.
        /// </summary>
        public enum OSPlatform		// must be the same as C++
        {
            Win32S = 0,
            Win32Windows = 1,
            Win32NT = 2,
            WinCE = 3,
            Linux = 4,
            // NOTE: New entries must be added at the end, cause these entries are stored in the UniQloProxy3 config file
        }

        /// <summary>
        /// This type must exactly match the C++ enumeration ProductEnumType in file
        /// UBIQUITY_Files_CE/MachineManager/MachineManager.cpp
        /// </summary>
        public enum ProductEnum
        {
            Unknown=-1,
            RuntimeCE=0,
            RouterLegacyWinCE=1,
            ControlCenter=2,
            RK2x_RM2x_DM2x=3,
            RT50_45WebPanel=4,
            HMI50_45=5,
            RuntimeWin32=6,
            LP50=7
        }

        /// <summary>
        /// This type must exactly match the C++ enumeration UpdateStatus in file
        /// UBIQUITY_Files_CE/MachineManager/MachineManager.cpp
        /// </summary>
        public enum UpdateStatus
        {
            UpToDate = 0,				// Blue  - means that there is no update packet available
            Available = 1,				// Green - means that all packets are available and can be initiated (means runtime must be restarted)
            Scheduled = 2,				// Orange- means that update packet exists and waits to be executed (means runtime must be restarted)
            Running = 3,				// Grey  - means that update packet exists and is currently running
            Failed = 4					// Red   - means that the update of the update packet failed
        }

        /// <summary>
        /// This type must exactly match the C++ enumeration BrandEnum in file
        /// UBIQUITY_Files_CE/MachineManager/MachineManagerLinux.cpp
        /// </summary>
        public enum BrandEnum
        {
            ZENSATIA = 0,
            OBRETIX = 1,
            FENLEVIO = 2,


            // Add further brands here as needed. Thereafter you MUST update the
            // GetBrand()-Method in the MachineManagerLinux.cpp-File accordingly!
        }

        /// <summary>
        /// This type must exactly match the C++ enumeration CPUArchitectureEnum in file
        /// Ubiquity/Runtime/MachineManager/MachineManager.cpp
        /// </summary>
        public enum CPUArchitectureEnum
        {
            Unknown = 0,
            ARM = 1,
            X86 = 2,
            X64 = 3
        }

        /** Get the device operating system (see this method as inverted function of OSInfoToOSVersion() below);
 *@param systemFamily from ROS system info; must be variable itSystemInfo.sysFamily
 *@param platform runtime platform; must be variable itSystemInfo.platform
 *@return Device operating system ID or -1
 */
        public static int GetDeviceProductByMachineInfo(int systemFamily, int platform)
        {
            return MachineInfoExtended.GetDeviceProductByMachineInfo((Network.SystemFamily)systemFamily, (OSPlatform)platform);
        }

        /** Get the device operating system (see this method as inverted function of OSInfoToOSVersion() below);
         *@param systemFamily from ROS system info; must be variable itSystemInfo.sysFamily
         *@param platform runtime platform; must be variable itSystemInfo.platform
         *@return Device operating system ID or -1
         */
        public static int GetDeviceProductByMachineInfo(Network.SystemFamily systemFamily, OSPlatform platform)
        {
            switch (systemFamily)
            {
                case Network.SystemFamily.UbiquityRouter:
                    return (int)ProductEnum.RouterLegacyWinCE;
                case Network.SystemFamily.RK2X:
                case Network.SystemFamily.RM2X:
                case Network.SystemFamily.DM2X:
                    return (int)ProductEnum.RK2x_RM2x_DM2x;
                case Network.SystemFamily.HMI45:
                case Network.SystemFamily.HMI50: 
                    return (int)ProductEnum.HMI50_45;
                case Network.SystemFamily.RT45_WebPanel:
                case Network.SystemFamily.RT50_WebPanel:
                    return (int)ProductEnum.RT50_45WebPanel;
                case Network.SystemFamily.LP50_Visu:
                    return (int)ProductEnum.LP50;
                default:
                    // If system family is not in the switch-case statement, we probably
                    // are running on a device with a ROS2 based OS

                    // Windows embedded compact 7
                    if (platform == OSPlatform.WinCE)
                        return (int)ProductEnum.RuntimeCE;      

                    // Window 10 Desktop
                    // hint: on a Windows platform, we sometimes get 0 instead of 1 or 2
                    if (platform == OSPlatform.Win32Windows || platform == OSPlatform.Win32S || platform == OSPlatform.Win32NT)
                    {
                        return (int)ProductEnum.RuntimeWin32;
                    }

                    break;
            }

            // Unknown OS
            return -1;
        }
    }
}
