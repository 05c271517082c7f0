/*
 * Converts a drive file into another format, chosen by the output file's extension. The input is
 * loaded through the root drive factory. The first exporter on the loaded file whose file type
 * extension matches the output extension, ignoring case, writes the result. Settings validation
 * runs before execution: it rejects a missing input, and when the output exists it asks before
 * overwriting, failing outright under --no-interactive. A hidden --switch-user option changes the
 * active user before loading.
 */
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.Utilities.Contracts;
using Spectre.Console;
using Spectre.Console.Cli;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace SYVETEC.MagExplorer.Mage.Commands.FileSubcommands;
public class ExportFileCommand : RootAsyncCommand<ExportFileCommand.Settings>
{
    private readonly IRootDriveFactory rootDriveFactory;

    public ExportFileCommand(IActiveUser ActiveUser, IRootDriveFactory rootDriveFactory) : base(ActiveUser)
    {
        this.rootDriveFactory = rootDriveFactory;
    }

    public override async Task<int> ExecuteSubAsync(CommandContext context, Settings settings)
    {
        // UserName defaults to an empty string, so the user is switched only when the hidden
        // option is given.
        if (settings.UserName.Length > 0)
        {
            this.ActiveUser.SwitchUser(settings.UserName);
        }

        // The awaited result of WithItemAsync below is returned as the command's exit code.
        var task = await rootDriveFactory
            .LoadFromFile(settings.Input);

        return await task
            .WithItemAsync(async file =>
            {
                // FileInfo.Extension keeps the leading dot, for example ".CSV" for out.CSV, and
                // the match ignores case; with no match, an error is printed and 1 is returned.
                var exporter = file.Exporters.FirstOrDefault(x => x.ExportFileType.FileExtension.Equals(settings.Output.Extension, StringComparison.OrdinalIgnoreCase));

                if (exporter != null)
                {
                    await exporter.ExportFile(file, settings.Output);
                    return 0;
                }
                else
                {
                    AnsiConsole.MarkupLineInterpolated($"[red]Exporting {settings.Input} to a file type {settings.Output.Extension} is not supported[/]");
                    return 1;
                }
            });
    }

    public class Settings : FileCommandSettings
    {
        /// <summary>
        /// Input is position 0 and Output position 1, so the usage is &lt;InputFile&gt;
        /// &lt;OutputFile&gt;.
        /// </summary>
        [CommandArgument(position: 0, template: "<InputFile>")]
        public required FileInfo Input { get; init; }
        [CommandArgument(position: 1, template: "<OutputFile>")]
        public required FileInfo Output { get; init; }

        [CommandOption("--loglevel", IsHidden = true)]
        public override NLog.LogLevel LogLevel { get; init; }
        [CommandOption("--beep")]
        public override bool BeepOnFinish { get; init; }
        [CommandOption("--no-interactive")]
        public override bool NoInteractivity { get; init; }

        [CommandOption("--switch-user", IsHidden = true)]
        [DefaultValue("")]
        public required string UserName { get; init; }

        public Settings(NLog.LogLevel logLevel, bool beepOnFinish, bool noInteractivity) : base(logLevel, beepOnFinish, noInteractivity)
        {
        }
        public override ValidationResult SubValidate()
        {
            if (!Input.Exists)
            {
                return ValidationResult.Error("No such file " + Input.FullName);
            }
            if (Output.Exists)
            {
                // With --no-interactive the prompt is skipped and an existing output fails
                // validation; otherwise declining the prompt, whose default is no, also fails.
                if (this.NoInteractivity || !AnsiConsole.Confirm(SYVETEC.MagExplorer.Mage.Resources.Output.OverwriteFileQuestion, defaultValue: false))
                {
                    // The error carries no message text; declining is reported only as a
                    // validation failure.
                    return ValidationResult.Error(null);
                }
            }

            return base.SubValidate();
        }
    }
}
