/*
 * Keeps Windows from sleeping while a supplied asynchronous action runs. The private constructor
 * asks the system to stay awake, and Dispose sets the state back to plain continuous. The two
 * static helpers are the only way to create the lock, and each scopes it around the awaited
 * action. On other systems the action just runs.
 */
using NLog;
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

public sealed class SleepLocker : IDisposable
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();
    private SleepLocker()
    {
        if (OperatingSystem.IsWindows())
        {
            logger.Info("Long running task started, preventing sleep!!!");
            ThreadExecutionState.SetThreadExecutionState(EXECUTION_STATE.ES_AWAYMODE_REQUIRED | EXECUTION_STATE.ES_CONTINUOUS | EXECUTION_STATE.ES_SYSTEM_REQUIRED);
        }
    }
    void IDisposable.Dispose()
    {
        if (OperatingSystem.IsWindows())
        {
            logger.Info("Long running task ended, allowing sleep!!!");
            // Passing ES_CONTINUOUS alone clears the away-mode and system-required flags set in
            // the constructor.
            ThreadExecutionState.SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS);
        }
    }

    public static async ValueTask DoActionSleepLocked(Func<ValueTask> task)
    {
        using SleepLocker _ = new();
        // ConfigureAwait(true) resumes on the captured context, so the lock's Dispose runs there
        // after the action completes.
        await task().ConfigureAwait(true);
    }

    public static async ValueTask<T> DoActionSleepLocked<T>(Func<ValueTask<T>> task)
    {
        using SleepLocker _ = new();
        return await task().ConfigureAwait(true);
    }
}

internal static partial class ThreadExecutionState
{
    [LibraryImport("kernel32.dll", SetLastError = true)]
    [SupportedOSPlatform("windows")]
    public static partial EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);
}
