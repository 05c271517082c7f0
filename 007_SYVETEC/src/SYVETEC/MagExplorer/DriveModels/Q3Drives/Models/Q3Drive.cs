/*
 * Holds one loaded Q3 drive parameter file and exposes it through the Drive base type, built from
 * parameter metadata, file metadata, a menu tree and a register table. Parameter lookups by path
 * go to the register table, and a path may carry a query that sets a register's value. Saving
 * writes the registers in RegisterID order through ParWriter and then marks them saved, while
 * writes to a connected drive go to DriveWriter. The register table's Corrupt flag blocks both
 * drive writes and save marking, and the table is disposed with the drive. Q3DriveInfo carries the
 * identity a connected drive reports.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DriveWriters;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.MenuTree;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Resources.Resources;
using SYVETEC.MagExplorer.Utilities.Contracts;
using PluginManager.Utilities;
using DataRow = SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.DataRow;
using Table = SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.Table;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;

public class Q3Drive : Drive
{
    #region Startup

    private readonly ISettings Settings;
    internal readonly Q3ParamMetadata ParamMetadata;
    internal readonly FileMetadata _fileMetadata;

    private readonly IReadOnlyList<IFileExporter> _exporters;

    private readonly Q3MenuNode _menuTree;

    internal readonly RegisterTable _parameters;

    public override FileMetadata FileMetadata => _fileMetadata;

    public override string DriveVersion => ParamMetadata.DriveInfo.Version.Version;

    public override IReadOnlyList<IFileExporter> Exporters => _exporters;

    /// <summary>
    /// The first group names the drive, its firmware version text and the control mode read from
    /// the register table; the second group holds the file timestamps.
    /// </summary>
    public override IEnumerable<IEnumerable<ExportMetadataItem>> ExportMetadata =>
    [
        [
            NewMetadataItem(Shared.Drive, Shared.Quattro3),
            NewMetadataItem(Shared.Version,  DriveVersion),
            NewMetadataItem(Shared.Mode,     _parameters.driveInfo.ControlMode.ToString())
        ],
        FileMetadataExportItems()
    ];

    private IEnumerable<ExportMetadataItem> FileMetadataExportItems()
    {
        yield return NewMetadataItem(Shared.CapturedAt, FileMetadata.CreationTime.ToString());
        // ModifiedAt is listed only when the file changed after capture, so an untouched file
        // exports just its capture and export times.
        if (FileMetadata.ModifiedTime > FileMetadata.CreationTime)
            yield return NewMetadataItem(Shared.ModifiedAt, FileMetadata.ModifiedTime.ToString());
        // The local clock is read on each enumeration, so enumerating twice can give different
        // ExportedAt values.
        yield return NewMetadataItem(Shared.ExportedAt, DateTime.Now.ToString());
    }

    internal Q3Drive(Q3ParamMetadata paramMetadata, FileMetadata fileMetadata, Q3MenuNode menuNode,
        RegisterTable parameters,ISettings settings,
        IEnumerable<IFileExporter> exporters) : base(fileMetadata.CreationTime)
    {
        _menuTree = menuNode;
        ParamMetadata = paramMetadata;
        _parameters = parameters;
        _fileMetadata = fileMetadata;
        Settings = settings;

        // Only exporters that declare support for Q3Drive files are kept, and they are copied into
        // an immutable array.
        _exporters = exporters.Where(x => x.SupportsFile<Q3Drive>()).ToImmutableArray();
    }

    #endregion

    public override HeaderRow Header => ParameterFieldIdLists.HeaderRow;

    public override MenuNode MenuTree => _menuTree;

    public override Table Parameters => _parameters;

    public override bool ChangedSinceLoad => _parameters.UnsavedCount != 0;

    public override bool GetParameter(Uri parameterPath, out DataRow item)
    {
        // A null from the indexer means there is no such parameter, and the method then returns
        // false.
        item = _parameters[parameterPath];

        // A query such as ?set=5 is applied only to Register items; other row kinds are returned
        // without it.
        if (item is Register register && parameterPath.Query.Length != 0)
            HandleQuery(register, parameterPath.Query);

        return item != null;
    }

    /// <summary>
    /// A corrupt register table is refused with InvalidOperationException before any compatibility
    /// check or write begins.
    /// </summary>
    public override Task<IWriteCompatibilityReport> WriteRegistersToDrive(global::PluginManager.Coms.Profile.ComProfile profile,
        TaskProgressReporterBuilder reporter, CancellationToken cancellation = default) =>
            !_parameters.Corrupt
                ? DriveWriter.GenerateWriteCompatibilityReport(profile, this, reporter, Settings, cancellation)
                : throw new InvalidOperationException();

    public override async Task SaveFileAsync(FileInfo file)
    {
        // Create File
        await Task.Run(async () => await Q3Drives.ParIO.ParWriter.SaveFileAsync(ParamMetadata, _fileMetadata, file, _menuTree, 
            _parameters.Cast<Register>().AsParallel().OrderBy(x => x.RegisterID), CancellationToken.None));

        // Registers are marked saved only after the write completes and the table is not corrupt;
        // if the write throws, the exception passes out before this point and the registers stay
        // unsaved.
        if (!_parameters.Corrupt)
            foreach (var register in Registers())
                register.OnSave();
    }

    private IEnumerable<Register> Registers()
    {
        foreach (var dataItem in _parameters)
            if (dataItem is Register register)
                yield return register;
    }

    private static void HandleQuery(Register register, string QueryString)
    {
        if (QueryString is null or [])
            return;

        // A leading '?' as given by Uri.Query is dropped, and the rest splits on ';', so
        // "?set=5;x=1" gives "set=5" and "x=1".
        IEnumerable<ReadOnlyMemory<char>> queries = QueryString[0] == '?'
            ? QueryString.AsMemory(1).Split(';')
            : QueryString.AsMemory().Split(';');

        foreach (ReadOnlyMemory<char> CurrentRequest in queries)
        {
            var request = CurrentRequest.Split('=').ToImmutableArray();
            // Pieces without exactly one '=' are skipped, so "set" or "set=1=2" change nothing.
            if (request.Length == 2)
                HandleRequest(register, request[0].Span, request[1].Span);
        }
    }

    private static void HandleRequest(Register register, ReadOnlySpan<char> QueryKey, ReadOnlySpan<char> QueryValue)
    {
        // Only the set key is acted on, and only with an integer value; "set=abc" leaves the
        // register unchanged.
        if (QueryKey.Matches("set") && int.TryParse(QueryValue, out var val))
            register.Value = val;
    }

    private static ExportMetadataItem NewMetadataItem(string key, string value) =>
        new (2, 4, key, value);

    private bool isDisposed;

    protected override void Dispose(bool disposing)
    {
        // Calls after the first do nothing, and the register table is disposed only when disposing
        // is true.
        if (!isDisposed)
        {
            if (disposing)
            {
                _parameters.Dispose();
            }

            isDisposed = true;
        }
    }
}

/// <summary>
/// With no firmware version text, the fallback string matches no version pattern, so Version reads
/// as 0.0.0 and prints "0000.00".
/// </summary>
internal readonly record struct Q3DriveInfo(Q3DriveVersion Version, Q3.DriveDataItem.ControlMode ControlMode, int FirmwareVendorId)
{
    /// <summary>
    /// The identity a drive reports; its drive mode numbers are those of ControlMode.
    /// </summary>
    public Q3DriveInfo(com.syvetec.q3.serial_com.features.drive_information.Response_Drive_Info _driveType)
        : this(new Q3DriveVersion(_driveType.MFwSupportMask, _driveType.MFwVersion?.Value ?? "Unknown Firmware Version"),
               (Q3.DriveDataItem.ControlMode)_driveType.MDriveMode, (int)_driveType.MVendorId)
    {
    }
}
