/*
 * Runs the two-phase read of all drive menus. FindMenuesAsync discovers the top-level menus and
 * builds the root of the menu tree. ReadParameters then reads the parameters of those menus into a
 * register table. The DriveMenuReader instances kept during discovery are the state both phases
 * share, so ReadParameters and ParameterCount find no menus before FindMenuesAsync. One
 * indeterminate progress task, created in the constructor, is passed to every menu reader.
 */
using com.syvetec.q3.serial_com.features.menu_information;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Contracts;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DriveReaders;

internal class DriveRootReader : IAsyncDisposable
{
    private readonly TaskProgressReporter RootReporter;
    private readonly ISettings settings;
    private readonly List<DriveMenuReader> DriveMenuReaders = [];

    internal DriveRootReader(TaskProgressReporterBuilder reporter, ISettings settings)
    {
        RootReporter = reporter.IndeterminateTask(SYVETEC.MagExplorer.Resources.Resources.Shared.ReadFromDrive);
        this.settings = settings;
    }

    internal async Task<Q3MenuNode> FindMenuesAsync(IQ3Com com, CancellationToken cancellation)
    {
        var menuCountResponse = await com.WriteRead<Request_Menu_Count, Response_Menu_Count>(cancellation);
        var menuCount = menuCountResponse.MMenuCount;
        var nodeList = new MenuNodeList<Q3MenuNode>();

        // Every index from zero up to the drive's reported count is tried. Menus that return no
        // node, index 1 among them, are left out.
        for (uint i = 0; i < menuCount; ++i)
        {
            cancellation.ThrowIfCancellationRequested();

            var menu = new DriveMenuReader(i, RootReporter);
            var subMenuesRootNode = await menu.GetSubmenuesAsync(com, cancellation);

            if (subMenuesRootNode is not null)
            {
                nodeList.Add(subMenuesRootNode);
                DriveMenuReaders.Add(menu);
            }
        }

        return new Q3MenuNode(SYVETEC.MagExplorer.Resources.Resources.Shared.Parameters, string.Empty, true, nodeList);
    }

    internal async Task<DriveDataItem.RegisterTable> ReadParameters(IQ3Com com, CancellationToken cancellation)
    {
        // Sets the progress total from the discovered menus' parameter counts, which is zero if
        // FindMenuesAsync has not run.
        RootReporter.UpdateTotal(ParameterCount);

        var info = await com.GetDriveInfo(false, false, cancellation);
        var table = new DriveDataItem.RegisterTable(settings, info);

        foreach (var reader in DriveMenuReaders)
        {
            await foreach (var param in reader.ReadParametersAsync(com, table, cancellation))
            {
                // Each parameter is stamped with the control mode from the drive info read just
                // above, before it enters the table.
                param.ControlMode = info.ControlMode;
                table.Add(param);
            }
        }

        return table;
    }

    public int ParameterCount
    {
        get
        {
            return DriveMenuReaders.Sum(x => x.ParameterCount);
        }
    }

    public ValueTask DisposeAsync()
    {
        // Holds nothing to release.
        return ValueTask.CompletedTask;
    }
}
