/*
 * Keeps the main window's tabs and the active tab, and routes file opening, drive selection,
 * saving, firmware sending and closing through them. Tabs enter through AddTab(ViewModelBase),
 * which hooks their CloseEvent to CloseTabHandlerAsync and makes the new tab active. Drive
 * discovery tabs raise events that lead to dashboard tabs, and dashboards raise events that create
 * parameter and trend tabs. A loaded file's handle type picks the kind of tab to open. Removing a
 * profile from the profile service closes the dashboard tabs bound to it, and the shared
 * ProgressPanel is added as a tab while firmware is sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform.Storage;
using SYVETEC.MagExplorer.GUI.Services;
using SYVETEC.MagExplorer.GUI.Views;
using SYVETEC.MagExplorer.GUI.Views.Dialogs;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Models.licenses;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using CommunityToolkit.Mvvm.ComponentModel;
using SYVETEC.MagExplorer.Utilities.Utilities;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using CommunityToolkit.Mvvm.Input;
using MsBox.Avalonia.Enums;
using NLog;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using SYVETEC.MagExplorer.Utilities.Contracts;

namespace SYVETEC.MagExplorer.GUI.ViewModels;

internal partial class MainWindowViewModel : ViewModelBase
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Backing field for the generated ActiveTab property. It is set by AddTab,
    /// CloseTabHandlerAsync, CreateDashboardTabAsync, NextTab and PreviousTab, and is null once the
    /// last tab is closed.
    /// </summary>
    [ObservableProperty] private ViewModelBase? _activeTab;
    private readonly IFilesService _filesService;
    private readonly IComProfileService _profileService;
    private readonly IRootDriveFactory _rootDriveFactory;
    private readonly IActiveUser _activeUser;
    private readonly IRootLibraryAttributionService _libraryAttributionService;
    private readonly ISettings settingsService;

    // To detect redundant calls to `Dispose`
    private bool isDisposed;

    public string Version
    {
        get
        {
            // Reads ProductVersion from the entry assembly's file and falls back to the Unknown
            // text when it is null.
            var version =
                FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly()?.Location ?? "").ProductVersion ??
                GUIStrings.Unknown;
            // Drops everything from '+' on, so "1.2.3+abc" is shown as "1.2.3".
            var plusIndex = version.IndexOf('+');
            if (plusIndex != -1)
            {
                version = version.Substring(0, plusIndex);
            }

            return version;
        }
    }

    public string Company =>
        FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly()?.Location ?? "").CompanyName ??
        GUIStrings.Unknown;

    public bool WriteFirmwareSkipSetupPermission =>
        _activeUser.HasPermission(Permission.WriteFirmwareSkipSetup);
    
    public IEnumerable<ISoftwareLicense> Licenses => _libraryAttributionService.GetLicenseAttributions();
    
    public MainWindowViewModel(IFilesService filesService, IComProfileService comProfileService,
        IRootDriveFactory rootDriveFactory, IActiveUser user, IRootLibraryAttributionService libraryAttributionService,
        ISettings settingsService)
    {
        _filesService = filesService;
        _profileService = comProfileService;
        // Lets the tabs of a profile that leaves the profile list be closed.
        _profileService.ProfileList.CollectionChanged += ProfileList_CollectionChanged;
        _rootDriveFactory = rootDriveFactory;
        _activeUser = user;
        _libraryAttributionService = libraryAttributionService;
        this.settingsService = settingsService;

        // Starts the window with a single discovery tab.
        AddTab();
        // The panel is only shown as a tab during a firmware send, but its button and close events
        // are hooked once here.
        ProgressPanel.ButtonClicked += ProgressPanel_ButtonClicked;
        ProgressPanel.CloseEvent += CloseTabHandlerAsync;
    }

    public ObservableCollection<ViewModelBase> Tabs { get; } = [];
    public ProgressPanelViewModel ProgressPanel { get; } = new();

    private void ProfileList_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Only Remove actions are handled; other kinds of list change leave the tabs as they are.
        if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
        {
            // for each profile removed identify any tabs related to that profile and remove them. :)
            foreach (var profile in e.OldItems.Cast<IDriveProfile>())
            {
                // ToList takes a snapshot, so Tabs can change while this loop runs.
                foreach (var dashboardTab in Tabs.Where(x => x is DashboardTabViewModel).Cast<DashboardTabViewModel?>()
                             .ToList())
                {
                    // Interface operands compare by reference, so only the dashboard holding this
                    // same profile object matches.
                    if (dashboardTab!.DriveProfile == profile)
                    {
                        // Attempt to close the tab
                        CloseTabHandlerAsync(dashboardTab);

                        // Log the lost communication
                        logger.Info(dashboardTab.Header + " attempting to close tab, lost communication");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Event-handler adapter for the discovery tab's OpenFileEvent. Load errors are caught and
    /// reported inside OpenFileAsync(FileInfo).
    /// </summary>
    public async void OpenFile(object sender, EventArgs e)
    {
        await OpenFileAsync();
    }

    [RelayCommand]
    private async Task OpenFileAsync()
    {
        // Does nothing unless running under the classic desktop lifetime with a MainWindow.
        if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime
            {
                MainWindow: MainWindow mainWindow
            })
        {
            var options = new FilePickerOpenOptions
            {
                Title = GUIStrings.OpenMagExplorerFile,
                AllowMultiple = false,
                FileTypeFilter = [FilesService.MagExplorerFiles, FilesService.ParameterFiles, FilesService.TrendFiles]
            };

            var file = await _filesService.OpenFileDialogAsync(mainWindow, options);

            // When no file is picked, the method ends without opening anything.
            if (file != null)
            {
                var fileInfo = new FileInfo(file.Path.LocalPath);
                await OpenFileAsync(fileInfo);
            }
        }
    }

    public async Task OpenFileAsync(IEnumerable<string> filepaths)
    {
        // Files are opened one after another, so each error message box is closed before the next
        // file loads.
        foreach (var file in filepaths)
        {
            await OpenFileAsync(file);
        }
    }

    public Task OpenFileAsync(string filepath)
    {
        var fileInfo = new FileInfo(filepath);
        // Paths that don't exist are skipped silently, without a message.
        if (!fileInfo.Exists)
            return Task.CompletedTask;

        return OpenFileAsync(fileInfo);
    }

    public async Task OpenFileAsync(FileInfo fileInfo)
    {
        try
        {
            // The returned handle type picks the tab: a Drive handle opens a parameter tab, an
            // IGraphFile handle opens a trend tab, and anything else throws
            // UnrecognizedFileFormat, which the catch below shows.
            var model = await _rootDriveFactory.LoadFromFile(fileInfo);
            switch (model)
            {
                // Parameter file
                case IDisposableReferenceHandle<Drive> drive:
                    logger.Info("Parameter file " + fileInfo.Name + " opened");
                    await CreateParameterTabAsync(drive, fileInfo);
                    break;

                // Trend file
                case IDisposableReferenceHandle<IGraphFile> graphFile:
                    logger.Info("Trend file " + fileInfo.Name + " opened");
                    CreateTrendTab(graphFile, fileInfo);
                    break;

                default:
                    throw new UnrecognizedFileFormat($"{fileInfo.Extension} is not a supported file format");
            }
        }
        catch (Exception ex)
        {
            // Any failure, including a load error, becomes a message box and a log entry, so
            // callers never see an exception.
            await ShowMessageBoxAsync(GUIStrings.Error, ex.Message, Icon.Error, ButtonEnum.Ok);
            logger.Error(ex);
        }
    }

    private void CreateTrendTab(IDisposableReferenceHandle<IGraphFile> graphFileHandle, FileInfo fileInfo)
    {
        AddTab(new TrendTabViewModel(graphFileHandle, fileInfo));
    }

    /// <summary>
    /// Also used for the dashboard's DisplayParametersEvent. With write set, the drive write starts
    /// as soon as the tab is added. With parentTab set, the dashboard's buttons are disabled while
    /// this tab accesses the drive.
    /// </summary>
    private async Task CreateParameterTabAsync(IDisposableReferenceHandle<Drive> drive, FileInfo? fileInfo = null,
        bool write = false, DashboardTabViewModel? parentTab = null)
    {
        var tab = new ParameterTabViewModel(_profileService, _activeUser, _filesService, _rootDriveFactory, drive,
            fileInfo);
        tab.CompareToTabEvent += CompareToTabHandler;
        tab.CreateCompareTabEvent += CreateCompareTab;
        if (parentTab != null)
        {
            tab.DriveAccessStarted += () => parentTab.ButtonsEnabled = false;
            tab.DriveAccessComplete += () => parentTab.ButtonsEnabled = true;
        }

        AddTab(tab);
        if (write)
        {
            await tab.WriteToDrive();
        }
    }

    private void CreateCompareTab(FileInfo leftFile,
        IDisposableReferenceHandle<Drive> leftDrive, string rightHeader,
        IDisposableReferenceHandle<Drive> rightDrive)
    {
        AddTab(new CompareTabViewModel(leftFile, leftDrive, rightHeader, rightDrive, _activeUser, _filesService));
    }

    private void CompareToTabHandler(ParameterTabViewModel sender)
    {
        // Other tabs are excluded by Header text, so any tab sharing the sender's header is left
        // out too.
        var parameterTabs = Tabs.Where(tab => (tab is ParameterTabViewModel) && tab.Header != sender.Header)
            .Cast<ParameterTabViewModel>();
        sender.CompareToTab(parameterTabs);
    }

    [RelayCommand]
    public async Task SaveMenuItemSelectedAsync()
    {
        // Only parameter and compare tabs can save; for any other active tab this does nothing.
        switch (ActiveTab)
        {
            case ParameterTabViewModel active:
                await active.SaveButtonPressedAsync();
                break;
            case CompareTabViewModel active:
                await active.SaveButtonPressedAsync();
                break;
        }
    }

    [RelayCommand]
    public async Task SaveAsAsync()
    {
        // Save As exists only for parameter tabs.
        if (ActiveTab is ParameterTabViewModel active)
        {
            await active.SaveAsButtonPressedAsync();
        }
    }

    [RelayCommand]
    private async Task ExportAsync()
    {
        if (ActiveTab is ParameterTabViewModel active)
        {
            await active.ExportAsync();
        }
    }

    /// <summary>
    /// Async void so it can serve as an event handler. CanClose may ask the user and return false,
    /// leaving the tab open.
    /// </summary>
    public async void CloseTabHandlerAsync(ViewModelBase viewModel)
    {
        if (await viewModel.CanClose())
        {
            if (ActiveTab == viewModel)
            {
                // When the active tab closes, the tab to its left becomes active, or the next one
                // if it is first. With [A,B,C], closing A selects B (index 0, so Tabs[1]) and
                // closing C also selects B.
                if (Tabs.Count > 1)
                {
                    var index = Tabs.IndexOf(viewModel);
                    if (index > 0)
                    {
                        ActiveTab = Tabs[index - 1];
                    }
                    else
                    {
                        ActiveTab = Tabs[index == 0 ? 1 : 0];
                    }
                }
                else
                {
                    // Closing the only tab leaves no active tab.
                    ActiveTab = null;
                }
            }

            logger.Info(viewModel.Header + " tab closed");
            Tabs.Remove(viewModel);
            // The tab is disposed only after it has left Tabs.
            viewModel.Dispose();
        }
    }

    [RelayCommand]
    public async Task QuitAsync()
    {
        var canClose = true;
        // Stops at the first tab that refuses, so later tabs are not asked. The app shuts down
        // only if every tab agrees.
        foreach (var tab in Tabs)
        {
            if (!await tab.CanClose())
            {
                canClose = false;
                break;
            }
        }

        if (canClose)
        {
            if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                desktop.Shutdown();
            }
        }
    }

    private async void CreateDashboardTabAsync(IDriveProfile driveProfile)
    {
        DashboardTabViewModel? newTab = null;
        // One dashboard per profile: if one already exists it is brought to the front instead of
        // creating another.
        if (Tabs.Any((tab) => tab is DashboardTabViewModel dashboard && dashboard.DriveProfile == driveProfile))
        {
            newTab =
                (DashboardTabViewModel)Tabs.First((tab) =>
                    tab is DashboardTabViewModel dashboard && dashboard.DriveProfile == driveProfile);
        }

        if (newTab == null)
        {
            newTab = new DashboardTabViewModel(driveProfile, _filesService, _rootDriveFactory, _activeUser);
            newTab.DisplayParametersEvent += CreateParameterTabAsync;
            newTab.DisplayTrendFileEvent += CreateTrendTab;
            // Initialization finishes before the tab is added, so an uninitialized dashboard is
            // never shown.
            await newTab.InitializeAsync();
            AddTab(newTab);
        }
        else
        {
            ActiveTab = newTab;
        }
    }

    /// <summary>
    /// Parameterless command used to open a new discovery tab. It hooks file opening and drive
    /// selection before adding the tab.
    /// </summary>
    [RelayCommand]
    public void AddTab()
    {
        var tab = new DriveDiscoveryTabViewModel(_profileService);
        tab.OpenFileEvent += OpenFile;
        tab.SelectDriveEvent += CreateDashboardTabAsync;
        AddTab(tab);
    }

    /// <summary>
    /// Every tab goes through here so that its close request reaches CloseTabHandlerAsync.
    /// </summary>
    private void AddTab(ViewModelBase tab)
    {
        tab.CloseEvent += CloseTabHandlerAsync;
        Tabs.Add(tab);
        ActiveTab = tab;
    }

    [RelayCommand]
    public async Task WriteFirmwareFileWithoutSetupAsync(bool skipVerification)
    {
        // Sequence: confirm the warning, pick a package, show the progress panel, load the
        // package, find a compatible upgrader, check it can upgrade, then upgrade with progress
        // reporting.
        if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime
            {
                MainWindow: MainWindow mainWindow
            })
        {
            // Anything but OK on the warning aborts before a file is picked.
            if (await ShowMessageBoxAsync(GUIStrings.Warning,
                    $"{GUIStrings.Warning}\n{GUIStrings.SkipSetupWarning}\n{GUIStrings.SkipSetupWarning2}",
                    Icon.Warning, ButtonEnum.OkCancel) != ButtonResult.Ok)
            {
                return;
            }

            var options = new FilePickerOpenOptions
            {
                Title = GUIStrings.SelectFirmwareFile,
                AllowMultiple = false,
                FileTypeFilter = [FilesService.FirmwareFiles]
            };

            var file = await _filesService.OpenFileDialogAsync(mainWindow, options);
            try
            {
                if (file != null)
                {
                    // The panel is reused between sends, so its previous progress is cleared
                    // first.
                    ProgressPanel.ClearPanel();
                    ProgressPanel.Header = GUIStrings.SendingFirmwareFile;
                    ProgressPanel.IsVisible = true;
                    // The Done button stays disabled until the upgrade finishes, so the panel
                    // can't be dismissed mid-send.
                    ProgressPanel.IsButtonEnabled = false;
                    ProgressPanel.ButtonText = GUIStrings.Done;
                    AddTab(ProgressPanel);
                    var fileInfo = new FileInfo(file.Path.LocalPath);
                    // The package is disposed when the block ends, whether the upgrade succeeds or
                    // throws.
                    using (var package = await FirmwarePackage.Load(fileInfo, skipVerification))
                    {
                        var upgrader = await _rootDriveFactory.GetDeviceFirmwareUpgraderForPackage(package);
                        if (upgrader == null || !await upgrader.CompatibleFirmwarePackage())
                        {
                            throw new IOException(Resources.Resources.SharedErrors.WrongProfileForFirmwarePackage);
                        }

                        // A non-null string from the check means the upgrade can't proceed, and
                        // that string becomes the error message.
                        if (await upgrader.CanUpgradeAlreadyDFUAsync() is { } err)
                        {
                            throw new IOException(err);
                        }

                        logger.Info("Updating firmware with " + fileInfo.Name);
                        var reporter = new TaskProgressReporterBuilder(ProgressPanel.UpdateProgressBar);
                        await upgrader.UpgradeAlreadyDFUAsync(reporter);
                        // Enabling the button lets ProgressPanel_ButtonClicked close the panel
                        // tab.
                        ProgressPanel.IsButtonEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                await ShowMessageBoxAsync(GUIStrings.Error, ex.Message, Icon.Error, ButtonEnum.Ok);
                logger.Error(ex);
                // On failure, the panel tab is closed after the error is shown.
                CloseTabHandlerAsync(ProgressPanel);
            }
        }
    }

    [RelayCommand]
    public async Task UserMode()
    {
        if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime
            {
                MainWindow: MainWindow mainWindow
            })
        {
            var licenseKey = await TextInputDialog.Prompt(mainWindow, GUIStrings.UserModeButtonText, GUIStrings.UserModeButtonText,
                true, "");
            // Empty or whitespace-only input is ignored, and a nonblank entry is stored under the
            // "license" setting.
            if (!string.IsNullOrWhiteSpace(licenseKey))
            {
                settingsService.TryApplySetting("license", licenseKey);
            }
        }
    }

    private void ProgressPanel_ButtonClicked()
    {
        CloseTabHandlerAsync(ProgressPanel);
    }

    public void NextTab()
    {
        if (ActiveTab != null)
        {
            // Wraps from the last tab to the first: with 3 tabs, index 2 becomes 3, which equals
            // Count, so it resets to 0.
            var index = Tabs.IndexOf(ActiveTab) + 1;
            if (index == Tabs.Count)
            {
                index = 0;
            }

            ActiveTab = Tabs[index];
        }
    }

    public void PreviousTab()
    {
        if (ActiveTab != null)
        {
            // Wraps from the first tab to the last: index 0 becomes -1, so Count - 1 is used.
            var index = Tabs.IndexOf(ActiveTab) - 1;
            if (index < 0)
            {
                index = Tabs.Count - 1;
            }

            ActiveTab = Tabs[index];
        }
    }

    [RelayCommand]
    public void ShowUserManual()
    {
        // UseShellExecute is needed for the system's default handler to open a URL, since .NET
        // defaults it to false.
        var processInfo = new ProcessStartInfo(GUIStrings.UserManualURL)
        {
            UseShellExecute = true
        };
        Process.Start(processInfo);
    }

    protected override void Dispose(bool disposing)
    {
        if (!isDisposed)
        {
            // Tabs are disposed only on an explicit Dispose, and isDisposed makes a second call do
            // nothing.
            if (disposing)
            {
                foreach (var tab in Tabs)
                {
                    tab.Dispose();
                }
            }

            isDisposed = true;
        }
    }
}
