/*
 * Registers a singleton library attribution service and this plugin's DriveFactory as the
 * singleton IDriveFactory in the host's service collection.
 */
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives;

public class PluginInitializer : PluginManager.PluginInitializer
{
    public override void Initialize(IServiceCollection services)
    {
        services.AddSingleton<ILibraryAttributionService, LibraryAttributionService>();
        services.AddSingleton<PluginManager.Models.DriveModel.DriveModel.IDriveFactory, DriveFactory>();
    }
}
