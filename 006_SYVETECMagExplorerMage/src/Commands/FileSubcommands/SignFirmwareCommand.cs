/*
 * Signs a firmware file. It loads a private key from the signature file argument and passes it,
 * with the document file, to FirmwarePacker.SignFiles. The key file is the first command-line
 * argument and the document the second. Any failure while loading or signing propagates as an
 * exception; otherwise the command returns 0.
 */
using Spectre.Console;
using Spectre.Console.Cli;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Security.Cryptography;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Services;
using SYVETEC.MagExplorer.Utilities.Security;

namespace SYVETEC.MagExplorer.Mage.Commands.FileSubcommands;

public class SignFirmwareCommand : RootAsyncCommand<SignFirmwareCommand.Settings>
{
    public SignFirmwareCommand(IActiveUser activeUser) : base(activeUser)
    {
    }

    public override async Task<int> ExecuteSubAsync(CommandContext context, Settings settings)
    {
        // The key is awaited before signing, so an unreadable key file ends the command before
        // FirmwarePacker touches the document.
        IPrivateKey key = await IPrivateKey.LoadKeyAsync(settings.PrivateSigFile);

        await FirmwarePacker.SignFiles(settings.Document, key);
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
