/*
 * Registers the core services as singletons, so each is created once and shared. It also adds the
 * application control server as a hosted service that runs with the host, then lets the plugin
 * manager register its own services.
 */
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using MEQ3.Core.Contracts.Services;
using MEQ3.Core.Services;
using Microsoft.Extensions.DependencyInjection;

namespace MEQ3.Core.Services
{
	public static class ServiceRegistration
	{
		public static void RegisterServices(IServiceCollection services)
		{
			services.AddSingleton<IComProfileService, ComProfileService>();
			services.AddSingleton<IDebugHelper, DebugHelper>();
			services.AddSingleton<IProfileManager, ProfileManager>();
			services.AddSingleton<IEventPropagationService, EventPropagationService>();
			services.AddSingleton<ILibraryAttributionService, SYVETEC.MagExplorer.Core.LibraryAttributionService>();
			services.AddHostedService<ApplicationControlServer>();
			SYVETEC.MagExplorer.PluginManager.ServiceRegistration.RegisterServices(services);
		}
	}
}
