/*
 * Generates a new NIST P-521 ECDSA key pair. It writes the public key as SubjectPublicKeyInfo PEM
 * to key.pub and the private key as PKCS#8 PEM to key.pri, in a .magePassword folder under the
 * user's profile. The password prompt hides input; a blank answer leaves the private key
 * unencrypted, otherwise it is encrypted with AES-256-CBC and SHA-512 key derivation.
 */
using Spectre.Console;
using Spectre.Console.Cli;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Security.Cryptography;

namespace SYVETEC.MagExplorer.Mage.Commands.DebugSubcommands;
internal class FirmwareKeyGeneratorCommand : AsyncCommand<EmptyCommandSettings>
{
    /// <summary>
    /// Passed as the PBE iteration count, so each password guess against the encrypted key costs
    /// this many hash rounds.
    /// </summary>
    private const int ArbitraialyLargeNumber = 100000; //Needed for key passwords.

    public FirmwareKeyGeneratorCommand()
    {
        
    }

    public override async Task<int> ExecuteAsync([NotNull] CommandContext context, [NotNull] EmptyCommandSettings settings)
    {
        string password = AnsiConsole.Prompt(new TextPrompt<string>("Key password [[leave blank for no password]]")
            .Secret()
            .AllowEmpty());

        ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP521);

        var pubKeyText = key.ExportSubjectPublicKeyInfoPem();
        string privKeyText;

        // The prompt allows an empty answer, which takes this branch and writes the private key
        // without encryption.
        if (string.IsNullOrEmpty(password))
        {
            privKeyText = key.ExportPkcs8PrivateKeyPem();
        }
        else
        {
            privKeyText = key.ExportEncryptedPkcs8PrivateKeyPem(password, new PbeParameters(PbeEncryptionAlgorithm.Aes256Cbc, HashAlgorithmName.SHA512, ArbitraialyLargeNumber));
        }

        var profileDir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        var outputDir = Path.Combine(profileDir, ".magePassword");

        // CreateDirectory does nothing if the folder already exists, so repeated runs work and
        // overwrite the previous key files.
        Directory.CreateDirectory(outputDir);

        // Both files are written concurrently; if either write fails, the awaited WhenAll throws
        // and the success message is not printed.
        await Task.WhenAll(File.WriteAllTextAsync(Path.Combine(outputDir, "key.pub"), pubKeyText), File.WriteAllTextAsync(Path.Combine(outputDir, "key.pri"), privKeyText));

        AnsiConsole.MarkupLineInterpolated($"Keys outputted to {outputDir}");
        return 0;
    }
}
