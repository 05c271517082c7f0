namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable
{
    using System;
    using System.Runtime.CompilerServices;

    using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
    using SYVETEC.MagExplorer.Utilities.Utilities;

    /// <summary>
    /// Values are bit flags and can be combined; None must stay zero.
    /// </summary>
    [Flags]
    public enum ColumnAttributes
    {
        None = 0x00_00,

        /// <summary>
        /// Column must be unique. Typically a word. Not user displayable.
        /// </summary>
        UniqueIndex = 0x00_01,
        /// <summary>
        /// AKA Canonical. There must only be one column with the unique index <see cref="PrimaryIndex" />. Not user displayable.
        /// </summary>
        PrimaryIndex = 0x00_02,
        /// <summary>
        /// Doesn't apply to cache context. Only here for the column creation context.
        /// </summary>
        ValueColumn = 0x00_04,
    }

    /// <summary>
    /// Controls the visibility of columns depending on the visualization type.
    /// </summary>
    [Flags]
    public enum ColumnDisplayFilter
    {
        /// <summary>
        /// Flags; a column can be shown in both the TUI and the GUI.
        /// </summary>
        None = 0x00_00,
        TUI = 0x00_01,
        GUI = 0x00_02,
        AHmi = 0x00_04,
        All = TUI | GUI | AHmi
    }
}
