/*
 * View model for one parameter tab. It shows a drive's parameter table in a tree data grid,
 * filtered by the selected menu node, a text filter and a modified-only flag, and its columns
 * depend on the active user's access. Any change to the node, filter text or flag rebuilds the
 * grid source and its columns. Save, Save As and Export go through a file picker on the desktop
 * main window and then call the drive or one of its exporters. Every comparison ends by raising
 * CreateCompareTabEvent with this tab's file and drive handle as the left side, and it requires
 * the tab to have a file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Models.TreeDataGrid;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Platform.Storage;
using SYVETEC.MagExplorer.GUI.Converters;
using SYVETEC.MagExplorer.GUI.Services;
using SYVETEC.MagExplorer.GUI.Views;
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.MenuTree;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.Utilities.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;

namespace SYVETEC.MagExplorer.GUI.ViewModels
{
	internal partial class ParameterTabViewModel : ViewModelBase
	{
		private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		private readonly IComProfileService _profileService;
		public IActiveUser ActiveUser { get; }
		public IDisposableReferenceHandle<Drive> DriveHandle { get; }
		private readonly IFilesService _filesService;
		private readonly IRootDriveFactory _rootDriveFactory;
		/// <summary>
		/// Taken once from DriveHandle in the constructor; all table, save and export calls go
		/// through this instance.
		/// </summary>
		private readonly Drive _drive;
		/// <summary>
		/// Null means the tab has no file yet, so Save falls back to Save As and every comparison
		/// is refused.
		/// </summary>
		private FileInfo? _fileInfo;
		public FileInfo? FileInfo
		{
			get => _fileInfo;
			set => _fileInfo = value;
		}
		public ObservableCollection<MenuNode> MenuNodes { get; }
		private MenuNode? _selectedNode;
		public MenuNode? SelectedNode
		{
			get => _selectedNode;
			// UpdateDataGrid runs even when SetProperty reports no change, so assigning the same
			// node still rebuilds the grid.
			set { SetProperty(ref _selectedNode, value); UpdateDataGrid(); }
		}
		private bool _showOnlyModifiedParams;
		public bool ShowOnlyModifiedParams
		{
			get => _showOnlyModifiedParams;
			set
			{
				SetProperty(ref _showOnlyModifiedParams, value);
				UpdateDataGrid();
			}
		}

		private string _filterString = "";
		public string FilterString
		{
			get => _filterString;
			set
			{
				SetProperty(ref _filterString, value);
				UpdateDataGrid();
			}
		}


		[ObservableProperty]
		private FlatTreeDataGridSource<DataRow> _dataRows = new FlatTreeDataGridSource<DataRow>([]);

		[ObservableProperty]
		private bool _writePanelVisible;
		public WriteToDrivePanelViewModel WriteToDriveViewModel { get; }

		[ObservableProperty]
		private bool _readPanelVisible;
		public ReadFromDrivePanelViewModel ReadFromDriveViewModel { get; }

		[ObservableProperty]
		private bool _isTabSelectorOpen;

		/// <summary>
		/// Filled by CompareToTab with the candidate tabs offered in the tab selector.
		/// </summary>
		public ObservableCollection<ParameterTabViewModel> ParameterTabs { get; set; } = [];
		[ObservableProperty]
		private ParameterTabViewModel? _otherTab;

		public event CompareToTabHandler? CompareToTabEvent;
		public event CompareHandler? CreateCompareTabEvent;
		public event ButtonEventHandler? DriveAccessStarted;
		public event ButtonEventHandler? DriveAccessComplete;

		private bool isDisposed = false;

		public ParameterTabViewModel(IComProfileService profileService, IActiveUser user, IFilesService filesService, 
			IRootDriveFactory rootDriveFactory, IDisposableReferenceHandle<Drive> driveHandle, FileInfo? fileInfo = null)
		{
			_profileService = profileService;
			ActiveUser = user;
			_filesService = filesService;
			_rootDriveFactory = rootDriveFactory;
			DriveHandle = driveHandle;
			// The handle itself is kept in DriveHandle so it can be passed to compare tabs and
			// released in Dispose.
			_drive = driveHandle.GetItem();
			_fileInfo = fileInfo;
			Header = fileInfo?.Name ?? GUIStrings.NewParameterFile;
			// The tree has a single root, the drive's whole menu tree. It is also the first
			// selection, so the first grid uses the root's menu code.
			MenuNodes = [_drive.MenuTree];
			// Set through the field, so the setter's update does not run here. The grid is built
			// once by the UpdateDataGrid call near the end of the constructor.
			_selectedNode = _drive.MenuTree;
			WriteToDriveViewModel = new WriteToDrivePanelViewModel(_profileService, DriveHandle, user);
			WriteToDriveViewModel.CompletedEvent += WriteToDriveCompleted;
			ReadFromDriveViewModel = new ReadFromDrivePanelViewModel(_profileService);
			ReadFromDriveViewModel.CompletedEvent += ReadFromDriveCompleted;
			SetIcon("document_regular");
			UpdateDataGrid();
			// A corrupt table disables Save and Save As, while Export stays enabled.
			SaveEnabled = !_drive.Parameters.Corrupt;
			SaveAsEnabled = !_drive.Parameters.Corrupt;
			ExportEnabled = true;
			logger.Info("New tab created: " + Header);
		}
		private void UpdateDataGrid()
		{
			// Showing only modified parameters maps to the table's ModifiedOnly filter. Menu code,
			// text filter and this option are applied together, sorted ascending with no sort
			// column.
			Table.FilterOptions filterOptions = ShowOnlyModifiedParams ? Table.FilterOptions.ModifiedOnly : Table.FilterOptions.NoFilter;
			var view = _drive.Parameters.View(new Table.FilterAndSortInstructions(null, Table.SortOrder.Ascending, 
				SelectedNode?.MenuCode ?? "", FilterString, filterOptions));

			// Each update creates a new source with no columns, so GenerateColumns must follow to
			// add them again.
			DataRows = new FlatTreeDataGridSource<DataRow>(view);
			GenerateColumns();
		}

		private void GenerateColumns()
		{
			for(int index = 0; index < _drive.Parameters.HeaderRow.Columns.Count(); index++)
			{
				var column = _drive.Parameters.HeaderRow.Columns[index];
				// Header position i binds to DataPoints[i] of each row, so the third header column
				// binds "DataPoints[2]". Hidden columns still advance the index, which keeps later
				// bindings aligned.
				var bindingString = $"DataPoints[{index}]";
				// A column is shown only if it carries the GUI display filter and the user
				// has Read access. Write access on top of that adds an editor template.
				if (IsColumnVisible(column))
				{
					if (IsColumnEditable(column))
					{
						DataRows.Columns.Add(CreateColumn(column.Name, bindingString, editColumn: true));
					}
					else
					{
						DataRows.Columns.Add(CreateColumn(column.Name, bindingString, editColumn: false));
					}
				}
			}
		}

		/// <summary>
		/// The display cell is a Label bound to the data point's Text, and it is hidden through
		/// ReadAccessConverter. The editing template exists only for editable columns. It presents
		/// the data point object through a ContentControl, so its look comes from whatever data
		/// template matches it.
		/// </summary>
		private TemplateColumn<DataRow> CreateColumn(string columnName, string bindingString, bool editColumn)
		{
			IDataTemplate? cellEditorTemplate = null;
			if (editColumn)
			{
				cellEditorTemplate = new FuncDataTemplate<DataRow>((_, _) =>
				{
					return new ContentControl
					{
						[!ContentControl.ContentProperty] = new Binding(bindingString)
					};
				});
			}

			return new TemplateColumn<DataRow>(columnName, cellTemplate: new FuncDataTemplate<DataRow>((_, _) =>
			{
				var cellDataTemplate = new Label
				{
					[!ContentControl.ContentProperty] = new Binding(bindingString + ".Text"),
					[!Visual.IsVisibleProperty] = new Binding(bindingString + ".AccessFlags")
					{
						Converter = Converters.Converters.ReadAccessConverter
					}
				};
				// Each BindClass toggles its style class as the converted value changes. The three
				// classes are independent, so a cell can be Edit and Unsaved at once.
				cellDataTemplate.BindClass("Edit", new Binding(bindingString + ".AccessFlags")
				{
					Converter = Converters.Converters.WriteAccessConverter
				}, this);
				cellDataTemplate.BindClass("Invalid", new Binding(bindingString)
				{
					Converter = Converters.Converters.InvalidDataPointConverter
				}, this);
				cellDataTemplate.BindClass("Unsaved", new Binding(bindingString + ".Attributes")
				{
					Converter = Converters.Converters.UnsavedDataPointConverter
				}, this);

				return new ContentControl()
				{
					Content = cellDataTemplate
				};
			}), cellEditingTemplate: cellEditorTemplate, options: new TemplateColumnOptions<DataRow>()
			{
				BeginEditGestures = BeginEditGestures.Tap
					| BeginEditGestures.DoubleTap
					| BeginEditGestures.F2
			});
		}
		[RelayCommand]
		public async Task SaveButtonPressedAsync()
		{
			// With a known file the tab saves in place. Otherwise the user is asked for a path
			// through Save As.
			if (_fileInfo != null)
			{
				await SaveFileAsync(_fileInfo);
				return;
			}
			await SaveAsButtonPressedAsync();
		}
		/// <summary>
		/// Fire-and-forget wrappers around the Task versions for callers that cannot await.
		/// </summary>
		public async void SaveButtonPressed() => await SaveButtonPressedAsync();
		public async void SaveAsButtonPressed() => await SaveAsButtonPressedAsync();

		[RelayCommand]
		public async Task SaveAsButtonPressedAsync()
		{
			// Without a classic desktop lifetime whose main window is a MainWindow, nothing is
			// saved and no error is shown.
			if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop
				&& desktop.MainWindow is MainWindow window)
			{
				var fileSaveOptions = new FilePickerSaveOptions()
				{
					Title = GUIStrings.SaveParameterFile,
					DefaultExtension = "param",
					FileTypeChoices = [FilesService.ParameterFiles],
					ShowOverwritePrompt = true
				};

				var file = await _filesService.SaveFileDialogAsync(window, fileSaveOptions);
				// A null result means the picker was cancelled, and nothing is saved.
				if (file is not null)
				{
					var fileInfo = new FileInfo(file.Path.LocalPath);
					await SaveFileAsync(fileInfo);
				}
			}
		}

		public async Task SaveFileAsync(FileInfo fileInfo)
		{
			try
			{
				logger.Info("Save file: " + fileInfo.FullName);
				// The path and header change only after the save succeeds. On failure they stay as
				// they were, and the error is shown and logged, not thrown. CheckIfSavedAsync
				// therefore detects a failed save only through ChangedSinceLoad.
				await _drive.SaveFileAsync(fileInfo);
				_fileInfo = fileInfo;
				Header = _fileInfo.Name;
			}
			catch (Exception ex)
			{
				await ShowMessageBoxAsync(GUIStrings.Error, ex.Message, Icon.Error);
				logger.Error(ex);
			}
		}

		[RelayCommand]
		public async Task WriteToDrive()
		{
			// The panel is shown and DriveAccessStarted is raised before the selector opens.
			// WriteToDriveCompleted hides the panel and raises DriveAccessComplete.
			WritePanelVisible = true;
			DriveAccessStarted?.Invoke();
			await WriteToDriveViewModel.ShowSelectorAsync();
		}
		private void WriteToDriveCompleted()
		{
			WritePanelVisible = false;
			DriveAccessComplete?.Invoke();
		}

		private void ReadFromDriveCompleted(IDisposableReferenceHandle<Drive>? rightDrive)
		{
			ReadPanelVisible = false;
			DriveAccessComplete?.Invoke();
			if (rightDrive != null && FileInfo != null)
			{
				// A compare tab is created only when the read returned a drive and this tab has a
				// file, with the drive side labelled GUIStrings.Drive.
				CreateCompareTabEvent?.Invoke(FileInfo,
						DriveHandle, GUIStrings.Drive, rightDrive);
			}
		}

		protected override void Close()
		{
			// Raised on every close, whether or not a drive access was started.
			DriveAccessComplete?.Invoke();
			base.Close();
		}

		/// <summary>
		/// Both checks require the GUI display flag: visibility needs Read and editing needs Write.
		/// A column with Write but no Read is never added by GenerateColumns, because it is not
		/// visible.
		/// </summary>
		public bool IsColumnVisible(IDataColumn column)
		{
			return column.DisplayFilter.HasFlag(ColumnDisplayFilter.GUI)
				&& ActiveUser.GetAccess(column.Access).HasFlag(AccessFlags.Read);
		}
		public bool IsColumnEditable(IDataColumn column)
		{
			return column.DisplayFilter.HasFlag(ColumnDisplayFilter.GUI)
				&& ActiveUser.GetAccess(column.Access).HasFlag(AccessFlags.Write);
		}

		public override async ValueTask<bool> CanClose()
		{
			return await CheckIfSavedAsync();
		}

		public async Task<bool> CheckIfSavedAsync()
		{
			// The prompt appears only for changed, non-corrupt tables. A corrupt table closes
			// without asking, since its Save is disabled.
			if (_drive.ChangedSinceLoad && !_drive.Parameters.Corrupt)
			{
				string message = FileInfo == null ? GUIStrings.ParameterFile + GUIStrings.SaveChanges
					: FileInfo.Name + GUIStrings.SaveChanges;
				var messageBox = MessageBoxManager.GetMessageBoxStandard(GUIStrings.Save, message, ButtonEnum.YesNoCancel,
					MsBox.Avalonia.Enums.Icon.Question, WindowStartupLocation.CenterOwner);

				// Without a desktop main window the method returns true without asking.
				if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop
					&& desktop.MainWindow is { } window)
				{
					var result = await messageBox.ShowWindowDialogAsync(window);
					// No skips saving and reaches the final return true, so the changes are
					// discarded.
					if (result == ButtonResult.Yes)
					{
						// If the user chooses Yes but then cancels the Save As picker, or the
						// save fails, the drive is still unsaved and the tab stays open.
						await SaveButtonPressedAsync();
						if (_drive.ChangedSinceLoad)
						{
							return false;
						}
					}
					else if (result == ButtonResult.Cancel)
					{
						return false;
					}
				}
			}
			return true;
		}

		public enum CompareType
		{
			Drive,
			File,
			Tab
		}

		[RelayCommand]
		public async Task CompareAsync(string typeString)
		{
			// The command parameter must parse as a CompareType with case-sensitive matching, such
			// as "File". Anything that fails to parse does nothing.
			if (!Enum.TryParse(typeString, out CompareType type))
			{
				return;
			}
			if (FileInfo == null)
			{
				await ShowMessageBoxAsync(GUIStrings.Error, GUIStrings.MustSaveFile, Icon.Error);
				return;
			}

			switch (type)
			{
				case CompareType.Drive:
					// The Drive comparison finishes later in ReadFromDriveCompleted, not here.
					await ReadTableFromDriveAsync();
					break;
				case CompareType.File:
					(string path, IDisposableReferenceHandle<Drive>? rightDrive) = await ReadDriveFromFileAsync();
					if (rightDrive is { } handle)
					{
						CreateCompareTabEvent?.Invoke(FileInfo, DriveHandle, path, handle);
					}
					break;
				case CompareType.Tab:
				default:
					// Tab, and any other parsed value, hands this tab to the host through
					// CompareToTabEvent. CompareToTab is the method that takes the list of other
					// tabs.
					CompareToTabEvent?.Invoke(this);
					break;
			}
		}

		public async void CompareToTab(IEnumerable<ParameterTabViewModel> otherTabs)
		{
			// With more than one candidate the selector opens and CompareToTabOK finishes the job.
			// With exactly one, the compare tab is created directly and labelled with its full
			// path, or its header if it has no file.
			ParameterTabs = [.. otherTabs];
			if (ParameterTabs.Count > 1)
			{
				IsTabSelectorOpen = true;
			}
			else if (ParameterTabs.Count == 1)
			{
				if (FileInfo != null)
				{
					CreateCompareTabEvent?.Invoke(FileInfo,
						DriveHandle, ParameterTabs.First().FileInfo?.FullName ?? ParameterTabs.First().Header, 
						ParameterTabs.First().DriveHandle);
				}
			}
			else
			{
				await ShowMessageBoxAsync(GUIStrings.Error, GUIStrings.NoOtherTabs, Icon.Error);
			}
		}

		[RelayCommand]
		private void CompareToTabCancel()
		{
			IsTabSelectorOpen = false;
		}

		[RelayCommand]
		private async Task CompareToTabOK()
		{
			// Without a file or a selected tab, an error box is shown and the selector stays open.
			if (FileInfo != null && OtherTab != null)
			{
				IsTabSelectorOpen = false;
				CreateCompareTabEvent?.Invoke(FileInfo, DriveHandle, 
					OtherTab.FileInfo?.FullName ?? OtherTab.Header, OtherTab.DriveHandle);
			}
			else
			{
				await ShowMessageBoxAsync(GUIStrings.Error, GUIStrings.UnableTabCompare, Icon.Error);
			}
		}

		private async Task<(string path, IDisposableReferenceHandle<Drive>? handle)> ReadDriveFromFileAsync()
		{
			IDisposableReferenceHandle<Drive>? driveHandle = null;
			string header = "";
			try
			{
				if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop
					&& desktop.MainWindow is MainWindow window)
				{
					var fileOptions = new FilePickerOpenOptions
					{
						Title = GUIStrings.OpenParameterFile,
						AllowMultiple = false,
						FileTypeFilter = [FilesService.ParameterFiles]
					};

					var file = await _filesService.OpenFileDialogAsync(window, fileOptions);

					if (file is not null)
					{
						var fileInfo = new FileInfo(file.Path.LocalPath);
						// Any result that is not a drive handle, including null, becomes an
						// IOException, which the catch below shows and logs.
						if (await _rootDriveFactory.LoadFromFile(fileInfo) is IDisposableReferenceHandle<Drive> temp)
						{
							driveHandle = temp;
							header = fileInfo.FullName;
						}
						else
						{
							throw new IOException(GUIStrings.FileReadError);
						}
					}
				}
			}
			catch (Exception ex)
			{
				await ShowMessageBoxAsync(GUIStrings.Error, ex.Message, Icon.Error);
				logger.Error(ex);
			}
			// Errors never propagate, so on cancel or failure the caller receives an empty path
			// and a null handle.
			return (header, driveHandle);
		}

		private async Task ReadTableFromDriveAsync()
		{
			ReadPanelVisible = true;
			DriveAccessStarted?.Invoke();
			await ReadFromDriveViewModel.ShowSelectorAsync();
		}

		[RelayCommand]
		public async Task ExportAsync()
		{
			if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop
				&& desktop.MainWindow is MainWindow window)
			{
				var fileSaveOptions = new FilePickerSaveOptions()
				{
					Title = GUIStrings.ExportParameterFile,
					SuggestedFileName = Path.GetFileNameWithoutExtension(_fileInfo?.Name ?? "MagExplorerExport"),
					DefaultExtension = _drive.Exporters.First().ExportFileType.FileExtension,	// First is the default
					ShowOverwritePrompt = true
				};
				var fileTypeChoices = new List<FilePickerFileType>();
				foreach (var exporter in _drive.Exporters)
				{
					var filePickerFileType = new FilePickerFileType(exporter.ExportFileType.FileTypeName)
					{
						Patterns = ["*" + exporter.ExportFileType.FileExtension]
					};
					fileTypeChoices.Add(filePickerFileType);
				}

				fileSaveOptions.FileTypeChoices = fileTypeChoices;

				var file = await _filesService.SaveFileDialogAsync(window, fileSaveOptions);
				try
				{
					if (file is not null)
					{
						var fileInfo = new FileInfo(file.Path.LocalPath);
						// The exporter is found by exact string equality with FileInfo.Extension,
						// which includes the leading dot and keeps its case. Errors from this
						// lookup or the export are shown and logged.
						await _drive.Exporters.First(exporter => exporter.ExportFileType.FileExtension == fileInfo.Extension).ExportFile(_drive, fileInfo);
					}
				}
				catch (Exception ex)
				{
					await ShowMessageBoxAsync(GUIStrings.Error, ex.Message, Icon.Error);
					logger.Error(ex);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls release the handle and dispose the write panel
			// only once.
			if (!isDisposed)
			{
				if (disposing)
				{
					// The reference handle is released here, and the write panel releases the one
					// it took. Panel event handlers are not detached.
					DriveHandle.Release();
					WriteToDriveViewModel.Dispose();
				}

				isDisposed = true;
			}
		}
	}
}
