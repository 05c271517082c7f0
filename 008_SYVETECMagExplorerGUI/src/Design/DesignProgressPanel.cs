/*
 * Fills a design-time progress panel with fixed sample content: a header, two determinate bars at
 * 75 and 30, one indeterminate bar and two warnings, so the previewer can show each bar style at
 * once.
 */
using SYVETEC.MagExplorer.GUI.ViewModels;

namespace SYVETEC.MagExplorer.GUI.Design;

/// <summary>
/// A design time 'fake' <see cref="ProgressPanelViewModel"/> instance.
/// </summary>
internal class DesignProgressPanel : ProgressPanelViewModel
{
    public DesignProgressPanel()
    {
        Header = "Writing firmware...";
        ProgressBars.Add(new ViewModels.ProgressBar(default)   // default Guid value fits our test design purposes.
        {
            MessageText = "Determinate Task Name",
            Progress = 75u,
        });
        ProgressBars.Add(new ViewModels.ProgressBar(default)
        {
            MessageText = "Determinate Task Name",
            Progress = 30u,
        });
        ProgressBars.Add(new ViewModels.ProgressBar(default)
        {
            MessageText = "Indeterminate Task Name",
            IsIndeterminate = true,
        });
        WarningMessages.Add("First Warning!");
        WarningMessages.Add("Second Warning!");
        // Shows the action button in its disabled state in the preview.
        IsButtonEnabled = false;
    }
}
