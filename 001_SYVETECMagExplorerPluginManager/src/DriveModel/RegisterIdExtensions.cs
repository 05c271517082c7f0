using System;
using SYVETEC.MagExplorer.Resources.Resources;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.PluginManager.DriveModel;

public static partial class RegisterIdExtensions
{
    /// <summary>
    /// Passing this id to GetId returns a non-null drive path unchanged.
    /// </summary>
    public const int USE_FALLBACK_ID = -1;
    private const string AUTO_DRIVE_SERIAL_COM = "com://autodetect/";

    public static async ValueTask<Uri> GetId(this Uri drivePath, int parameterId)
    {
        // With no drive path the id goes onto the autodetect address, and the fallback id is
        // rejected because it is negative.
        if (drivePath is null)
        {
            if (parameterId is < ushort.MaxValue and >= 0)
            {
                return new Uri("com://autodetect/id/" + parameterId.ToString());
            }
            await Console.Error.WriteLineAsync(SharedErrors.InvalidRegisterID);
            return null;
        }
        if (parameterId is USE_FALLBACK_ID)
        {
            return drivePath;
        }
        if (parameterId is < ushort.MaxValue and >= 0)
        {
            return new Uri(drivePath.GetLeftPart(UriPartial.Authority) + $"/id/{parameterId}" + drivePath.Query);
        }
        await Console.Error.WriteLineAsync(SharedErrors.InvalidRegisterID);
        return null;
    }

    public static Uri GetDrivePath(this Uri drivePath)
    {
        if (drivePath is null)
        {
            return new Uri(AUTO_DRIVE_SERIAL_COM);
        }
        // Autodetect is accepted in any case; any other com host must match COM_REGEX.
        if (string.Equals(drivePath.Host, "autodetect", StringComparison.InvariantCultureIgnoreCase) 
            && string.Equals(drivePath.Scheme, "com", StringComparison.InvariantCultureIgnoreCase))
        {
            return drivePath;
        }
        return drivePath.Scheme.ToLowerInvariant() == "com" && ValidateSerialHost(drivePath)
            ? drivePath
            : null;
    }

    internal static readonly Regex COM_REGEX = ComSyntaxMatcher();
    public static string ValidateUriProfile(this Uri profile)
    {
        // A null profile yields null, the same result as a valid one, while an unknown scheme
        // yields InvalidComProfile.
        if (profile is not null)
        {
            return SupportedComSchemes.TryGetValue(profile.Scheme, out Func<Uri, string> handler)
                ? handler(profile)
                : SharedErrors.InvalidComProfile;
        }
        return null;
    }

    private static readonly IDictionary<string, Func<Uri, string>> SupportedComSchemes = new Dictionary<string, Func<Uri, string>>
    {
        { "com", ValidateCom },
    };

    private static string ValidateCom(Uri comProfile)
    {
        if (comProfile.Host == "autodetect")
        {
            return null;
        }
        if (ValidateSerialHost(comProfile))
        {
            return null;
        }

        return SharedErrors.InvalidProfile;
    }

    private static bool ValidateSerialHost(Uri uri)
    {
        return COM_REGEX.IsMatch(uri.Host);
    }

    /// <summary>
    /// Matches COM1 to COM99 in any case; COM0 and leading zeros fail.
    /// </summary>
    [GeneratedRegex("^COM([1-9]|[1-9][0-9])$", RegexOptions.IgnoreCase, "en-US")]
    private static partial Regex ComSyntaxMatcher();
}
