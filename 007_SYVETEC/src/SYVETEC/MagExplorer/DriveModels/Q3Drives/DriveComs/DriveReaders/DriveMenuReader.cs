/*
 * Reads one top-level drive menu over the Q3 link into a menu node, then streams the parameters of
 * its submenus. GetSubmenuesAsync asks for the menu's title and submenu count and creates a
 * DriveSubmenuReader for each submenu index. It keeps only the readers that return metadata.
 * ReadParametersAsync and ParameterCount work from those kept readers alone, so they see nothing
 * until GetSubmenuesAsync has run.
 */
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using System.Collections.Immutable;
using com.syvetec.q3.serial_com.features.menu_information;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DriveReaders;

internal class DriveMenuReader(uint menuIndex, TaskProgressReporter reporter)
{
    /// <summary>
    /// Menu index that GetSubmenuesAsync skips without sending any request.
    /// </summary>
    private const uint DISPLAY_1_INDEX = 0x1;
    private readonly uint MenuIndex = menuIndex;
    private readonly TaskProgressReporter RootProgressReporter = reporter;

    private ImmutableList<string> MenuPath = [];

    private readonly List<DriveSubmenuReader> DriveMenuReaders = [];

    public async Task<Q3MenuNode?> GetSubmenuesAsync(IQ3Com com, CancellationToken cancellation)
    {
        // Returning null makes the root reader leave this menu out of the tree and out of
        // parameter reading.
        if (MenuIndex == DISPLAY_1_INDEX)
        {
            return null;
        }

        var response = await com.WriteRead<Request_Menu_Info, Response_Menu_Info>(
            new Request_Menu_Info { MMenuIndex = MenuIndex },
            cancellation);

        if (!response.MMenuWasFound)
        {
            return null;
        }

        // Joins title reference and title with a space, so a reference "3" and title "Motor" give
        // "3 Motor". The same string becomes the node's code below.
        MenuPath = [response.MMenuTitleRef.Value + " " + response.MMenuTitle.Value];

        var submenuCount = response.MSubmenuCount;
        var nodeList = new MenuNodeList<Q3MenuNode>();

        for (uint i = 0; i < submenuCount; ++i)
        {
            cancellation.ThrowIfCancellationRequested();

            var menu = new DriveSubmenuReader(MenuIndex, i, MenuPath, RootProgressReporter);
            var menuNode = await menu.ReadMenuMetadataAsync(com, cancellation);

            // Submenus that yield no node are dropped along with their readers, so parameter reads
            // and counts cover only the listed submenus.
            if (menuNode is not null)
            {
                nodeList.Add(menuNode);
                DriveMenuReaders.Add(menu);
            }
        }

        // Only the node construction is guarded. An IOException from it is wrapped in
        // CommunicationFailureException, while one already of that type passes through unchanged.
        try
        {
            return new Q3MenuNode(response.MMenuTitle.Value,
            MenuPath[0],
            true,
            nodeList);
        }
        catch (IOException ex) when (ex is not CommunicationFailureException)
        {
            throw new CommunicationFailureException(SYVETEC.MagExplorer.Resources.Resources.SharedErrors.FailedRequest, ex);
        }
    }

    public async IAsyncEnumerable<DriveDataItem.Register> ReadParametersAsync(
        IQ3Com com,
        DriveDataItem.RegisterTable table,
        [System.Runtime.CompilerServices.EnumeratorCancellation]
        CancellationToken cancellation)
    {
        foreach (var reader in DriveMenuReaders)
        {
            await foreach (var param in reader.ReadParameters(com, table, cancellation))
            {
                yield return param;
            }
        }
    }

    public int ParameterCount
    {
        get
        {
            // Zero until GetSubmenuesAsync has kept at least one submenu reader.
            return DriveMenuReaders.Sum(x => x.ParameterCount);
        }
    }
}
