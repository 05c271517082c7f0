/*
 * Forwards each drive operation to the injected drive factories, in the order given, and returns
 * the first result that succeeds. Loading and connecting skip factories that reject the profile or
 * the file format; the two profile methods also differ in which communication failures they skip.
 * When no factory succeeds, they throw. The firmware-upgrader lookup returns null instead of
 * throwing. Profile claims are collected from every factory rather than stopping at the first.
 */
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Utilities;
using PluginManager.Coms.Profile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.PluginManager.Services;

public class RootDriveFactory : IRootDriveFactory
{
    public IReadOnlyList<IDriveFactory> _DriveFactories;

    public RootDriveFactory(IEnumerable<IDriveFactory> driveFactories)
    {
        PluginComponent = ApplicationMetadata.New<RootDriveFactory>(Guid.Parse("""{BEF4F0B9-3FCD-44F2-8254-F5DCD408BBAF}"""), "Primordial Drive Factory", new(0, 0, 0, 2));

        // Root factories are filtered out so this factory never forwards work to itself or to
        // another root.
        _DriveFactories = driveFactories.Where(x => x is not IRootDriveFactory).ToList();
    }

    public ApplicationMetadata PluginComponent { get; }

    public IDriveFactory DriveFactoryForId(Guid guid)
    {
        return DriveFactories.FirstOrDefault(x => x.PluginComponent.ComponentID == guid);
    }
    public IReadOnlyList<IDriveFactory> DriveFactories => _DriveFactories;

    public IDriveTemplateFactory GetDriveTemplateFactory()
    {
        return null;
    }

    public async ValueTask<IDisposableReferenceHandle<IFileModel>> LoadFromFile(FileInfo file)
    {
        foreach (var factory in DriveFactories)
        {
            try
            {
                // Only UnrecognizedFileFormat moves on to the next factory; any other exception
                // propagates to the caller.
                return await factory.LoadFromFile(file);
            } catch (UnrecognizedFileFormat)
            {
            }
        }

        throw new UnrecognizedFileFormat();
    }

    public async ValueTask<IDisposableReferenceHandle<Drive>> LoadFromProfile(ComProfile profile, TaskProgressReporterBuilder reporter, CancellationToken cancellation)
    {
        foreach (var factory in DriveFactories)
        {
            try
            {
                // Only failures with ConnectionFailed false fall through to the next factory; a
                // failed connection propagates at once, without trying the remaining factories.
                return await factory.LoadFromProfile(profile, reporter, cancellation);
            }
            catch (CommunicationFailureException comFailure) when (!comFailure.ConnectionFailed)
            {

            }
            catch (UnsupportedCommunicationProfile)
            {

            }
        }

        throw new CommunicationFailureException();
    }

    public async ValueTask<SlimDrive> MakeConnectionForProfile(ComProfile profile, CancellationToken cancellation = default)
    {
        foreach (var factory in DriveFactories)
        {
            try
            {
                // Unlike LoadFromProfile, every CommunicationFailureException here moves on to the
                // next factory.
                return await factory.MakeConnectionForProfile(profile, cancellation);
            }
            catch (CommunicationFailureException)
            {
            }
            catch (UnsupportedCommunicationProfile)
            {
            }
        }
        throw new CommunicationFailureException();
    }

    /// <summary>
    /// Null claims and claims whose result is Unclaimed are dropped, so callers see only factories
    /// that accepted the profile.
    /// </summary>
    public IEnumerable<IDriveProfile> TryClaimProfile(ComProfile profile) => DriveFactories
        .SelectMany(factory => factory.TryClaimProfile(profile), (factory, claim) => new { factory, claim })
        .Where(a => a.claim != null && a.claim.ClaimResult != IDriveProfile.Claim.Unclaimed)
        .Select(a => a.claim);

    public async ValueTask<IDeviceFirmwareUpgrader> GetDeviceFirmwareUpgraderForPackage(FirmwarePackage fp)
    {
        IDeviceFirmwareUpgrader selectUpgrader = null;
        foreach (IDriveFactory driveFactory in DriveFactories)
        {
            // Short-circuiting asks only upgrade-capable factories for an upgrader, and checks
            // compatibility only for a non-null one; otherwise the variable is reset and the next
            // factory is tried.
            if (driveFactory.CanUpgradeFirmware() 
                && (selectUpgrader = await driveFactory.GetDeviceFirmwareUpgrader(null, fp)) != null
                && await selectUpgrader.CompatibleFirmwarePackage())
            {
                return selectUpgrader;
            }
            selectUpgrader = null;
        }
        return null;
    }
}
