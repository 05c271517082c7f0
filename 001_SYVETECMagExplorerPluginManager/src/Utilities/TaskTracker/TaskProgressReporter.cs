/*
 * Tracks nested tasks as a tree of reporters whose state becomes ProgressReport snapshots
 * delivered through a Progress<ProgressReport>. The builder creates a root reporter wired to
 * itself, while subtasks have no reporter of their own and sit in their parent's Children, so
 * emissions go up to the root, which rebuilds the whole tree. A total of -1 marks a task as
 * indeterminate.
 */
using System.Collections.Immutable;
using PluginManager.Utilities.TaskTracker;

namespace SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;

public sealed class TaskProgressReporterBuilder : Progress<ProgressReport> {
    public TaskProgressReporterBuilder() : base() {
        
    }
    public TaskProgressReporterBuilder(Action<ProgressReport> ProgressReportCallback) : base(ProgressReportCallback) {

    }

    public TaskProgressReporter DeterminateTask(string taskName, int Total) {
        return new InnerTaskProgressReporter(taskName, Total, this);
    }
    public TaskProgressReporter IndeterminateTask(string taskName) {
        // -1 marks an unknown total: BuildProgressReport yields an IndeterminateProgressReport
        // whenever TotalCount is negative.
        return new InnerTaskProgressReporter(taskName, -1,this);
    }
}

public abstract class TaskProgressReporter : IDisposable {
    public TaskProgressReporter MakeIntegratedSubtask(string TaskName, int TotalCount) {
        IntegratedTaskProgressReporter innerReport = new(TaskName, TotalCount, this);
        Children.Add(innerReport);
        return innerReport;
    }
    public TaskProgressReporter MakeIntegratedSubtask(string TaskName) {
        IntegratedTaskProgressReporter innerReport = new(TaskName, -1, this);
        Children.Add(innerReport);
        return innerReport;
    }
    /// <summary>
    /// An ordinary subtask keeps its own count and adds one to this task's Complete when it
    /// finishes, e.g. a parent with total 3 and three subtasks reaches 3/3 once all finish.
    /// </summary>
    public TaskProgressReporter MakeSubtask(string TaskName, int TotalCount) {
        NonIntegratedTaskProgressReporter innerReport = new(TaskName, TotalCount, this);
        Children.Add(innerReport);
        return innerReport;
    }
    public TaskProgressReporter MakeSubtask(string TaskName) {
        NonIntegratedTaskProgressReporter innerReport = new(TaskName, -1, this);
        Children.Add(innerReport);
        return innerReport;
    }
    /// <summary>
    /// Nothing is emitted here; the new total shows in the next report, and a negative value makes
    /// that report indeterminate.
    /// </summary>
    public void UpdateTotal(int TotalCount) => this.TotalCount = TotalCount;
    public virtual void Increment() {
        Complete++;
        Emit();
    }
    public virtual void Increment(uint by) {
        Complete += by;
        Emit();
    }
    public virtual void Finish() => IsFinished = true;
    internal virtual void Emit() => Reporter?.Report(BuildProgressReport());
    protected bool disposedValue { get; private set; } = false;
    private readonly string _TaskName;
    public string TaskName => _TaskName;
    public Guid TaskGuid { get; } = Guid.NewGuid();
    public bool IsFinished { get; private set; }
    public uint Complete { get; protected set; }
    protected int TotalCount;
    protected TaskProgressReporter(string taskName, IProgress<ProgressReport>? reporter) {
        _TaskName = taskName;
        Reporter = reporter;
    }
    protected TaskProgressReporter(string taskName) {
        _TaskName = taskName;
        Reporter = null;
    }
    internal abstract ProgressReport BuildProgressReport();
    private readonly IProgress<ProgressReport>? Reporter;
    internal virtual void ReportWarning(WarningReport warning) => Reporter?.Report(warning);
    protected virtual void Dispose(bool disposing) {
        if (!disposedValue) {
            if (disposing) {
                // Disposing finishes the task, so a using block marks a subtask done;
                // disposedValue keeps a second Dispose from finishing it again.
                Finish();
            }

            disposedValue = true;
        }
    }

    public void Dispose() {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
    /// <summary>
    /// The warning is stamped with this reporter's Guid and name before it is forwarded up toward
    /// the root's listener.
    /// </summary>
    public void ReportWarning(IWarning warning) => ReportWarning(new WarningReport(TaskGuid, TaskName, warning));
    protected readonly List<TaskProgressReporter> Children = [];
}

file class InnerTaskProgressReporter : TaskProgressReporter {
    internal InnerTaskProgressReporter(string taskName, int total, IProgress<ProgressReport>? reporter) : base(taskName, reporter) {
        TotalCount = total;
        Emit();
    }
    protected InnerTaskProgressReporter(string taskName, int total) : base(taskName) {
        TotalCount = total;
        Emit();
    }
    internal override ProgressReport BuildProgressReport() {
        ProgressReport newReport = (TotalCount >= 0) ?
            new DeterminateProgressReport(TaskGuid, TaskName, Complete, (uint)TotalCount, [.. Children.Select(x => x.BuildProgressReport())], IsFinished)
            : new IndeterminateProgressReport(TaskGuid, TaskName, Complete, [.. Children.Select(x => x.BuildProgressReport())], IsFinished);
        // Finished children are pruned only after being included, so each finished subtask appears
        // in exactly one report with IsFinished set.
        Children.RemoveAll(x => x.IsFinished);
        return newReport;
    }
}
file class IntegratedTaskProgressReporter : InnerTaskProgressReporter {
    private readonly TaskProgressReporter? Parent;
    internal IntegratedTaskProgressReporter(string taskName, int total, TaskProgressReporter parent) : base(taskName, total) {
        Parent = parent;
        // Emit already ran in the base constructor while Parent was still null, which the ?.
        // tolerates; this call makes the parent emit once Parent is set.
        Emit();
    }
    internal sealed override void Emit() => Parent?.Emit();
    public override void Increment() {
        Complete++;
        // The same amount is added to the parent and on up through integrated ancestors, e.g.
        // child 2 and parent 5 become 3 and 6; the parent's Increment does the emitting.
        Parent!.Increment();
    }
    public override void Increment(uint by) {
        Complete += by;
        Parent!.Increment(by);
    }
    internal override void ReportWarning(WarningReport warning) => Parent!.ReportWarning(warning);
}
file class NonIntegratedTaskProgressReporter : InnerTaskProgressReporter {
    private readonly TaskProgressReporter Parent;
    internal NonIntegratedTaskProgressReporter(string taskName, int total, TaskProgressReporter parent) : base(taskName, total) {
        Parent = parent;
    }

    public override void Increment() {
        Complete++;
        // This Emit only reaches the null Reporter of a subtask; Parent.Emit is what sends an
        // updated tree that includes this subtask's count.
        Emit();
        Parent.Emit();
    }
    public override void Increment(uint by) {
        Complete += by;
        Emit();
        Parent.Emit();
    }

    public override void Finish() {
        // The guard keeps a repeated Finish, or a Dispose after Finish, from adding a second unit
        // to the parent.
        if (IsFinished) return;
        base.Finish();
        Parent.Increment();
    }
    internal override void ReportWarning(WarningReport warning) => Parent.ReportWarning(warning);
}
