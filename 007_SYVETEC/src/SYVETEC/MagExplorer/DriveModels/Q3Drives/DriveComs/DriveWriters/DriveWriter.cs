/*
 * Writes a filtered set of registers to a Q3 drive over an IQ3Com link, wrapped in a write
 * transaction where the drive supports one. It also reads the connected drive and passes it, with
 * a model drive, to a CompatibilityReport. WriteDrive checks the link, reads firmware, selects
 * registers, sizes a progress task to the selection and hands off to WriteBatch. WriteBatch opens
 * the transaction, runs WriteParameters, then closes it with a reason and finishes the reporter.
 */
using TaskTracker = SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DriveReaders;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.ParameterWriting;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services;
using SYVETEC.MagExplorer.Utilities.Utilities;
using com.syvetec.q3.serial_com.features.write_parameter;
using PluginManager.Coms.Profile;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DriveWriters;

internal static class DriveWriter
{
    public static async Task<IWriteCompatibilityReport> GenerateWriteCompatibilityReport(ComProfile profile, Q3Drive drive, TaskTracker.TaskProgressReporterBuilder reporter, ISettings settings, CancellationToken cancellation)
    {
        // The read runs inside profile.RunQ3ComTask, which supplies the IQ3Com and token for the
        // duration of the read.
        var loadedDrive = await profile.RunQ3ComTask(async (IQ3Com com, CancellationToken ct) =>
        {
            return await DriveReader.ReadDrive(com, reporter, settings, [], ct);

        }, cancellation).AllowContextSwitch();

        // The report gets the caller's model drive, the freshly read loadedDrive and
        // settings.ActiveUser.
        return new CompatibilityReport(profile, drive, loadedDrive, settings.ActiveUser);
    }

    public static async Task WriteDrive(IQ3Com com, RegisterTable registers, TaskTracker.TaskProgressReporterBuilder reporter, Action<bool> CancelProperty, IReadOnlyCollection<uint> ParameterFilter, CancellationToken cancellation = default, bool allowInvalids = false)
    {
        // Fails with CommunicationFailureException before any firmware read or transaction when
        // the link cannot be established.
        if (!com.EnsureConnected()) throw new TaskTracker.CommunicationFailureException();

        await DriveReader.ReadFirmware(com, cancellation);

        // A register is kept only if it is not ReadOnly, its CurrentValue data point is not
        // flagged Invalid unless allowInvalids is true, and its RegisterID is in ParameterFilter.
        // For example, a writable register whose current value is Invalid is dropped by default
        // and written when allowInvalids is true. An empty filter selects nothing, yet the
        // transaction is still opened and closed.
        ImmutableArray<Register> parametersToWrite = registers.OfType<Register>().Where(reg => !reg.Attributes.HasFlag(RegisterAttributes.ReadOnly) && (allowInvalids || !reg.DataPoints[(int)ParameterFieldId.CurrentValue].Attributes.HasFlag(PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.DataPoint.DataAttributes.Invalid)) && ParameterFilter.Contains(reg.RegisterID)).ToImmutableArray();
        // The progress total equals the selection count, matching the one Increment per register
        // in WriteParameters.
        TaskTracker.TaskProgressReporter rootReporter = reporter.DeterminateTask(MagExplorer.Resources.Resources.Shared.WriteToDrive, parametersToWrite.Length);
        await WriteBatch(com, CancelProperty, parametersToWrite, rootReporter, cancellation);
    }

    private static async Task WriteBatch(IQ3Com com, Action<bool> CancelProperty, ImmutableArray<Register> parametersToWrite, TaskTracker.TaskProgressReporter rootReporter, CancellationToken cancellation)
    {
        // Becomes false only when the drive rejects the start request; such drives then get no end
        // request.
        var sendEndTransaction = true;

        try
        {
            Response_Write_Transaction_Start storedResp = await com.WriteRead<Request_Write_Transaction_Start, Response_Write_Transaction_Start>(cancellation);
            // CancelProperty receives the MDriveCachesInNonVolatile flag from the start response.
            CancelProperty(storedResp.MDriveCachesInNonVolatile);
        }
        catch (TaskTracker.DriveDoesNotSupportRequestException)
        {
            sendEndTransaction = false;
        }

        // Stays Completed unless a catch below changes it.
        Transaction_End_Reason endReason = Transaction_End_Reason.Completed;
        try
        {
            await WriteParameters(com, parametersToWrite, rootReporter, cancellation);
        }
        catch (Exception e) when (e is not IOException and not OperationCanceledException)
        {
            endReason = Transaction_End_Reason.Error;
            throw;
        }
        catch (OperationCanceledException)
        {
            endReason = Transaction_End_Reason.UserCanceled;
        }
        finally
        {
            if (sendEndTransaction)
            {
                Request_Write_Transaction_End finRequest = new() { MEndReason = endReason };
                // After a user cancel the caller's token is already cancelled, so
                // CancellationToken.None keeps it from aborting the end request.
                await com.WriteRead<Request_Write_Transaction_End, Response_Write_Transaction_End>(finRequest, endReason == Transaction_End_Reason.UserCanceled ? CancellationToken.None : cancellation);
            }

            // Reached after the end request whether the writes succeeded, were cancelled or
            // failed.
            rootReporter.Finish();
        }
    }

    private static async Task WriteParameters(IQ3Com com, ImmutableArray<Register> parametersToWrite, TaskTracker.TaskProgressReporter rootReporter, CancellationToken cancellation)
    {
        foreach (Register reg in parametersToWrite)
        {
            // A ReadOnly register is skipped but still counted toward progress.
            if (!reg.Attributes.HasFlag(RegisterAttributes.ReadOnly))
            {
                await reg.WriteRegister(com, rootReporter, cancellation);
            }
            rootReporter.Increment();
        }
    }
}
