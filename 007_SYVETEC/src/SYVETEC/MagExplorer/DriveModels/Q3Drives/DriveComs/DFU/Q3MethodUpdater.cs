/*
 * Base type for Q3 firmware updaters and the factory that turns a firmware package into an ordered
 * sequence of them. Create is a lazy iterator: it yields one Q3LMFlashMethodUpdater per
 * LMFLashMethod file as it goes and gathers every Q3DSPMethod file. After the loop it yields a
 * single Q3DSPBaseUpdateMethod over the gathered files. Files with any other flash method produce
 * no updater.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading.Tasks;

using NLog;

using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Models.ProtocolModel;
using SYVETEC.MagExplorer.PluginManager.Resources;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Utilities;

using global::PluginManager.Coms.Profile;



namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DFU;

internal abstract class Q3MethodUpdater
{

    protected readonly IComProfileService comProfileService;
    public abstract int CompletionStepCount { get; }

    /// <summary>
    /// Takes the current profile, possibly null, and returns the profile to use afterward, possibly
    /// null.
    /// </summary>
    public abstract Task<ComProfile?> Update(ComProfile? profile, IActiveUser user, TaskProgressReporter rootReporter);

    protected Q3MethodUpdater(IComProfileService comProfileService)
    {
        this.comProfileService = comProfileService;

    }

    public static IEnumerable<Q3MethodUpdater> Create(FirmwarePackage package, IComProfileService comProfileService, IFirmwareComProtocolService<LMFLashMethod> tivaFlasher)
    {
        var dspMethods = ImmutableArray.CreateBuilder<FirmwarePackage.UnloadedFirmwareFile>();
        foreach (var method in package)
        {

            switch (method.FileMetadata.FlashMethod)
            {
                case LMFLashMethod:
                    yield return new Q3LMFlashMethodUpdater(method, comProfileService, tivaFlasher);
                    continue;
                case Q3DSPMethod:
                    dspMethods.Add(method);
                    continue;
            }
        }
        // Yielded only after every file has been seen, so the DSP updater comes last and is
        // produced even when the package has no DSP files.
        yield return new Q3DSPBaseUpdateMethod(dspMethods.ToImmutable(), comProfileService);
    }

}
