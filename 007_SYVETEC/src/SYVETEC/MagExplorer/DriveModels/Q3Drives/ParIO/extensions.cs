/*
 * Builds and updates FileMetadata records, and loads a Q3Drive from a zip archive that holds
 * Registers.json and FileInfo.json. ReadFileAsync opens the archive and reads the register file.
 * It then reads FileInfo.json through a helper that is also given a delegate, which rebuilds the
 * metadata from the old register format. Each stored register is converted first by the
 * version-specific migration and then by its type. Base-typed registers are kept as read-only,
 * corrupt numeric entries, and registers with no mapping are dropped. GetSerializerOptions sets up
 * polymorphic JSON so that MenuNode values can carry Q3MenuNode.
 */
using TaskTracker = SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using System.Diagnostics;
using System.IO.Compression;
using System.Reflection;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers;
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Utilities;
using NLog;
using System.Text.Json;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Resources;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using System.Text.Json.Serialization.Metadata;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;

#region Module

internal static class FileMetadataExtensions
{
    internal static string GetAssemblyInformation()
    {
        // Yields an empty string when the assembly has no informational version attribute.
        return typeof(FileMetadataExtensions).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "";
    }

    public static FileMetadata New(Guid? guid = default)
    {
        var now = DateTime.Now;
        var versionInformation = GetAssemblyInformation();
        // Both the creating and modifying factory ids and both timestamps start from the same
        // values, and FileVersion starts at 0.
        return new FileMetadata(DriveFactory.DriveFactoryID,DriveFactory.DriveFactoryID, guid ?? Guid.NewGuid(),now, now, versionInformation, versionInformation, 0);
    }
    
    public static FileMetadata Update(this FileMetadata fm)
    {
        var componentId = fm.DriveFactoryId.ComponentID;
        // An empty ComponentID in the creating factory id gets a new FileId; any other value keeps
        // the existing FileId.
        switch (componentId == Guid.Empty)
        {
            case true:
                return fm with
                {
                    FileId = Guid.NewGuid(),
                    ModifiedDriveFactoryId = DriveFactory.DriveFactoryID,
                    ModifiedTime = DateTime.Now,
                    UpdateAssemblyInformation = GetAssemblyInformation(),
                    FileVersion = fm.FileVersion + 1
                };
            default:
                return fm with
                {
                    ModifiedDriveFactoryId = DriveFactory.DriveFactoryID,
                    ModifiedTime = fm.FileVersion == 0 ? fm.ModifiedTime : DateTime.Now,
                    UpdateAssemblyInformation = GetAssemblyInformation(),
                    FileVersion = fm.FileVersion + 1
                };
        }
    }
}

#endregion

#region Module
internal readonly record struct Q3ParamMetadata(Q3DriveInfo DriveInfo);
#endregion

#region Module

internal static class ParReader
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    internal static async Task<Q3Drive> ReadFileAsync(FileInfo file, ISettings settings,
        IEnumerable<IFileExporter> exporters, CancellationToken token)
    {
        // Checked before the stopwatch starts, so a missing file is neither timed nor logged.
        if (!file.Exists) throw new FileNotFoundException();
        var sw = Stopwatch.StartNew();
        try
        {
            await using var zip = MagExplorer.Utilities.Utilities.IArchive.FromZipFile(file,ZipArchiveMode.Read);
            return await ReadFileAsync(zip, settings, exporters, token);
        }
        catch (InvalidDataException e)
        {
            // Any InvalidDataException raised while opening or reading the archive is rethrown as
            // UnrecognizedFileFormat, with the original kept as the inner exception.
            throw new TaskTracker.UnrecognizedFileFormat(MagExplorer.Resources.Resources.SharedErrors.UnrecognizedFileFormat,e);
        }
        finally
        {
            sw.Stop();
            // Runs in finally, so the elapsed time is logged on failure as well as on success.
            logger.Trace("Read time {}", sw.Elapsed);
        }
    }
    
    private static async Task<Q3Drive> ReadFileAsync(IArchive zip, ISettings settings,
        IEnumerable<IFileExporter> exporters, CancellationToken token)
    {
        // ReSharper disable once UnusedVariable
        var infoEntry = zip.GetEntry("FileInfo.json");
        // The register file is read first because its Metadata.DriveInfo is needed to build the
        // RegisterTable.
        var par = await zip.ReadJsonArchiveAsync<ParFile>("Registers.json",cancellationToken:token).AllowContextSwitch();
        // The delegate rereads Registers.json as OldFormatParFile and returns the metadata
        // embedded there, for when the helper falls back instead of using FileInfo.json.
        var info = await zip
            .ReadJsonArchiveAsync<FileMetadata>("FileInfo.json", async () =>
            {
                var oldFile = await zip.ReadJsonArchiveAsync<OldFormatParFile>("Registers.json", cancellationToken: token).AllowContextSwitch();
                //For migration purposes.
                return oldFile.Metadata;
            },cancellationToken: token).AllowContextSwitch();
        // AsOrdered keeps the registers in file order even though they are converted in parallel.
        // Null conversions, meaning unmapped register types, are filtered out before the table is
        // built.
        var regs = new RegisterTable(par.Registers.AsParallel().AsOrdered().Select(fileReg 
                    => new {fileReg, reg = FileRegisterToRegister(fileReg,info)}).Where(a => a.reg is not null).Select(a => a.reg!),
            par.Metadata.DriveInfo,settings);
        return new Q3Drive(par.Metadata,info,par.MenuTree,regs, settings, exporters);
    }

    static bool CheckFileCompatibility(FileMetadata file)
    {
        if(file.ModifiedDriveFactoryId.ComponentVersion <= new Version(0,0,0,1)) return false;
        return true;
    }
    
    public static Register FileRegisterToRegister(FileRegister fr, FileMetadata info)
    {
        // A non-null result from the version-specific migration takes precedence over the
        // type-based mapping below.
        if (FileRegisterToRegisterMigration(fr, info) is {} reg) return reg;
        // Switch arms are tested top to bottom and the first matching type wins. The DateTime arm
        // copies no Default, and any type not listed goes to the fallback.
        return fr switch
        {
            NumericRegister n => new NumericParameter(n.Path)
                {RegisterID = n.RegisterID, RegisterName = n.RegisterName, UserID = n.UserID, Value = n.Value,Default = n.Default,Attributes = n.RegisterAttributes, Max = n.Max,Min = n.Min,Units = n.Units,Precision = n.Precision, Radix = n.Radix},
            SecretSelectionRegister s => new PasswordSelectionParameter(s.Path)
                {RegisterID = s.RegisterID, RegisterName = s.RegisterName, UserID = s.UserID, Selections = s.Selections, Value = s.Value, Default = s.Default, Attributes = s.RegisterAttributes},
            StringRegister s => new StringParameter(s.Path)
                { RegisterID= s.RegisterID, RegisterName = s.RegisterName, UserID = s.UserID, Selections = s.Selections, Value = s.Value, Default = s.Default, Attributes = s.RegisterAttributes},
            SelectionRegister s => new SelectionParameter(s.Path)
                {RegisterID = s.RegisterID, RegisterName = s.RegisterName, UserID = s.UserID, Selections = s.Selections,Value = s.Value, Default = s.Default, Attributes = s.RegisterAttributes},
            DateTimeRegister d => new DateTimeParameter(d.Path)
                {RegisterID = d.RegisterID, RegisterName = d.RegisterName, UserID = d.UserID, Value = d.Value,Attributes = d.RegisterAttributes},
            _ => FallbackParsingLogic(fr)
        };
    }
    

    private static NumericParameter? FallbackParsingLogic(FileRegister fr)
    {
        // A null, empty or whitespace UserID is replaced with a placeholder id.
        var id = String.IsNullOrWhiteSpace(fr.UserID) ? "X-00" : fr.UserID;
        // Only an instance of exactly FileRegister is salvaged; any unlisted subclass returns null
        // and is dropped by the caller. The salvaged register is marked read-only and
        // factory-access and keeps only its ControlModes bits from the file.
        return fr.GetType() == typeof(FileRegister)
            ? new NumericParameter(fr.Path)
            {
                RegisterID = fr.RegisterID, RegisterName = fr.RegisterName, UserID = id, Value = fr.Value,
                Default = fr.Default,
                Attributes = RegisterAttributes.ReadOnly | RegisterAttributes.FactoryAccess |
                             fr.RegisterAttributes & RegisterAttributes.ControlModes,
                Corrupt = true
            }
            : null;
    }

    /// <summary>
    /// Applies only to files last modified by component version exactly 0.0.0.2. The RegisterID is
    /// cast to SpecialRegisters: a Password register that is a SelectionRegister becomes a
    /// PasswordSelectionParameter. A DateTime register is rebuilt with a fixed name and user id and
    /// no attributes or default. Every other case returns null so that normal mapping applies.
    /// </summary>
    private static Register? FileRegisterToRegisterMigration(FileRegister fr, FileMetadata info)
    {
        // ReSharper disable once InvertIf
        if (info.ModifiedDriveFactoryId.ComponentVersion == new Version(0,0,0,2))
        {
            var r = (SpecialRegisters)fr.RegisterID;
            return r switch
            {
                SpecialRegisters.Password => fr switch
                {
                    SelectionRegister s => new PasswordSelectionParameter(s.Path)
                        {RegisterID = s.RegisterID, RegisterName = s.RegisterName, UserID = s.UserID, Selections = s.Selections, Value = s.Value, Default = s.Default, Attributes = s.RegisterAttributes},
                    _ => null
                },
                SpecialRegisters.DateTime => new DateTimeParameter(fr.Path)
                    {RegisterID = fr.RegisterID, RegisterName = "System Time", UserID = "U-06", Value = fr.Value},
                _ => null
            };
        }
        return null;
    }
    
    /// <summary>
    /// A new options instance is created on each call.
    /// </summary>
    internal static JsonSerializerOptions GetSerializerOptions() => new()
    {
        TypeInfoResolver = new DefaultJsonTypeInfoResolver()
        {
            Modifiers =
            {
                static typeInfo =>
                {
                    // The modifier runs for every type the resolver handles, and all types other
                    // than MenuNode are left unchanged.
                    if (typeInfo.Type != typeof(PluginManager.Models.DriveModel.MenuTree.MenuNode)) return;

                    // A Q3MenuNode stored in a MenuNode slot is written with the discriminator
                    // "Q3MenuNode" so it reads back as the derived type.
                    typeInfo.PolymorphismOptions = new JsonPolymorphismOptions()
                    {
                        DerivedTypes = { new JsonDerivedType(typeof(Q3MenuNode), "Q3MenuNode") },
                    };
                }
            }
        }
    };
}

#endregion
