/*
 * A dashboard holds a read-only observable collection of named panels and is disposed
 * asynchronously. Value panels add a string value.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.SlimDriveModel
{
    using System;
    using System.Collections.ObjectModel;

    public interface IDashboard : IAsyncDisposable
    {
        ReadOnlyObservableCollection<IDashboardPanel> DashboardPanels { get; }
    }

    public interface IDashboardPanel
    {
        string Name { get; }
    }

    public interface IValuePanel : IDashboardPanel
    {
        string Value { get; }
    }
}
