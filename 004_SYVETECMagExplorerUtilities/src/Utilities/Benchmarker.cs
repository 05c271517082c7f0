/*
 * Measures one total span with a shared stopwatch plus any number of named branches, each timed by
 * DoTimed and folded into running min, max and average statistics kept per name. Start and Stop
 * bracket the total, and Log writes the total and every branch at trace level under the given tag.
 */
using System.Diagnostics;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

public sealed class Benchmarker
{
    /// <summary>
    /// Statistics for one branch name; MinTime starts at the largest TimeSpan so the first sample
    /// always replaces it.
    /// </summary>
    private class BranchItem
    {
        public TimeSpan MinTime = TimeSpan.MaxValue;
        public TimeSpan MaxTime = TimeSpan.Zero;
        public TimeSpan AverageTime = TimeSpan.Zero;

        public uint itemCount;

        public required string Name;

        public void Update(TimeSpan ts)
        {
            if (ts < MinTime)
                MinTime = ts;

            if (ts > MaxTime)
                MaxTime = ts;

            // Running mean without storing samples: with an average of 10 ms over 2 items, a 40 ms
            // sample gives (20 + 40) / 3 = 20 ms.
            if (itemCount == 0)
                AverageTime = ts;
            else
                AverageTime = ((AverageTime * itemCount) + ts) / (itemCount + 1);
            itemCount++;
        }
    }
    private readonly NLog.Logger logger;

    readonly Stopwatch fullStopwatch;

    readonly Dictionary<string, BranchItem> branchWatches;

    readonly string tag;
    public Benchmarker(string tag)
    {
        logger = NLog.LogManager.GetCurrentClassLogger();
        fullStopwatch = new Stopwatch();

        branchWatches = [];
        this.tag = tag;
    }

    public void Start() => fullStopwatch.Start();

    public void Stop() => fullStopwatch.Stop();

    public T DoTimed<T>(string name, Func<T> action)
    {
        Stopwatch stopWatch = new Stopwatch();
        // Timing is recorded in finally, so a call whose action throws still counts toward its
        // branch.
        try
        {
            stopWatch.Start();
            return action();
        }
        finally
        {
            stopWatch.Stop();
            if (!branchWatches.TryGetValue(name, out BranchItem? bi))
            {
                bi = new BranchItem { Name = name };
                branchWatches[name] = bi;
            }
            bi.Update(stopWatch.Elapsed);
        }
    }

    public void Log()
    {
        logger.Trace("{tag} Total Time: {totalTime}", tag, fullStopwatch.Elapsed);
        foreach (var (name, bi) in branchWatches)
        {
            logger.Trace("{tag}->{branchName}: Min {minTime}, Average {totalTime}, max {maxTime}, count: {count}"
                , tag, name, bi.MinTime, bi.AverageTime, bi.MaxTime, bi.itemCount);
        }
    }
}
