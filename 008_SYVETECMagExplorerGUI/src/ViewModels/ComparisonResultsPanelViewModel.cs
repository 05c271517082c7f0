/*
 * Backs a panel that shows the result of a parameter write-compatibility check. Populate copies a
 * report's grid and list items, difference count and write flags into observable properties that
 * the view binds to. The button commands only raise events, so the owner must subscribe to them to
 * act on the user's choice.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting;
using SYVETEC.MagExplorer.Resources;
using Microsoft.Extensions.Logging;
using NLog;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.GUI.ViewModels
{
    internal partial class ComparisonResultsPanelViewModel : ViewModelBase
    {
        public ComparisonResultsPanelViewModel()
        {
        }

        [ObservableProperty]
        private ObservableCollection<WriteCompatibilityOverviewItem> _overviewGrid = [];

        [ObservableProperty]
        private ObservableCollection<WriteCompatibilityListItemSection> _overviewList = [];

        [ObservableProperty]
        private bool _hasParametersToWrite;

        [ObservableProperty]
        private uint _totalDifferences;

        [ObservableProperty]
        private bool _continueEnabled;

        [ObservableProperty]
        private string _continueButtonText = GUIStrings.Continue;

        [ObservableProperty]
        private bool _showForceWriteButton = true;

        [RelayCommand]
        private void Continue()
        {
            // The null-conditional invoke means a press with no subscriber does nothing; the same
            // holds for the other four commands.
            ContinueEvent?.Invoke();
        }

        [RelayCommand]
        private void ForceWrite()
        {
            ForceWriteEvent?.Invoke();
        }

        [RelayCommand]
        private void ForceWriteAll()
        {
            ForceWriteAllEvent?.Invoke();
        }

        [RelayCommand]
        private void ForceWriteAllWithInvalids()
        {
            ForceWriteAllIncludingInvalidsEvent?.Invoke();
        }

        [RelayCommand]
        private void Cancel()
        {
            CancelEvent?.Invoke();
        }

        public event ButtonEventHandler ContinueEvent;
        public event ButtonEventHandler ForceWriteEvent;
        public event ButtonEventHandler ForceWriteAllEvent;
        public event ButtonEventHandler ForceWriteAllIncludingInvalidsEvent;
        public event ButtonEventHandler CancelEvent;

        public void Populate(IWriteCompatibilityReport report)
        {
            if (report.WriteCompatibilityOverviewGrid != null)
            {
                // Each collection is replaced with a fresh copy, so the view gets one property
                // change rather than per-item updates. A null section leaves the previous items in
                // place.
                OverviewGrid = [.. report.WriteCompatibilityOverviewGrid.OverviewItems];
            }
            if (report.WriteCompatibilityOverviewList != null)
            {
                OverviewList = [.. report.WriteCompatibilityOverviewList.OverviewItems];
            }
            TotalDifferences = report.ParameterDifferencesCount;
            ContinueEnabled = report.CanWrite;
            // Force write is offered only when a normal write is blocked but the report allows a
            // bypass. For example, CanWrite false with CanBypass true shows it, and CanWrite true
            // hides it.
            ShowForceWriteButton = !report.CanWrite && report.CanBypass;
            HasParametersToWrite = report.HasParametersToWrite;
            // The label is set on both branches, so a panel reused after a report with nothing to
            // write does not keep showing Done.
            if (report.HasParametersToWrite)
            {
                ContinueButtonText = GUIStrings.Continue;
            }
            else
            {
                ContinueButtonText = GUIStrings.Done;
            }
        }
    }
}
