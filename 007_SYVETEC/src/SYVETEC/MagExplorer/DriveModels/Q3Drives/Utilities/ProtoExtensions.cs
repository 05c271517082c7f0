/*
 * Helpers for protobuf messages: hash a message's serialized bytes with SHA-256, and combine a DSP
 * update status into one progress value.
 */
using System.Security.Cryptography;

using Google.Protobuf;

using DSPFirmwareUpdate;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;

internal static class ProtoExtensions
{
	public static async Task<byte[]> Sha256Async(this IMessage message)
	{
		var memoryStream = new MemoryStream();
		try
		{
			message.WriteTo(memoryStream);
			memoryStream.Seek(0, SeekOrigin.Begin);

			var shaStream = SHA256.Create();
            using (shaStream)
                return await shaStream.ComputeHashAsync(memoryStream);
		}
		finally
		{
			memoryStream?.Dispose();
        }
    }

	public static int TotalPermille(this Response_DSP_Update_Status status)
	{
		var m = (int)(status.MMotorCompletionPercentage);
		var l = (int)(status.MLineCompletionPercentage);
		// Integer average of the two completion values, truncated: 100 and 51 give 75.
		return (l + m)/2;
	}
}
