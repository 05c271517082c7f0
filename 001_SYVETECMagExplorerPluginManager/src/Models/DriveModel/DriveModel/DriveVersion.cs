using System;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Utilities;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;

/// <summary>
/// Pairs a device type and version string with the factory that builds drives for it.
/// </summary>
public record DriveVersion(
    string DriveType, 
    string Version, 
    IDriveFactory DriveFactory);

/**
 * <summary>
 * This interface describes a class that is configured to (among other tasks) handle one device version.
 * A discovery service will, on boot, try to discover which port the corresponding device is attached on
 * and when such port is found, the <see cref="LoadFromProfile"/> method will be called to create the
 * device from it.
 * </summary>
 **/
public interface IDriveFactory : IPluginComponent
{
    /// <summary>
    /// Returns the device profiles this factory accepts for the given port; an empty result means
    /// the factory does not handle it.
    /// </summary>
    IEnumerable<IDriveProfile> TryClaimProfile(ComProfile profile);
        
    /**
     * <summary>
     * This function will be called to load the drive from a drive file (*.mag).
     * </summary>
     * <param name="file">The file from which to interpret the file as drive.</param>
     * <returns>A task that will return an IFileModel after execution.</returns>
     **/
    ValueTask<IDisposableReferenceHandle<IFileModel>> LoadFromFile(FileInfo file);

    /**
     * <summary>
     * This function will be called to load the drive from a physical device.
     * </summary>
     * <param name="profile">A port info construct that describes which port to open.</param>
     * <param name="reporter">Feedback/progress reproting facility for UI notifications.</param>
     * <param name="cancellation">Cooperative cancellation token.</param>
     * <returns>A task that will return an IFileModel after execution.</returns>
     **/
    ValueTask<IDisposableReferenceHandle<Drive>> LoadFromProfile(ComProfile profile,
        TaskProgressReporterBuilder reporter, CancellationToken cancellation);
        
    /// <summary>
    /// Gives a lighter connection than LoadFromProfile for single register reads and writes,
    /// without loading the full model.
    /// </summary>
    ValueTask<SlimDrive> MakeConnectionForProfile(ComProfile profile, CancellationToken cancellation = default);

    /**
     * <summary>
     * Optional feature. May return null if not implemented
     * </summary>
     **/
    IDriveTemplateFactory GetDriveTemplateFactory();

    /// <summary>
    /// Default members below report a feature as absent: false or a null result. Implementers
    /// override only what they support.
    /// </summary>
    public bool CanUpgradeFirmware() => false;

    public ValueTask<SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel.IDeviceFirmwareUpgrader?> GetDeviceFirmwareUpgrader(
        ComProfile profile,
        SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel.FirmwarePackage FirmwarePackage)
    {
        return ValueTask.FromResult<SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel.IDeviceFirmwareUpgrader?>(null);
    }

    public ValueTask<IGraphFileProvider?> GetDeviceGraphFileProvider(ComProfile profile, CancellationToken token)
    {
        return ValueTask.FromResult<IGraphFileProvider?>(null);
    }

    /// <summary>
    /// Falls back to 0.0 when the assembly name carries no version.
    /// </summary>
    protected static Version GetVersion<T>() where T : class
    {
        return System.Reflection.AssemblyName.GetAssemblyName(typeof(T).Assembly.Location).Version
               ?? new Version();
    }

    public ValueTask<SYVETEC.MagExplorer.PluginManager.Models.SlimDriveModel.IDashboard?> GetDashboardAsync(ComProfile profile)
    {
        return ValueTask.FromResult<SYVETEC.MagExplorer.PluginManager.Models.SlimDriveModel.IDashboard?>(null);
    }
}
