/*
 * Runs the read of a drive's parameters: it picks a profile, choosing it automatically when only
 * one is visible, then runs the load with a progress panel and a cancellation token. The outcome
 * is reported through CompletedEvent, which carries the loaded drive, or null when the user
 * cancels or closes. The panel's single button serves as both Cancel and Done, and
 * ProgressPanelClick tells them apart by its current text. SelectorVisible and
 * ProgressPanel.IsVisible are set in opposition so the selector and the progress panel replace
 * each other on screen.
 */
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MsBox.Avalonia.Enums;
using NLog;

namespace SYVETEC.MagExplorer.GUI.ViewModels;

internal partial class ReadFromDrivePanelViewModel : ViewModelBase, IDisposable
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    public ObservableCollection<IDriveProfile> DriveProfiles { get; }

    [ObservableProperty]
    private bool _selectorVisible = true;

    public ProgressPanelViewModel ProgressPanel { get; } = new() { IsVisible = false };

    /// <summary>
    /// Replaced after each cancel because a cancelled source stays cancelled; a fresh one gives the
    /// next read a live token. It is also cancelled and disposed in Dispose.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource = new();

    public event ReadCompleteEventHandler? CompletedEvent;

    public ReadFromDrivePanelViewModel(IComProfileService profileService)
    {
        DriveProfiles = profileService.ProfileList;
        ProgressPanel.ButtonClicked += ProgressPanelClick;
    }

    // read and cancel stuff

    public async Task SelectDriveAsync(string uniqueID)
    {
        // An identifier that matches no profile leaves everything unchanged.
        var drive = DriveProfiles.FirstOrDefault(x => x.Profile.UniqueIdentifier == uniqueID);
        if (drive != null)
        {
            try
            {
                // Resets the panel from any earlier read, including one that ended with Done,
                // before showing it again.
                ProgressPanel.ClearPanel();
                ProgressPanel.Header = GUIStrings.ReadingParameters;
                ProgressPanel.ButtonText = GUIStrings.Cancel;
                ProgressPanel.IsVisible = true;
                ProgressPanel.IsButtonEnabled = true;
                SelectorVisible = false;

                // The builder is given UpdateProgressBar as its callback, linking load progress to
                // the panel's bars.
                var builder = new TaskProgressReporterBuilder(ProgressPanel.UpdateProgressBar);

                logger.Info("Reading parameters from drive");
                var drv = await drive.DriveFactory.LoadFromProfile(drive.Profile, builder, _cancellationTokenSource.Token);
                // On success the button switches to Done, so a later click takes the completion
                // branch of ProgressPanelClick, and the loaded drive is passed to listeners.
                ProgressPanel.ButtonText = GUIStrings.Done;
                CompletedEvent?.Invoke(drv);
            }
            catch (OperationCanceledException)
            {
                // When the cancel came from the panel button, CompletedEvent has already been
                // raised with null through Cancel, so this only logs.
                logger.Info("User cancelled read operation");
            }
            catch (Exception e) when (e is CommunicationFailureException or UnsupportedCommunicationProfile or AutodetectCommunicationFailure)
            {
                // Only these communication errors are shown to the user and lead back to the
                // selector; any other exception propagates to the caller after the finally block.
                await ShowMessageBoxAsync(GUIStrings.Error, e.Message, Icon.Error);
                logger.Error(e);
                SelectorVisible = true;
            }
            finally
            {
                // Runs on success, cancellation and handled error alike.
                ProgressPanel.IsVisible = false;
            }
        }
    }

    [RelayCommand]
    public void Cancel()
    {
        logger.Info("Read operation cancelled");
        CompletedEvent?.Invoke(null);
    }

    public void ProgressPanelClick()
    {
        // The shared button's meaning is read from its current text.
        if (ProgressPanel.ButtonText == GUIStrings.Cancel)
        {
            // Cancel, dispose and replace, in that order: the running load sees the cancelled
            // token, and the new source keeps later reads from starting already cancelled.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
            Cancel();
        }
        else if (ProgressPanel.ButtonText == GUIStrings.Done)
        {
            CompletedEvent?.Invoke(null);
        }
    }

    public async Task ShowSelectorAsync()
    {
        var visibleProfiles = DriveProfiles
            .Where(profile => !profile.Hidden)
            .ToImmutableList();

        // Exactly one visible profile is read without asking; zero or several visible profiles
        // show the selector instead.
        switch (visibleProfiles.Count())
        {
            case 1:
                {
                    await SelectDriveAsync(visibleProfiles[0]?.Profile.UniqueIdentifier);
                    break;
                }
            default:
                {
                    SelectorVisible = true;
                    ProgressPanel.IsVisible = false;
                    break;
                }
        }
    }

    /// <summary>
    /// Shows an empty progress panel in place of the selector without starting a read.
    /// </summary>
    public void ShowProgressPanel()
    {
        ProgressPanel.ClearPanel();
        SelectorVisible = false;
        ProgressPanel.IsVisible = true;
    }

    private bool isDisposed = false;

#pragma warning disable IDE0022 // disposed in base class
    protected override void Dispose(bool disposing)
#pragma warning restore IDE0022
    {
        // The flag turns repeated Dispose calls into no-ops; with disposing true, any running read
        // is cancelled before its token source is disposed.
        if (!isDisposed)
        {
            if (disposing)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }
        }

        isDisposed = true;
    }
}
