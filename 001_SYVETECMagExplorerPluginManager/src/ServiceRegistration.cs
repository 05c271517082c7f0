/*
 * Registers the plugin's services with the dependency-injection container: a hosted serial
 * watcher, two file exporters, two library attribution services and a root attribution service.
 * Several singletons under one interface are all kept, so resolving an enumerable of IFileExporter
 * or ILibraryAttributionService returns both implementations.
 */
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.ParIO;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile.PortWatchers;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.Exporters.CSVExport;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Services;
using SYVETEC.MagExplorer.Utilities;
using Microsoft.Extensions.DependencyInjection;

namespace SYVETEC.MagExplorer.PluginManager 
{
    public static class ServiceRegistration 
    {
        public static void RegisterServices(IServiceCollection services)
        {
            services.AddHostedService<SerialWatcher>();
            services.AddSingleton<IFileExporter, HTMLDump>();
            services.AddSingleton<IFileExporter, CSVDump>();
            services.AddSingleton<ILibraryAttributionService, LibraryAttributionService>();
            services.AddSingleton<ILibraryAttributionService, UtilitiesAttributeServiceWrapper>();
            services.AddSingleton<IRootLibraryAttributionService, RootLibraryAttributionService>();
        }
    }
}
