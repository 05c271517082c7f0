/*
 * Implements a console command that writes one value to one drive register. SubValidate checks the
 * value text: a raw value must parse as an unsigned 16-bit integer, and any other value as a
 * double. At run time the command resolves a profile URI from the --com option and the --id
 * override, loads the communication profile from that URI, opens a drive connection for it and
 * writes the value, printing any text the write returns. Every failure handled here is printed and
 * returns the InvalidComPort exit code; a completed write returns Success.
 */
using SYVETEC.MagExplorer.Mage.Resources;
using SYVETEC.MagExplorer.Mage.Utilities;
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.Utilities.Contracts;
using NLog;
using PluginManager.Coms.Profile;
using Spectre.Console;
using Spectre.Console.Cli;
using System.ComponentModel;

namespace SYVETEC.MagExplorer.Mage.Commands.WriteSubcommands;

public class WriteParameter : RootAsyncCommand<WriteParameter.Settings>
{
    private readonly IProfileManager profileManager;
    private readonly IRootDriveFactory rootDriveFactory;

    public WriteParameter(IActiveUser user, IProfileManager profileManager, IRootDriveFactory rootDriveFactory) : base(user)
    {
        this.profileManager = profileManager;
        this.rootDriveFactory = rootDriveFactory;
    }

    public override Task<int> ExecuteSubAsync(CommandContext context, Settings settings)
    {
        return ExecuteWrite(settings);
    }

    private async Task<int> ExecuteWrite(Settings settings)
    {
        // GetId receives the --id override, which defaults to -1. A null result stops the command
        // before any profile is loaded or connection opened.
        var profileId = await settings.ComProfile.GetId(settings.IdOverride);
        if (profileId is null)
        {
            return (int)ZalroRelExitCode.InvalidComPort;
        }

        ComProfile profile;
        try
        {
            // FromUri can yield null, or a wrapper whose Profile is null; both are treated as an
            // unusable port. A FormatException thrown while loading is printed and mapped to the
            // same exit code.
            var loadedProfile = await this.profileManager.FromUri(profileId);
            var maybeProfile = loadedProfile?.Profile;
            if (maybeProfile is null)
            {
                return (int)ZalroRelExitCode.InvalidComPort;
            }

            profile = maybeProfile;
        }
        catch (System.FormatException e)
        {
            AnsiConsole.Console.WriteExceptionOrMessage(e);
            return (int)ZalroRelExitCode.InvalidComPort;
        }

        var driveFactory = this.rootDriveFactory;
        try
        {
            // Connecting and writing share one try block, so a failure in either is printed and
            // returns InvalidComPort. The CommunicationFailureException handler and the general
            // handler behave the same way.
            var drive = await driveFactory.MakeConnectionForProfile(profile);

            // The URI that identified the profile is also passed as the register path for the
            // write.
            var maybeResult = await this.WriteValue(drive, profileId, settings.Value, settings.RawValue);

            // A null result means the write returned no text, so nothing is printed.
            if (maybeResult is not null)
            {
                AnsiConsole.WriteLine(maybeResult);
            }
        }
        catch (SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.CommunicationFailureException e)
        {
            AnsiConsole.Console.WriteExceptionOrMessage(e);
            return (int)ZalroRelExitCode.InvalidComPort;
        }
        catch (Exception e)
        {
            AnsiConsole.Console.WriteExceptionOrMessage(e);
            return (int)ZalroRelExitCode.InvalidComPort;
        }

        return (int)ZalroRelExitCode.Success;
    }

    /// <summary>
    /// Passes CancellationToken.None, so the write cannot be cancelled from this command.
    /// </summary>
    private Task<string?> WriteValue(SlimDrive drive, Uri path, string value, bool rawValue)
    {
        return drive.WriteRegisterToDrive(path, value, rawValue, CancellationToken.None);
    }

    public class Settings : WriteSettings
    {
        public Settings(Uri comProfile, bool rawValue, string value, int idOverride, LogLevel logLevel, bool beepOnFinish, bool noInteractivity) : base(comProfile, logLevel, beepOnFinish, noInteractivity)
        {
            ComProfile = comProfile;
            RawValue = rawValue;
            Value = value;
            IdOverride = idOverride;
        }

        /// <summary>
        /// Selects how Value is parsed in SubValidate and how the drive interprets it.
        /// </summary>
        [LocalizedDescription(nameof(CommandDescriptions.WriteParameter_Raw_value))]
        [CommandOption("--raw|-r")]
        [DefaultValue(false)]
        public bool RawValue { get; init; }

        [LocalizedDescription(nameof(CommandDescriptions.WriteParameter_Value))]
        [CommandArgument(0, "<Value>")]
        public string Value { get; init; }

        /// <summary>
        /// Default -1 is passed to GetId unchanged when --id is not given.
        /// </summary>
        [CommandOption("--id")]
        [LocalizedDescription(nameof(CommandDescriptions.Read_Parameter_opt_id))]
        [DefaultValue(-1)]
        public int IdOverride { get; init; }

        /// <summary>
        /// Defaults to the autodetect URI when --com is omitted.
        /// </summary>
        [LocalizedDescription(nameof(CommandDescriptions.ReadWrite_opt_ComProfile))]
        [CommandOption("--com")]
        [DefaultUriValue("com://autodetect")]
        public override Uri ComProfile { get; init; }

        [CommandOption("--loglevel", IsHidden = true)]
        [DefaultValue(null)]
        public override LogLevel LogLevel { get; init; }

        [CommandOption("--beep")]
        public override bool BeepOnFinish { get; init; }

        [CommandOption("--no-interactive")]
        public override bool NoInteractivity { get; init; }

        /// <summary>
        /// Example: with --raw, "70000" fails because it exceeds 65535, and "1.5" fails because it
        /// is not an integer. Without --raw, "1.5" passes. A non-raw failure includes the rejected
        /// text in the error.
        /// </summary>
        public override ValidationResult SubValidate()
        {
            if (this.RawValue)
            {
                if (!ushort.TryParse(this.Value, out _))
                {
                    return ValidationResult.Error(ErrorOutput.InvalidRawValue);
                }
            }
            else
            {
                if (!double.TryParse(this.Value, out _))
                {
                    return ValidationResult.Error(string.Format(ErrorOutput.InvalidValue, this.Value));
                }
            }

            return ValidationResult.Success();
        }
    }
}
