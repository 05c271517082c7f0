/*
 * Wraps streams in AES encryption or decryption, using one static key shared by every instance and
 * an IV supplied per call. LoadAESKey builds the Aes object, and each Get…Stream call creates a
 * fresh transform from that object's key and IV.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace SYVETEC.MagExplorer.Utilities.Security;

public interface ISymetricKey
{
    /// <summary>
    /// Every instance created by LoadAESKey uses this same 16-byte (AES-128) key, so only the IV
    /// differs between uses.
    /// </summary>
    private static readonly byte[] Key = [0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00];

    public static ISymetricKey LoadAESKey(byte[] IV)
    {
        Aes aes = Aes.Create();
        aes.Key = Key;
        // The Aes IV setter rejects any IV whose length is not the 16-byte block size by throwing
        // CryptographicException.
        aes.IV = IV;
        return new AesSymmetricKey(aes);
    }

    Stream GetDecryptionStream([NotNull] Stream source, bool leaveOpen);
    Stream GetEncryptionStream([NotNull] Stream source, bool leaveOpen);
}

sealed class AesSymmetricKey([NotNull] Aes key) : ISymetricKey
{
    public Stream GetDecryptionStream(Stream source, bool leaveOpen = false)
    {
        ICryptoTransform decryptor = key.CreateDecryptor(key.Key, key.IV);
        // In read mode, the returned stream yields plaintext by decrypting the ciphertext it pulls
        // from source; with leaveOpen false, disposing it also disposes source.
        return new CryptoStream(source, decryptor, CryptoStreamMode.Read, leaveOpen);
    }

    public Stream GetEncryptionStream(Stream source, bool leaveOpen = false)
    {
        ICryptoTransform encryptor = key.CreateEncryptor(key.Key, key.IV);
        // In write mode, the caller writes plaintext and the ciphertext goes into source. The
        // final padded block is only emitted when the stream is disposed or FlushFinalBlock is
        // called.
        return new CryptoStream(source, encryptor, CryptoStreamMode.Write, leaveOpen);
    }
}
