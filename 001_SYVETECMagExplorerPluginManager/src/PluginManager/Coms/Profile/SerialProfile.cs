/*
 * Defines serial line settings and a profile record that opens serial connections. The port name
 * is checked when a profile is built. GetConnection hands the base class's GetConnection overload
 * a factory that creates a SerialCom for this profile and connects it. FromUri builds a profile
 * from a URI: the host names the COM port and the query holds the line settings, while the
 * SerialInfo comes from a profile already registered for that port.
 */
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Resources;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;

using System.IO.Ports;

namespace PluginManager.Coms.Profile;

/// <summary>
/// Serial communications configuration.
/// </summary>
/// <param name="DataBits">DataBits</param>
/// <param name="Parity">Parity</param>
/// <param name="BuadRate">BuadRate</param>
/// <param name="StopBits">StopBits</param>
/// <param name="WriteTimeout">WriteTimeout</param>
/// <param name="ReadTimeout">ReadTimeout</param>
/// <param name="Throttle">Throttle</param>
public readonly record struct SerialProfileConfig(int DataBits, Parity Parity, int BuadRate, StopBits StopBits, TimeSpan WriteTimeout, TimeSpan ReadTimeout, TimeSpan Throttle);

/// <summary>
/// Typing for Serial Profiles
/// </summary>
/// <param name="SerialInfo">SerialInfo Info</param>
/// <param name="ProfileName">ProfileName</param>
/// <param name="UniqueIdentifier">UniqueIdentifier</param>
public record class SerialProfile(SerialInfo SerialInfo, string ProfileName, string UniqueIdentifier, SerialProfileConfig ProfileConfig = default, bool Force = false) : ComProfile(ProfileName, UniqueIdentifier, Force)
{
    /// <summary>
    /// Runs at construction, so a null, empty or whitespace PortName makes the constructor throw;
    /// otherwise the name is kept exactly, with no case change, which matters for the exact match
    /// in FromUri.
    /// </summary>
    public readonly string PortName = string.IsNullOrWhiteSpace(SerialInfo.PortName) ? throw new ArgumentException("Portname cannot be blank or null", nameof(SerialInfo)) : SerialInfo.PortName;

    /// <inheritdoc/>
    protected internal override ValueTask<ComWrapper> GetConnection(CancellationToken cancellation = default) => GetConnection(false, cancellation);

    /// <inheritdoc/>
    protected internal override async ValueTask<ComWrapper> GetConnection(bool LogComs, CancellationToken cancellation = default)
    {
        return await GetConnection(async () =>
        {
            var comObject = new SerialCom(this, LogComs);
            try
            {
                // A false result from Connect counts as a failure and is raised as an exception
                // rather than returned.
                if (!await comObject.Connect(cancellation)) throw new CommunicationFailureException();
            }
            catch (UnauthorizedAccessException)
            {
                // Only UnauthorizedAccessException is mapped, to ProfileInUseException; any other
                // exception from Connect passes through unchanged.
                throw new ProfileInUseException();
            }
            return comObject;
        }, cancellation);
    }

    internal static ValueTask<SerialProfile> FromUri(Uri path, IComProfileService profileService, bool ForceProfile)
    {
        // Upper-casing turns a host like "com3" into "COM3" before the regex check and the
        // PortName comparison below.
        string port = path.Host.ToUpperInvariant();
        if (!RegisterIdExtensions.COM_REGEX.IsMatch(port))
            throw new FormatException(Errors.InvalidComPort);

        var query = new UriQueryProfileData(UriUtils.QueryDict(path));
        // The checks run in a fixed order, so only the first null setting is reported.
        if (query.DataBits is not { } dataBits)
            throw new FormatException(Errors.InvalidDataBits);
        if (query.Parity is not { } parity)
            throw new FormatException(Errors.InvalidDataParity);
        if (query.BaudRate is not { } baudRate)
            throw new FormatException(Errors.InvalidBuadRate);
        if (query.StopBits is not { } stopBits)
            throw new FormatException(Errors.InvalidStopBits);
        if (query.WriteTimeout is not { } writeTimeout)
            throw new FormatException(Errors.InvalidWriteTimeout);
        if (query.ReadTimeout is not { } readTimeout)
            throw new FormatException(Errors.InvalidReadTimeout);

        // Throws ComNotFound when no registered SerialProfile has this exact PortName. The URI
        // text becomes the profile name, "UriProfile=" plus the URI becomes the identifier, and
        // Throttle is set to zero.
        return ValueTask.FromResult(new SerialProfile((profileService.ProfileList.Select(x => x.Profile).OfType<SerialProfile>().Where(x => x.PortName == port).FirstOrDefault() ?? throw new ComNotFound()).SerialInfo, path.ToString(), $"UriProfile={path}", new((int)dataBits, parity, (int)baudRate, stopBits, writeTimeout, readTimeout, TimeSpan.Zero), ForceProfile));
    }
}
