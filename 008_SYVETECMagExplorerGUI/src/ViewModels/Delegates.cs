using System.IO;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.Utilities.Utilities;

namespace SYVETEC.MagExplorer.GUI.ViewModels;

/// <summary>
/// The handlers the view models declare their events with.
/// </summary>
internal delegate void CloseHandler(ViewModelBase viewModel);

internal delegate void SelectDriveHandler(IDriveProfile driveProfile);

internal delegate Task DisplayParametersHandler(IDisposableReferenceHandle<Drive> drive, FileInfo? fileInfo,
    bool write, DashboardTabViewModel? parentTab);

internal delegate void DisplayTrendFileHandler(IDisposableReferenceHandle<IGraphFile> graphFile, FileInfo fileInfo);

internal delegate void CompareToTabHandler(ParameterTabViewModel sender);

internal delegate void CompareHandler(FileInfo leftFile, IDisposableReferenceHandle<Drive> leftDrive,
    string rightHeader, IDisposableReferenceHandle<Drive> rightDrive);

internal delegate void ButtonEventHandler();

internal delegate void ReadCompleteEventHandler(IDisposableReferenceHandle<Drive>? drive);
