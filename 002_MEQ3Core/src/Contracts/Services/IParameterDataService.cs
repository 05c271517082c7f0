/*
 * Contract that asynchronously supplies a parameter grid's rows, as an observable collection, and
 * its immutable column list.
 */
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using System.Collections.Immutable;
using System.Collections.ObjectModel;

namespace MEQ3.Core.Contracts.Services
{
	public interface IParameterDataService
	{
		Task<ObservableCollection<DataRow>> GetGridRowsAsync();
		Task<ImmutableList<IDataColumn>> GetGridColumnsAsync();
	}
}
