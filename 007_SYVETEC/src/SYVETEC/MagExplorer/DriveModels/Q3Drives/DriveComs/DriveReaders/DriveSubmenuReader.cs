/*
 * Reads one drive submenu and then the parameters listed in it. ReadMenuMetadataAsync asks the
 * drive for the submenu, builds its path under the parent path, keeps the parameter ids, and
 * returns a menu node. ReadParameters then streams a Register for each id whose path the register
 * table did not update. ReadMenuMetadataAsync must run first, because Path and ParameterIds stay
 * empty until it succeeds. Missing submenus and unreadable registers become progress warnings, not
 * failures.
 */
using TaskTracker = SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Resources;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Resources.Resources;
using com.syvetec.q3.serial_com.features.submenu_information;
using System.Collections.Immutable;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DriveReaders;

class DriveSubmenuReader(uint menuIndex, uint submenuIndex, ImmutableList<string> parentPath, TaskProgressReporter reporter)
{
    public readonly uint MenuIndex = menuIndex;
    private readonly uint SubmenuIndex = submenuIndex;
    private readonly ImmutableList<string> ParentPath = parentPath;
    private readonly TaskProgressReporter RootProgressReporter = reporter;

    /// <summary>
    /// This is set by ReadMenuMetadataAsync and used both as the progress label and as the path
    /// given to each register.
    /// </summary>
    private ImmutableList<string> Path = ImmutableList<string>.Empty;
    private readonly List<uint> ParameterIds = [];

    public async Task<Q3MenuNode?> ReadMenuMetadataAsync(IQ3Com com, CancellationToken cancellation)
    {
        // Request submenu parameters
        var response = await com.WriteRead<Request_Submenu_Info, Response_Submenu_Info>(
            new Request_Submenu_Info { MMenuIndex = MenuIndex, MSubmenuIndex = SubmenuIndex },
            cancellation
        );

        // An unknown submenu produces a warning and a null node, so the caller can carry on with
        // other submenus.
        if (!response.MSubmenuWasFound)
        {
            RootProgressReporter.ReportWarning(new ParameterMenuNotFound(string.Format(Resources.DriveComs.MenuNotFound, SubmenuIndex), null));
            return null;
        }

        // An empty submenu also returns null, but with no warning.
        if (response.MParameterCount <= 0)
        {
            return null;
        }

        // The path segment is the title reference and the title joined by a space, so reference
        // "2.1" and title "Motor" give "2.1 Motor".
        Path = ParentPath.Add(response.MSubmenuTitleRef.Value + " " + response.MSubmenuTitle.Value);
        // Only the first MParameterCount ids are kept from the returned list.
        foreach (var param in response.MParameterGuidIds.Take((int)response.MParameterCount))
        {
            ParameterIds.Add(param);
        }

        return new Q3MenuNode(response.MSubmenuTitle.Value ?? "", response.MSubmenuTitleRef.Value + " " + response.MSubmenuTitle.Value, true, new MenuNodeList<Q3MenuNode>());
    }

    public int ParameterCount => ParameterIds.Count;

    public async IAsyncEnumerable<Register> ReadParameters(IQ3Com com, RegisterTable table, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellation)
    {
        // The subtask total equals the number of ids, and every id is counted whether it was read,
        // skipped or failed.
        var reporter = RootProgressReporter.MakeIntegratedSubtask(string.Join("/", Path), ParameterIds.Count);

        foreach (var id in ParameterIds)
        {
            // The drive is read only when UpdateItemPathList returns false; otherwise the id is
            // counted without being read.
            if (!table.UpdateItemPathList(id, Path))
            {
                var register = await ReadRegister(com, reporter, id, cancellation);

                // If the register could not be found, keep going but don't yield
                if (register != null)
                {
                    yield return register;
                }
            }

            reporter.Increment();
        }

        // Finish runs only if enumeration reaches the end.
        reporter.Finish();
    }

    /// <summary>
    /// Retry Q3 com a few times if register is null.
    /// </summary>
    /// <exception cref="CommunicationFailureException"></exception>
    private async Task<Register?> ReadRegister(IQ3Com com, TaskProgressReporter reporter, uint id, CancellationToken cancellation)
    {
        Register? register = null;

        // Up to three attempts are made. A null register triggers another attempt, while a
        // communication failure ends the retries at once and is rethrown with the parameter id in
        // its message.
        for (int attempt = 0; attempt < 3; attempt++)
        {
            try
            {
                register = await Register.FromDrive(com, id, Path, cancellation);

                if (register != null)
                {
                    break;
                }
            }
            catch (CommunicationFailureException ex)
            {
                throw new CommunicationFailureException(string.Format(SharedErrors.CommunicationBreakdownWithParameterRequest, id), ex);
            }
        }

        // Null is reached only after three null results, and it is reported as a warning rather
        // than thrown.
        if (register == null)
        {
            reporter.ReportWarning(new global::PluginManager.Utilities.TaskTracker.ParameterReadFailed(string.Format(Resources.DriveComs.ParameterNotFound, id), null));
        }

        return register;
    }
}
