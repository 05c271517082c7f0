/*
 * Drives a panel that writes a chosen drive profile's parameters to a connected drive in two
 * phases. A profile is picked, by the user or automatically when only one is not hidden, and the
 * drive compares it while reporting progress to ProgressPanel; the resulting report fills
 * ComparisonViewModel. The comparison view's buttons then choose which write method of that report
 * to run, and RunWrite performs it with the same progress panel. The Show methods toggle the
 * selector, progress and comparison sections so one is visible at a time, and CompletedEvent tells
 * the host the panel can be removed.
 */
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MsBox.Avalonia.Enums;
using NLog;
using System.Collections.Immutable;
using System.Collections.ObjectModel;

namespace SYVETEC.MagExplorer.GUI.ViewModels;

internal partial class WriteToDrivePanelViewModel : ViewModelBase
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Its item is taken as _drive in the constructor, and the handle is released in Dispose.
    /// </summary>
    private readonly IDisposableReferenceHandle<Drive> _driveHandle;
    private readonly IActiveUser activeUser;
    private readonly Drive _drive;

    /// <summary>
    /// The names and references to all of the available <see cref="IDriveProfile"/> instances.
    /// </summary>
    public ObservableCollection<IDriveProfile> DriveProfiles { get; }

    /// <summary>
    /// Event to indicate that this ViewModel has completed writing to a <see cref="Drive"/> and its view can be removed safely.
    /// </summary>
    public event ButtonEventHandler? CompletedEvent;

    /// <summary>
    /// Drive selection UI.
    /// </summary>
    [ObservableProperty]
    private bool _selectorVisible = true;

    /// <summary>
    /// Progress indicator UI.
    /// </summary>
    public ProgressPanelViewModel ProgressPanel { get; } = new()
    {
        IsVisible = false
    };

    /// <summary>
    /// Comparison results UI.
    /// </summary>
    public ComparisonResultsPanelViewModel ComparisonViewModel { get; } = new();

    /// <summary>
    /// Whether the Comparison View is visible.
    /// </summary>
    [ObservableProperty]
    private bool _comparisonVisible;

    /// <summary>
    /// Allows cancellation of the async operations.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource = new();

    /// <summary>
    /// Report from the last comparison; the write handlers read it, and it is cleared after a
    /// successful write or on disposal.
    /// </summary>
    private IWriteCompatibilityReport? _writeCompatibilityReport = null;

    private bool isDisposed = false;

    public WriteToDrivePanelViewModel(IComProfileService profileService, IDisposableReferenceHandle<Drive> driveHandle,
        IActiveUser activeUser)
    {
        DriveProfiles = profileService.ProfileList;
        _driveHandle = driveHandle;
        this.activeUser = activeUser;
        _drive = driveHandle.GetItem();

        // Each comparison button maps to one handler below, which chooses the report method to run
        // or closes the panel.
        ComparisonViewModel.CancelEvent += Cancel;
        ComparisonViewModel.ContinueEvent += Continue;
        ComparisonViewModel.ForceWriteEvent += ForceWrite;
        ComparisonViewModel.ForceWriteAllEvent += ForceWriteAll;
        ComparisonViewModel.ForceWriteAllIncludingInvalidsEvent += ForceWriteAllIncludingInvalids;
        ProgressPanel.ButtonClicked += ProgressPanelClick;
    }

    public async Task SelectDriveAsync(string uniqueID)
    {
        // Matches on the profile's unique identifier; an unknown id does nothing and leaves the
        // current section shown.
        var ViewModel = DriveProfiles.FirstOrDefault(x => x.Profile.UniqueIdentifier == uniqueID);
        if (ViewModel is not null)
        {
            await GetComparisonReportAsync(ViewModel);
        }
    }

    [RelayCommand]
    public void Cancel()
    {
        logger.Info("Write operation cancelled");
        CompletedEvent?.Invoke();
    }

    public async Task GetComparisonReportAsync(IDriveProfile driveProfile)
    {
        ProgressPanel.Header = GUIStrings.ComparingToDrive;
        ProgressPanel.ButtonText = GUIStrings.Cancel;
        ShowProgressPanel();

        try
        {
            var progressBuilder = new TaskProgressReporterBuilder(ProgressPanel.UpdateProgressBar);
            // The awaited result is the report whose write methods RunWrite calls later; a null
            // report leaves the progress panel showing.
            _writeCompatibilityReport = await _drive.WriteRegistersToDrive(driveProfile.Profile, progressBuilder,
                    _cancellationTokenSource.Token);

            if (_writeCompatibilityReport is not null)
            {
                ComparisonViewModel.Populate(_writeCompatibilityReport);
                ShowComparison();
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation comes from ProgressPanelClick, which has already raised CompletedEvent
            // through Cancel, so this only logs.
            logger.Info("User cancelled write comparison");
        }
        catch (Exception exception)
        {
            await ShowMessageBoxAsync(GUIStrings.Error, exception.Message, Icon.Error, MsBox.Avalonia.Enums.ButtonEnum.Ok);
            logger.Error(exception);
            // Any other failure is shown to the user, logged, and then ends the panel through
            // Cancel.
            Cancel();
        }

        return;
    }

    public void ProgressPanelClick()
    {
        // The button text tells the phase: Cancel while comparing or writing, Done after a write
        // succeeds.
        if (ProgressPanel.ButtonText == GUIStrings.Cancel)
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            // A fresh source replaces the cancelled one, so a later comparison does not start with
            // a token that is already cancelled.
            _cancellationTokenSource = new CancellationTokenSource();

            Cancel();

            return;
        }

        if (ProgressPanel.ButtonText == GUIStrings.Done)
        {
            CompletedEvent?.Invoke();
        }
    }

    #region Writing

    /// <summary>
    /// Writes only when the report allows it through CanWrite; a report with nothing to write
    /// closes the panel, and a null report does nothing.
    /// </summary>
    private async void Continue()
    {
        // Nothing to write
        if (_writeCompatibilityReport is { HasParametersToWrite: false })
        {
            CompletedEvent?.Invoke();
            return;
        }

        if (_writeCompatibilityReport is { CanWrite: true })
            await RunWrite(_writeCompatibilityReport.Write);
    }

    /// <summary>
    /// Same as Continue but without the CanWrite check.
    /// </summary>
    private async void ForceWrite()
    {
        // Nothing to write
        if (_writeCompatibilityReport is { HasParametersToWrite: false })
        {
            CompletedEvent?.Invoke();
            return;
        }

        if (_writeCompatibilityReport is not null)
            await RunWrite(_writeCompatibilityReport.Write);
    }

    /// <summary>
    /// Same as ForceWrite but runs the report's WriteAll.
    /// </summary>
    private async void ForceWriteAll()
    {
        // Nothing to write
        if (_writeCompatibilityReport is { HasParametersToWrite: false })
        {
            CompletedEvent?.Invoke();
            return;
        }

        if (_writeCompatibilityReport is not null)
            await RunWrite(_writeCompatibilityReport.WriteAll);
    }

    /// <summary>
    /// Same as ForceWrite but runs WriteAllWithInvalids.
    /// </summary>
    private async void ForceWriteAllIncludingInvalids()
    {
        // Nothing to write
        if (_writeCompatibilityReport is { HasParametersToWrite: false })
        {
            CompletedEvent?.Invoke();
            return;
        }

        if (_writeCompatibilityReport is not null)
            await RunWrite(_writeCompatibilityReport.WriteAllWithInvalids);
    }

    /// <summary>
    /// Shared path for every write handler: it resets the progress panel, runs the chosen report
    /// method with a progress reporter, then switches the button to Done.
    /// </summary>
    private async Task RunWrite(Func<TaskProgressReporterBuilder, Task> writeCommand)
    {
        ProgressPanel.Header = GUIStrings.WritingToDrive;
        ProgressPanel.ButtonText = GUIStrings.Cancel;
        ShowProgressPanel();

        try
        {
            logger.Info("Writing parameters to drive");
            var progressBuilder = new TaskProgressReporterBuilder(ProgressPanel.UpdateProgressBar);
            await writeCommand(progressBuilder);
            // Clearing the report makes any further Continue or ForceWrite call do nothing.
            _writeCompatibilityReport = null;

            // With Done shown, the next click raises CompletedEvent via ProgressPanelClick.
            ProgressPanel.ButtonText = GUIStrings.Done;
        }
        catch (Exception exception)
        {
            await ShowMessageBoxAsync(GUIStrings.Error, exception.Message, Icon.Error, MsBox.Avalonia.Enums.ButtonEnum.Ok);
            logger.Error(exception);
            Cancel();
        }
    }

    #endregion // Writing


    protected override void Dispose(bool disposing)
    {
        // Guards against repeated calls, so the token source is disposed and the handle released
        // only once.
        if (isDisposed)
        {
            return;
        }
        if (disposing)
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _writeCompatibilityReport?.Dispose();
            // Releasing the handle ends this panel's use of _drive.
            _driveHandle.Release();
        }
        _writeCompatibilityReport = null;
        isDisposed = true;
    }

    #region StatePanelSections

    public async Task ShowSelectorAsync()
    {
        var profilesToDisplay =
            DriveProfiles.Where(profile => !profile.Hidden).ToImmutableList();

        // With exactly one visible profile the selector is skipped and comparison starts at once;
        // zero or several visible profiles show the selector.
        if (profilesToDisplay.Count() == 1)
        {
            await SelectDriveAsync(profilesToDisplay[0]?.Profile.UniqueIdentifier!);
        }
        else
        {
            SelectorVisible = true;
            ProgressPanel.IsVisible = false;
            ComparisonVisible = false;
        }
    }

    public void ShowProgressPanel()
    {
        // Cleared on each entry, so the comparison and write phases each start from a reset panel.
        ProgressPanel.ClearPanel();

        SelectorVisible = false;
        ProgressPanel.IsVisible = true;
        ComparisonVisible = false;
    }

    public void ShowComparison()
    {
        SelectorVisible = false;
        ProgressPanel.IsVisible = false;
        ComparisonVisible = true;
    }

    #endregion // StatePanelSections
}
