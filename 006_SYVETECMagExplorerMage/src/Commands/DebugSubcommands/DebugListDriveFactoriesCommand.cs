/*
 * Prints every drive factory the debug helper reports as a Spectre.Console table, one row per
 * factory with its plugin component name and ID, and also logs each component. Execute returns 0
 * in every case, since no failure path is checked here.
 */
using MEQ3.Core.Contracts.Services;
using Microsoft.Extensions.Logging;
using Spectre.Console;
using Spectre.Console.Cli;
using System.Diagnostics.CodeAnalysis;

namespace SYVETEC.MagExplorer.Mage.Commands.DebugSubcommands;

public class DebugListDriveFactoriesCommand : Command
{
    public DebugListDriveFactoriesCommand(IDebugHelper debugHelper, ILogger<DebugListDriveFactoriesCommand> logger)
    {
        this.debugHelper = debugHelper;
        this.logger = logger;
    }

    private IDebugHelper debugHelper;
    private ILogger<DebugListDriveFactoriesCommand> logger;

    public override int Execute(CommandContext context)
    {
        var table = new Table() { Title = new TableTitle("Drive Factories") };

        table.AddColumn("Drive Factory Name");
        table.AddColumn("Drive Factory ID");

        foreach (var factory in debugHelper.DriveFactoryIDs())
        {
            logger.LogInformation("- {@factory}", factory.PluginComponent);
            // AddRow takes strings here, so the component ID is converted with ToString.
            table.AddRow(factory.PluginComponent.ComponentName, factory.PluginComponent.ComponentID.ToString());
        }

        AnsiConsole.Write(table);

        return 0;
    }
}
