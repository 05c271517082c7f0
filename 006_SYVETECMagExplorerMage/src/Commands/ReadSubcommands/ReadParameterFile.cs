/*
 * Reads parameters from a connected drive and saves them to a file. Execution turns the --com
 * profile URI into a drive URI and asks the profile manager for a drive profile. It then runs the
 * drive factory's load on a background task while a live progress display follows the shared
 * reporter. Warnings gathered during the read are printed in orange after the display ends, and
 * the loaded drive is saved to the target file. An invalid profile, or any exception during
 * lookup, reading or saving, prints a message, is logged as critical and returns 1; success
 * returns 0.
 */
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.Utilities.Contracts;
using Microsoft.Extensions.Logging;
using Spectre.Console;
using Spectre.Console.Cli;
using System.Diagnostics.CodeAnalysis;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.DriveModel;
using SYVETEC.MagExplorer.Utilities;
using System.ComponentModel;
using SYVETEC.MagExplorer.Mage.Utilities;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Mage.Resources;
using System.IO;
using SYVETEC.MagExplorer.PluginManager.Models;

namespace SYVETEC.MagExplorer.Mage.Commands.ReadSubcommands;

/// <summary>
/// Subcommand to read the parameter file
/// </summary>
public sealed class ReadParameterFile : RootAsyncCommand<ReadParameterFile.Settings>
{
    private readonly IProfileManager profileManager;
    private readonly ILogger Logger;

    public ReadParameterFile(IActiveUser user, IProfileManager profileManager, ILogger<ReadParameterFile> logger) : base(user)
    {
        this.profileManager = profileManager;
        Logger = logger;
    }

    /// <summary>
    /// Settings for reading subcommand.
    /// </summary>
    public sealed class Settings : ReadSettings
    {
        [LocalizedDescription(nameof(Resources.CommandDescriptions.ReadWrite_opt_ComProfile))]
        [CommandOption("--com")]
        [DefaultUriValue("com://autodetect")]
        public override Uri ComProfile { get; init; }

        [LocalizedDescription("WriteRead_arg_File")]
        [CommandArgument(0, "<SaveFile>")]
        public FileInfo SaveFile { get; init; }

        [CommandOption("--loglevel", IsHidden = true)]
        [DefaultValue(null)]
        public override NLog.LogLevel LogLevel { get; init; }

        [CommandOption("--beep", IsHidden = false)]
        public override bool BeepOnFinish { get; init; }

        [CommandOption("--no-interactivity")]
        public override bool NoInteractivity { get; init; }

        /// <summary>
        /// SaveFile is set here; the other values are handed to the ReadSettings base constructor.
        /// </summary>
        public Settings(Uri comProfile, FileInfo saveFile, NLog.LogLevel logLevel, bool beepOnFinish, bool noInteractivity) : base(comProfile, logLevel, beepOnFinish, noInteractivity)
        {
            SaveFile = saveFile;
        }

        /// <summary>
        /// A missing positional argument leaves SaveFile null and fails. An existing file needs
        /// confirmation, and --no-interactivity turns that case into a failure.
        /// </summary>
        public override ValidationResult SubValidate()
        {
            if (SaveFile == null)
            {
                return ValidationResult.Error(ErrorOutput.FileDoesNotExist);
            }

            if (SaveFile.Exists)
            {
                if (this.NoInteractivity || !AnsiConsole.Confirm(Resources.Output.OverwriteFileQuestion, defaultValue: false))
                {
                    return ValidationResult.Error(null);
                }
            }

            return ValidationResult.Success();
        }
    }

    public override async Task<int> ExecuteSubAsync(CommandContext context, Settings settings)
    {
        // Any result from GetDrivePath that is not a Uri, including null, is treated as an invalid
        // profile.
        if (settings.ComProfile.GetDrivePath() is not Uri driveUri)
        {
            AnsiConsole.Console.WriteMessageWithStackTrace(ErrorOutput.InvalidProfile);
            Logger.LogCritical("Failed {error}. Passed in profile: {profile}", ErrorOutput.InvalidProfile, settings.ComProfile);
            return 1;
        }

        try
        {
            // Takes the same failure path when the profile manager does not produce an
            // IDriveProfile for the drive URI.
            if (await profileManager.FromUri(driveUri) is not IDriveProfile profile)
            {
                AnsiConsole.Console.WriteMessageWithStackTrace(ErrorOutput.InvalidProfile);
                Logger.LogCritical("Failed {error}. Passed in profile: {profile}", ErrorOutput.InvalidProfile, settings.ComProfile);
                return 1;
            }

            await ReadFileFromDrive(settings.SaveFile, profile);
        }
        catch (Exception ex)
        {
            // Catches failures from the read and the save alike, because ReadFileFromDrive
            // rethrows a failed read when it awaits the read task.
            AnsiConsole.Console.WriteExceptionOrMessage(ex);
            Logger.LogCritical(ex, "Read from drive failed.");
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Starts the load, shows progress until it finishes, prints collected warnings, then saves the
    /// loaded drive to the file.
    /// </summary>
    private static async Task ReadFileFromDrive(FileInfo fi, IDriveProfile profile)
    {
        // Shared between the load, which reports progress into it, and MonitorTask, which reads it
        // to drive the progress bars.
        var ReadReporter = new TaskProgressReporterBuilder();
        var warningReport = new List<global::PluginManager.Utilities.TaskTracker.IWarning>();

        // Started before the progress display, so the read runs while StartAsync renders; with
        // CancellationToken.None it cannot be cancelled from here.
        var readTask = Task.Run(async () => await profile.DriveFactory.LoadFromProfile(profile.Profile, ReadReporter, CancellationToken.None));

        await AnsiConsole.Progress()
            .AutoClear(false)
            .HideCompleted(false)
            .Columns(
                [
                    new TaskDescriptionColumn(),
                                new ProgressBarColumn(),
                                new Utilities.AnsiConsoleLives.ParameterCountColumn(),
                                new Utilities.AnsiConsoleLives.SecondsElapsedTimeColumn()
                    ])
            .StartAsync(async ctx =>
            {
                // Exceptions from monitoring are swallowed so the display closes; a failed read
                // still surfaces when readTask is awaited below.
                try
                {
                    await ctx.MonitorTask(ReadReporter, readTask, warningReport);
                }
                catch { }
            });

        //Print out the warnings.
        foreach (var warning in warningReport)
        {
            // Printed only after the progress display has finished.
            AnsiConsole.WriteLine(warning.Message, new Style(Color.Orange1));
        }


        // Awaiting readTask again returns its result or rethrows its failure; the file is written
        // and announced only after a successful load.
        await (await readTask).WithItemAsync(async drive =>
        {
            await drive.SaveFileAsync(fi);
            AnsiConsole.WriteLine(string.Format(Output.FileWritten, fi.FullName));
        });
    }
}
