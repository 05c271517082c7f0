/*
 * Holds a shared output buffer size and an extension that returns a Q3 connection's IsConnected
 * state.
 */
namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;

/// <summary>
/// Some common constants
/// </summary>
internal static class Common
{
    internal const int OUTPUT_BUFFER_SIZE = 1000;

    internal static bool EnsureConnected(this IQ3Com com)
    {
        return com.IsConnected;
    }
}
