/*
 * Lists the serial COM ports reported by the debug helper, logging each port and writing one
 * separate key/value table per port to the console. Plain string properties become text cells,
 * while the four DEVPKEY_ properties are string lists that NestArray turns into stacked Rows, so
 * each entry shows on its own line inside one cell. When no ports are found, only the request log
 * line is produced, and the command returns 0 either way.
 */
using MEQ3.Core.Contracts.Services;
using Microsoft.Extensions.Logging;
using Spectre.Console;
using Spectre.Console.Cli;
using System.Diagnostics.CodeAnalysis;

namespace SYVETEC.MagExplorer.Mage.Commands.DebugSubcommands;

public class DebugListSerialCommand : Command
{
    public DebugListSerialCommand(IDebugHelper debugHelper, ILogger<DebugListSerialCommand> logger)
    {
        this.debugHelper = debugHelper;
        this.logger = logger;
    }

    private IDebugHelper debugHelper;
    private ILogger<DebugListSerialCommand> logger;

    public override int Execute(CommandContext context)
    {
        logger.LogInformation("Com port list requested.");
        foreach (var port in debugHelper.ComPorts())
        {
            logger.LogInformation("- {@port}", port);

            // A new table is built inside the loop, so each port gets its own table rather than a
            // row in one shared table.
            var table = new Table();
            table.AddColumn("Key");
            table.AddColumn("Value");
            table.AddRow("Name", port.Name);
            table.AddRow("PortName", port.PortName);
            table.AddRow("Manufacturer", port.Manufacturer);
            table.AddRow("Description", port.Description);
            table.AddRow("DeviceID", port.DeviceID);
            // This row uses the renderable overload, so the key is wrapped in Text, because the
            // value cell is a Rows renderable and not a string.
            table.AddRow(new Text("DEVPKEY_Device_BusDescription"), NestArray(port.DEVPKEY_Device_BusDescription));
            table.AddRow(new Text("DEVPKEY_Device_Manufacturer"), NestArray(port.DEVPKEY_Device_Manufacturer));
            table.AddRow(new Text("DEVPKEY_Device_DriverDesc"), NestArray(port.DEVPKEY_Device_DriverDesc));
            table.AddRow(new Text("DEVPKEY_Device_DriverInfPath"), NestArray(port.DEVPKEY_Device_DriverInfPath));
            AnsiConsole.Write(table);
        }
        return 0;

        // Maps each string in the list to a Text renderable stacked vertically; an empty list
        // gives a cell with no lines.
        static Rows NestArray(IReadOnlyList<string> iol)
        {
            return new Rows(iol.Select(x => new Text(x)));
        }
    }
}
