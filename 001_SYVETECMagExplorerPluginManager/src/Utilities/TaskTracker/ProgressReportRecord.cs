/*
 * Immutable snapshot records of one task's progress at a moment, each carrying the task's Guid,
 * name, finished flag and a tree of nested subtask snapshots. Determinate reports add a Total
 * beside Complete, indeterminate ones keep only a count, and warning reports carry an IWarning
 * instead of progress.
 */
using System.Collections.Immutable;
using PluginManager.Utilities.TaskTracker;

namespace SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;

public abstract record ProgressReport(Guid TaskGuid, string TaskName, ImmutableArray<ProgressReport> SubtaskReports, bool IsFinished);
public record DeterminateProgressReport(Guid TaskGuid, string TaskName, uint Complete, uint Total, ImmutableArray<ProgressReport> SubtaskReports, bool IsFinished) : ProgressReport(TaskGuid, TaskName, SubtaskReports, IsFinished) {
    /// <summary>
    /// The shorter constructors fill in an empty SubtaskReports array and, unless one is given,
    /// IsFinished = false, for tasks reported without subtasks.
    /// </summary>
    public DeterminateProgressReport(Guid TaskGuid, string TaskName, uint Complete, uint Total) :
        this(TaskGuid, TaskName, Complete, Total, [], false) { }
    public DeterminateProgressReport(Guid TaskGuid, string TaskName, uint Complete, uint Total, bool isFinished) :
        this(TaskGuid, TaskName, Complete, Total, [], isFinished) { }
    public DeterminateProgressReport(Guid TaskGuid, string TaskName, uint Complete, uint Total, ImmutableArray<ProgressReport> SubtaskReports) :
        this(TaskGuid, TaskName, Complete, Total, SubtaskReports, false) { }
}
public record IndeterminateProgressReport(Guid TaskGuid, string TaskName, uint Complete, ImmutableArray<ProgressReport> SubtaskReports, bool IsFinished) : ProgressReport(TaskGuid, TaskName, SubtaskReports, IsFinished) {
    public IndeterminateProgressReport(Guid TaskGuid, string TaskName, uint Complete) :
        this(TaskGuid, TaskName, Complete, [], false) { }
    public IndeterminateProgressReport(Guid TaskGuid, string TaskName, uint Complete, bool isFinished) :
        this(TaskGuid, TaskName, Complete, [], isFinished) { }
    public IndeterminateProgressReport(Guid TaskGuid, string TaskName, uint Complete, ImmutableArray<ProgressReport> SubtaskReports) :
        this(TaskGuid, TaskName, Complete, SubtaskReports, false) { }
}
/// <summary>
/// A warning is a leaf: it always has no subtask reports and is never marked finished, so it says
/// nothing about the task's state.
/// </summary>
public record WarningReport(Guid TaskGuid, string TaskName, IWarning Warning) : ProgressReport(TaskGuid, TaskName, [], false);
