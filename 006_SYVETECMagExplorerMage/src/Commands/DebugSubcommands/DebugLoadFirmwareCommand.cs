using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Security;
using SYVETEC.MagExplorer.Mage.Utilities;
using Spectre.Console;
using Spectre.Console.Cli;
using Spectre.Console.Json;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Serialization;

namespace SYVETEC.MagExplorer.Mage.Commands.DebugSubcommands;
public sealed class DebugLoadFirmwareCommand : Command<DebugLoadFirmwareCommand.Settings>
{
    private readonly IActiveUser activeUser;

    public DebugLoadFirmwareCommand(IActiveUser activeUser)
    {
        this.activeUser = activeUser;
    }

    /// <summary>
    /// Runs the async work on the thread pool and blocks until it ends, because this command type
    /// is synchronous.
    /// </summary>
    public override int Execute(CommandContext context, Settings settings)
    {
        var task = Task.Run(() => ExecuteAsync(settings));
        try
        {
            task.Wait();
        }
        catch (Exception ex)
        {
            AnsiConsole.Console.WriteExceptionOrMessage(ex);
        }
        // If the task faulted, the error has already been printed above, but reading Result throws
        // it again.
        return task.Result;
    }

    private async Task<int> ExecuteAsync(Settings settings)
    {
        // --skip-verify is passed straight through to the package load, which decides whether
        // verification is done.
        var manifestText = System.Text.Json.JsonSerializer.Serialize(
            (await FirmwarePackage.Load(settings.File, activeUser, settings.SkipVerify)).Manifest);

        AnsiConsole.Write(new JsonText(manifestText));

        return 0;
    }

    public class Settings : CommandSettings
    {
        [CommandArgument(0, "<CFFFile>")]
        public required FileInfo File { get; init; }

        [CommandOption("--skip-verify")]
        public bool SkipVerify { get; init; }
    }
}
