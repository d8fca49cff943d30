/*
 * Classifies integer or enum license type codes into device, domain, additional-domain, Ubiquity
 * and UniQloud families, and answers validity, expiry, detach and connection-limit questions about
 * them. Most public checks come in pairs: an int overload casts to ECLicenseType and forwards to
 * the enum overload, where the membership tests live as chains of equality comparisons. Broader
 * checks are built from narrower ones, for example IsDomainLicense from the Ubiquity and UniQloud
 * domain checks, which in turn combine the old, X Lite, X service and X demo sets. Two static
 * collections, filled once by the static constructor, record which types expire and what
 * connection caps apply.
 */
using System;
using System.Collections.Generic;
using ZENSATIA.Ubiquity.Network;

namespace ZENSATIA.Common
{
    class LicenseHelper
    {
        public const int DEMO_LICENSE_DURATION_IN_DAYS = 30;
        public const int LICENSE_DURATION_IN_DAYS = 365;

        /// <summary>
        /// Types whose validity depends on an expiration time. It is filled only in
        /// InitializeFields and read by IsExpiringLicense, IsValidDomainLicense and
        /// GetExpiringLicenseTypes.
        /// </summary>
        private static List<ECLicenseType> expiringLicenses;
        /// <summary>
        /// Connection caps per license type. A type with no entry here counts as unlimited in
        /// GetAllowedConnectionsForLicense.
        /// </summary>
        private static Dictionary<ECLicenseType, int> allowedConnections;

        /// <summary>
        /// Runs once, before the class is first used. Both collections must be created before
        /// InitializeFields adds to them; otherwise the Add calls would throw a
        /// NullReferenceException inside the type initializer and the class could not be used at
        /// all.
        /// </summary>
        static LicenseHelper()
        {
            expiringLicenses = new List<ECLicenseType>();
            allowedConnections = new Dictionary<ECLicenseType, int>();

            // initialize expiring licenses list
            InitializeFields();
        }

        /// <summary>
        /// The int overloads cast without a range check. An int that matches no enum member fails
        /// every equality test, so such a value yields false rather than an exception.
        /// </summary>
        public static bool IsDeviceLicense(int type)
        {
            return LicenseHelper.IsDeviceLicense((ECLicenseType)type);
        }

        public static bool IsDeviceLicense(ECLicenseType type)
        {
            // A Ubiquity device type counts, including the Expired and WrongOEM states, and so do
            // both UniQloud runtime types; IsValidUbiquityDeviceLicense is the check that excludes
            // the unusable states.
            return LicenseHelper.IsUbiquityDeviceLicense(type) || LicenseHelper.IsUniQloudDeviceLicense(type);
        }

        public static bool HasDetachCount(int type)
        {
            return LicenseHelper.HasDetachCount((ECLicenseType)type);
        }

        public static bool HasDetachCount(ECLicenseType type)
        {
            // Only these five paid types return true. Free, both device demo types and
            // UniQloudRuntimeDemo return false.
            return (type == ECLicenseType.Basic ||
                    type == ECLicenseType.Pro ||
                    type == ECLicenseType.Pro20 ||
                    type == ECLicenseType.ProR ||
                    type == ECLicenseType.UniQloudRuntime);
        }

        public static bool IsDomainLicense(int type)
        {
            return LicenseHelper.IsDomainLicense((ECLicenseType)type);
        }

        public static bool IsDomainLicense(ECLicenseType type)
        {
            // True for the old Ubiquity domain types, the UBIQUITY X types and UniQloudDomain. The
            // add-on types tested by IsAdditionalDomainLicense are not included.
            return LicenseHelper.IsUbiquityDomainLicense(type) || LicenseHelper.IsUniQloudDomainLicense(type);
        }

        public static bool IsAdditionalDomainLicense(int type)
        {
            return LicenseHelper.IsAdditionalDomainLicense((ECLicenseType)type);
        }

        /// <summary>
        /// Returns whether the given license usually expires (and can be extended within a license key)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsExpiringLicense(int type)
        {
            // Looks up the cast value in the list built by InitializeFields. For example,
            // ARMobile5 gives true, while UBIQUITYXLite gives false because it is never added
            // there.
            return expiringLicenses.Contains((ECLicenseType)type);
        }

        public static bool IsAdditionalDomainLicense(ECLicenseType type)
        {
            // Add-on types are the three basic concurrent access tiers, the four storage sizes,
            // the three AR mobile tiers, VPNMobile and Geolocation.
            return LicenseHelper.IsDomainBasicConcurrentRuntimeAccess(type) ||
                   LicenseHelper.IsUniQloudStorageDomainLicense(type) ||
                   LicenseHelper.IsARMobileDomainLicense(type) ||
                   type == ECLicenseType.VPNMobile ||
                   type == ECLicenseType.Geolocation;
        }

        public static string GetReadableLicenseType(ECLicenseType type)
        {
            // Only domain-side types and the two generic states have display names here; device
            // types such as Pro or Basic fall through to the final return.
            switch (type)
            {
                // Ubiquity special domain licenses
                case ECLicenseType.DomainMultiAccessSingleEntity:
                    return "Multi Access Single Entity";
                case ECLicenseType.DomainSingleAccessSingleEntity:
                    return "Single Access Single Entity";
                case ECLicenseType.DomainMultiAccessMultiEntity:
                    return "Multi Access Multi Entity";
                case ECLicenseType.UniQloudDomain:
                    return "Cloud Access";
                case ECLicenseType.DomainBasicConcurrentRuntimeAccess2:
                    return "Basic Concurrent Access (2)";
                case ECLicenseType.DomainBasicConcurrentRuntimeAccess5:
                    return "Basic Concurrent Access (5)";
                case ECLicenseType.DomainBasicConcurrentRuntimeAccess15:
                    return "Basic Concurrent Access (15)";
                case ECLicenseType.VPNMobile:
                    return "VPN Mobile";
                case ECLicenseType.UniQloudStorage50:
                    return "Cloud Storage 50";
                case ECLicenseType.UniQloudStorage100:
                    return "Cloud Storage 100";
                case ECLicenseType.UniQloudStorage200:
                    return "Cloud Storage 200";
                case ECLicenseType.UniQloudStorage500:
                    return "Cloud Storage 500";
                case ECLicenseType.Geolocation:
                    return "Geolocation";
                case ECLicenseType.ARMobile2:
                    return "AR Mobile (2)";
                case ECLicenseType.ARMobile5:
                    return "AR Mobile (5)";
                case ECLicenseType.ARMobile10:
                    return "AR Mobile (10)";
                case ECLicenseType.UBIQUITYXLite:
                    return "UBIQUITY X Lite";
                case ECLicenseType.UBIQUITYXConnectivityServiceXS:
                    return "UBIQUITY X Connectivity service XS";
                case ECLicenseType.UBIQUITYXConnectivityServiceS:
                    return "UBIQUITY X Connectivity service S";
                case ECLicenseType.UBIQUITYXConnectivityServiceM:
                    return "UBIQUITY X Connectivity service M";
                case ECLicenseType.UBIQUITYXConnectivityServiceL:
                    return "UBIQUITY X Connectivity service L";
                case ECLicenseType.UBIQUITYXConnectivityServiceUNL:
                    return "UBIQUITY X Connectivity service UNL";
                case ECLicenseType.UBIQUITYXDemo:
                    return "UBIQUITY X Demo";
                    
                // generic types
                case ECLicenseType.Undefined:
                    return "No license";
                case ECLicenseType.GenericDomainLicense:
                    return "Licensed";
            }

            // Reached for every type without a case above, including usable device license types.
            return "Unknown";
        }

        /// <summary>
        /// Returns a list of all domain licenses which can normally expire.
        /// </summary>
        /// <returns></returns>
        public static List<ECLicenseType> GetExpiringLicenseTypes()
        {
            // Returns the same list instance that IsExpiringLicense reads, so any entry a caller
            // adds or removes changes the result of every later IsExpiringLicense and
            // IsValidDomainLicense call.
            return expiringLicenses;
        }

        /// <summary>
        /// Returns the maximum number of allowed connections for the given license type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int GetAllowedConnectionsForLicense(ECLicenseType type)
        {
            // For example, DomainBasicConcurrentRuntimeAccess5 maps to 5 and
            // UBIQUITYXConnectivityServiceL maps to 10, while UBIQUITYXConnectivityServiceUNL,
            // UBIQUITYXDemo and every AR mobile tier have no entry.
            if (allowedConnections.ContainsKey(type))
            {
                return allowedConnections[type];
            }
            // Callers must treat -1 as no cap, not as a count of connections.
            return -1; // unlimited
        }

        public static bool IsValidDomainLicense(int licenseType, DateTimeOffset? expirationTime)
        {
            // Only old Ubiquity domain types and UBIQUITY X types can pass. UniQloudDomain and the
            // add-on types are rejected here, even though IsDomainLicense or
            // IsAdditionalDomainLicense accepts them.
            if (!IsUbiquityDomainLicense(licenseType))
            {
                return false;
            }

            // Non-expiring types pass whatever the time. Expiring types need an expiration that is
            // present and no earlier than now. For example, UBIQUITYXLite with null gives true,
            // while UBIQUITYXConnectivityServiceM gives false both with null and with an
            // expiration of yesterday.
            return !IsExpiringLicense(licenseType) ||
                   (expirationTime != null && expirationTime.Value >= DateTimeOffset.Now);
        }

        public static bool IsUbiquityDeviceLicense(int type)
        {
            return LicenseHelper.IsUbiquityDeviceLicense((ECLicenseType)type);
	}
 
       public static bool IsUbiquityOldDomainLicense(int type)
        {
            return LicenseHelper.IsUbiquityOldDomainLicense((ECLicenseType)type);
        }

        public static bool IsUbiquityXLiteDomainLicense(int type)
        {
            return LicenseHelper.IsUbiquityXLiteDomainLicense((ECLicenseType)type);
        }

        public static bool IsUbiquityXServiceDomainLicense(int type)
        {
            return LicenseHelper.IsUbiquityXServiceDomainLicense((ECLicenseType)type);
        }

        public static bool IsUbiquityDomainLicense(int type)
        {
            return LicenseHelper.IsUbiquityDomainLicense((ECLicenseType)type);
        }


        public static bool IsUbiquityLicense(int type)
        {
            return LicenseHelper.IsUbiquityLicense((ECLicenseType)type);
        }

        public static bool IsValidUbiquityDeviceLicense(int type)
        {
            return LicenseHelper.IsValidUbiquityDeviceLicense((ECLicenseType)type);
        }

        public static bool IsUbiquityDeviceLicense(ECLicenseType type)
        {
            // Includes the Expired and WrongOEM states, so this tells whether a type belongs to
            // the device family, not whether it grants access.
            return type == ECLicenseType.Free ||
        type == ECLicenseType.Pro ||
        type == ECLicenseType.Basic ||
        type == ECLicenseType.ProDemo ||
        type == ECLicenseType.BasicDemo ||
        type == ECLicenseType.Pro20 ||
        type == ECLicenseType.ProR ||
        type == ECLicenseType.Expired ||
        type == ECLicenseType.WrongOEM;
        }

        public static bool IsUbiquityOldDomainLicense(ECLicenseType type)
        {
            // GenericDomainLicense is grouped with the three legacy access types. Because it is
            // not in the expiring list, IsValidDomainLicense returns true for it regardless of the
            // expiration time.
            return type == ECLicenseType.DomainMultiAccessSingleEntity ||
                   type == ECLicenseType.DomainSingleAccessSingleEntity ||
                   type == ECLicenseType.DomainMultiAccessMultiEntity ||
                   type == ECLicenseType.GenericDomainLicense;
        }

        public static bool IsUbiquityXLiteDomainLicense(ECLicenseType type)
        {
            return type == ECLicenseType.UBIQUITYXLite;
        }

        public static bool IsUbiquityXServiceDomainLicense(ECLicenseType type)
        {
            return type == ECLicenseType.UBIQUITYXConnectivityServiceXS ||
                    type == ECLicenseType.UBIQUITYXConnectivityServiceS ||
                    type == ECLicenseType.UBIQUITYXConnectivityServiceM ||
                    type == ECLicenseType.UBIQUITYXConnectivityServiceL ||
                    type == ECLicenseType.UBIQUITYXConnectivityServiceUNL;
        }

        public static bool IsUbiquityXDemoDomainLicense(ECLicenseType type)
        {
            return type == ECLicenseType.UBIQUITYXDemo;
        }

        public static bool IsUbiquityDomainLicense(ECLicenseType type)
        {
            // Combines the legacy set with the UBIQUITY X Lite, service and demo sets that
            // IsUbiquityXDomainLicense checks.
            return LicenseHelper.IsUbiquityOldDomainLicense(type) || LicenseHelper.IsUbiquityXDomainLicense(type);
        }

        public static bool IsValidUbiquityDeviceLicense(ECLicenseType type)
        {
            // Narrows the device family to the types that grant use: Free, Pro, Basic, ProDemo,
            // BasicDemo, Pro20 and ProR.
            return LicenseHelper.IsUbiquityDeviceLicense(type) && type != ECLicenseType.WrongOEM && type != ECLicenseType.Expired && type != ECLicenseType.Undefined;
        }

        public static bool IsUbiquityDeviceDemoLicense(ECLicenseType type)
        {
            // Only these two demo types are subject to the age limit in
            // IsUbiquityDeviceLicenseExpired.
            return (type == ECLicenseType.BasicDemo || type == ECLicenseType.ProDemo);
        }

        public static bool IsUbiquityLicense(ECLicenseType type)
        {
            return IsUbiquityDeviceLicense(type) || IsUbiquityDomainLicense(type);
        }

        public static bool IsUbiquityDeviceLicenseExpired(ECLicenseType licenseType, DateTimeOffset? registrationTime)
        {
            // A demo license expires 90 days after registration. A null registration time or a
            // non-demo type never counts as expired. For example, BasicDemo registered 100 days
            // ago gives true, and ProDemo registered 10 days ago gives false.
            return IsUbiquityDeviceDemoLicense(licenseType) &&
                   registrationTime != null &&
                    DateTimeOffset.Compare(((DateTimeOffset)registrationTime).AddDays(90),
                                           DateTimeOffset.Now) < 0;
        }

        public static bool IsValidUbiquityDeviceLicense(int machineID, int machineOEMID, int? licenseMachineID,
                                                   int? licenseOEMID, int? licenseType,
                                                   DateTimeOffset? registrationTime)
        {
            // The license must exist and be bound to this machine; a null or different machine ID
            // fails before the type is examined.
            if (licenseType == null ||
                licenseMachineID == null || (int)licenseMachineID != machineID)
            {
                return false;
            }

            if (!IsValidUbiquityDeviceLicense((ECLicenseType)licenseType))
            {
                return false;
            }

            // A null or zero license OEM ID matches any machine OEM; any other value must equal
            // machineOEMID. For example, licenseOEMID 0 with machineOEMID 7 passes, while 3 with 7
            // fails.
            if (licenseOEMID != null && licenseOEMID != 0 && licenseOEMID != machineOEMID)
            {
                return false;
            }

            // Checked last, so only a correctly bound and usable demo license can fail on age.
            if (IsUbiquityDeviceLicenseExpired((ECLicenseType)licenseType, registrationTime))
            {
                return false;
            }

            return true;
        }

        public static bool IsUniQloudDeviceLicense(int type)
        {
            return LicenseHelper.IsUniQloudDeviceLicense((ECLicenseType)type);
        }

        public static bool IsUniQloudDomainLicense(int type)
        {
            return LicenseHelper.IsUniQloudDomainLicense((ECLicenseType)type);
        }

        public static bool IsUniQloudDeviceLicense(ECLicenseType type)
        {
            // Both runtime types count as device licenses, but only UniQloudRuntime has a detach
            // count.
            return type == ECLicenseType.UniQloudRuntime ||
                   type == ECLicenseType.UniQloudRuntimeDemo;
        }

        public static bool IsUniQloudDomainLicense(ECLicenseType type)
        {
            return type == ECLicenseType.UniQloudDomain;
        }

        public static bool IsUniQloudLicense(ECLicenseType type)
        {
            return IsUniQloudDeviceLicense(type) || IsUniQloudDomainLicense(type);
        }

        public static bool IsDomainBasicConcurrentRuntimeAccess(int type)
        {
            return LicenseHelper.IsDomainBasicConcurrentRuntimeAccess((ECLicenseType)type);
        }

        public static bool IsDomainBasicConcurrentRuntimeAccess(ECLicenseType type)
        {
            return type == ECLicenseType.DomainBasicConcurrentRuntimeAccess2 ||
                   type == ECLicenseType.DomainBasicConcurrentRuntimeAccess5 ||
                   type == ECLicenseType.DomainBasicConcurrentRuntimeAccess15;
        }

        public static bool IsARMobileDomainLicense(int type)
        {
            return LicenseHelper.IsARMobileDomainLicense((ECLicenseType)type);
        }

        public static bool IsARMobileDomainLicense(ECLicenseType type)
        {
            return type == ECLicenseType.ARMobile2 ||
                   type == ECLicenseType.ARMobile5 ||
                   type == ECLicenseType.ARMobile10;
        }

        public static bool IsUniQloudStorageDomainLicense(int type)
        {
            return LicenseHelper.IsUniQloudStorageDomainLicense((ECLicenseType)type);
        }

        public static bool IsUniQloudStorageDomainLicense(ECLicenseType type)
        {
            return type == ECLicenseType.UniQloudStorage50 ||
                   type == ECLicenseType.UniQloudStorage100 ||
                   type == ECLicenseType.UniQloudStorage200 ||
                   type == ECLicenseType.UniQloudStorage500;
        }

        public static bool IsGeolocationDomainLicense(ECLicenseType type)
        {
            return type == ECLicenseType.Geolocation;
        }

        public static bool IsUbiquityXDemoDomainLicense(int type)
        {
            return LicenseHelper.IsUbiquityXDemoDomainLicense((ECLicenseType)type);
        }

        public static bool IsUbiquityXDomainLicense(int type)
        {
            return LicenseHelper.IsUbiquityXDomainLicense((ECLicenseType)type);
        }

        public static bool IsUbiquityXDomainLicense(ECLicenseType type)
        {
            // The demo type belongs to the X family, so it counts as an expiring Ubiquity domain
            // license that has no connection cap entry.
            return IsUbiquityXLiteDomainLicense(type) || IsUbiquityXServiceDomainLicense(type) || IsUbiquityXDemoDomainLicense(type);
        }

        #region PRIVATE METHODS

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. Because this runs inside the static
        /// constructor, a repeated type would make the whole class unusable. A duplicate in the
        /// list does not change what Contains returns.
        /// </summary>
        private static void InitializeFields()
        {
            // define normally expiring licenses
            expiringLicenses.Add(ECLicenseType.DomainBasicConcurrentRuntimeAccess2);
            expiringLicenses.Add(ECLicenseType.DomainBasicConcurrentRuntimeAccess5);
            expiringLicenses.Add(ECLicenseType.DomainBasicConcurrentRuntimeAccess15);
            expiringLicenses.Add(ECLicenseType.ARMobile2);
            expiringLicenses.Add(ECLicenseType.ARMobile5);
            expiringLicenses.Add(ECLicenseType.ARMobile10);
            expiringLicenses.Add(ECLicenseType.UBIQUITYXConnectivityServiceXS);
            expiringLicenses.Add(ECLicenseType.UBIQUITYXConnectivityServiceS);
            expiringLicenses.Add(ECLicenseType.UBIQUITYXConnectivityServiceM);
            expiringLicenses.Add(ECLicenseType.UBIQUITYXConnectivityServiceL);
            expiringLicenses.Add(ECLicenseType.UBIQUITYXConnectivityServiceUNL);
            expiringLicenses.Add(ECLicenseType.UBIQUITYXDemo);

            // define allowwed connections
            allowedConnections.Add(ECLicenseType.DomainBasicConcurrentRuntimeAccess2, 2);
            allowedConnections.Add(ECLicenseType.DomainBasicConcurrentRuntimeAccess5, 5);
            allowedConnections.Add(ECLicenseType.DomainBasicConcurrentRuntimeAccess15, 15);
            allowedConnections.Add(ECLicenseType.UBIQUITYXLite, 1);
            allowedConnections.Add(ECLicenseType.UBIQUITYXConnectivityServiceXS, 1);
            allowedConnections.Add(ECLicenseType.UBIQUITYXConnectivityServiceS, 2);
            allowedConnections.Add(ECLicenseType.UBIQUITYXConnectivityServiceM, 5);
            allowedConnections.Add(ECLicenseType.UBIQUITYXConnectivityServiceL, 10);
        }

        #endregion
    }
}
