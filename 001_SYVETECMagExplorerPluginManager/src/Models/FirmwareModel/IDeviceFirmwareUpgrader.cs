/*
 * Contract for device firmware upgraders: the CanUpgrade checks return a nullable string, upgrades
 * report progress through the builder, and CompatibleFirmwarePackage returns false unless
 * overridden.
 */
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;

namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;

public interface IDeviceFirmwareUpgrader : IAsyncDisposable, IDisposable
{
    public ValueTask<string?> CanUpgradeAsync();
    public ValueTask<string?> CanUpgradeAlreadyDFUAsync();
    public ValueTask UpgradeAsync(TaskProgressReporterBuilder reporter);
    public ValueTask UpgradeAlreadyDFUAsync(TaskProgressReporterBuilder reporter);

    public ValueTask<bool> CompatibleFirmwarePackage() => ValueTask.FromResult(false);
}
