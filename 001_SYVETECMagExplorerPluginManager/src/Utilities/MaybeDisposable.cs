/*
 * Holds a disposable value and disposes it only if allowDispose was true at construction, so one
 * using statement serves both owned and borrowed values.
 */
using System;

namespace SYVETEC.MagExplorer.PluginManager.Utilities;


public readonly ref struct MaybeDisposable<T> where T:IDisposable
{
    public readonly T value;
    private readonly bool allowDispose;
    public MaybeDisposable(T value, bool allowDispose)
    {
        this.value = value;
        this.allowDispose = allowDispose;
    }

    public void Dispose()
    {
        if (allowDispose)
        {
             value.Dispose();
        }
    }
}
