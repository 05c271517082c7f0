/*
 * Reads one register value from a drive and prints it. ExecuteSubAsync builds a register URI from
 * the `--com` profile and `--id`, and resolves it to a drive profile. It then opens a connection
 * for that profile and passes the URI to ReadValue. Every failure path prints a message and
 * returns exit code 1; success returns 0.
 */
namespace SYVETEC.MagExplorer.Mage.Commands.ReadSubcommands;

using System.ComponentModel;

using SYVETEC.MagExplorer.Mage.Commands;
using SYVETEC.MagExplorer.Mage.Resources;
using SYVETEC.MagExplorer.Mage.Utilities;
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Contracts;

using Spectre.Console;
using Spectre.Console.Cli;

using NLogLevel = NLog.LogLevel;

public class ReadParameter : RootAsyncCommand<ReadParameter.Settings>
{
    private readonly IProfileManager profileManager;
    private readonly IRootDriveFactory rootDriveFactory;

    public ReadParameter(IActiveUser user, IProfileManager profileManager, IRootDriveFactory driveFactory) : base(user)
    {
        this.profileManager = profileManager;
        this.rootDriveFactory = driveFactory;
    }

    /// <inheritdoc/>
    public override async Task<int> ExecuteSubAsync(CommandContext context, Settings settings)
    {
        // GetId combines the profile URI with `--id`, which defaults to -1. A null result ends the
        // command with 1 and prints nothing here.
        var uriPath = await settings.ComProfile.GetId(settings.IdOverride);
        if(uriPath == null) return 1;

        // Declared outside the first try so that the connection step in the second try can use it.
        global::PluginManager.Coms.Profile.ComProfile? profile;

        // Only a FormatException from profile resolution is caught here; any other exception from
        // this step leaves the method.
        try
        {
            var profileDrive = await this.profileManager.FromUri(uriPath);
            if(profileDrive is null)
            {
                AnsiConsole.Console.WriteMessageWithStackTrace(ErrorOutput.InvalidProfile);
                return 1;
            }
            profile = profileDrive.Profile;

        }
        catch(FormatException ex)
        {
            AnsiConsole.Console.WriteExceptionOrMessage(ex);
            return 1;
        }


        IRootDriveFactory driveFactory = this.rootDriveFactory;

        try
        {
            // The connection is made with the injected root factory and not with a factory taken
            // from the profile.
            var drive = await driveFactory.MakeConnectionForProfile(profile);

            if (!await ReadValue(drive, uriPath))
                return 1;
        }
        catch(CommunicationFailureException ex)
        {
            AnsiConsole.Console.WriteExceptionOrMessage(ex);

            return 1;
        }
        catch(Exception ex)
        {
            AnsiConsole.Console.WriteExceptionOrMessage(ex);

            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Reports success as a bool so the caller can map a failed read to exit code 1.
    /// </summary>
    private static async Task<bool> ReadValue(SlimDrive drive, Uri Path)
    {
        // Only a DataRow result counts as a value; any other result, null included, prints the
        // generic error and the command returns 1.
        if(await drive.ReadRegisterFromDrive(Path!) is DataRow val)
        {
            AnsiConsole.MarkupLine("[green]Value:[/] " + val.StringValue);
            return true;
        }
        else
        {
            AnsiConsole.MarkupLine("[red]" + ErrorOutput.GenericError + "[/]");
            return false;
        }
    }
    public class Settings : ReadSettings
    {
        [LocalizedDescription("ReadWrite_opt_ComProfile")]
        [CommandOption("--com")]
        [DefaultUriValue("com://autodetect")]
        public override Uri ComProfile { get; init; }

        public Settings(Uri comProfile, NLogLevel logLevel, bool beepOnFinish, bool noInteractivity) : base(comProfile, logLevel, beepOnFinish, noInteractivity)
        {
        }

        /// <summary>
        /// With no `--id` given, -1 is passed to GetId as is.
        /// </summary>
        [CommandOption("--id")]
        [LocalizedDescription("Read_Parameter_opt_id")]
        [DefaultValue(-1)]
        public int IdOverride { get; init; }

        [CommandOption("--loglevel", IsHidden = true)]
        [DefaultValue(null)]
        public override NLog.LogLevel LogLevel { get; init; }

        [CommandOption("--beep")]
        public override bool BeepOnFinish { get; init; }

        [CommandOption("--no-interactivity")]
        public override bool NoInteractivity { get; init; }
    }

}
