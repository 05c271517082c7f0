using System.Collections.Immutable;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;

/// <summary>
/// Represents a single row in the header
/// </summary>
public record HeaderRow(
    ImmutableArray<IDataColumn> Columns,
    Index IDColumn)
{ }
