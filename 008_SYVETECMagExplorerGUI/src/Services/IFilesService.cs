using Avalonia.Controls;
using Avalonia.Platform.Storage;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.GUI.Services;

/// <summary>
/// Opens the system's file pickers over a window.
/// </summary>
internal interface IFilesService
{
    Task<IStorageFile?> OpenFileDialogAsync(Window target, FilePickerOpenOptions options);

    Task<IStorageFile?> SaveFileDialogAsync(Window target, FilePickerSaveOptions options);
}
