/*
 * Re-signs a firmware file by loading a private key from the signature file argument and passing
 * it, with the document file, to FirmwarePacker.ResignFiles. On the command line the key file
 * comes first and the document second, because of the argument positions, even though the
 * properties are declared in the other order. Returns 0 whenever no exception escapes.
 */
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Services;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Security;
using Spectre.Console.Cli;
using System.Diagnostics.CodeAnalysis;

namespace SYVETEC.MagExplorer.Mage.Commands.FileSubcommands;

public class ResignFirmwareCommand : RootAsyncCommand<ResignFirmwareCommand.Settings>
{
    public ResignFirmwareCommand(IActiveUser activeUser) : base(activeUser)
    {
    }

    public override async Task<int> ExecuteSubAsync(CommandContext context, Settings settings)
    {
        // The key is loaded before any signing starts, so a load failure stops the command before
        // the document is processed.
        IPrivateKey key = await IPrivateKey.LoadKeyAsync(settings.PrivateSigFile);

        await FirmwarePacker.ResignFiles(settings.Document ,key);
        return 0;
    }

    public class Settings : FileCommandSettings
    {
        /// <summary>
        /// Position 1 despite being declared first; the usage is &lt;SignatureFile&gt;
        /// &lt;CFFFile&gt;.
        /// </summary>
        [CommandArgument(1, "<CFFFile>")]
        public required FileInfo Document { get; init; }

        [CommandArgument(0, "<SignatureFile>")]
        public required FileInfo PrivateSigFile { get; init; }

        [CommandOption("--loglevel", IsHidden = true)]
        public override NLog.LogLevel LogLevel { get; init; }
        [CommandOption("--beep")]
        public override bool BeepOnFinish { get; init; }
        [CommandOption("--no-interactive")]
        public override bool NoInteractivity { get; init; }

        public Settings(NLog.LogLevel logLevel, bool beepOnFinish, bool noInteractivity) : base(logLevel, beepOnFinish, noInteractivity)
        {
        }
    }
}
