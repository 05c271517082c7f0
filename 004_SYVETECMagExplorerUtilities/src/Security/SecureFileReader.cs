/*
 * Wraps a stream for decryption or encryption according to an EncryptionScheme. None passes the
 * stream through inside an UndisposableStream. AES loads a key with the scheme's IV and returns
 * the key's crypto stream. Decryption needs the same scheme, including its IV, that was used for
 * encryption, so callers must keep the scheme with the data.
 */
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace SYVETEC.MagExplorer.Utilities.Security;

public static class SecureFileReader {
  public abstract record EncryptionScheme {
    private const int IVSize = 16;
    /// <summary>
    /// The internal constructor keeps subclasses inside this assembly, so the switches below cover
    /// None and AES. Any other subtype reaches the throwing arm.
    /// </summary>
    internal EncryptionScheme() { }
    public virtual EncryptionScheme RegenerateIV() => this;

    //Data Section
    public record None : EncryptionScheme;

    public record AES(ImmutableArray<byte> IV) : EncryptionScheme {
      /// <summary>
      /// Returns a copy with 16 fresh random IV bytes and leaves the original unchanged. None keeps
      /// the base behaviour and returns itself.
      /// </summary>
      public override EncryptionScheme RegenerateIV() {
        byte[] generator = new byte[IVSize];
        RandomNumberGenerator.Fill(generator);
        return this with {
          IV = ImmutableCollectionsMarshal.AsImmutableArray(generator.AsSpan().ToArray())
        };
      }
    }
    //End Data Section 
  }

  /// <summary>
  /// leaveOpen only reaches the AES key's stream. For None the input is wrapped in
  /// UndisposableStream whatever leaveOpen is.
  /// </summary>
  public static Stream GetDecryptStream(Stream input,
                                        EncryptionScheme scheme,
                                        bool leaveOpen = false) {
    return scheme switch {
      EncryptionScheme.None _ => new UndisposableStream(input),
      EncryptionScheme.AES aes => ISymetricKey.LoadAESKey(aes.IV.ToArray()).GetDecryptionStream(input, leaveOpen),
      _ => throw new InvalidOperationException(),
    };
  }
  public static Stream GetEncryptionStream(Stream output,
                                           EncryptionScheme scheme,
                                           bool leaveOpen = false) {
    return scheme switch {
      EncryptionScheme.None _ => new UndisposableStream(output),
      EncryptionScheme.AES aes => ISymetricKey.LoadAESKey(aes.IV.ToArray()).GetEncryptionStream(output, leaveOpen),
      _ => throw new InvalidOperationException(),
    };
  }
}
