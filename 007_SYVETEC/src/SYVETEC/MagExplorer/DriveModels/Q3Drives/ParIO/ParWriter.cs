/*
 * Saves drive registers, the menu tree and file metadata as a zip-based parameter file with two
 * JSON entries, FileInfo.json and Registers.json. Registers are first converted to file register
 * types, and any kind without a mapping is dropped. An existing file is updated in place. If its
 * content is corrupt or is not a readable zip, it is deleted and written again from scratch. Other
 * errors from the update path are logged and rethrown.
 */
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Utilities;
using System.Collections.Immutable;
using System.IO.Compression;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;

static class ParWriter
{
    internal const string RegisterFileName = "Registers.json";
    internal static async Task SaveFileAsync(Q3ParamMetadata paramMetadata, FileMetadata fileMetadata, FileInfo file, Q3MenuNode menuTree, IEnumerable<Register> parameters, CancellationToken token)
    {
        //Convert Registers to File Eligible
        var fileRegisters = MakeFileRegisterList(parameters);

        if (file.Exists)
        {
            try
            {
                // If the update raises CorruptFileFault, the whole file is rewritten instead.
                await ExistingFile(file, paramMetadata, fileMetadata, fileRegisters, menuTree, token);
            }
            catch (CorruptFileFault)
            {
                await NewFile(file, paramMetadata, fileMetadata, fileRegisters, menuTree, token);
            }
            catch (Exception e)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(e);
                throw;
            }
        }
        else
        {
            await NewFile(file, paramMetadata, fileMetadata, fileRegisters, menuTree, token);
        }
    }
    /// <summary>
    /// The archive is declared after the stream, so it is disposed first and finishes its update
    /// before the underlying file stream closes.
    /// </summary>
    private static async Task ExistingFile(FileInfo file, Q3ParamMetadata paramMetadata, FileMetadata fileMetadata, IReadOnlyList<FileRegister> fileRegisters, Q3MenuNode menuTree, CancellationToken token)
    {
        try
        {
            await using FileStream inStream = file.Open(FileMode.Open, FileAccess.ReadWrite);

            await using IArchive zip = IArchive.FromZipStream(inStream, ZipArchiveMode.Update, false);
            await UpdateExistingFile(zip, paramMetadata, fileMetadata, fileRegisters, menuTree, token);
            return;
        }
        catch (InvalidDataException) { }

        await NewFile(file, paramMetadata, fileMetadata, fileRegisters, menuTree, token);
    }
    private static async Task UpdateExistingFile(IArchive zip, Q3ParamMetadata paramMetadata, FileMetadata fileMetadata, IReadOnlyList<FileRegister> fileRegisters, Q3MenuNode menuTree, CancellationToken token)
    {
        var newPar = new ParFile(paramMetadata, fileRegisters, menuTree);

        // Both entries are written from the new metadata and register set with the serializer
        // options that ParReader uses, so the reader can read them back.
        await zip.WriteJsonArchiveAsync("FileInfo.json", fileMetadata.Update(), ParReader.GetSerializerOptions(), token);
        await zip.WriteJsonArchiveAsync(RegisterFileName, newPar, ParReader.GetSerializerOptions(), token);
    }
    private static async Task NewFile(FileInfo file, Q3ParamMetadata paramMetadata, FileMetadata fileMetadata, IReadOnlyList<FileRegister> fileRegisters, Q3MenuNode menuTree, CancellationToken token)
    {
        // Deleting first means Create mode starts without leftover content from a corrupt or
        // unreadable file.
        if (file.Exists)
            file.Delete();

        await using IArchive zip = IArchive.FromZipFile(file, ZipArchiveMode.Create);
        await zip.WriteJsonArchiveAsync("FileInfo.json", fileMetadata.Update(), ParReader.GetSerializerOptions(), token);
        await zip.WriteJsonArchiveAsync(RegisterFileName, new ParFile(paramMetadata, fileRegisters, menuTree), ParReader.GetSerializerOptions(), token);
    }
    /// <summary>
    /// Pairs each register with its conversion and keeps only non-null results in input order, so
    /// an empty or wholly unmappable input yields an empty list.
    /// </summary>
    private static ImmutableList<FileRegister> MakeFileRegisterList(IEnumerable<Register> parameters)
    {
        return
            parameters
                .Select(register => new { register, converted = MakeFileRegister(register) })
                .Where(a => a.converted is not null)
                .Select(a => a.converted!)
                .ToImmutableList();
    }
    /// <summary>
    /// The first matching arm wins, so a register that fits several patterns takes the earliest
    /// one. Password selections become SecretSelectionRegister, whose values the JSON converter
    /// encodes. Date-time registers carry no default, and unmatched kinds return null and are left
    /// out of the file.
    /// </summary>
    private static FileRegister? MakeFileRegister(Register register) =>
        register switch
        {
            NumericParameter numeric => new NumericRegister(register.RegisterID, register.RegisterName, register.UserID, register.Path, register.Value, register.Default, register.Attributes, numeric.Max, numeric.Min, numeric.Units, numeric.Precision, numeric.Radix),
            Models.DriveDataItem.PasswordSelectionParameter pp => new SecretSelectionRegister(register.RegisterID, register.RegisterName, register.UserID, register.Path, register.Value, register.Default, register.Attributes, pp.Selections),
            Models.DriveDataItem.StringParameter str => new StringRegister(register.RegisterID, register.RegisterName, register.UserID, register.Path, register.Value, register.Default, register.Attributes, str.Selections),
            Models.DriveDataItem.SelectionParameter s => new SelectionRegister(register.RegisterID, register.RegisterName, register.UserID, register.Path, register.Value, register.Default, register.Attributes, s.Selections),
            DateTimeParameter dp => new DateTimeRegister(register.RegisterID, register.RegisterName, register.UserID, register.Path, register.Value, register.Attributes),
            _ => null,
        };
}
