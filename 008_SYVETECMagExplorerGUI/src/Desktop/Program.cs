/*
 * Starts the MagExplorer desktop program: it loads the settings, configures NLog from them, builds
 * a dependency-injection container and hands it to a Spectre.Console command app that parses the
 * command-line arguments. The app's exit code becomes the process exit code, or 1 if a command
 * throws. Settings are loaded before everything else and disposed last, after NLog has been shut
 * down. BuildServices registers the settings, the active user, core services and plugins in one
 * ServiceCollection, which TypeRegistrar passes to the command app.
 */
using Avalonia;
using Avalonia.Logging;
using SYVETEC.MagExplorer.Utilities.Services;
using SYVETEC.MagExplorer.GUI.Services;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Services;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Models.SettingsModels;
using MagExplorer;
using MEQ3.Core.Logging;
using MEQ3.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Extensions.Logging;
using PluginManager;
using Spectre.Console.Cli;
using System;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.GUI.Desktop;

internal class Program
{
    [STAThread]
    public static int Main(string[] args)
    {
        // MainAsync runs on a thread-pool thread while Main blocks until it finishes and returns
        // its exit code.
        return Task.Run(() => MainAsync(args)).GetAwaiter().GetResult();
    }

    public static async Task<int> MainAsync(string[] args)
    {
        // This runs outside both try blocks, so if loading fails there is nothing to dispose and
        // no logging exists yet.
        var settings = await Settings.LoadAsync();
        try
        {
            // Must come before any logger is fetched, and before BuildServices, which passes
            // LogManager.Configuration to AddNLog.
            ILogConfig.LoadLoggerConsoleConfig(settings);

            NLog.Logger logger = LogManager.GetCurrentClassLogger();
            logger.Info("Application start: MagExplorer GUI");
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            var registrar = BuildServices(settings);
            var app = new CommandApp<AppCommand>(registrar);

            app.Configure(config =>
            {
                // PropagateExceptions makes failures reach the catch below instead of being
                // handled inside Spectre.Console.
                config.PropagateExceptions().SetApplicationName("MagExplorer");
            });
            try
            {
                return await app.RunAsync(args);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return 1;
            }
            finally
            {
                logger.Info("Application Shutdown");
                logger.Info("────────────────────");
                // Flushes and closes the NLog targets so the shutdown lines are written before the
                // process exits.
                LogManager.Shutdown();
            }
        }
        finally
        {
            if (settings is not null)
            {
                await settings.DisposeAsync();
            }
        }
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        LogManager.GetCurrentClassLogger().Error((Exception)e.ExceptionObject);
    }

    private static TypeRegistrar BuildServices(ISettings settings)
    {
        var services = new ServiceCollection();
        services.AddLogging(b =>
        {
            b.ClearProviders();
            _ = b.AddNLog(LogManager.Configuration);
        })
        .AddSingleton<ISettings>(settings)
        .AddSingleton(settings.ActiveUser)
        .AddSingleton<IFilesService, FilesService>();

        ServiceRegistration.RegisterServices(services);
        PluginLoader.LoadPlugins(services);
        // Added after the plugins, so these registrations are the ones resolved if a plugin
        // registered the same interface.
        _ = services.AddSingleton<ILibraryAttributionService, LibraryAttributionService>();
        _ = services.AddSingleton<SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel.IRootDriveFactory, RootDriveFactory>();
        // Lets services ask for IServiceProvider and receive the container that resolved them.
        _ = services.AddSingleton<IServiceProvider>(sp => sp);


        var registrar = new TypeRegistrar(services);
        return registrar;
    }

    // Avalonia configuration, don't remove; also used by visual designer.
    public static AppBuilder BuildAvaloniaApp()
    => AppBuilder.Configure<App>(() => new App())
        .UsePlatformDetect()
        .WithInterFont()
        .LogToTrace(LogEventLevel.Warning);
}
