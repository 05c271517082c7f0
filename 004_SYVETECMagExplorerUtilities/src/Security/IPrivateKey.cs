/*
 * Loads a PEM private key from a file and hides its algorithm behind one signing interface.
 * LoadKeyAsync reads the whole file as text once, then tries an RSA import and then an ECDsa
 * import; each attempt returns null instead of throwing on unusable content, and a FormatException
 * is raised only when both fail. The two wrappers sign with SHA-512 when no hash algorithm is
 * given, and the RSA wrapper always uses PSS padding.
 */
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Utilities;

using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace SYVETEC.MagExplorer.Utilities.Security;

public interface IPrivateKey
{
    public static async Task<IPrivateKey> LoadKeyAsync([NotNull] FileInfo keyFile)
    {
        Memory<char> memory = await keyFile.ReadTextIntoMemoryAsync();
        // RSA is tried first, so text that RSA can import never reaches the ECDsa attempt; the
        // same memory span is reused for both attempts without reading the file again.
        return (TryRSA(memory.Span) as RsaPrivateKey) ?? (TryECDsa(memory.Span) as EcdsaPrivateKey) as IPrivateKey ?? throw new FormatException(MagExplorer.Resources.Resources.SharedErrors.UnsupportedFile);
    }

    public static IPrivateKey? TryRSA(ReadOnlySpan<char> key)
    {
        try
        {
            RSA rsa = RSA.Create();
            rsa.ImportFromPem(key);
            return new RsaPrivateKey(rsa);
        }
        catch (Exception e) when (e is AggregateException or ArgumentException or CryptographicException)
        {
            // Only these exception kinds are turned into null so the caller can move on to the
            // next algorithm; any other exception still propagates out of LoadKeyAsync.
            return null;
        }
    }


    public static IPrivateKey? TryECDsa(ReadOnlySpan<char> key)
    {
        try
        {
            ECDsa ecdsa = ECDsa.Create();
            ecdsa.ImportFromPem(key);
            return new EcdsaPrivateKey(ecdsa);
        }
        catch (Exception e) when (e is AggregateException or ArgumentException or CryptographicException)
        {
            // As in TryRSA, a failed ECDsa import yields null, and LoadKeyAsync then throws its
            // FormatException.
            return null;
        }
    }

    byte[] SignData(Stream data, HashAlgorithmName han);
    byte[] SignData(Stream data);
    byte[] SignData(ReadOnlySpan<byte> data, HashAlgorithmName han);
    byte[] SignData(ReadOnlySpan<byte> data);
}


sealed class RsaPrivateKey([NotNull]RSA key) : IPrivateKey
{
    public byte[] SignData(ReadOnlySpan<byte> data) => SignData(data, HashAlgorithmName.SHA512);
    /// <summary>
    /// PSS padding here must match RsaPublicKey, which verifies only PSS signatures; a signature
    /// made with other padding would fail to verify there.
    /// </summary>
    public byte[] SignData(ReadOnlySpan<byte> data, HashAlgorithmName han) => key.SignData(data, han, RSASignaturePadding.Pss);
    public byte[] SignData(Stream data, HashAlgorithmName han) => key.SignData(data, han, RSASignaturePadding.Pss);
    public byte[] SignData(Stream data) => SignData(data, HashAlgorithmName.SHA512);
}



sealed class EcdsaPrivateKey([NotNull] ECDsa key) : IPrivateKey
{
    public byte[] SignData(ReadOnlySpan<byte> data) => SignData(data, HashAlgorithmName.SHA512);
    /// <summary>
    /// ECDsa takes no padding argument, so the hash algorithm is the only setting shared with
    /// EcdsaPublicKey.
    /// </summary>
    public byte[] SignData(ReadOnlySpan<byte> data, HashAlgorithmName han) => key.SignData(data, han);
    public byte[] SignData(Stream data, HashAlgorithmName han) => key.SignData(data, han);
    public byte[] SignData(Stream data) => SignData(data, HashAlgorithmName.SHA512);
}
