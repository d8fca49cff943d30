/*
 * Holds a three-part version (major, minor, build) with value equality, built from separate parts,
 * from another version object's parts, or from one packed integer.
 */
using System;

namespace ZENSATIA.Common
{
    class ClientVersion : IEquatable<ClientVersion>
    {
        public ClientVersion(int major, int minor, int build)
        {
            Major = major;
            Minor = minor;
            Build = build;
        }

        public ClientVersion(int version)
        {
            // Unpacks major*1000000 + minor*10000 + build, the same layout
            // UbiquityVersion.ToNumber produces: 7090018 gives Build 18, then 7090018/10000 = 709,
            // so Major 7 and Minor 9.
            Build = version % 10000;
            Major = version / 10000 / 100;
            Minor = (version / 10000) % 100;
        }


        public ClientVersion(ZENSATIAVersion version)
        {
            Major = version.Major;
            Minor = version.Minor;
            Build = version.Build;
        }

        #region Properties

        public int Major { get; set; }

        public int Minor { get; set; }

        public int Build { get; set; }

        #endregion

        public override string ToString()
        {
            // Build is not zero-padded, so 7.9.18 prints as "7.9.18".
            return Major + "." + Minor + "." + Build;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ClientVersion);
        }

        public override int GetHashCode()
        {
            int hashCode = -1536346269;
            hashCode = hashCode * -1521134295 + Major.GetHashCode();
            hashCode = hashCode * -1521134295 + Minor.GetHashCode();
            hashCode = hashCode * -1521134295 + Build.GetHashCode();
            return hashCode;
        }

        public bool Equals(ClientVersion other)
        {
            // A null argument, or through Equals(object) any object that is not a ClientVersion,
            // compares unequal.
            return other != null
                && other.Major == Major
                && other.Minor == Minor
                && other.Build == Build;
        }
    }
}
