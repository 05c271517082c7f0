/*
 * Implements the upgrader contract for a drive whose upgrader could not be loaded. Both check
 * methods return the stored failure cause, so any caller that tests for null sees a refusal. Both
 * upgrade methods throw an IOException, and disposing releases nothing. Cause exposes the
 * exception that came with the failure, if there was one.
 */
using System.IO;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SharedResources = SYVETEC.MagExplorer.Resources.Resources;
using IDeviceFirmwareUpgrader = SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel.IDeviceFirmwareUpgrader;
using System;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DFU;

internal readonly struct QUpdaterLoadFailed : IDeviceFirmwareUpgrader
{
    private readonly string failCause;
    private readonly Exception? ex;

    /// <summary>
    /// Chains to the other constructor to store the cause, then keeps the exception.
    /// </summary>
    public QUpdaterLoadFailed(string failCause, Exception? ex)
        : this(failCause)
    {
        this.ex = ex;
    }

    internal QUpdaterLoadFailed(string failCause)
    {
        this.ex = null;
        this.failCause = failCause;
    }

    public ValueTask<string?> CanUpgradeAsync()
    {
        return ValueTask.FromResult<string?>(this.failCause);
    }

    public void Dispose()
    {
    }

    public ValueTask DisposeAsync()
    {
        return ValueTask.CompletedTask;
    }

    public ValueTask UpgradeAsync(TaskProgressReporterBuilder _)
    {
        // The method is not async, so the IOException is thrown at the call itself rather than
        // when the returned task is awaited.
        throw new IOException(SharedResources.InternalErrors.UpdateNotSupported);
    }

    public ValueTask<string?> CanUpgradeAlreadyDFUAsync()
    {
        return ValueTask.FromResult<string?>(this.failCause);
    }

    public ValueTask UpgradeAlreadyDFUAsync(TaskProgressReporterBuilder reporter)
    {
        throw new IOException(SharedResources.InternalErrors.UpdateNotSupported);
    }

    public Exception? Cause => this.ex;
}
