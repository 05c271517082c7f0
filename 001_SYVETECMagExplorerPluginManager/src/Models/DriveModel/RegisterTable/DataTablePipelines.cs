namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable
{
    using System.Collections.Immutable;
    using System.Web;

    using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
    using SYVETEC.MagExplorer.Utilities.Utilities;
}
