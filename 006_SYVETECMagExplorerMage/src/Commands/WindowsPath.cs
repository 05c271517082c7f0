using System.Runtime.InteropServices;

namespace SYVETEC.MagExplorer.Mage.Commands;

/// <summary>
/// Resolves the Windows downloads folder through the shell's known-folder lookup.
/// </summary>
static class WindowsPath
{
/// <summary>
/// PreserveSig false turns a failing HRESULT into an exception instead of a null string.
/// </summary>
[DllImport("shell32", ExactSpelling = true, CharSet = CharSet.Unicode, PreserveSig = false)]
private static extern string SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, nint hToken = 0);

    /// <summary>
    /// Gets the windows directory of the current users downloads folder.
    /// </summary>
    /// <returns>a <see cref="DirectoryInfo"/> object to the downloads folder.</returns>
    public static DirectoryInfo GetDownloadsFolder()
        => new DirectoryInfo(SHGetKnownFolderPath(new Guid("374DE290-123F-4565-9164-39C4925E467B"), 0) );
}
