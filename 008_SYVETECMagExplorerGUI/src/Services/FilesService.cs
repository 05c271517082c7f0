/*
 * Holds the file-type filters for MagExplorer's pickers and thin wrappers around a window's
 * StorageProvider that return one chosen file, or null when nothing is picked.
 */
using Avalonia.Controls;
using Avalonia.Platform.Storage;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.GUI.Services;

internal class FilesService : IFilesService
{
    public static FilePickerFileType ParameterFiles { get; } = new("Parameter Files")
    {
        Patterns = new[] { "*.param" }
    };
    public static FilePickerFileType TrendFiles { get; } = new("Trend Files")
    {
        Patterns = ["*.trend"]
    };

    /// <summary>
    /// One combined filter that matches both parameter and trend files.
    /// </summary>
    public static FilePickerFileType MagExplorerFiles { get; } = new("All MagExplorer Files")
    {
        Patterns = ["*.param", "*.trend"],
    };

    public static FilePickerFileType FirmwareFiles { get; } = new FilePickerFileType("Firmware Files")
    {
        Patterns = new[] { "*.cff" }
    };

    public async Task<IStorageFile?> OpenFileDialogAsync(Window target, FilePickerOpenOptions options)
    {
        IReadOnlyList<IStorageFile> files = await target.StorageProvider.OpenFilePickerAsync(options);
        // A cancelled picker gives an empty list, which turns into null; with several files
        // chosen, only the first is returned.
        return files.Count >= 1 ? files[0] : null;
    }


    public async Task<IStorageFile?> SaveFileDialogAsync(Window target, FilePickerSaveOptions options)
    {
        return await target.StorageProvider.SaveFilePickerAsync(options);
    }


}
