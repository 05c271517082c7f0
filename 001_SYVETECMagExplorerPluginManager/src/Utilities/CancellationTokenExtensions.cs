/*
 * Lets code await a CancellationToken directly, resuming once the token is cancelled.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace SYVETEC.MagExplorer.PluginManager.Utilities;

/// <summary>
///     allows CancellationToken to be awaited until it is cancelled
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class CancellationTokenAwaiter : INotifyCompletion, ICriticalNotifyCompletion
{
    private readonly CancellationToken _token;

    public CancellationTokenAwaiter(CancellationToken ct)
    {
        _token = ct;
    }

    /// <summary>
    /// If the token is already cancelled, the await continues at once. Otherwise OnCompleted
    /// registers the continuation with the token, which runs it when cancellation happens.
    /// </summary>
    public bool IsCompleted => _token.IsCancellationRequested;

    public void OnCompleted(Action continuation) => _token.Register(continuation);
    public void UnsafeOnCompleted(Action continuation) => _token.Register(continuation);
}

/// <summary>
///     Enables CancellationToken awaiting
/// </summary>
public static class CancellationTokenExtensions
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static CancellationTokenAwaiter GetAwaiter(this CancellationToken ct) => new CancellationTokenAwaiter(ct);
}
