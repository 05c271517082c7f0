/*
 * Gives the console helpers used while commands run: red error lines, and live progress bars that
 * follow a tracked task. MonitorTask listens to the reporter's progress events until the watched
 * task ends. Warning reports are gathered into the caller's list. Every other report updates a bar
 * keyed by its TaskGuid, and its subtask reports do the same. Once the task completes, the handler
 * is removed and leftover bars are closed.
 */
using Spectre.Console;

using IWarning = global::PluginManager.Utilities.TaskTracker.IWarning;
using Markup = Spectre.Console.Markup;

namespace SYVETEC.MagExplorer.Mage.Utilities;

internal static class AnsiConsoleExtension
{
    /// <summary>
    /// MarkupLineInterpolated escapes the interpolated message, so square brackets in it print as
    /// text.
    /// </summary>
    public static void WriteExceptionOrMessage(this IAnsiConsole console, Exception e)
    {
        AnsiConsole.MarkupLineInterpolated($"[red]{e.Message}[/]");
    }

    public static void WriteMessageWithStackTrace(this IAnsiConsole console, string Message)
    {
        AnsiConsole.MarkupLineInterpolated($"[red]{Message}[/]");
    }

    internal static async Task MonitorTask(this ProgressContext ctx, SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.TaskProgressReporterBuilder Reporter, Task task, List<IWarning> warnings)
    {
        var tasks = new Dictionary<Guid, ProgressTask>();

        // Progress<T> can raise its events on thread-pool threads. This object serializes the
        // handler, the warning list and the dictionary of bars.
        var key = new object();
        // Warning reports are collected into the caller's list and never drawn as progress bars.
        // The list is added to under the lock.
        EventHandler<SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.ProgressReport> onProgressChanged = (object? sender, SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.ProgressReport report) => {
            if (report is SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.WarningReport warnReport)
            {
                lock (key)
                {
                    warnings.Add(warnReport.Warning);
                }
                return;
            }

            lock (key)
            {
                UpdateTasks(ctx, tasks, report);
            }
        };
        ((Progress<SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.ProgressReport>)Reporter).ProgressChanged += onProgressChanged;

        // Reports arrive through the handler while this await is pending.
        await task;

        ((Progress<SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.ProgressReport>)Reporter).ProgressChanged -= onProgressChanged;

        lock (key)
        {
            // A bar still running here is stopped and filled to its maximum, so a bar at 10 of 40
            // ends showing 40 of 40.
            foreach (var (_, progressTask) in tasks)
            {
                if (!progressTask.IsFinished)
                {
                    progressTask.StopTask();
                    progressTask.IsIndeterminate = false;
                    progressTask.Value = progressTask.MaxValue;
                }
            }
        }
    }

    private static void UpdateTasks(ProgressContext ctx, Dictionary<Guid, ProgressTask> tasks, SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.ProgressReport report)
    {
        UpdateTask(ctx, tasks, report);
        UpdateSubtasks(ctx, tasks, report);
    }

    private static void UpdateSubtasks(ProgressContext ctx, Dictionary<Guid, ProgressTask> tasks, SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.ProgressReport report)
    {
        // Walks the report tree depth first, so each nested subtask gets its own bar.
        foreach (var subReport in report.SubtaskReports)
        {
            UpdateTask(ctx, tasks, subReport);
            UpdateSubtasks(ctx, tasks, subReport);
        }
    }

    private static void UpdateTask(ProgressContext ctx, Dictionary<Guid, ProgressTask> tasks, SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.ProgressReport report)
    {
        // The bar is looked up by TaskGuid, and ctx.AddTask with the report's TaskName is passed
        // as its factory.
        global::PluginManager.Utilities.Dictionary.GetOrPut(tasks, report.TaskGuid, out ProgressTask task, () => ctx.AddTask(report.TaskName));

        // A determinate report with Total 40 and Complete 10 sets the bar to 10 of 40. Any other
        // report type leaves the bar's mode and values unchanged.
        switch (report)
        {
            case SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.IndeterminateProgressReport _:
                task.IsIndeterminate = true;
                break;

            case SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.DeterminateProgressReport determinate:
                task.IsIndeterminate = false;
                task.MaxValue = determinate.Total;
                task.Value = determinate.Complete;
                break;
        }

        // Stopping happens after the value update, so the final count is still shown.
        if (report.IsFinished)
            task.StopTask();
    }
}
