using System.IO.Hashing;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;

/// <summary>
/// The CRC-32 (IEEE 802.3) the drive checks a DSP firmware image against, appended to the image's
/// last chunk.
/// </summary>
internal sealed class Q3CRC32
{
    private readonly Crc32 crc = new();
    private long length;

    public uint Crc => crc.GetCurrentHashAsUInt32();

    public Task UpdateAsync(ReadOnlyMemory<byte> data) => Task.Run(() =>
    {
        crc.Append(data.Span);
        length += data.Length;
    });

    /// <summary>
    /// Adds zero bytes until the length taken in is a multiple of the alignment.
    /// </summary>
    public void ApplyPadding(int alignment)
    {
        int padding = (int)((alignment - length % alignment) % alignment);
        crc.Append(new byte[padding]);
        length += padding;
    }
}
