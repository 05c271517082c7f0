/*
 * Holds the entry points for reading a Q3 drive. ReadDrive builds the full drive model,
 * ReadFirmware and GetDriveProductInfo fetch identity data, and ForceParameterReadOnly marks
 * registers to be shown read-only. ReadDrive checks the connection and fetches drive info. It then
 * lets a DriveRootReader discover the menu tree and read the parameters into a register table, and
 * wraps the result in a Q3Drive. Menu discovery must come before the parameter read, because the
 * root reader reads parameters only from the menus it found.
 */
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Utilities;
using NLog;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs.DriveReaders;

internal static class DriveReader
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();
    public static async ValueTask<Q3Drive> ReadDrive(
        IQ3Com com,
        TaskProgressReporterBuilder reporter,
        ISettings settings,
        IEnumerable<IFileExporter> exporters,
        CancellationToken cancellationToken)
    {
        // A failed connection check throws before any request is sent.
        if (!Common.EnsureConnected(com))
        {
            throw new CommunicationFailureException();
        }

        var driveInfo = await com.GetDriveInfo().AllowContextSwitch();

        logger.Info("Read from Q3 drive -- Begin");

        var rootMenu = new DriveRootReader(reporter, settings);
        // The discovered root node is copied with its MenuCode replaced by the QuattroS resource
        // text, formatted with the drive's firmware version.
        var rootNode = await rootMenu.FindMenuesAsync(com, cancellationToken)
            .AllowContextSwitch() with
        { MenuCode = string.Format(Resources.Q3Drives.QuattroS, driveInfo.Version.Version) };

        var driveParameters = await rootMenu.ReadParameters(com, cancellationToken)
            .AllowContextSwitch();

        logger.Info("Read from Q3 drive -- End");

        return new Q3Drive(new Q3ParamMetadata(driveInfo), FileMetadataExtensions.New(), rootNode, driveParameters, settings, exporters);
    }

    public static async ValueTask<Q3DriveVersion> ReadFirmware(
        IQ3Com com, CancellationToken cancellation = default)
    {
        var drive_info = await com.WriteRead<global::com.syvetec.q3.serial_com.features.drive_information.Request_Drive_Info,
            global::com.syvetec.q3.serial_com.features.drive_information.Response_Drive_Info>(cancellation)
            .AllowContextSwitch();

        // A drive that reports no firmware version string still yields a version, labelled with a
        // fixed fallback text.
        return new Q3DriveVersion(drive_info.MFwSupportMask, drive_info.MFwVersion?.Value ?? "Unknown Firmware Version");
    }

    /// <summary>
    /// Asks the drive behind the profile for its identity over a connection of its own, as a
    /// drive profile does to confirm its claim.
    /// </summary>
    public static Task<global::com.syvetec.q3.serial_com.features.drive_information.Response_Drive_Info> GetDriveProductInfo(
        global::PluginManager.Coms.Profile.ComProfile profile, Models.Q3DriveProfile driveProfile, CancellationToken cancellation) =>
        profile.RunQ3WriteRead<global::com.syvetec.q3.serial_com.features.drive_information.Request_Drive_Info,
            global::com.syvetec.q3.serial_com.features.drive_information.Response_Drive_Info>(cancellation);

    /// <summary>
    /// Reads the id as a SpecialRegisters value. Only UnitsSelection and DateTime return true;
    /// every other id returns false.
    /// </summary>
    internal static bool ForceParameterReadOnly(uint id)
    {
        var reg = (SpecialRegisters)id;

        if (reg == SpecialRegisters.UnitsSelection
            || reg == SpecialRegisters.DateTime)
        {
            return true;
        }

        return false;
    }
}
