using System.Runtime.CompilerServices;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

/// <summary>
/// ConfigureAwait(false) overloads, so awaits in this library resume on a pool thread instead of
/// the UI context.
/// </summary>
public static class AsyncExtensions
{
    /// <summary>
    /// Wraps the stream in the cross Async Context
    /// </summary>
    /// <param name="stream">Stream to wrap</param>
    /// <returns>Wrapped stream that won't carry the sync context</returns>
    public static Stream AllowContextSwitch(this Stream stream) =>
        new ConfiguredAsyncStream(stream, false);

    /// <summary>
    /// Gets the awaiter for the task configured to not return to sync.
    /// </summary>
    /// <param name="async">task full</param>
    public static ConfiguredTaskAwaitable AllowContextSwitch(this Task @async) => @async.ConfigureAwait(false);

    /// <summary>
    /// Gets the awaiter for the task configured to not return to sync.
    /// </summary>
    /// <typeparam name="T">Inner Return Type of the task</typeparam>
    /// <param name="async">task full</param>
    public static ConfiguredTaskAwaitable<T> AllowContextSwitch<T>(this Task<T> @async) => @async.ConfigureAwait(false);

    /// <summary>
    /// Gets the awaiter for the task configured to not return to sync.
    /// </summary>
    /// <typeparam name="T">Inner Return Type of the task</typeparam>
    /// <param name="async">task full</param>
    public static ConfiguredValueTaskAwaitable<T> AllowContextSwitch<T>(this ValueTask<T> @async) => @async.ConfigureAwait(false);

    /// <summary>
    /// Gets the awaiter for the task configured to not return to sync.
    /// </summary>
    /// <param name="async">task full</param>
    public static ConfiguredValueTaskAwaitable AllowContextSwitch(this ValueTask @async) => @async.ConfigureAwait(false);
}
