/*
 * Turns task progress reports into an observable list of progress bars and a list of warning
 * messages for binding. It also exposes one button whose clicks are forwarded to subscribers
 * through ButtonClicked. Callers push each report into UpdateProgressBar, which matches bars to
 * tasks by GUID and recurses into subtask reports. Finished bars are dropped while more than one
 * bar remains.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SYVETEC.MagExplorer.GUI.ViewModels;

internal partial class ProgressPanelViewModel : ViewModelBase
{
    // progress widget stuff

    public ObservableCollection<ProgressBar> ProgressBars { get; } = [];

    public ObservableCollection<string> WarningMessages { get; } = [];

    public ProgressPanelViewModel()
    {
        Header = GUIStrings.ReadingParameters;
    }

    // button stuff

    [ObservableProperty]
    private string _buttonText = GUIStrings.Cancel;

    [ObservableProperty]
    private bool _isVisible = true;

    [ObservableProperty]
    private bool _isButtonEnabled = true;

    public event ButtonEventHandler? ButtonClicked;

    [RelayCommand]
    public void ButtonClick()
    {
        ButtonClicked?.Invoke();
    }

    /// <summary>
    /// Looks up the bar by task GUID, and on first sight creates and appends one titled with the
    /// task name. It then feeds every subtask report back through UpdateProgressBar, so child bars
    /// are created and updated before the parent's own values are applied.
    /// </summary>
    private ProgressBar FindOrCreateProgressBar(ProgressReport report)
    {
        var progressBar = ProgressBars.FirstOrDefault(progressBar => progressBar.ProgressGuid == report.TaskGuid);
        if (progressBar == null)
        {
            progressBar = new ProgressBar(report.TaskGuid)
            {
                MessageText = report.TaskName
            };
            ProgressBars.Add(progressBar);
        }

        foreach (var subreport in report.SubtaskReports)
        {
            UpdateProgressBar(subreport);
        }

        return progressBar;
    }

    public void UpdateProgressBar(ProgressReport report)
    {
        var target = FindOrCreateProgressBar(report);

        if (report is DeterminateProgressReport drp)
        {
            target.IsIndeterminate = false;
            // The percentage is Complete divided by Total as a float, scaled to 100 and truncated;
            // for example 3 of 8 gives 37.5, which is stored as 37.
            target.Progress = (uint)((float)drp.Complete / drp.Total * 100);
        }
        else if (report is IndeterminateProgressReport)
        {
            target.IsIndeterminate = true;
            // A finished indeterminate task switches to a full determinate bar so that it reads as
            // complete.
            if (report.IsFinished)
            {
                target.IsIndeterminate = false;
                target.Progress = 100;
            }
        }
        else if (report is WarningReport wr)
        {
            WarningMessages.Add(wr.Warning.Message);
        }

        // Finished bars are removed only while another bar exists, so the last bar stays on screen
        // showing its final state.
        if (ProgressBars.Count > 1 && report.IsFinished)
        {
            ProgressBars.Remove(target);
        }
    }

    /// <summary>
    /// Empties both bars and warnings so a new operation starts from a blank panel.
    /// </summary>
    public void ClearPanel()
    {
        ProgressBars.Clear();
        WarningMessages.Clear();
    }
}

internal partial class ProgressBar : ObservableObject
{
    public ProgressBar(Guid guid)
    {
        // The non-nullable backing field needs a value here; an object initializer may then set
        // MessageText.
        _messageText = "";
        ProgressGuid = guid;
    }

    public Guid ProgressGuid { get; set; }

    [ObservableProperty]
    private uint _progress;

    [ObservableProperty]
    private string _messageText;

    [ObservableProperty]
    private bool _isIndeterminate;
}
