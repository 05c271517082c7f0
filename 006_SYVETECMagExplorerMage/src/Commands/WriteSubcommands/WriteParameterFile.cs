/*
 * Implements a console command that writes a saved parameter file to a drive. It resolves a drive
 * path from the --com URI and loads the profile. It then loads the file through the drive factory
 * and runs the file's registers against the profile in a background task, which yields a
 * compatibility report while a Spectre progress display monitors it and collects warnings. Invalid
 * file rows are printed beside the drive's values and, unless --no-interactive is set, offered for
 * interactive repair. If the report allows writing, the changes are verified and written in a
 * second monitored background task, with the same warning display.
 */
using SYVETEC.MagExplorer.Mage.Resources;
using SYVETEC.MagExplorer.Mage.Utilities;
using SYVETEC.MagExplorer.Mage.Utilities.AnsiConsoleLives;
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Contracts;
using NLog;
using PluginManager.Coms.Profile;
using PluginManager.Utilities.TaskTracker;
using Spectre.Console;
using Spectre.Console.Cli;
using System.ComponentModel;
using System.Collections.Immutable;
using System.IO;
using RegisterTable = SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;

namespace SYVETEC.MagExplorer.Mage.Commands.WriteSubcommands;

public class WriteParameterFile : RootAsyncCommand<WriteParameterFile.WriteFileSettings>
{
    private readonly IProfileManager profileManager;
    private readonly IRootDriveFactory rootDriveFactory;

    public WriteParameterFile(IActiveUser user, IProfileManager profileManager, IRootDriveFactory driveFactory) : base(user)
    {
        this.profileManager = profileManager;
        this.rootDriveFactory = driveFactory;
    }

    public override async Task<int> ExecuteSubAsync(CommandContext context, WriteFileSettings settings)
    {
        return await this.WriteToDrive(settings);
    }

    /// <summary>
    /// Exit codes: a null report or one with CanFix false gives InvalidParameter. Success is
    /// returned whenever CanWrite is true, even if verification then declines the write. Every
    /// other handled outcome gives InvalidComPort.
    /// </summary>
    private async Task<int> WriteToDrive(WriteFileSettings settings)
    {
        // A null path means the URI names no usable drive profile, so nothing else is attempted.
        var targetProfilePath = settings.ComProfile.GetDrivePath();
        if (targetProfilePath is null)
        {
            AnsiConsole.Console.WriteMessageWithStackTrace(ErrorOutput.InvalidProfile);
            return (int)ZalroRelExitCode.InvalidComPort;
        }

        IDriveProfile? profile;
        try
        {
            profile = await this.profileManager.FromUri(targetProfilePath);

            if (profile is null)
            {
                AnsiConsole.Console.WriteMessageWithStackTrace(ErrorOutput.InvalidProfile);
                return (int)ZalroRelExitCode.InvalidComPort;
            }

            // The pattern test rejects both a null report, meaning the file could not be loaded as
            // a parameter file, and a report with CanFix false.
            var compatibilityAnalysis = await this.CheckFileDriveCompatibility(settings.SaveFile, profile.Profile);
            if ((compatibilityAnalysis is not { CanFix: true }))
            {
                return (int)ZalroRelExitCode.InvalidParameter;
            }

            // Runs before CanWrite is checked, so any interactive row repairs are made first.
            this.AnalyzeCompatibilityReport(compatibilityAnalysis, settings);

            if (compatibilityAnalysis.CanWrite)
            {
                await this.WriteToDrive(compatibilityAnalysis, settings);
                return (int)ZalroRelExitCode.Success;
            }
            else
            {
                // Reached only when CanWrite is false. The message is shown and InvalidComPort is
                // returned.
                AnsiConsole.MarkupLine(ErrorOutput.IncompatibleValueWriteSkipped);
            }

            return (int)ZalroRelExitCode.InvalidComPort;
        }
        catch (System.FormatException e)
        {
            AnsiConsole.Console.WriteExceptionOrMessage(e);
            return (int)ZalroRelExitCode.InvalidComPort;
        }
    }

    private async Task<IWriteCompatibilityReport?> CheckFileDriveCompatibility(FileInfo fi, ComProfile profile)
    {
        var driveFactory = this.rootDriveFactory;
        Drive? drive;
        try
        {
            // The loaded item must be a Drive. Any other item type, or an UnrecognizedFileFormat
            // exception, prints a message and yields a null report.
            var maybeLoadedFile = (await driveFactory.LoadFromFile(fi)).GetItem();
            if (maybeLoadedFile is not Drive loadedDrive)
            {
                AnsiConsole.Console.MarkupLine("[red]File is not a parameter file[/]");
                return null;
            }

            drive = loadedDrive;
        }
        catch (UnrecognizedFileFormat e)
        {
            AnsiConsole.Console.WriteExceptionOrMessage(e);
            return null;
        }

        if (drive is null)
        {
            AnsiConsole.WriteLine();
            return null;
        }

        // The same reporter is passed to the background task, which reports progress into it, and
        // to MonitorTask, which reads it for the display.
        var writeReporter = new TaskProgressReporterBuilder();

        // Task.Run starts the check at once, so it runs while the progress display is being set
        // up.
        var compatibilityCheckTask = Task.Run(async () => await drive.WriteRegistersToDrive(profile, writeReporter));

        var warningReport = new List<IWarning>();
        await AnsiConsole.Progress()
            .Columns(new TaskDescriptionColumn(),
                new ProgressBarColumn(),
                new ParameterCountColumn(),
                new SecondsElapsedTimeColumn())
            .StartAsync(async ctx =>
            {
                // Exceptions raised while monitoring are swallowed so the warnings can still be
                // displayed. A faulted check task rethrows when it is awaited on return.
                try
                {
                    await ctx.MonitorTask(writeReporter,
                        compatibilityCheckTask,
                        warningReport);
                }
                catch
                {
                }
            });

        // ParameterWriteFailed warnings go into a table with attempted value and parameter ID. All
        // other warnings are printed below as plain orange lines.
        var writeWarnings = warningReport.OfType<ParameterWriteFailed>().ToImmutableArray();

        if (!writeWarnings.IsEmpty)
        {
            var table = new Table();
            table.BorderColor(Color.Orange1);
            table.AddColumns("Issue", "Attempted Value", "Parameter ID");
            foreach (var i in writeWarnings)
            {
                table.AddRow(i.Message, i.ParameterAttemptedValue, i.ParameterId);
            }

            AnsiConsole.Write(table);
        }

        foreach (var i in warningReport.Where(x => x is not ParameterWriteFailed))
        {
            AnsiConsole.WriteLine(i.Message, new Style(Color.Orange1));
        }

        // Awaiting here returns the report, or rethrows the check task's exception after the
        // warnings are shown.
        return await compatibilityCheckTask;
    }

    private void AnalyzeCompatibilityReport(IWriteCompatibilityReport report, WriteFileSettings settings)
    {
        if (report.FileParameters.InvalidCount == 0)
        {
            return;
        }

        // The arguments are the total row count and the valid row count. For example, 10 rows with
        // 3 invalid gives 10 and 7.
        AnsiConsole.MarkupLine(string.Format(Output.FileWriteInvalidCount, report.FileParameters.Count, report.FileParameters.Count - report.FileParameters.InvalidCount));

        var header = report.FileParameters.HeaderRow;
        // Only rows whose Validate() fails are analysed, each with the shared header row.
        foreach (var badRow in report.FileParameters.View().Where(x => !x.Validate()))
        {
            this.AnalyzeBadRow(report, badRow, header, settings);
        }
    }

    private void AnalyzeBadRow(IWriteCompatibilityReport report, RegisterTable.DataRow badRow, RegisterTable.HeaderRow header, WriteFileSettings settings)
    {
        // A row with no matching drive parameter, or a report without drive parameters, is
        // skipped: it is neither printed nor offered for repair.
        var driveRow = report.DriveParameters?.TryGetByIdentifier(badRow.RowIdentifier);
        if (driveRow is null)
        {
            return;
        }

        Utilities.DataDisplayHelpers.DataRowDisplay.PrintDataRow(this.ActiveUser, header, badRow, driveRow);

        // With --no-interactive, bad rows are only printed and remain as they are.
        if (settings.NoInteractivity)
        {
            return;
        }

        InteractiveWriteFixer.Result result;
        // Prompts again for as long as the user's answer is not taken. Any other result ends the
        // loop for this row.
        do
        {
            result = InteractiveWriteFixer.TryFixRow(badRow, header);
        }
        while (result == InteractiveWriteFixer.Result.UserFail);
    }

    private async Task WriteToDrive(IWriteCompatibilityReport report, WriteFileSettings settings)
    {
        // When VerifyChanges returns false, nothing is written and no progress display is shown.
        if (await report.VerifyChanges())
        {
            var writeReporter = new TaskProgressReporterBuilder();
            // The write runs in the background while the progress display monitors it through
            // writeReporter. Warnings are split and shown exactly as in the compatibility check.
            var writeTask = Task.Run(async () =>
                {
                    await report.Write(writeReporter);
                }
            );

            var warningReport = new List<IWarning>();

            await AnsiConsole.Progress()
                .Columns(new TaskDescriptionColumn(),
                    new ProgressBarColumn(),
                    new ParameterCountColumn(),
                    new SecondsElapsedTimeColumn())
                .StartAsync(async ctx =>
                {
                    try
                    {
                        await ctx.MonitorTask(writeReporter, writeTask, warningReport);
                    }
                    catch
                    {
                    }
                });

            var writeWarnings = warningReport.OfType<ParameterWriteFailed>().ToImmutableArray();

            if (!writeWarnings.IsEmpty)
            {
                var table = new Table();
                table.BorderColor(Color.Orange1);
                table.AddColumns("Issue", "Attempted Value", "Parameter ID");
                foreach (var i in writeWarnings)
                {
                    table.AddRow(i.Message, i.ParameterAttemptedValue, i.ParameterId);
                }

                AnsiConsole.Write(table);
            }

            foreach (var i in warningReport.Where(x => x is not ParameterWriteFailed))
            {
                AnsiConsole.WriteLine(i.Message, new Style(Color.Orange1));
            }

            // Awaited after the warnings are shown, so a failed write still rethrows to the
            // caller.
            await writeTask;
        }
    }

    public class WriteFileSettings : WriteSettings
    {
        [LocalizedDescription(nameof(CommandDescriptions.WriteRead_arg_File))]
        [CommandArgument(0, "<SaveFile>")]
        public FileInfo SaveFile { get; init; }

        public WriteFileSettings(Uri comProfile, FileInfo saveFile, LogLevel logLevel, bool beepOnFinish, bool noInteractivity) : base(comProfile, logLevel, beepOnFinish, noInteractivity)
        {
            SaveFile = saveFile;
            ComProfile = comProfile;
        }

        [CommandOption("--loglevel", IsHidden = true)]
        [DefaultValue(null)]
        public override LogLevel LogLevel { get; init; }
        [CommandOption("--beep")]
        public override bool BeepOnFinish { get; init; }
        [LocalizedDescription(nameof(CommandDescriptions.ReadWrite_opt_ComProfile))]
        [CommandOption("--com")]
        [DefaultUriValue("com://autodetect")]
        public override Uri ComProfile { get; init; }

        [CommandOption("--no-interactive")]
        public override bool NoInteractivity { get; init; }

        public override ValidationResult SubValidate()
        {
            // A missing file is rejected before the base validation runs.
            if (!SaveFile.Exists)
            {
                return ValidationResult.Error(ErrorOutput.FileDoesNotExist);
            }
            return base.SubValidate();
        }
    }
}
