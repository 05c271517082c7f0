/*
 * Loads the public key embedded as a manifest resource of the executing assembly and wraps it for
 * signature checks. The resource bytes are tried first as an X.509 certificate, then as ASCII PEM
 * text for RSA and then for ECDsa, and the first success is returned. If nothing matches, a
 * FileNotFoundException is raised. A certificate may yield a DSA, ECDsa or RSA key, checked in
 * that order. When no hash algorithm is given the wrappers verify with SHA-512, and RSA uses PSS
 * padding, matching the private-key signers.
 */
using SYVETEC.MagExplorer.Resources;

using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace SYVETEC.MagExplorer.Utilities.Security;
public interface IPublicKey
{
    private const string EmbededKeyFileName = "SYVETEC.MagExplorer.Utilities.Resources.syvetec.dfu.pub";

    public static async Task<IPublicKey> LoadKeyAsync()
    {
        // A missing resource throws here, before the try block, so the finally clause only runs
        // once a stream has been obtained.
        Stream? stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(EmbededKeyFileName) ?? throw new InvalidOperationException(MagExplorer.Resources.Resources.InternalErrors.MissingEmbededDFUPublicKey);
        try
        {
            // The buffer is sized from the stream length so the whole key fits in one array for
            // both the certificate attempt and the text attempts.
            Memory<byte> mem = new(new byte[stream.Length]);
            _ = await stream.ReadAsync(mem, CancellationToken.None);
            if (TryX509(mem) is IPublicKey pubKey)
            {
                return pubKey;
            }

            // PEM is plain text, so the same bytes are reread as ASCII for the RSA and ECDsa
            // imports after the certificate attempt fails.
            string keyString = Encoding.ASCII.GetString(mem.Span);
            if (TryRSA(keyString) is IPublicKey key)
                return key;

            if (TryECDsa(keyString) is IPublicKey ecdsa)
                return ecdsa;

            throw new FileNotFoundException(MagExplorer.Resources.Resources.InternalErrors.KeyNotFound);
        }
        finally
        {
            // Disposing in finally releases the resource stream whether a key is returned or an
            // exception is thrown.
            stream?.Dispose();
        }
    }

    private static IPublicKey? TryECDsa(string keyString)
    {
        try
        {
            ECDsa ecdsa = ECDsa.Create();
            ecdsa.ImportFromPem(keyString);
            return new EcdsaPublicKey(ecdsa);
        }
        catch (Exception e) when (e is AggregateException or ArgumentException or CryptographicException)
        {
            return null;
        }
    }

    private static IPublicKey? TryRSA(string keyString)
    {
        try
        {
            RSA rsa = RSA.Create();
            rsa.ImportFromPem(keyString);
            return new RsaPublicKey(rsa);
        }
        catch (Exception e) when (e is AggregateException or ArgumentException or CryptographicException)
        {
            return null;
        }
    }

    private static IPublicKey? TryX509(Memory<byte> mem)
    {
        X509Certificate2? cert;
        try
        {
            // Bytes that are not a certificate raise CryptographicException, which becomes null so
            // the PEM attempts can run; other exceptions propagate.
            cert = new X509Certificate2(mem.Span);
        }
        catch (CryptographicException)
        {
            return null;
        }

        // Each Get…PublicKey call returns null when the certificate holds a key of a different
        // algorithm, so at most one of these branches matches.
        if (cert.GetDSAPublicKey() is DSA dsa)
            return new DsaPublicKey(dsa);

        if (cert.GetECDsaPublicKey() is ECDsa ecdsa)
            return new EcdsaPublicKey(ecdsa);

        if (cert.GetRSAPublicKey() is RSA rsa)
            return new RsaPublicKey(rsa);

        return null;
    }

    bool VerifyData(ReadOnlySpan<byte> data, ReadOnlySpan<byte> signature, HashAlgorithmName han);
    bool VerifyData(ReadOnlySpan<byte> data, ReadOnlySpan<byte> signature);
}

sealed class RsaPublicKey([NotNull] RSA key) : IPublicKey
{
    /// <summary>
    /// SHA-512 with PSS mirrors RsaPrivateKey's defaults; changing one side alone makes every
    /// default-signed check return false.
    /// </summary>
    public bool VerifyData(ReadOnlySpan<byte> data, ReadOnlySpan<byte> signature) => key.VerifyData(data, signature, HashAlgorithmName.SHA512, RSASignaturePadding.Pss);
    public bool VerifyData(ReadOnlySpan<byte> data, ReadOnlySpan<byte> signature, HashAlgorithmName han) => key.VerifyData(data, signature, han, RSASignaturePadding.Pss);
}

sealed class DsaPublicKey([NotNull] DSA key) : IPublicKey
{
    public bool VerifyData(ReadOnlySpan<byte> data, ReadOnlySpan<byte> signature) => key.VerifyData(data, signature, HashAlgorithmName.SHA512);
    public bool VerifyData(ReadOnlySpan<byte> data, ReadOnlySpan<byte> signature, HashAlgorithmName han) => key.VerifyData(data, signature, han);
}

sealed class EcdsaPublicKey([NotNull] ECDsa key) : IPublicKey
{
    public bool VerifyData(ReadOnlySpan<byte> data, ReadOnlySpan<byte> signature) => key.VerifyData(data, signature, HashAlgorithmName.SHA512);
    public bool VerifyData(ReadOnlySpan<byte> data, ReadOnlySpan<byte> signature, HashAlgorithmName han) => key.VerifyData(data, signature, han);
}
