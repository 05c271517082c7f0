/*
 * Top-level drive factory that is itself a factory and a plugin component. It holds the child
 * factories, finds one by Guid, and may return no firmware upgrader for a package.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
    using SYVETEC.MagExplorer.PluginManager.Models.licenses;

    public interface IRootDriveFactory : IDriveFactory, IPluginComponent
    {
        IReadOnlyList<IDriveFactory> DriveFactories { get; }

        IDriveFactory DriveFactoryForId(Guid guid);

        ValueTask<IDeviceFirmwareUpgrader?> GetDeviceFirmwareUpgraderForPackage(FirmwarePackage fp);
    }
}
