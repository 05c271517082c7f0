/*
 * Writes a firmware package to a device. It resolves a drive profile from the --com URI unless
 * that URI's host is dfu, loads the package and picks an upgrader. Then it checks support,
 * compatibility and upgrade preconditions, each failure printing in red and returning 1, 2 or 3.
 * The upgrade runs on a background task under a live progress display, then collected warnings are
 * printed and 0 is returned.
 */
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.Mage.Resources;
using SYVETEC.MagExplorer.Mage.Utilities;
using global::PluginManager.Utilities.TaskTracker;
using NLog;
using Spectre.Console;
using Spectre.Console.Cli;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.Mage.Commands.WriteSubcommands;


public class WriteFirmwareFile : RootAsyncCommand<WriteFirmwareFile.WriteFirmwareFileSettings>
{
    public class WriteFirmwareFileSettings : WriteSettings
    {
        public WriteFirmwareFileSettings(Uri comProfile, LogLevel logLevel, bool beepOnFinish, FileInfo firmwareFile, 
            bool noInteractivity, Guid? driveFactory, bool skipVerify)
            : base(comProfile, logLevel, beepOnFinish, noInteractivity)
        {
            FirmwareFile = firmwareFile;
            ComProfile = comProfile;
            DriveFactory = driveFactory;
            SkipVerify = skipVerify;
        }
        [LocalizedDescription("WriteFirmwareFile")]
        [CommandArgument(0, "<FirmwareFile>")]
        public FileInfo FirmwareFile { get; init; }

        [LocalizedDescription("ReadWrite_opt_ComProfile")]
        [TypeConverter(typeof(UriTypeConverter))]
        [CommandOption("--com")]
        [DefaultUriValue("com://autodetect")]
        public override Uri ComProfile { get; init; }

        [CommandOption("--drive-factory-id", IsHidden = true)]
        public Guid? DriveFactory { get; init; }

        [CommandOption("--loglevel", IsHidden = true)]
        public override LogLevel LogLevel { get; init; }

        [CommandOption("--beep")]
        public override bool BeepOnFinish { get; init; }

        [CommandOption("--no-interactive")]
        public override bool NoInteractivity { get; init; }

        [CommandOption("--skip-verify", IsHidden = true)]
        public bool SkipVerify { get; init; }
    }

    private readonly IProfileManager profileManager;
    private readonly IRootDriveFactory rootFactory;

    public WriteFirmwareFile(IActiveUser activeUser, IProfileManager profileManager, IRootDriveFactory rootFactory)
        : base(activeUser)
    {
        this.profileManager = profileManager;
        this.rootFactory = rootFactory;
    }

    public override async Task<int> ExecuteSubAsync(CommandContext context, WriteFirmwareFileSettings settings)
    {
        // Stays null for a dfu host. A null profile selects the root factory, and, with the
        // skip-setup permission, the already-in-DFU check and upgrade methods below.
        IDriveProfile? profile = null;
        if (settings.ComProfile.Host != "dfu")
            profile = await profileManager.FromUri(settings.ComProfile, settings.DriveFactory);

        // Package needs to be disposed at the end.
        using var package =  await FirmwarePackage.Load(settings.FirmwareFile, ActiveUser, settings.SkipVerify);

        #region Command validation
        IDeviceFirmwareUpgrader? upgrader;
        // A profile asks its own drive factory for an upgrader for that profile and package.
        // Without a profile, the root factory chooses from the package alone.
        if (profile != null)
            upgrader = await profile.DriveFactory.GetDeviceFirmwareUpgrader(profile.Profile, package);
        else
            upgrader = await rootFactory.GetDeviceFirmwareUpgraderForPackage(package);

        if (upgrader == null)
        {
            AnsiConsole.MarkupLineInterpolated($"[red]{ErrorOutput.FirmwareWriteNotSupported}[/]");
            return 1;
        }

        if (!await upgrader.CompatibleFirmwarePackage())
        {
            AnsiConsole.MarkupLineInterpolated($"[red]{ErrorOutput.FirmwareFileIncompatible}[/]");
            return 2;
        }


        string? upgradeWarning = null;
        // This is the inverse of the upgrade condition further down, so the precondition check
        // matches the upgrade method that will run.
        if (profile != null || !ActiveUser.HasPermission(Permission.WriteFirmwareSkipSetup))
            upgradeWarning = await upgrader.CanUpgradeAsync();
        else
            upgradeWarning = await upgrader.CanUpgradeAlreadyDFUAsync();

        // A non-null result is the reason the upgrade cannot proceed. MarkupLineInterpolated
        // escapes it, so any brackets in it print literally.
        if (upgradeWarning != null)
        {
            AnsiConsole.MarkupLineInterpolated($"[red]{upgradeWarning}[/]");
            return 3;
        }
        #endregion

        var writeReporter = new TaskProgressReporterBuilder();
        // Task.Run starts the upgrade before the progress display opens, so the reporter is
        // created first and shared by both.
        var upgradeTask = profile == null && ActiveUser.HasPermission(Permission.WriteFirmwareSkipSetup)
                                          ? Task.Run(async () => await upgrader.UpgradeAlreadyDFUAsync(writeReporter))
                                          : Task.Run(async () => await upgrader.UpgradeAsync(writeReporter));

        var warningReport = new List<IWarning>();
        await AnsiConsole.Progress()
            .HideCompleted(true)
            .Columns(
            [
                new TaskDescriptionColumn(),    // Task description
                new ProgressBarColumn(),        // Progress bar
                new Utilities.AnsiConsoleLives.SecondsElapsedTimeColumn()       // Elapsed time
            ])
            .StartAsync(async ctx => 
            {
                // MonitorTask is given the reporter, the running upgrade task and the list to fill
                // with warnings.
                await ctx.MonitorTask(writeReporter, upgradeTask, warningReport);
            });

        // Warnings print as plain orange text, only after the progress display has closed.
        foreach (var warning in warningReport)
            AnsiConsole.Console.WriteLine(warning.Message, new Style(Color.Orange1));

        // Awaiting here rethrows any exception from the upgrade. Because of the using declaration,
        // the package is disposed only after this await.
        await upgradeTask;
        return 0;
    }
}
