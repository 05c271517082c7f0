/*
 * Shows a task's counts through the shared resource formats: only the total once the task is
 * finished, otherwise the current value against the total.
 */
using Spectre.Console;
using Spectre.Console.Rendering;
using Res = SYVETEC.MagExplorer.Resources.Resources.Shared;

namespace SYVETEC.MagExplorer.Mage.Utilities.AnsiConsoleLives;

public sealed class ParameterCountColumn : ProgressColumn
{
    /// <inheritdoc/>
    public override IRenderable Render(RenderOptions options, ProgressTask task, TimeSpan deltaTime)
    {
        var Maximum = task.MaxValue;

        return task.IsFinished
            ? new Markup(string.Format(Res.ParameterCount, Maximum))
            : new Markup(string.Format(Res.ParameterToTotalCount, task.Value, Maximum));
    }
}
