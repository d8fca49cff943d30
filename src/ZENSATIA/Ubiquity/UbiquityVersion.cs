/*
 * Packs versions into one uint as major*1000000 + minor*10000 + build and defines minimum packed
 * versions for runtime, control-centre and router features. Because the packing preserves order,
 * thresholds compare directly against a packed version with ordinary operators. Helpers split a
 * packed value back into parts, format it with a three-digit build, and decide from protocol or
 * major/minor numbers whether the control centre needs an update.
 */
using System;

namespace ZENSATIA.Ubiquity
{
	class UbiquityVersion
	{
		private const char BUILD_CHAR = '0';
		/// <summary>
		/// ToString pads the build to three digits with '0'.
		/// </summary>
		private const int BUILD_PADDING = 3;

		#region Build Number
		/// <summary>
		/// These limits fit the 100 minor and 10000 build slots of ToNumber, which itself does not
		/// enforce them.
		/// </summary>
		public static readonly uint MAX_MINOR = 99;
		public static readonly uint MAX_BUILD = 9999;
		#endregion
        
		#region Runtime Versions

		/// <summary>
		/// ToNumber(3, 1, 0) is 3010000, so a packed version is at least this threshold exactly
		/// when it is 3.1.0 or later.
		/// </summary>
		public static readonly uint RTMinVersionWithFirewall = ToNumber (3, 1, 0);
		public static readonly uint RTMinVersionWithClientTimeZone = ToNumber (3, 1, 6);
		public static readonly uint RTMinVersionWithRoutingMode = ToNumber (3, 9, 1);
		public static readonly uint RTMinVersionWithConnectivityMode = ToNumber (3, 9, 1);
		public static readonly uint RTMinVersionWithForcePort = ToNumber (3, 9, 12);
		public static readonly uint RTMinVersionWithMultiDesktopSession = ToNumber (3, 9, 1);
		public static readonly uint RTMinVersionWithMultipleManualCCTapIps = ToNumber (4, 0, 14);
		public static readonly uint RTMinVersionWithServerRefusedMaxSupportedVersion = ToNumber (5, 1, 0);
		public static readonly uint RTMinVersionWithServerChangeConfigureMessages = ToNumber(5, 1, 0);
		public static readonly uint RTMinVersionWithServerAddress = ToNumber (5, 1, 0);
		public static readonly uint RTMinVersionWithDecodeBlobError = ToNumber (5, 1, 6);
		public static readonly uint RTMinVersionWithVPNFilterDriver = ToNumber (5, 9, 0);
		public static readonly uint RTMinVersionWithFileMetadataSupport = ToNumber (6, 9, 0);
		public static readonly uint RTMinVersionWithMultiMonitorSupport = ToNumber(7, 9, 0);
		public static readonly uint RTMinVersionWithLicensePro20 = ToNumber(7, 9, 9);
        public static readonly uint RTMinVersionWithSerialPortEnumeration = ToNumber(7, 9, 18);
        public static readonly uint RTMinVersionWithDNAT = ToNumber (8, 1, 0);
		public static readonly uint RTMinVersionWithSupportForBigFileTransfer = ToNumber(9, 0, 19);
		public static readonly uint RTMinVersionWithARAppFreezedMode = ToNumber(11, 10, 0);
		#endregion

		#region CC Versions

		/// <summary>
		/// These thresholds use the same packed layout, so ToNumber(10, 0, 77) is 10000077.
		/// </summary>
		public static readonly uint CCMinVersionWithPermissionV2 = ToNumber (3, 0, 0);
		public static readonly uint CCMinVersionWithPermissionV3 = ToNumber (3, 1, 0);
		public static readonly uint CCMinVersionWithPermissionV5 = ToNumber (4, 9, 0);
        public static readonly uint CCMinVersionWithDynamicRelay = ToNumber(3, 1, 0);
		public static readonly uint CCMinVersionWithClientTimeZone = ToNumber (3, 1, 6);
		public static readonly uint CCMinVersionWithFirewall = ToNumber (3, 1, 0);
		public static readonly uint CCMinVersionWithLicenseMultiEntity = ToNumber (3, 1, 4);
		public static readonly uint CCMinVersionWithDomainMigrationSupport = ToNumber (5, 1, 0);
		public static readonly uint CCMinVersionWithServerRefusedUnsupportedVersion = ToNumber (5, 1, 5);
		public static readonly uint CCMinVersionWithPasswordInDomainCreation = ToNumber (5, 1, 0);
		public static readonly uint CCMinVersionWithServerAddress = ToNumber (5, 1, 0);
		public static readonly uint CCMinVersionWithNewServerMessage = ToNumber (3, 1, 0);
		public static readonly uint CCMinVersionWithDomainAudit = ToNumber (6, 0, 1);
		public static readonly uint CCMinVersionWithConnectionOperationLog = ToNumber (6, 9, 0);
		public static readonly uint CCMinVersionWithConnectReplyCodeErrorSupport = ToNumber (5, 1, 8);
		public static readonly uint CCMinVersionWithNotifyDeviceStatusV2 = ToNumber (7, 0, 9);
		public static readonly uint CCMinVersionWithSystemTemporaryDirectory = ToNumber (7, 0, 0);
		public static readonly uint CCMinVersionWithExtendedDirectoryInfo = ToNumber (7, 9, 0);
		public static readonly uint CCMinVersionWithUpdateNotification = ToNumber (7, 9, 5);
		public static readonly uint CCMinVersionWithLicensePro20 = ToNumber(7, 9, 10);
		public static readonly uint CCMinVersionWithStrongPasswordPolicy = ToNumber(8, 0, 0);
		public static readonly uint CCMinVersionWithCheckOnCurrentPassword = ToNumber(8, 0, 1);
		public static readonly uint CCMinVersionWithMultiLicenses = ToNumber(8, 9, 9);
		public static readonly uint CCMinVersionWithUniqloudRuntimeLicense = ToNumber(8, 9, 9);
		public static readonly uint CCMinVersionWithLicenseNotSuppotedByClient = ToNumber(8, 9, 9);
		public static readonly uint CCMinVersionWithAdminAuditForSubAdmins = ToNumber(8, 1, 0);
		public static readonly uint CCMinVersionWithUniQloudLicenseNeverUsedSupport = ToNumber(9, 0, 24);
		public static readonly uint CCMinVersionWithOperationLogLimit = ToNumber(10, 0, 33);
		public static readonly uint CCMinVersionWithDomainOperationLogTargetTypeCheck = ToNumber(10, 0, 77);
		
		#endregion

		#region Router Versions

		/// <summary>
		/// Router thresholds follow the same layout; ToNumber(9, 0, 13) is 9000013.
		/// </summary>
		public static readonly uint RouterMinVersionWithInternetSharing = ToNumber(6, 9, 0);
		public static readonly uint RouterMinVersionWithVPNStaticIpPool = ToNumber(7, 9, 8);
		public static readonly uint RouterMinVersionWithStrongPassword = ToNumber(8, 0, 2);
		public static readonly uint RouterMinVersionWithDataRoaming = ToNumber(8, 1, 0);
        public static readonly uint RouterMinVersionWithDNat = ToNumber(8, 1, 0);
		public static readonly uint RouterMinVersionWithoutUbiquity = ToNumber(9, 0, 13);
        public static readonly uint RouterMinVersionWhereRouterAdminCanSetUserPassword = ToNumber(9, 0, 1);
        public static readonly uint RouterMinVersionWithDateTime = ToNumber(9, 0, 20);
		#endregion

		#region Ubiquity Version

		/// <summary>
		/// These four values are packed versions like the thresholds above.
		/// </summary>
		public static readonly uint CCUbiquity5 = ToNumber (4, 9, 0);
		public static readonly uint CCUbiquity6 = ToNumber (5, 9, 0);
		public static readonly uint CCUbiquity7 = ToNumber (6, 9, 0);
		public static readonly uint CCUbiquity8 = ToNumber(7, 9, 0);
        
		#endregion

		#region Utility Methods
		/// <summary>
		/// For example 7, 9, 18 gives 7090018. A uint holds majors only up to 4294 before the
		/// product overflows.
		/// </summary>
		public static uint ToNumber (uint major, uint minor, uint build)
		{
			return major * 1000000 + minor * 10000 + build;
		}
		
		public static string ToString (uint major, uint minor, uint build)
		{
			// For example 7, 9, 18 formats as "7.9.018"; builds with more than three digits print
			// in full.
			return major.ToString () + '.' + minor.ToString () + '.' + build.ToString ().PadLeft (BUILD_PADDING, BUILD_CHAR);
		}

		public static string ToString (uint runtimeVersion)
		{
			// For example 11100000 gives major 11, minor (11100000 - 11000000) / 10000 = 10 and
			// build 0, printed as "11.10.000".
			uint major = runtimeVersion / 1000000;
			uint minor = (runtimeVersion - major * 1000000) / 10000;
			uint build = runtimeVersion - major * 1000000 - minor * 10000;
			return ToString(major, minor, build);
		}

		public static int CompareMajorAndMinor (uint left, uint right)
		{
			// Dividing by 10000 drops the build, so 7090018 and 7090005 both reduce to 709 and
			// compare equal.
			uint leftV = left / 10000;
			uint rightV = right / 10000;
			return leftV.CompareTo (rightV);
		}
		
		public static uint GetMajor(uint version)
		{
			return version / 1000000;
		}

		public static uint GetMinor(uint version)
		{
			// Removes the major part and then the build digits: 7090018 gives 90018 / 10000 = 9.
			return (version - GetMajor(version) * 1000000) / 10000;
		}

		public static uint GetBuild(uint version)
		{
			// Whatever remains after the major and minor parts is the build, up to 9999.
			return version - GetMajor(version) * 1000000 - GetMinor(version) * 10000;
		}
		
		public static bool ControlCenterNeedsUpdate (uint controlCenterProtocolVersion, uint controlCenterVersion, uint runtimeProtocolVersion, uint runtimeVersion)
		{
			// When either protocol version is 1012 or higher, only protocol versions decide: an
			// update is needed exactly when the control centre's is lower.
			if (controlCenterProtocolVersion >= 1012 || runtimeProtocolVersion >= 1012)
				return controlCenterProtocolVersion < runtimeProtocolVersion;

			uint ccMajor = UbiquityVersion.GetMajor (controlCenterVersion);
			uint ccMinor = UbiquityVersion.GetMinor (controlCenterVersion);
			uint rtMajor = UbiquityVersion.GetMajor (runtimeVersion);
			uint rtMinor = UbiquityVersion.GetMinor (runtimeVersion);

			// Without that, a control centre with a higher major version never needs an update.
			if (ccMajor > rtMajor)
				return false;

			// A runtime at 9.2 or later requires at least 9.2, so runtime 9.3 with control centre
			// 9.1 returns true.
			if (rtMajor == 9 && rtMinor >= 2)
			{
				if ((ccMajor < 9) || (ccMajor == 9 && ccMinor < 2))
					return true;
			}

			// With equal majors, an update is needed only when the runtime minor is 9 and the
			// control centre's is below 9: runtime 7.9 with 7.0 gives true, 7.5 with 7.0 gives
			// false.
			if (ccMajor == rtMajor)
				return ccMinor < 9 && rtMinor == 9;

			// Reached only when the control centre's major is lower than the runtime's.
			return true;
		}

		#endregion
	}
}
