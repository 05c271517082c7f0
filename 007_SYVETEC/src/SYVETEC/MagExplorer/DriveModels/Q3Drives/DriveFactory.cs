/*
 * Acts as the Q3 drive plugin's factory, turning parameter and trend files and communication
 * profiles into drive models, live slim connections, dashboards, graph file providers and firmware
 * upgraders. The injected settings and the filtered file exporters go to the parameter file
 * reader, the drive reader and the slim drive service, so they all share one configuration.
 * Firmware upgrade depends on an optional keyed flasher service, and when that service is absent,
 * upgrade requests return a failed upgrader object instead of throwing.
 */
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DFU;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DriveReaders;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.Dashboard;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Services;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Models.ProtocolModel;
using SYVETEC.MagExplorer.PluginManager.Models.SlimDriveModel;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Utilities;
using Microsoft.Extensions.DependencyInjection;
using NLog;
using PluginManager.Coms.Profile;
using System.Collections.Immutable;
using System.IO.Compression;
using System.Reflection;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives;

internal class DriveFactory : IDriveFactory, IPluginComponent
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Fixed identity that this component reports through IPluginComponent, made of a GUID, a
    /// display name and a version.
    /// </summary>
    public static readonly ApplicationMetadata DriveFactoryID = ApplicationMetadata.New<DriveFactory>(
        new Guid("{ABDFC977-78D7-4CC4-BF5B-267313C5D499}"), "Q3 Drive Factory", new Version(0, 0, 0, 3));
    private ISettings settings;
    private readonly IComProfileService comProfileService;
    /// <summary>
    /// Null when no service is registered under the "tivaFlasher" key, which turns off firmware
    /// upgrade for this factory.
    /// </summary>
    private readonly IFirmwareComProtocolService<LMFLashMethod>? tivaFlasher;
    private readonly ImmutableArray<IFileExporter> fileExporters;

    public DriveFactory(ISettings settings, IComProfileService comProfileService, IEnumerable<IFileExporter> fileExporters,
        [FromKeyedServices("tivaFlasher")] IFirmwareComProtocolService<LMFLashMethod>? tivaFlasher = null)
    {
        this.settings = settings;
        this.comProfileService = comProfileService;
        this.tivaFlasher = tivaFlasher;
        // Only exporters whose concrete type comes from the plugin loader's assembly or from this
        // assembly are kept, and the rest are dropped without a log entry.
        this.fileExporters = [.. fileExporters.Where(CheckFileExporter)];
    }

    /// <summary>
    /// Compares the assembly of the exporter's runtime type, so a subclass defined in a third
    /// assembly fails even if its base type lives in an allowed one.
    /// </summary>
    private static bool CheckFileExporter(IFileExporter fe)
    {
        Type t = fe.GetType();
        return t.Assembly == Assembly.GetAssembly(typeof(global::PluginManager.PluginLoader)) ||
               t.Assembly == Assembly.GetAssembly(typeof(DriveFactory));
    }

    /// <summary>
    /// Read on each access, so an upgrader gets the user who is active when it is created.
    /// </summary>
    private IActiveUser User => settings.ActiveUser;

    ApplicationMetadata IPluginComponent.PluginComponent => DriveFactoryID;

    public IDriveTemplateFactory? GetDriveTemplateFactory() => null;
    public bool CanUpgradeFirmware() =>
        tivaFlasher is not null;
    /// <summary>
    /// A .param file goes to ParReader with the shared settings and exporters, and a .trend file is
    /// opened as a read-only zip archive for the graph reader; either result is wrapped in a
    /// disposable handle.
    /// </summary>
    public async ValueTask<IDisposableReferenceHandle<IFileModel>> LoadFromFile(FileInfo file)
    {
        logger.Info("Loading File {filename}", file.FullName);

        // The extension check is exact and case-sensitive, so ".PARAM" or any other extension
        // throws UnrecognizedFileFormat, which tells the root factory to try the next factory.
        return file.Extension switch
        {
            ".param" => DisposableReferenceHandle.New(await ParReader.ReadFileAsync(file, settings, fileExporters, CancellationToken.None)),
            ".trend" => DisposableReferenceHandle.New(await new GraphFileReader().ReadGraphFileFile(IArchive.FromZipFile(file, ZipArchiveMode.Read), CancellationToken.None)),
            _ => throw new UnrecognizedFileFormat()
        };
    }

    public async ValueTask<IDisposableReferenceHandle<Drive>> LoadFromProfile(ComProfile profile, TaskProgressReporterBuilder reporter, CancellationToken cancellationToken)
    {
        // The full structured profile is logged only when debug logging is on, and otherwise only
        // its name is logged.
        if (logger.IsDebugEnabled)
            logger.Debug("Loading parameter file from drive {@comProfile}", profile);
        else
            logger.Info("Loading parameter file from drive {comProfile}", profile.ProfileName);
        // The whole drive read runs inside the profile's Q3 communication task, which supplies the
        // connection and token that DriveReader uses.
        return DisposableReferenceHandle.New(await profile.RunQ3ComTask(async (com, ct) => await DriveReader.ReadDrive(com, reporter, settings, fileExporters, ct), cancellationToken));
    }

    public async ValueTask<SlimDrive> MakeConnectionForProfile(ComProfile profile, CancellationToken cancellation = default)
    {
        // The factory lambda only runs when the profile has no slim drive service yet; the
        // returned service is then subscribed to obtain the SlimDrive.
        var service = await profile.GetComService(() => new Q3SlimDriveService(settings, fileExporters)).AllowContextSwitch();
        return await service.Subscribe().AllowContextSwitch();
    }
    public IEnumerable<IDriveProfile> TryClaimProfile(ComProfile profile)
    {
        // Claims every profile without checking it, returning exactly one Q3 profile bound to this
        // factory.
        return ImmutableArray.Create<IDriveProfile>(new Q3DriveProfile(this, profile));
    }

    public ValueTask<IDeviceFirmwareUpgrader> GetDeviceFirmwareUpgrader(ComProfile profile, FirmwarePackage FirmwarePackage)
    {
        logger.Info("Getting firmware upgrader");
        // Missing components are reported as a QUpdaterLoadFailed carrying a resource message, not
        // as an exception.
        if (tivaFlasher is null)
        {
            logger.Error("Neccessary components for firmware upgrade are not installed");
            return ValueTask.FromResult((IDeviceFirmwareUpgrader)new QUpdaterLoadFailed(MagExplorer.Resources.Resources.SharedErrors.MissingFirmwarePlugin));
        } if (profile is not SerialProfile and not null)
        {
            logger.Error("Invalid profile for communicating with drive for Q3 firmware upgrade");
            return ValueTask.FromResult((IDeviceFirmwareUpgrader)new QUpdaterLoadFailed(MagExplorer.Resources.Resources.SharedErrors.InvalidProfile));
        }
        // Reached with a serial profile or with null, since a null profile passes the check above
        // and reaches the updater as null.
        return ValueTask.FromResult((IDeviceFirmwareUpgrader)new Q3Updater(FirmwarePackage, profile as SerialProfile, comProfileService, tivaFlasher, User));
    }
    public ValueTask<IGraphFileProvider> GetDeviceGraphFileProvider(ComProfile profile, CancellationToken cancellation)
    {
        // Unlike the upgrader path, an invalid profile here throws rather than returning a failed
        // object.
        if (!profile.IsProfileValid())
        {
            logger.Error("Invalid profile for communicating with drive for Q3 firmware upgrade");
            throw new UnsupportedCommunicationProfile();
        }
        return ValueTask.FromResult<IGraphFileProvider>(new GraphFileProvider(profile));
    }


    public async ValueTask<IDashboard> GetDashboardAsync(ComProfile profile)
    {
        // Gets the profile's dashboard service and then awaits its subscription, and
        // ConfigureAwait(false) lets both continuations run without the captured context.
        return await (await profile.GetComService<Q3DashboardService>().ConfigureAwait(false)).Subscribe().ConfigureAwait(false);
    }
}
