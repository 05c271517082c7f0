/*
 * Parses and compares Q3 firmware versions of the form MMmm.bb, as well as two sentinel strings,
 * one for a development build and one for a failed version read. Parsing fills Major, Minor and
 * Build from regex groups, and Version rebuilds the text from those fields or returns the
 * sentinel. Ordering uses the three numbers, while equality also requires the same
 * DevelopmentBuild flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using SYVETEC.MagExplorer.PluginManager.Models.Versioning;
using com.syvetec.q3.serial_com.features.drive_information;
// ReSharper disable FieldCanBeMadeReadOnly.Global

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;

internal readonly record struct Q3DriveVersion
    : IDeviceVersion, IEquatable<Q3DriveVersion>
{
    /// <summary>
    /// The support mask travels with the version but takes no part in equality, hashing or
    /// ordering.
    /// </summary>
    public readonly uint FirmwareSupportMask;

    internal Q3DriveVersion(uint Major, uint Minor, uint Build, uint firmwareSupportMask = 0)
    {
        major = Major;
        minor = Minor;
        build = Build;
        FirmwareSupportMask = firmwareSupportMask;
    }

    internal Q3DriveVersion(string firmwareVersion) : this(0, firmwareVersion) { }
    internal Q3DriveVersion(Response_Drive_Info rdi) : this(rdi.MFwSupportMask, rdi.MFwVersion.Value) { }

    internal Q3DriveVersion(uint firmwareSupportMask, string firmwareVersion) : this(0, 0, 0, firmwareSupportMask)
    {
        // Sentinels match case-insensitively before trimming and leave all three numbers at zero.
        if (firmwareVersion.Equals("03xx.local", StringComparison.InvariantCultureIgnoreCase))
        {
            developmentBuild = true;
            return;
        }

        if (firmwareVersion.Equals("----.--", StringComparison.InvariantCultureIgnoreCase))
        {
            versionReadError = true;
            return;
        }

        // " 0312.05 " trims to "0312.05" and gives Major 3, Minor 12, Build 5; text that does not
        // match leaves the numbers at zero without raising an error.
        var match = Q3DriveVersionHelper.Q3VersionRegex().Match(firmwareVersion.Trim());
        if (match.Success)
        {
            major = uint.Parse(match.Groups["Major"].ValueSpan);
            minor = uint.Parse(match.Groups["Minor"].ValueSpan);
            build = uint.Parse(match.Groups["Build"].ValueSpan);
        }
    }

    /// <summary>
    /// Accepts the same inputs the string constructor recognises, so unparseable text can be
    /// rejected before it turns into a zero version.
    /// </summary>
    public static bool VerifyString(string firmwareVersion)
    {
        if (firmwareVersion.Equals("03xx.local", StringComparison.InvariantCultureIgnoreCase)
            || firmwareVersion.Equals("----.--", StringComparison.InvariantCultureIgnoreCase))
            return true;

        return Q3DriveVersionHelper.Q3VersionRegex().Match(firmwareVersion.Trim()).Success;
    }

    [JsonConstructor]
    private Q3DriveVersion(bool DevelopmentBuild = false, bool VersionReadError = false, string Version = "", uint Major = 0, uint Minor = 0, uint Build = 0)
        : this(Major, Minor, Build)
    {
        developmentBuild = DevelopmentBuild;
        versionReadError = VersionReadError;
    }

    private readonly bool developmentBuild = false;

    public bool DevelopmentBuild => developmentBuild;

    private readonly bool versionReadError = false;

    public bool VersionReadError => versionReadError;

    /// <summary>
    /// A read error takes precedence over a development build; otherwise each number is padded to
    /// two digits, so 3, 12, 5 formats as "0312.05".
    /// </summary>
    public string Version => !VersionReadError
        ? (!DevelopmentBuild ? $"{Major:d2}{Minor:d2}.{Build:d2}" : "03xx.local")
        : "----.--";

    private readonly uint major;
    private readonly uint minor;
    private readonly uint build;

    public uint Major => major;

    public uint Minor => minor;

    public uint Build => build;

    /// <summary>
    /// Compares Major, then Minor, then Build, so 0312.05 &gt; 0311.99 because Minor 12 &gt; 11;
    /// the flags are not considered.
    /// </summary>
    public static bool operator > (Q3DriveVersion a, Q3DriveVersion b) =>
        a.Major > b.Major
         || (a.Major == b.Major && a.Minor > b.Minor)
         || (a.Major == b.Major && a.Minor == b.Minor && a.Build > b.Build);

    public static bool operator < (Q3DriveVersion a, Q3DriveVersion b) => b > a;

    public static bool operator >= (Q3DriveVersion a, Q3DriveVersion b) =>
       a > b || (a.Major == b.Major && a.Minor == b.Minor && a.build == b.build);

    public static bool operator <= (Q3DriveVersion a, Q3DriveVersion b) => b >= a;

    public bool Equals(Q3DriveVersion other)
    {
        var thisEqual = this;
        // Equal numbers still differ when only one side is a development build; VersionReadError
        // is not compared.
        return thisEqual.Major == other.Major && thisEqual.Minor == other.Minor && thisEqual.build == other.build && thisEqual.DevelopmentBuild == other.DevelopmentBuild;
    }

    public override int GetHashCode() => HashCode.Combine(Major, Minor, Build, DevelopmentBuild);
}

internal static partial class Q3DriveVersionHelper
{
    /// <summary>
    /// The pattern is anchored and needs exactly two digits per part, so "312.05" and "0312.5" both
    /// fail.
    /// </summary>
    [GeneratedRegex(@"^(?<Major>\d{2})(?<Minor>\d{2})\.(?<Build>\d{2})$")]
    internal static partial Regex Q3VersionRegex();
}
