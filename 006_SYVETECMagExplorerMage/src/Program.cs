/*
 * Entry point of the mage command-line tool. It loads the settings, sets up logging from them, and
 * builds the services from the core registrations, the plug-ins and the root drive factory. It
 * then hands them to the command-line parser, which picks a command from the arguments and runs
 * it. The command's result becomes the process exit code, and any exception that escapes is logged
 * and turns into exit code 1. Logging is shut down on every exit path.
 */
using MEQ3.Core.Logging;
using MEQ3.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Extensions.Logging;
using PluginManager;
using Spectre.Console.Cli;
using SYVETEC.MagExplorer.Mage.Commands;
using SYVETEC.MagExplorer.Mage.Commands.DebugSubcommands;
using SYVETEC.MagExplorer.Mage.Commands.FileSubcommands;
using SYVETEC.MagExplorer.Mage.Commands.ReadSubcommands;
using SYVETEC.MagExplorer.Mage.Commands.SettingsCommands;
using SYVETEC.MagExplorer.Mage.Commands.WriteSubcommands;
using CommandDescriptions = SYVETEC.MagExplorer.Mage.Resources.CommandDescriptions;
using CommandWords = SYVETEC.MagExplorer.Mage.Resources.Commands;
using SYVETEC.MagExplorer.Mage.Utilities;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Services;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services;

namespace SYVETEC.MagExplorer.Mage;

public static class Program
{
    public static async Task<int> Main(string[] args)
    {
        // Settings come first, since the logger configuration is read from them.
        await using Settings settings = await Settings.LoadAsync();
        // Runs before the logger is fetched, so logging follows the configuration taken from the
        // settings.
        ILogConfig.LoadLoggerConsoleConfig(settings);
        Logger logger = LogManager.GetCurrentClassLogger();
        try
        {
            return await RunAsync(settings, args);
        }
        catch (Exception e)
        {
            logger.Error(e);
            return 1;
        }
        finally
        {
            // Flushes and closes the log targets after any error has been logged; this runs before
            // the settings are disposed.
            LogManager.Shutdown();
        }
    }

    /// <summary>
    /// Builds the services and runs the command line on them.
    /// </summary>
    public static async Task<int> RunAsync(ISettings settings, string[] args)
    {
        var services = new ServiceCollection();
        // NLog becomes the only provider, with the configuration loaded from the settings, so
        // output through Microsoft.Extensions.Logging reaches the same targets.
        services.AddLogging(builder =>
        {
            builder.ClearProviders();
            builder.AddNLog(LogManager.Configuration);
        })
        .AddSingleton(settings)
        .AddSingleton(settings.ActiveUser);
        // Core services are registered first, then every plug-in's registrations.
        ServiceRegistration.RegisterServices(services);
        PluginLoader.LoadPlugins(services);
        // Registered after the plug-ins. With this container the last registration of a service
        // type is the one resolved when a single instance is asked for, so this factory is used
        // even if a plug-in registers another.
        services.AddSingleton<IRootDriveFactory, RootDriveFactory>();

        // The launcher becomes the parser's type registrar, so commands are built from these
        // services; it is disposed after the command finishes.
        await using var launcher = new HostedServiceLauncher(services);
        var app = new CommandApp(launcher);
        app.Configure(config =>
        {
            config.SetApplicationName("mage");
            // Read and write each offer a single parameter, a whole parameter file, and a graph or
            // firmware file.
            config.AddBranch(CommandWords.Read, read =>
            {
                read.SetDescription(CommandDescriptions.Read);
                read.AddCommand<ReadParameter>(CommandWords.Par).WithDescription(CommandDescriptions.Read_ReadParameter);
                read.AddCommand<ReadParameterFile>(CommandWords.WriteRead_All).WithDescription(CommandDescriptions.Read_all);
                read.AddCommand<ReadGraphFile>("graph").WithDescription(CommandDescriptions.GraphFile);
            });
            config.AddBranch(CommandWords.Write, write =>
            {
                write.SetDescription(CommandDescriptions.Write);
                write.AddCommand<WriteParameter>(CommandWords.Par).WithDescription(CommandDescriptions.WriteParameter);
                write.AddCommand<WriteParameterFile>(CommandWords.WriteRead_All).WithDescription(CommandDescriptions.Write_All);
                write.AddCommand<WriteFirmwareFile>("firmware").WithDescription(CommandDescriptions.WriteFirmwareFile);
            });
            config.AddCommand<SettingsCommand>(CommandWords.Settings).WithDescription(CommandDescriptions.Settings);
            config.AddBranch("file", file =>
            {
                // The file commands are added without descriptions.
                file.AddCommand<ExportFileCommand>("export");
                file.AddCommand<SignFirmwareCommand>("sign");
                file.AddCommand<ResignFirmwareCommand>("resign");
            });
            config.AddCommand<AttributionCommand>("licenses").WithDescription(CommandDescriptions.ThirdPartyLicensesRequestDescription);
            // The debug branch is hidden from the help text, but its commands can still be run.
            config.AddBranch(CommandWords.Debug, debug =>
            {
                debug.SetDescription(CommandDescriptions.Debug);
                debug.HideBranch();
                debug.AddCommand<DebugListSerialCommand>(CommandWords.Debug_list_comports).WithDescription(CommandDescriptions.Debug_List_Comports);
                debug.AddCommand<DebugListDriveFactoriesCommand>(CommandWords.Debug_list_factories).WithDescription(CommandDescriptions.Debug_list_Factories);
                debug.AddCommand<DebugLoadFirmwareCommand>("load-firmware");
                debug.AddCommand<FirmwareKeyGeneratorCommand>("keygen");
            });
        });
        // Parses the arguments, runs the chosen command and returns its exit code.
        return await app.RunAsync(args);
    }
}
