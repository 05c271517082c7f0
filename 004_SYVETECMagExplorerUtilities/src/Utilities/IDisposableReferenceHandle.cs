namespace SYVETEC.MagExplorer.Utilities.Utilities;

/// <summary>
/// Contract for a handle over an IDisposable item, with Release and callbacks running synchronous
/// or asynchronous code against it.
/// </summary>
public interface IDisposableReferenceHandle<out T> 
    where T : IDisposable
{
    T GetItem();
    void Release();
    R WithItem<R>(Func<T, R> action);
    void WithItem(Action<T> action);
    Task<R> WithItemAsync<R>(Func<T, Task<R>> action);
    Task WithItemAsync(Func<T, Task> action);
}
