using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DriveWriters;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using NLog;
using PluginManager.Coms.Profile;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Resources = SYVETEC.MagExplorer.Resources.Resources;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.ParameterWriting
{
    /// <summary>Compares two drives/files for safe writing</summary>
    /// <param name="com">The communication profile used to write to the drive</param>
    /// <param name="file">The file being written to the drive</param>
    /// <param name="drive">The drive being written to by the file</param>
    /// <param name="activeUser">Provides active user</param>
    internal class CompatibilityReport : IWriteCompatibilityReport
    {
        private readonly ComProfile Com;
        /// <summary>
        ///  The file being written to the drive
        /// </summary>
        private readonly Q3Drive File;
        /// <summary>
        ///  The drive being written to by the file
        /// </summary>
        private readonly Q3Drive Drive;
        private readonly IActiveUser activeUser;

        /// <summary>The file being written to the drive</summary>
        private readonly RegisterTable _FileParameters;

        private bool _hasParametersToWrite;
        private uint _parametersInvalidValueCount;
        private bool disposedValue;
        private bool _allowCancel;
        private readonly WriteCompatibilityOverviewGrid _writeCompatibilityOverviewGrid;

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <inheritdoc/>
        /// <remarks>
        ///  The paramiter table to be written to the drive.
        /// </remarks>
        public Table FileParameters => _FileParameters;


        /// <summary>
        ///  Diff of parameters not on the drive
        /// </summary>
        private readonly HashSet<uint> ParameterDiff = [];


        /// <summary>
        ///  Diff of parameters that need writing
        /// </summary>
        private readonly HashSet<uint> ParametersToWrite = [];

        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly WriteCompatibilityOverviewList _writeCompatibilityOverviewList = new();

        public CompatibilityReport(ComProfile com, Q3Drive file, Q3Drive drive, IActiveUser activeUser)
        {
            Com = com;
            Drive = drive;
            this.activeUser = activeUser;
            // The file table is copied against the drive table, and the handler is invoked with
            // each register and its drive counterpart (null when the drive lacks it); this is what
            // fills ParameterDiff and ParametersToWrite.
            _FileParameters = file._parameters.Copy(drive._parameters, DataRowWithCompareChangedHandler);
            File = file;
            // Subscribed after the copy, so the counts are seeded once below and then kept
            // current by the handler on later changes.
            FileParameters.CollectionChanged += MergeParameters_CollectionChanged;
            UpdateCounts(FileParameters);
            foreach (DataRow row in FileParameters.Where(x => !x.Validate()))
            {
                logger.Warn($"{row} is invalid");
            }

            // Writable drive registers the file lacks also count as differences, but they are
            // never added to ParametersToWrite, so the file has no value for them to write.
            ParameterDiff.UnionWith(
                drive._parameters.OfType<Register>()
                .Where(reg => !reg.Attributes.HasFlag(RegisterAttributes.ReadOnly) && !_FileParameters.Contains(reg.RegisterID))
                .Select(reg => reg.RegisterID)
            );

            // NotInFile counts drive registers absent from the file, NotOnDrive the reverse; for
            // example, drive ids {1,2,3} and file ids {2,3,4} give 1 each.
            _writeCompatibilityOverviewList.NotInFile = DiffRegisterCount(drive._parameters, file._parameters);
            _writeCompatibilityOverviewList.NotOnDrive = DiffRegisterCount(file._parameters, drive._parameters);

            // Only a vendor mismatch gets the grid with a fourth row; CanWrite and CanFix stay
            // false while the vendors differ.
            if (File.ParamMetadata.DriveInfo.FirmwareVendorId != Drive.ParamMetadata.DriveInfo.FirmwareVendorId)
            {
                _writeCompatibilityOverviewGrid = new WriteCompatibilityOverviewGrid(File.ParamMetadata.DriveInfo.FirmwareVendorId, Drive.ParamMetadata.DriveInfo.FirmwareVendorId);
            }
            else
            {
                _writeCompatibilityOverviewGrid = new WriteCompatibilityOverviewGrid();
            }

            // Permission changes alter CanBypass, so they are forwarded as a property change; the
            // subscription is removed in Dispose.
            activeUser.OnUpdate += ActiveUser_OnUpdate;

            // GetForId is called on each table only after checking Contains, like
            // CheckParameterEquivalance.
            _writeCompatibilityOverviewGrid.FileUnits = file._parameters.Contains(SpecialRegisters.UnitsSelection) ? file._parameters.GetForId(SpecialRegisters.UnitsSelection).StringValue : string.Empty;
            _writeCompatibilityOverviewGrid.DriveUnits = drive._parameters.Contains(SpecialRegisters.UnitsSelection) ? drive._parameters.GetForId(SpecialRegisters.UnitsSelection).StringValue : string.Empty;
            _writeCompatibilityOverviewGrid.FileDriveVersion = file.ParamMetadata.DriveInfo.Version.Version;
            _writeCompatibilityOverviewGrid.DriveDriveVersion = drive.ParamMetadata.DriveInfo.Version.Version;
            _writeCompatibilityOverviewGrid.FileDriveType = MagExplorer.Resources.Resources.Shared.Quattro3;
            _writeCompatibilityOverviewGrid.DriveDriveType = MagExplorer.Resources.Resources.Shared.Quattro3;
        }

        ///<inheritdoc/>
        public IWriteCompatibilityOverviewGrid WriteCompatibilityOverviewGrid => _writeCompatibilityOverviewGrid;

        ///<inheritdoc/>
        public IWriteCompatibilityOverviewList WriteCompatibilityOverviewList => _writeCompatibilityOverviewList;

        /// <summary>
        /// Keeps the rule that ParametersToWrite is a subset of ParameterDiff and holds only
        /// writable registers that differ from the drive and pass Validate.
        /// </summary>
        private void DataRowWithCompareChangedHandler(Register newReg, Register? compareReg /* Register on drive*/)
        {
            // A read-only file register is dropped when the drive lacks it or also has it
            // read-only; if the drive copy is writable it falls through to the comparison below.
            if (newReg.Attributes.HasFlag(RegisterAttributes.ReadOnly)
                && (compareReg is null || compareReg.Attributes.HasFlag(RegisterAttributes.ReadOnly)))
            {
                // new register in the file is read only and is not on the drive or register on drive is read only
                _ = ParameterDiff.Remove(newReg.RegisterID);
                _ = ParametersToWrite.Remove(newReg.RegisterID);
            }
            else if (compareReg is null)
            {
                // new register is not on the drive and is writable
                _ = ParameterDiff.Add(newReg.RegisterID);
                // A register missing on the drive is shown as a difference but is not written.
                _ = ParametersToWrite.Remove(newReg.RegisterID);
            }
            else if (!newReg.ValueEquals(compareReg))
            {
                // new register value and drive register value are not equal
                _ = ParameterDiff.Add(newReg.RegisterID);
                if (newReg.Validate())
                {
                    // Valid new register values will be written to the Q3
                    _ = ParametersToWrite.Add(newReg.RegisterID);
                }
                else
                {
                    // Invalid new register values will not be written to the Q3
                    _ = ParametersToWrite.Remove(newReg.RegisterID);
                }
            }
            else
            {
                // new register value and drive register value are equal
                _ = ParameterDiff.Remove(newReg.RegisterID);
                _ = ParametersToWrite.Remove(newReg.RegisterID);
            }
            // Recomputed after each change so the setter raises a notification only when the
            // answer flips.
            HasParametersToWrite = ParametersToWrite.Count > 0;
            NotifyPropertyChanged(nameof(ParameterDifferencesCount));
        }

        private void MergeParameters_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender is Table table)
            {
                // Only a Table sender is read; other senders leave the counts unchanged.
                UpdateCounts(table);
            }
        }

        private void UpdateCounts(Table table)
        {
            ParametersInvalidValueCount = table.InvalidCount;
            _writeCompatibilityOverviewList.OverMaximum = table.OverMaxCount;
            _writeCompatibilityOverviewList.UnderMinimum = table.UnderMinCount;
            _writeCompatibilityOverviewList.InvalidSelection = table.InvalidSelectionCount;
        }

        private void ActiveUser_OnUpdate(IActiveUser obj) => NotifyPropertyChanged(nameof(CanBypass));

        /// <summary>
        /// Counts ids in left that are absent from right; the result is never negative and
        /// duplicates in left count each time.
        /// </summary>
        private static uint DiffRegisterCount(RegisterTable left, RegisterTable right)
        {
            ICollection<uint> leftKeys = left.RegisterIds();
            ICollection<uint> rightKeys = right.RegisterIds();

            return (uint)leftKeys.Where(x => !rightKeys.Contains(x)).Count();
        }

        /// <summary>
        /// The drive being written to by the file
        /// </summary>
        public Table DriveParameters => Drive.Parameters;

        private void NotifyPropertyChanged([CallerMemberName] string cmn = "")
        {
            // An empty member name would raise a notification for no property, so it is skipped.
            if (cmn != "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(cmn));
            }
        }

        /// <inheritdoc/>
        public string FileFirmwareVersion => File.ParamMetadata.DriveInfo.Version.Version;
        /// <inheritdoc/>
        public string DriveFirmwareVersion => Drive.ParamMetadata.DriveInfo.Version.Version;

        /// <inheritdoc/>
        public IEnumerable<ulong> ParameterDiffIDs => ParameterDiff.Select(x => (ulong)x);

        /// <inheritdoc/>
        public uint ParameterDifferencesCount => (uint)ParameterDiff.Count;


        /// <inheritdoc/>
        public bool HasParametersToWrite
        {
            get => _hasParametersToWrite;
            // Notifies only on a real change, so the handler can call this for every register
            // without flooding listeners.
            private set
            {
                if (value != _hasParametersToWrite)
                {
                    _hasParametersToWrite = value;
                    NotifyPropertyChanged(nameof(HasParametersToWrite));
                }
            }
        }

        /// <inheritdoc/>
        public uint ParametersInvalidValueCount
        {
            get => _parametersInvalidValueCount;
            set
            {
                _parametersInvalidValueCount = value;
                NotifyPropertyChanged(nameof(ParametersInvalidValueCount));
            }
        }

        /// <inheritdoc/>
        public bool ShouldDisplayBeforeWrite => true;

        /// <inheritdoc/>
        public bool CanWrite => CheckControlModeEtc();

        /// <summary>
        /// Same checks as bypass plus an equal firmware vendor; a vendor mismatch can therefore
        /// never be bypassed into CanWrite.
        /// </summary>
        private bool CheckControlModeEtc() => CheckBypassable()
            && File.ParamMetadata.DriveInfo.FirmwareVendorId == Drive.ParamMetadata.DriveInfo.FirmwareVendorId;

        /// <summary>
        /// A disposed com profile blocks both writing and bypass, as do unequal units selection or
        /// control mode.
        /// </summary>
        private bool CheckBypassable() => !Com.Disposed
            && CheckParameterEquivalance(SpecialRegisters.UnitsSelection)
            && File.ParamMetadata.DriveInfo.ControlMode == Drive.ParamMetadata.DriveInfo.ControlMode;

        /// <summary>
        /// A units register missing from either table counts as not equivalent rather than
        /// throwing.
        /// </summary>
        private bool CheckParameterEquivalance(SpecialRegisters specialRegister)
            => File._parameters.Contains(specialRegister)
                && Drive._parameters.Contains(specialRegister)
                && File._parameters.GetForId(specialRegister).Value == Drive._parameters.GetForId(specialRegister).Value;

        /// <inheritdoc/>
        public bool CanFix => CheckControlModeEtc();

        /// <inheritdoc/>
        public string ReasonForIncompatibility => string.Empty;

        /// <inheritdoc/>
        public bool AllowCancel
        {
            get => _allowCancel;
            set
            {
                if (value != _allowCancel)
                {
                    _allowCancel = value;
                    NotifyPropertyChanged(nameof(AllowCancel));
                }
            }
        }

        /// <inheritdoc/>
        public bool CanBypass => activeUser.HasPermission(Permission.ForceWriteParameters) && CheckBypassable();

        /// <inheritdoc/>
        public ValueTask<bool> VerifyChanges() => new(CanWrite && !Com.Disposed);

        /// <inheritdoc/>
        public Task Write(TaskProgressReporterBuilder reporter) => Com.RunQ3ComTask((com,ct) => Write(reporter,com,ct));
         
        /// <inheritdoc/>
        public Task WriteAll(TaskProgressReporterBuilder reporter) => Com.RunQ3ComTask((com, ct) => WriteAll(reporter, com, ct, false));

        /// <inheritdoc/>
        public Task WriteAllWithInvalids(TaskProgressReporterBuilder reporter) => Com.RunQ3ComTask((com, ct) => WriteAll(reporter, com, ct, true));

        private Task Write(TaskProgressReporterBuilder reporter, IQ3Com com, CancellationToken ct)
        {
            // Writes only ParametersToWrite; the callback lets the writer toggle whether
            // cancelling is offered during the task.
            return DriveWriter.WriteDrive(com, _FileParameters, reporter, (b) => AllowCancel = b, ParametersToWrite, ct);
        }
        private Task WriteAll(TaskProgressReporterBuilder reporter, IQ3Com com, CancellationToken ct, bool allowInvalids = false)
        {
            // Writes every file register the drive also has, not just the differing ones.
            return DriveWriter.WriteDrive(com, _FileParameters, reporter, (b) => AllowCancel = b, GetAllWriteableParameters(allowInvalids), ct, allowInvalids);
        }

        /// <summary>
        /// Get All of the registers that can be written to the drive
        /// </summary>
        /// <param name="allowInvalids"></param>
        /// <returns></returns>
        private HashSet<uint> GetAllWriteableParameters(bool allowInvalids)
        {
            // Filters on the SetPoint data point's Invalid flag; with allowInvalids true the
            // filter is skipped entirely.
            return new HashSet<uint>(
                _FileParameters.OfType<Register>()
                .Where(reg => Drive._parameters.Contains(reg.RegisterID))
                .Where(reg => allowInvalids || !reg.DataPoints[(int)ParameterFieldId.CurrentValue].Attributes.HasFlag(DataPoint.DataAttributes.Invalid))
                .Select(reg => reg.RegisterID)
            );
        }

        #region IDisposable Support
        /// <summary>
        /// Disposes the drive passed in but not the file or the com profile.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // After this the report must not be used, as Drive-backed properties read a
                    // disposed object.
                    Drive.Dispose();
                    activeUser.OnUpdate -= ActiveUser_OnUpdate;
                }
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
