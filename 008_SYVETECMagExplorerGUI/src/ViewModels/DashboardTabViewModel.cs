/*
 * Backs one drive tab. InitializeAsync loads the drive's dashboard panels and a graph file
 * provider; after that, commands read parameters, fetch trend files, load a parameter file or send
 * firmware. All operations share one progress panel and a ButtonsEnabled flag that blocks other
 * actions while one runs. They also share two cancellation sources: one ties dashboard disposal to
 * StopDashboard, and the other cancels drive reads when the panel's Cancel button is pressed.
 * Results are handed on through DisplayParametersEvent and DisplayTrendFileEvent rather than shown
 * here.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform.Storage;
using SYVETEC.MagExplorer.GUI.Services;
using SYVETEC.MagExplorer.GUI.Views;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Resources.Resources;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SYVETEC.MagExplorer.PluginManager.Models.SlimDriveModel;
using MsBox.Avalonia.Enums;
using NLog;
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.Utilities.Utilities;
using Permission = SYVETEC.MagExplorer.Utilities.Services.UserManagement.Permission;

namespace SYVETEC.MagExplorer.GUI.ViewModels
{
    internal partial class DashboardTabViewModel : ViewModelBase
    {
        /// <summary>
        /// Set at the start of UpgradeFirmware and cleared when Done is clicked or the upgrade
        /// throws; while true, CanClose returns false.
        /// </summary>
        [ObservableProperty] private bool _upgradingFirmware;

        public IDriveProfile DriveProfile { get; }

        /// <summary>
        /// Queried on every read; nothing is cached.
        /// </summary>
        public bool CanUpgradeFirmware => DriveProfile.DriveFactory.CanUpgradeFirmware();

        /// <summary>
        /// Evaluated against the active user on each read; WriteFirmwareFileAsync does not consult
        /// it and takes skipVerification from its caller instead.
        /// </summary>
        public bool SkipVerificationPermission => _activeUser.HasPermission(Permission.SkipFirmwareFileVerification);

        public event DisplayParametersHandler? DisplayParametersEvent;

        public event DisplayTrendFileHandler? DisplayTrendFileEvent;

        /// <summary>
        /// Starts as the empty collection so bindings have a value before StartDashboard swaps in
        /// the dashboard's own panels.
        /// </summary>
        [ObservableProperty] private ReadOnlyObservableCollection<IDashboardPanel> _dashboardPanels = ReadOnlyObservableCollection<IDashboardPanel>.Empty;

        /// <summary>
        /// Keeps StartDashboard from loading a second dashboard; StopDashboard clears it so a later
        /// start rebuilds one.
        /// </summary>
        private bool _dashboardStarted;

        /// <summary>
        /// Cleared while an operation runs. ReadTrendFileAsync leaves it false while the selector
        /// is open, and CancelTrendFile or OpenTrendFileAsync set it back.
        /// </summary>
        [ObservableProperty] private bool _buttonsEnabled = true;

        /// <summary>
        /// Shared by reads, trend downloads and firmware upgrades; what its single button does
        /// depends on ButtonText, as handled in ProgressPanelClick.
        /// </summary>
        public ProgressPanelViewModel ProgressPanel { get; } = new()
        {
            IsVisible = false
        };

        /// <summary>
        /// The current dashboard's disposal is registered on this token, so cancelling it tears the
        /// dashboard down; StopDashboard replaces it afterwards.
        /// </summary>
        private CancellationTokenSource _dashboardCancelToken = new();
        /// <summary>
        /// Passed to each drive read; ProgressPanelClick cancels and replaces it, so the next read
        /// starts with an uncancelled token.
        /// </summary>
        private CancellationTokenSource _readCancelToken = new();

        [ObservableProperty] private bool _isTrendFileSelectorVisible;

        [ObservableProperty] private ObservableCollection<IGraphFileSlot> _trendFileList = new();

        /// <summary>
        /// Null until InitializeAsync fills it; ReadTrendFileAsync does nothing while it is null.
        /// </summary>
        [ObservableProperty] private IGraphFileProvider? _graphFileProvider;

        [ObservableProperty] private IGraphFileSlot? _selectedGraphFile;

        private readonly IFilesService _filesService;
        private readonly IRootDriveFactory _rootDriveFactory;
        private readonly IActiveUser _activeUser;
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public DashboardTabViewModel(IDriveProfile driveProfile, IFilesService filesService,
            IRootDriveFactory rootDriveFactory,
            IActiveUser activeUser)
        {
            DriveProfile = driveProfile;

            // The tab title is the profile's product version.
            Header = DriveProfile.ProductVersion;

            _filesService = filesService;
            _rootDriveFactory = rootDriveFactory;
            _activeUser = activeUser;

            // Subscribed once for the life of the tab.
            ProgressPanel.ButtonClicked += ProgressPanelClick;

            SetIcon("app_generic_regular");
            logger.Info("New tab created: " + Header);
        }

        public async Task InitializeAsync()
        {
            await StartDashboard();
            // A fresh source, so the provider request is not tied to an earlier cancellation.
            _readCancelToken = new CancellationTokenSource();
            GraphFileProvider = await DriveProfile.DriveFactory.GetDeviceGraphFileProvider(DriveProfile.Profile, _readCancelToken.Token);
        }


        /// <summary>
        /// Initializes the dashboard to display
        /// </summary>
        private async Task StartDashboard()
        {
            // Does nothing while a dashboard is running; after StopDashboard a call rebuilds it,
            // which is what the firmware error path relies on.
            if (_dashboardStarted == false)
            {
                try
                {
                    var dashboard = await DriveProfile.DriveFactory.GetDashboardAsync(DriveProfile.Profile);

                    if (dashboard is not null)
                    {
                        DashboardPanels = dashboard.DashboardPanels;
                        // Register runs the callback when the token is cancelled, so the dashboard
                        // is disposed from inside StopDashboard's or Dispose's Cancel call.
                        _dashboardCancelToken.Token.Register(async void () =>
                        {
                            await dashboard.DisposeAsync();
                        });

                        // Set only when a dashboard came back; a null result leaves the flag
                        // false, so a later call tries again.
                        _dashboardStarted = true;
                    }
                }
                catch (Exception e)
                {
                    // A dashboard that fails to load closes the whole tab once the error has been
                    // shown.
                    await ShowMessageBoxAsync(GUIStrings.Error, e.Message, MsBox.Avalonia.Enums.Icon.Error);
                    logger.Error(e);
                    Close();
                }
            }
        }

        /// <summary>
        /// Stops the dashboard, and allows it to be started again
        /// </summary>
        private void StopDashboard()
        {
            logger.Info("Stopping dashboard updates");
            // Cancel fires the registered dashboard disposal. The source is then disposed and
            // replaced so the next StartDashboard registers on a live token.
            _dashboardCancelToken.Cancel();
            _dashboardCancelToken.Dispose();
            _dashboardCancelToken = new CancellationTokenSource();
            _dashboardStarted = false;
        }

        [RelayCommand]
        public async Task ReadParametersAsync()
        {
            // Stays null if the read is cancelled or fails, and that is what skips the event
            // below.
            IDisposableReferenceHandle<Drive>? drive = null;
            try
            {
                ProgressPanel.ClearPanel();
                ProgressPanel.Header = GUIStrings.ReadingParameters;
                ProgressPanel.ButtonText = GUIStrings.Cancel;
                ProgressPanel.IsVisible = true;
                ProgressPanel.IsButtonEnabled = true;
                ButtonsEnabled = false;

                var progressBuilder = new TaskProgressReporterBuilder(ProgressPanel.UpdateProgressBar);
                logger.Info("Reading parameters from drive");

                // Progress reaches the panel's bar through the builder; the Cancel button cancels
                // this token.
                drive = await DriveProfile.DriveFactory.LoadFromProfile(DriveProfile.Profile, progressBuilder, _readCancelToken.Token);
            }
            catch (OperationCanceledException)
            {
                logger.Info("User cancelled read operation");
            }
            catch (Exception e)
            {
                await ShowMessageBoxAsync(GUIStrings.Error, e.Message, MsBox.Avalonia.Enums.Icon.Error);
                logger.Error(e);
            }
            finally
            {
                // Runs on success, cancel and error alike.
                ProgressPanel.IsVisible = false;
                ButtonsEnabled = true;
            }

            if (drive is not null)
            {
                // Raised after the finally block, so the panel is already hidden, and any
                // exception from a handler goes to the caller instead of being shown as a read
                // error.
                DisplayParametersEvent?.Invoke(drive, null, false, this);
            }
        }

        public void ProgressPanelClick()
        {
            // The button text chooses the action: Cancel during reads, Done once UpgradeFirmware
            // has set it.
            if (ProgressPanel.ButtonText == GUIStrings.Cancel)
            {
                // The pending read ends with OperationCanceledException, which the reading command
                // logs; the replacement source lets the next read proceed.
                _readCancelToken.Cancel();
                _readCancelToken.Dispose();
                _readCancelToken = new CancellationTokenSource();
                ProgressPanel.IsVisible = false;
            }
            else if (ProgressPanel.ButtonText == GUIStrings.Done)
            {
                // Cleared before Close so that CanClose no longer reports an upgrade in progress.
                UpgradingFirmware = false;
                Close();
            }
        }
        
        [RelayCommand]
        public async Task ReadTrendFileAsync()
        {
            try
            {
                if (GraphFileProvider != null)
                {
                    ButtonsEnabled = false;
                    logger.Info("Getting trend file list from drive");
                    // The default token means this listing cannot be cancelled.
                    var files = await GraphFileProvider.GetSlots(default);
                    TrendFileList = new ObservableCollection<IGraphFileSlot>(files);
                    // When slots exist, the method returns with buttons still disabled and the
                    // selector open.
                    if(TrendFileList.Count > 0)
                    {
                        IsTrendFileSelectorVisible = true;
                        return;
                    }
                    ButtonsEnabled = true;
                    // An empty list is raised into the catch below, so it is reported like any
                    // other failure.
                    throw new CommunicationFailureException("No trend files found.");
                }
            }
            catch (Exception e)
            {
                ButtonsEnabled = true;
                logger.Error(e);
                await ShowMessageBoxAsync(GUIStrings.Error, e.Message, MsBox.Avalonia.Enums.Icon.Error);
            }
        }
        
        [RelayCommand]
        public void CancelTrendFile()
        {
            ButtonsEnabled = true;
            IsTrendFileSelectorVisible = false;
        }

        [RelayCommand]
        public async Task OpenTrendFileAsync()
        {
            try
            {
                // Outside a classic desktop lifetime with a MainWindow, the command does nothing,
                // though finally still resets the panel and buttons.
                if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
                {
                    if(desktop.MainWindow is MainWindow mainWindow)
                    {
                        // With no slot selected, the ArgumentException thrown below is shown as an
                        // error message.
                        if(SelectedGraphFile is not null)
                        {
                            var options = new FilePickerSaveOptions()
                            {
                                Title = GUIStrings.SaveTrendFile,
                                DefaultExtension = "trend",
                                FileTypeChoices = [FilesService.TrendFiles],
                                ShowOverwritePrompt = true,
                            };

                            var storageFile = await _filesService.SaveFileDialogAsync(mainWindow, options);

                            // Null means the dialog was dismissed; then only the finally block
                            // runs.
                            if (storageFile != null)
                            {
                                ProgressPanel.ClearPanel();
                                ProgressPanel.Header = GUIStrings.ReadingTrendFile;
                                ProgressPanel.ButtonText = GUIStrings.Cancel;
                                ProgressPanel.IsVisible = true;
                                ProgressPanel.IsButtonEnabled = true;
                                var filename = new FileInfo(storageFile.Path.LocalPath);
                                var progressBuilder = new TaskProgressReporterBuilder(ProgressPanel.UpdateProgressBar);
                                logger.Info("Reading trend file from drive");

                                // Hidden before the long read starts; finally hides it again on
                                // every path.
                                IsTrendFileSelectorVisible = false;
                                // The selected slot is read into the chosen path and can be
                                // cancelled through the panel's Cancel button.
                                var trendFile = await SelectedGraphFile.ReadGraphFileAsync(filename, progressBuilder, _readCancelToken.Token);
                                logger.Info("Reading trend file from drive complete, file saved to " + filename.FullName);

                                DisplayTrendFileEvent?.Invoke(trendFile, filename);

                            }
                        }
                        else throw new ArgumentException(GUIStrings.MustSelectFile);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                logger.Info("User cancelled read operation");
            }
            catch (Exception e)
            {
                logger.Error(e);
                await ShowMessageBoxAsync(GUIStrings.Error, e.Message, MsBox.Avalonia.Enums.Icon.Error);
            }
            finally
            {
                ProgressPanel.IsVisible = false;
                IsTrendFileSelectorVisible = false;
                ButtonsEnabled = true;
            }
        }

        [RelayCommand]
        public async Task WriteParameterFileAsync()
        {
            if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                if (desktop.MainWindow is MainWindow mainWindow)
                {

                    var options = new FilePickerOpenOptions()
                    {
                        Title = GUIStrings.OpenParameterFile,
                        AllowMultiple = false,
                        FileTypeFilter = [FilesService.ParameterFiles]
                    };

                    // The dialog is opened outside the try, so its own failures are not caught
                    // here.
                    var storageFile = await _filesService.OpenFileDialogAsync(mainWindow, options);

                    try
                    {
                        if (storageFile != null)
                        {
                            var filename = new FileInfo(storageFile.Path.LocalPath);
                            // Only a Drive handle is accepted; any other model type becomes a
                            // NotSupportedException shown by the catch.
                            var model = await _rootDriveFactory.LoadFromFile(filename);

                            ButtonsEnabled = false;
                            if (model is IDisposableReferenceHandle<Drive> driveHandle)
                            {
                                // Corrupt parameters still raise the event, but with false as the
                                // third argument, after the error has been shown.
                                if (!driveHandle.GetItem().Parameters.Corrupt)
                                {
                                    logger.Info("Writing Parameter file " + filename.Name + " to drive");
                                    DisplayParametersEvent?.Invoke(driveHandle, filename, true, this);
                                }
                                else
                                {
                                    await ShowMessageBoxAsync(GUIStrings.Error, GUIStrings.UnableToWriteCorrupt, Icon.Error);
                                    logger.Error(GUIStrings.UnableToWriteCorrupt);
                                    DisplayParametersEvent?.Invoke(driveHandle, filename, false, this);
                                }
                                // Released once the event handlers for either branch have
                                // returned.
                                driveHandle.Release();
                            }
                            else
                            {
                                throw new NotSupportedException(GUIStrings.UnknownDriveType);
                            }

                        }

                    }
                    catch (Exception e)
                    {
                        await ShowMessageBoxAsync(GUIStrings.Error, e.Message, Icon.Error);
                        logger.Error(e);
                        // Buttons are re-enabled only on this error path.
                        ButtonsEnabled = true;
                    }
                }
            }
        }

        [RelayCommand]
        public async Task WriteFirmwareFileAsync(bool skipVerification)
        {
            if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                if (desktop.MainWindow is MainWindow mainWindow)
                {
                    var options = new FilePickerOpenOptions()
                    {
                        Title = GUIStrings.SelectFirmwareFile,
                        AllowMultiple = false,
                        FileTypeFilter = [FilesService.FirmwareFiles]
                    };

                    var storageFile = await _filesService.OpenFileDialogAsync(mainWindow, options);

                    try
                    {
                        if (storageFile is not null)
                        {
                            // Any failure in the upgrade lands in the catch below, which clears
                            // the flags, hides the panel and restarts the dashboard that
                            // UpgradeFirmware stopped.
                            await UpgradeFirmware(skipVerification, storageFile);
                        }
                    }
                    catch (Exception e)
                    {
                        await ShowMessageBoxAsync(GUIStrings.Error, e.Message, Icon.Error);
                        logger.Error(e);
                        ButtonsEnabled = true;
                        UpgradingFirmware = false;
                        ProgressPanel.IsVisible = false;
                        await StartDashboard();
                    }
                }
            }
        }

        private async Task UpgradeFirmware(bool skipVerification, IStorageFile storageFile)
        {
            // Set before anything can fail, so CanClose blocks closing for the whole upgrade.
            UpgradingFirmware = true;
            ProgressPanel.ClearPanel();
            ProgressPanel.Header = GUIStrings.SendingFirmwareFile;
            ProgressPanel.IsVisible = true;
            ProgressPanel.IsButtonEnabled = false;
            // The Done button stays disabled until the upgrade finishes; clicking it then closes
            // the tab through ProgressPanelClick.
            ProgressPanel.ButtonText = GUIStrings.Done;
            ButtonsEnabled = false;

            // Dashboard updates stop for the upgrade. Only the error path in
            // WriteFirmwareFileAsync restarts them, because success ends with the tab closing.
            StopDashboard();

            var filename = new FileInfo(storageFile.Path.LocalPath);
            // The using declaration disposes the package when the method exits, whether it
            // finishes or throws.
            using var package = await FirmwarePackage.Load(filename, _activeUser, skipVerification);
            var upgrader = await DriveProfile.DriveFactory.GetDeviceFirmwareUpgrader(DriveProfile.Profile, package);
            // A missing upgrader and an incompatible package are both reported as the
            // wrong-profile error.
            if (upgrader is null || await upgrader.CompatibleFirmwarePackage() == false)
            {
                throw new IOException(SharedErrors.WrongProfileForFirmwarePackage);
            }

            // A non-null result is the reason the upgrade cannot proceed, and it becomes the
            // exception message.
            var error = await upgrader.CanUpgradeAsync();
            if (error is not null)
            {
                throw new IOException(error);
            }
            logger.Info("Updating firmware with " + filename.Name);
            var progressBuilder = new TaskProgressReporterBuilder(ProgressPanel.UpdateProgressBar);
            await upgrader.UpgradeAsync(progressBuilder);

            // Reached only after UpgradeAsync completes, which is what enables Done.
            ProgressPanel.IsButtonEnabled = true;
        }

        public override ValueTask<bool> CanClose()
        {
            // Refuses to close while an upgrade is flagged as running.
            return ValueTask.FromResult(!UpgradingFirmware);
        }

        private bool isDisposed;
        /// <summary>
        /// The isDisposed flag makes repeat calls no-ops.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    // StopDashboard disposes the dashboard and leaves a fresh source behind; that
                    // source is then cancelled and disposed too.
                    StopDashboard();
                    _dashboardCancelToken.Cancel();
                    _dashboardCancelToken.Dispose();

                    _readCancelToken.Cancel();
                    _readCancelToken.Dispose();
                }
                isDisposed = true;
            }
        }
    }
}
