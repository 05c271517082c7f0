/*
 * Shows two drive parameter tables side by side so they can be compared, with the left table
 * editable and savable back to its file and the right table read-only. The constructor takes a
 * drive from each reference handle, reads that drive's Parameters table and builds the grids at
 * once. Each change to the filter choice or filter text, and each successful save, runs a fresh
 * comparison and rebuilds both grid sources and their columns. A column is shown or made editable
 * based on its GUI display flag and the active user's access rights. Dispose releases both
 * handles, and only on the first call.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Models.TreeDataGrid;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using SYVETEC.MagExplorer.GUI.Converters;
using SYVETEC.MagExplorer.GUI.Services;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.Utilities.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MsBox.Avalonia.Enums;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.GUI.ViewModels
{
    internal partial class CompareTabViewModel : ViewModelBase
    {
        #region Fields
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The left handle is kept and released in Dispose together with the right handle.
        /// </summary>
        private readonly IDisposableReferenceHandle<Drive> _leftDriveHandle;
        /// <summary>
        /// Taken from the left handle in the constructor; its Parameters table is the editable
        /// side, and this drive writes the file on save.
        /// </summary>
        private readonly Drive _leftDrive;
        private readonly Table _leftTable;
        /// <summary>
        /// Set to the target path after SaveFileAsync succeeds.
        /// </summary>
        private FileInfo _leftFile;

        private readonly IDisposableReferenceHandle<Drive> _rightDriveHandle;
        private readonly Drive _rightDrive;
        /// <summary>
        /// Shown only through read-only columns, because UpdateView passes isReadOnly as true for
        /// this table.
        /// </summary>
        private readonly Table _rightTable;
        private readonly IFilesService _filesService;
        /// <summary>
        /// Makes sure the handles are released at most once, even if Dispose runs several times.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Starting with the differences-only filter means the grids built by the constructor show
        /// only rows that differ.
        /// </summary>
        private string _selectedFilter = GUIStrings.DifferencesOnly;
        private string _filterString = "";
        #endregion

        #region Properties
        public string SelectedFilter
        {
            get => _selectedFilter;
            set
            {
                // The view is rebuilt on every assignment, even when SetProperty finds the value
                // unchanged, because its result is not checked.
                SetProperty(ref _selectedFilter, value);
                UpdateView();
            }
        }
        /// <summary>
        /// Any selection that matches neither known string falls back to NoFilter, so adding an
        /// entry to Filter without a branch here shows everything.
        /// </summary>
        private Table.FilterOptions FilterOptions
        {
            get
            {
                // The match is exact and case-sensitive against the localized strings that also
                // fill Filter, so the two must stay identical.
                if (SelectedFilter.Equals(GUIStrings.DifferencesOnly, StringComparison.InvariantCulture))
                {
                    return Table.FilterOptions.DifferencesOnly;
                }
                else if (SelectedFilter.Equals(GUIStrings.DifferencesOrModified, StringComparison.InvariantCulture))
                {
                    return Table.FilterOptions.ModifiedOrDifferent;
                }
                else
                {
                    return Table.FilterOptions.NoFilter;
                }
            }
        }
        public string FilterString
        {
            get => _filterString;
            set
            {
                SetProperty(ref _filterString, value);
                UpdateView();
            }
        }

        public string LeftHeader { get; }
        public string RightHeader { get; }

        public IActiveUser ActiveUser { get; }

        /// <summary>
        /// The choices offered for SelectedFilter; FilterOptions maps each one back to a table
        /// filter mode.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Filter { get; } = new()
        {
            GUIStrings.DifferencesOnly,
            GUIStrings.DifferencesOrModified,
            GUIStrings.All
        };

        #endregion

        #region Observables
        /// <summary>
        /// UpdateView replaces these generated properties with new sources instead of editing them,
        /// so bound grids are notified through a property change.
        /// </summary>
        [ObservableProperty]
        private FlatTreeDataGridSource<DataRow> _leftDataGridSource = new(Array.Empty<DataRow>());
        [ObservableProperty]
        private FlatTreeDataGridSource<DataRow> _rightDataGridSource = new(Array.Empty<DataRow>());
        #endregion
        #region Constructors
        public CompareTabViewModel(FileInfo leftFile, IDisposableReferenceHandle<Drive> leftDriveHandle, string rightHeader, IDisposableReferenceHandle<Drive> rightDriveHandle, IActiveUser activeUser, IFilesService filesService)
        {
            _leftFile = leftFile;
            // SaveButtonPressedAsync later builds its target path from this header, so saving
            // writes back to the file the left drive was opened from.
            LeftHeader = leftFile.FullName;
            _leftDriveHandle = leftDriveHandle;
            _leftDrive = leftDriveHandle.GetItem();
            _leftTable = _leftDrive.Parameters;

            RightHeader = rightHeader;
            _rightDriveHandle = rightDriveHandle;
            _rightDrive = rightDriveHandle.GetItem();
            _rightTable = _rightDrive.Parameters;

            ActiveUser = activeUser;
            _filesService = filesService;

            Header = GUIStrings.ComparisonTab;
            SetIcon("dual_screen_span_regular");
            // Saving is disabled when the left table is marked Corrupt; this is checked only once,
            // at construction.
            SaveEnabled = !_leftDrive.Parameters.Corrupt;
            logger.Info($"Comparison tab created.");
            // UpdateView reads both tables, so it must run after both have been assigned.
            UpdateView();
        }
        #endregion
        #region Methods
        private void GenerateColumns(FlatTreeDataGridSource<DataRow> source, Table table, bool isReadOnly = false)
        {
            for (int i = 0; i < table.HeaderRow.Columns.Count(); i++)
            {
                IDataColumn column = table.HeaderRow.Columns[i];
                // The binding uses the column's index in the header row, not its position among
                // shown columns. If column 1 is hidden, for example, the grid columns bind
                // DataPoints[0] and DataPoints[2].
                string columnString = $"DataPoints[{i}]";
                if (IsColumnVisible(column))
                {
                    // An editable column needs write access and isReadOnly set to false, so the
                    // right table never gets edit columns.
                    if (IsColumnEditable(column) && !isReadOnly)
                    {
                        source.Columns.Add(CreateEditColumn(column.Name, columnString));
                    }
                    else
                    {
                        source.Columns.Add(CreateReadOnlyColumn(column.Name, columnString));
                    }
                }
            }
        }
        private TemplateColumn<DataRow> CreateEditColumn(string columnName, string bindingString)
        {
            IDataTemplate readCellTemplate = new FuncDataTemplate<DataRow>((x, ns) =>
            {
                return new ContentControl()
                {
                    [!ContentControl.ContentProperty] = new Binding(bindingString),
                };
            });
            IDataTemplate editCellTemplate = new FuncDataTemplate<DataRow>((x, ns) =>
            {
                Label label = new Label()
                {
                    [!ContentControl.ContentProperty] = new Binding($"{bindingString}.Text"),
                };
                // Each class is turned on by a converter: Edit from the point's AccessFlags,
                // Invalid from the data point itself, and Unsaved from its Attributes.
                label.BindClass("Edit", new Binding($"{bindingString}.AccessFlags") { Converter = Converters.Converters.WriteAccessConverter }, this);
                label.BindClass("Invalid", new Binding(bindingString) { Converter = Converters.Converters.InvalidDataPointConverter }, this);
                label.BindClass("Unsaved", new Binding($"{bindingString}.Attributes") { Converter = Converters.Converters.UnsavedDataPointConverter }, this);
                return new ContentControl()
                {
                    Content = label
                };
            });
            // By argument order, editCellTemplate (the label with the state classes) is the normal
            // cell template, and readCellTemplate, bound to the whole data point, is shown while a
            // cell is being edited.
            return new TemplateColumn<DataRow>(columnName,
                editCellTemplate,
                readCellTemplate,
                null,
                new()
                {
                    BeginEditGestures = BeginEditGestures.F2 | BeginEditGestures.DoubleTap | BeginEditGestures.Tap
                });
        }
        private TemplateColumn<DataRow> CreateReadOnlyColumn(string columnName, string bindingString)
        {
            // The text is hidden whenever the read-access converter returns false for the point's
            // AccessFlags. No editing template is given, so these cells cannot be edited.
            IDataTemplate readCellTemplate = new FuncDataTemplate<DataRow>((x, ns) =>
            {
                return new ContentControl()
                {
                    Content = new TextBlock()
                    {
                        [!TextBlock.TextProperty] = new Binding($"{bindingString}.Text"),
                        [!Control.IsVisibleProperty] = new Binding($"{bindingString}.AccessFlags") { Converter = Converters.Converters.ReadAccessConverter },
                    }
                };
            });
            return new TemplateColumn<DataRow>(columnName,
                readCellTemplate);
        }

        private void UpdateView()
        {
            if (!Avalonia.Controls.Design.IsDesignMode)
            {
                // Compare runs again on every call. If its result is not an ICompareTable, the
                // current sources are kept.
                if (_leftTable.Compare(_rightTable) is ICompareTable compareTable)
                {
                    // The sort arguments are fixed; only the filter text and filter mode come from
                    // the view model. View, called for the Left side, returns the row sets for
                    // both grids.
                    Table.FilterAndSortInstructions filterAndSortInstructions = new(null, 0, "", FilterString, FilterOptions);
                    (var leftDataRows, var rightDataRows) = compareTable.View(new(filterAndSortInstructions, FilterSortTable.Left));
                    LeftDataGridSource = new(leftDataRows);
                    RightDataGridSource = new(rightDataRows);
                }
            }
            else
            {
                // In the designer, the raw tables are shown unfiltered and no comparison is made.
                LeftDataGridSource = new(new System.Collections.ObjectModel.ObservableCollection<DataRow>(_leftTable));
                RightDataGridSource = new(new System.Collections.ObjectModel.ObservableCollection<DataRow>(_rightTable));
            }
            // Columns are added after the sources are replaced, because each new source starts
            // without columns.
            GenerateColumns(LeftDataGridSource, _leftTable);
            GenerateColumns(RightDataGridSource, _rightTable, true);
        }

        public bool IsColumnVisible(IDataColumn column)
        {
            // A column is visible only if it is flagged for the GUI and the active user has read
            // access to it.
            return (column.DisplayFilter.HasFlag(ColumnDisplayFilter.GUI)) && (ActiveUser.GetAccess(column.Access).HasFlag(AccessFlags.Read));
        }

        public bool IsColumnEditable(IDataColumn column)
        {
            return (column.DisplayFilter.HasFlag(ColumnDisplayFilter.GUI)) && (ActiveUser.GetAccess(column.Access).HasFlag(AccessFlags.Write));
        }

        [RelayCommand]
        public async Task SaveButtonPressedAsync()
        {
            // The target is always the left file path from construction, so this saves in place.
            if (new FileInfo(LeftHeader) is FileInfo outFile)
            {
                await SaveFileAsync(outFile);
            }
        }

        public async Task SaveFileAsync(FileInfo fileInfo)
        {
            try
            {
                logger.Info($"Save file: {fileInfo.FullName}");
                await _leftDrive.SaveFileAsync(fileInfo);
                // The file reference and the view change only after the drive has written
                // successfully. On failure, both stay as they were.
                _leftFile = fileInfo;
                UpdateView();
            }
            catch (Exception ex)
            {
                // The exception message is shown to the user and the full exception is logged; it
                // is not rethrown.
                await ShowMessageBoxAsync("Error", ex.Message, Icon.Error);
                logger.Error(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // When disposing is false, the instance is only marked as disposed and the handles
                // are not released.
                if (disposing)
                {
                    _leftDriveHandle.Release();
                    _rightDriveHandle.Release();
                }
                isDisposed = true;
            }
        }
        #endregion
    }
}
