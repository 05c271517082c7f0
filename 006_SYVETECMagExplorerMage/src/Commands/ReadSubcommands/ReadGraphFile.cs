/*
 * Reads one graph file from a drive's graph file slot and saves it to a local file.
 * ExecuteSubAsync turns the `--com` profile into a drive path and then a drive profile.
 * ReadGraphSlots picks the slot: by `--slot-id` when interactivity is off, otherwise from a
 * selection prompt. ReadFileFromDrive runs the read in the background while a progress display
 * tracks it through a shared reporter. Settings.SubValidate runs before execution and refuses a
 * missing target, an unconfirmed overwrite, or a non-interactive run without a slot id. Any
 * failure is printed, logged as critical and gives exit code 1.
 */
namespace SYVETEC.MagExplorer.Mage.Commands.ReadSubcommands;

using System.ComponentModel;

using SYVETEC.MagExplorer.Mage.Resources;
using SYVETEC.MagExplorer.Mage.Utilities;
using SYVETEC.MagExplorer.Mage.Utilities.AnsiConsoleLives;
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Utilities;

using Microsoft.Extensions.Logging;

using Spectre.Console;
using Spectre.Console.Cli;

using IWarning = global::PluginManager.Utilities.TaskTracker.IWarning;
using NLogLevel = NLog.LogLevel;

/// <summary>
/// Class for reading graph files from a drive.
/// </summary>
internal class ReadGraphFile : RootAsyncCommand<ReadGraphFile.Settings>
{

    private readonly IProfileManager profileManager;
    private readonly IRootDriveFactory rootDriveFactory;

    private readonly ILogger Logger;

    public ReadGraphFile(IActiveUser user, IProfileManager profileManager, IRootDriveFactory driveFactory, ILogger<ReadGraphFile> logger) : base(user)
    {
        this.profileManager = profileManager;
        this.rootDriveFactory = driveFactory;
        this.Logger = logger;
    }

    /// <inheritdoc/>
    public override async Task<int> ExecuteSubAsync(CommandContext context, Settings settings)
    {
        // A null drive path stops the command before any logging change or drive access.
        var drivePath = settings.ComProfile.GetDrivePath();
        if(drivePath is null)
        {
            AnsiConsole.Console.WriteMessageWithStackTrace(ErrorOutput.InvalidProfile);
            this.Logger.LogCritical("Failed {error}. Passed in profile: {profile}", ErrorOutput.InvalidProfile, settings.ComProfile);

            return 1;
        }

        // The file log level changes only when `--loglevel` was passed; otherwise the current
        // setting stays.
        var setLevel = settings.LogLevel;
        if(setLevel is not null)
        {
            MEQ3.Core.Logging.ILogConfig.UpdateFileLogLevel(this.ActiveUser, setLevel);
        }
        try
        {
            // FromUri can yield null for a path it cannot resolve, and that case gets the same
            // invalid-profile exit as a missing path.
            var profile = await this.profileManager.FromUri(drivePath);
            if(profile is null)
            {
                AnsiConsole.Console.WriteMessageWithStackTrace(ErrorOutput.InvalidProfile);
                this.Logger.LogCritical("Failed {error}. Passed in profile: {profile}", ErrorOutput.InvalidProfile, settings.ComProfile);

                return 1;
            }

            var graphFileSlot = await ReadGraphSlots(profile, settings);

            // The whole read sits inside this try, so errors from slot lookup, the prompt or the
            // read itself all end in the catch below.
            await ReadFileFromDrive(settings.SaveFile, graphFileSlot);
        }
        catch(Exception ex)
        {
            AnsiConsole.Console.WriteExceptionOrMessage(ex);
            this.Logger.LogCritical(ex, "Read from drive failed");

            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns the chosen slot or throws; the caller's catch turns the exception into exit code 1.
    /// </summary>
    private async static Task<IGraphFileSlot> ReadGraphSlots(IDriveProfile profile, Settings settings)
    {
        // A drive type that cannot hand out a graph file provider yields null here, and that leads
        // to the IOException at the end.
        var gfp = await profile.DriveFactory.GetDeviceGraphFileProvider(profile.Profile, CancellationToken.None);

        if(gfp is not null)
        {
            if(settings.NoInteractivity)
            {
                var id = settings.SlotId;
                if(id.HasValue)
                {
                    // The slot id is cast to uint for the lookup, and a null result becomes an
                    // ArgumentException that names the id.
                    var gfi = await gfp.GetSlotById((uint)id);
                    return gfi ?? throw new ArgumentException($"Slot with id {id} not found");
                }
                else
                {
                    // SubValidate already rejects this case; this check guards callers that skip
                    // validation.
                    throw new ArgumentException(Resources.ErrorOutput.NoGraphFileSlotSpecified);
                }
            }
            else
            {
                var graphFiles = await gfp.GetSlots();

                var graphFile = GetUserSelection(graphFiles);

                return graphFile;
            }
        }
        else
        {
            throw new IOException(Resources.ErrorOutput.DeviceDoesNotSupportReadingGraphFiles);
        }
    }

    /// <summary>
    /// Lets the user pick one of the graph file slots of the drive.
    /// </summary>
    private static IGraphFileSlot GetUserSelection(IEnumerable<IGraphFileSlot> slots)
    {
        // The prompt shows ten entries per page and labels each with GraphFileWrapper.ToString,
        // then returns the wrapper that was picked.
        var selection = AnsiConsole.Prompt(new SelectionPrompt<GraphFileWrapper>().Title(Resources.Output.SelectFileToRead).PageSize(10).AddChoices(slots.Select(x => new GraphFileWrapper(x))));

        return selection.Slot;
    }

    /// <summary>
    /// Pairs a slot with a display label for the selection prompt; the slot itself is passed
    /// through unchanged.
    /// </summary>
    private sealed class GraphFileWrapper
    {
        private IGraphFileSlot ig;

        public GraphFileWrapper(IGraphFileSlot slot)
        {
            this.ig = slot;
        }

        public IGraphFileSlot Slot => this.ig;

        public override string ToString()
        {
            // For a slot with TitleLabel "Name", TitleValue "Run1" and a timestamp T, the prompt
            // shows "Name: Run1; @T".
            return $"{this.ig.TitleLabel}: {this.ig.TitleValue}; @{this.ig.TimeStamp}";
        }
    }
    private async static Task ReadFileFromDrive(FileInfo fi, IGraphFileSlot slot)
    {
        // The same builder goes to the read, which reports progress on it, and to the monitor,
        // which draws it.
        TaskProgressReporterBuilder ReadReporter = new TaskProgressReporterBuilder();
        List<IWarning> warningReport = [];

        // The read starts before the progress display so that the monitor has a running task to
        // follow.
        var readTask = Task.Run(async () => await slot.ReadGraphFileAsync(fi, ReadReporter, CancellationToken.None));

        // AutoClear(false) and HideCompleted(false) keep the finished bars on screen after the
        // read ends.
        await AnsiConsole.Progress().AutoClear(false).HideCompleted(false).Columns(new TaskDescriptionColumn(), new ProgressBarColumn(), new SecondsElapsedTimeColumn()).StartAsync(async ctx =>
        {
            try
            {
                await AnsiConsoleExtension.MonitorTask(ctx, ReadReporter, readTask, warningReport);
            }
            catch { }
        });

        // Warnings collected during monitoring are printed only after the progress display has
        // closed.
        foreach(var warning in warningReport)
        {
            AnsiConsole.Console.WriteLine(warning.Message, new Style(Color.Orange1));
        }

        // Awaiting the read task here rethrows any read failure to ExecuteSubAsync, so no success
        // message is printed after a failed read.
        await readTask;

        AnsiConsole.WriteLine(string.Format(Output.FileWritten, fi.FullName));
    }
    public sealed class Settings : ReadSettings
    {
        [LocalizedDescription("ReadWrite_opt_ComProfile")]
        [CommandOption("--com")]
        [DefaultUriValue("com://autodetect")]
        public override Uri ComProfile { get; init; }

        public Settings(FileInfo saveFile, Uri comProfile, NLogLevel logLevel, bool beepOnFinish, bool noInteractivity, int? SlotId) : base(comProfile, logLevel, beepOnFinish, noInteractivity)
        {
            this.SaveFile = saveFile;
            this.SlotId = SlotId;
        }

        [CommandOption("--loglevel", IsHidden = true)]
        [DefaultValue(null)]
        public override NLog.LogLevel LogLevel { get; init; }

        [CommandOption("--beep")]
        public override bool BeepOnFinish { get; init; }

        [CommandOption("--no-interactivity")]
        public override bool NoInteractivity { get; init; }

        [LocalizedDescription("GraphFile")]
        [CommandOption("--slot-id")]
        [DefaultValue(null)]
        public int? SlotId { get; init; }

        [LocalizedDescription("GraphFile")]
        [CommandArgument(0, "<SaveFile>")]
        public FileInfo SaveFile { get; init; }

        public override ValidationResult SubValidate()
        {
            if(this.SaveFile is null)
            {
                return ValidationResult.Error(SYVETEC.MagExplorer.Mage.Resources.ErrorOutput.FileDoesNotExist);
            }

            if(this.SaveFile.Exists)
            {
                // With interactivity off, an existing file is never overwritten. Otherwise the
                // user must confirm, and the default answer is no.
                if(this.NoInteractivity || !AnsiConsole.Confirm(Output.OverwriteFileQuestion, false))
                {
                    return ValidationResult.Error();
                }
            }

            // A non-interactive run has no prompt to fall back on, so it needs an explicit slot
            // id.
            if(this.SlotId is null && this.NoInteractivity)
            {
                return ValidationResult.Error(SYVETEC.MagExplorer.Mage.Resources.ErrorOutput.NoGraphFileSlotSpecified);
            }

            return ValidationResult.Success();
        }
    }
}
